/*
 * Drives the launcher's list of titles with typed phone commands. The tests cover adding, editing,
 * archiving and unarchiving titles, switching between the normal and archived lists, exports,
 * settings, exit and header sorting. Rows are numbered from 0 for the header, and a title's sum is
 * the total of its entries, so the seeded Car, which has none, shows 0.00. Tests that skip Seed
 * start with no titles.
 */
using System;
using System.Linq;
using Android;
using MoneyInOut;
using Xunit;

public class MainScreenTests : PhoneTest {
    [Fact]
    public void StartShowsTheTitlesNotArchivedWithTheSumsOfTheirEntries() {
        Seed();
        var screen = Phone.Screen();
        Assert.StartsWith("== Money In Out ==", screen);
        // Old is archived, so it is absent; Groceries sums -2.50 - 1.20 + 20.00 = 16.30.
        Assert.Contains(Rows("Title | Sum $", "Groceries | 16.30", "Salary | 1,200.00", "Car | 0.00"), screen);
        Assert.DoesNotContain("Old", screen);
    }

    [Fact]
    public void AddTitleSavesItAndOpensItsDetailsWithTheEditorOnTop() {
        var screen = Run("menu menuAddTitle", "type Rent");
        Assert.Contains("dialog: New - Enter new Title\n  text: Rent\n  buttons: Cancel | Ok", screen);
        // Ok saves the title and stacks its details, then an entry editor, over the main list:
        // three activities in all.
        Assert.StartsWith("== Entry ==", Run("press Ok"));
        Assert.Equal(new[] { "MainActivity", "Details", "DetailsEditor" }, Phone.Activities.Select(a => a.GetType().Name));
        Assert.Equal("Rent", Phone.Activities[1].Title);
        Assert.Contains(Rows("Title | Sum $", "Rent | 0.00"), Run("back", "menu home"));
    }

    [Fact]
    public void AnEmptyTitleSavesNothingAndOpensNothingOnANewDatabaseOrAfterATitle() {
        // Split with a limit of 3 drops the title bar and menu lines, leaving only the header row,
        // so nothing was saved.
        Assert.Equal(Rows("Title | Sum $"), Run("menu menuAddTitle", "press Ok").Split('\n', 3)[2]);
        Run("menu menuAddTitle", "type Rent", "press Ok", "back", "menu home", "menu menuAddTitle", "press Ok");
        Assert.IsType<MainActivity>(Phone.Top);
        Assert.Contains(Rows("Title | Sum $", "Rent | 0.00"), Phone.Screen());
    }

    [Fact]
    public void ATitleIsCutAt200Characters() {
        // Of the 250 characters typed, the list keeps the first 200.
        Run("menu menuAddTitle", "type " + new string('x', 250), "press Ok", "back", "menu home");
        Assert.Contains(Rows("Title | Sum $", new string('x', 200) + " | 0.00"), Phone.Screen());
    }

    [Fact]
    public void EditTitleSavesOnOkAndCancelChangesNothing() {
        Seed();
        Assert.Contains("dialog: Edit - Edit: Groceries\n  text: Groceries\n  buttons: Cancel | Archive | Ok", Run("longpress 1"));
        Assert.Contains("  1 Groceries | 16.30", Run("type Food", "press Cancel"));
        // Cancel keeps the old name; Ok renames Groceries to Food, and the sum stays 16.30 because
        // the entries are untouched.
        Assert.Contains("  1 Food | 16.30", Run("longpress 1", "type Food", "press Ok"));
    }

    [Fact]
    public void ArchiveTakesTheTitleOffTheList() {
        Seed();
        var screen = Run("longpress 1", "press Archive");
        Assert.Contains(Rows("Title | Sum $", "Salary | 1,200.00", "Car | 0.00"), screen);
        Assert.Contains("snackbar: Archived: `Groceries`", screen);
    }

    [Fact]
    public void ArchivedListShowsOnlyArchivedTitlesAndEachListEnablesOnlyTheOtherOne() {
        Seed();
        var screen = Run("menu menuArchivedList");
        // In the menu line, the current list's item is in parentheses and menuAddTitle is gone
        // from the archived list; choosing either one throws InvalidOperationException.
        Assert.StartsWith("== Money In Out - Archive ==\nmenu: (menuArchivedList) menuNormalList pdfExport", screen);
        Assert.Contains(Rows("Title | Sum $", "Old | 5.00", "Empty | 0.00"), screen);
        Assert.Throws<InvalidOperationException>(() => Run("menu menuAddTitle"));
        Assert.Throws<InvalidOperationException>(() => Run("menu menuArchivedList"));
        screen = Run("menu menuNormalList");
        Assert.StartsWith("== Money In Out ==\nmenu: menuAddTitle menuArchivedList (menuNormalList) pdfExport", screen);
        Assert.Throws<InvalidOperationException>(() => Run("menu menuNormalList"));
    }

    [Fact]
    public void UnarchivePutsTheTitleBackInTheNormalList() {
        Seed();
        var screen = Run("menu menuArchivedList", "longpress 1", "press UnArchive");
        Assert.Contains(Rows("Title | Sum $", "Empty | 0.00"), screen);
        Assert.Contains("snackbar: Unarchived: `Old`", screen);
        Assert.Contains("  3 Old | 5.00", Run("menu menuNormalList"));
    }

    [Fact]
    public void TitlesToPdfHoldsTheTitlesAndSumsAndOpensAsPdf() {
        Seed();
        Assert.Contains("snackbar: PDF Created [Open]", Run("menu pdfExport"));
        var file = Exported("MIO-Titles-*.pdf");
        // The PDF holds the two grid columns as printed, with 1,200.00 keeping its grouping comma.
        Assert.Equal("Title Sum $ Groceries 16.30 Salary 1,200.00 Car 0.00", PdfText(file));
        Run("press Open");
        Assert.Equal($"android.intent.action.VIEW file://{file} application/pdf", Phone.Intents.Single().ToString());
        BlockExports();
        Assert.Contains("snackbar: PDF not created: ", Run("menu pdfExport"));
    }

    [Fact]
    public void TitlesToSpreadsheetHoldsTheTitlesAndSumsAndKeepsTheScreensColumns() {
        Seed();
        var screen = Run("menu excelExport");
        Assert.Contains(Rows("Title | Sum $", "Groceries | 16.30"), screen);
        Assert.Contains("snackbar: Spreadsheet Created [Open]", screen);
        var file = Exported("MIO-Titles-*.xlsx");
        var rows = SpreadsheetRows(file);
        // The sum is stored as the number 16.3, not the text 16.30, and the three rows are the
        // three unarchived titles.
        Assert.Equal(new object[] { "Groceries", 16.3 }, rows[0].Values);
        Assert.Equal(new[] { "Title", "Sum $" }, rows[0].Keys);
        Assert.Equal(3, rows.Count);
        Run("press Open");
        Assert.Equal($"android.intent.action.VIEW file://{file} application/vnd.ms-excel", Phone.Intents.Single().ToString());
        BlockExports();
        // A failed export leaves the list and its columns on screen and reports the failure in the
        // snackbar.
        screen = Run("menu excelExport");
        Assert.Contains(Rows("Title | Sum $", "Groceries | 16.30"), screen);
        Assert.Contains("snackbar: Spreadsheet not created: ", screen);
    }

    [Fact]
    public void HelpAsksTheSystemToViewTheHelpPage() {
        Assert.Contains("to another app: android.intent.action.VIEW http://moneyhelp.example/p/money-in-out.html", Run("menu menuHelp"));
    }

    [Fact]
    public void TheCurrencySymbolSetInSettingsIsKeptAndShown() {
        Seed();
        Assert.Contains("== Settings ==\nmenu: \ntxtCurrencySymbol: $\n", Run("menu settingsPage"));
        // Saving a new symbol returns to the main list, which is then the only activity, and the
        // header uses the new symbol.
        Assert.Contains("  0 Title | Sum £", Run("type txtCurrencySymbol £", "click btnSave"));
        Assert.Single(Phone.Activities);
        // Starting the app again still shows £, so the symbol outlives the activities; the
        // details' header and caption use it too.
        Phone.Start(typeof(MainActivity).Assembly);
        Assert.Contains("  0 Title | Sum £", Phone.Screen());
        Assert.Contains(Rows("Date | Description | Money £", "[3 Items, Total: £16.30]"), Run("tap 1"));
    }

    [Fact]
    public void TapOpensTheTitlesDetails() {
        Seed();
        Assert.StartsWith("== Salary ==", Run("tap 2"));
        Assert.IsType<Details>(Phone.Top);
    }

    [Fact]
    public void BackAsksBeforeExit() {
        Assert.Contains("dialog: Confirm exit - Do you really want to exit\n  buttons: Cancel | Exit", Run("back"));
        Assert.IsType<MainActivity>(Phone.Top);
        // Cancel keeps the app open; a second back followed by Exit closes every activity.
        Run("press Cancel", "back", "press Exit");
        Assert.Empty(Phone.Activities);
    }

    [Fact]
    public void HeaderTapsSortAscendingDescendingThenUnsorted() {
        Seed();
        // Tapping row 0, column 1 sorts by Sum: ascending gives 0.00, 16.30, 1,200.00. The next
        // tap reverses that order, and the third restores the seeded order, with the ^ or v mark
        // shown only while sorted.
        Assert.Contains(Rows("Title | Sum $ ^", "Car | 0.00", "Groceries | 16.30", "Salary | 1,200.00"), Run("tap 0 1"));
        Assert.Contains(Rows("Title | Sum $ v", "Salary | 1,200.00", "Groceries | 16.30", "Car | 0.00"), Run("tap 0 1"));
        Assert.Contains(Rows("Title | Sum $", "Groceries | 16.30", "Salary | 1,200.00", "Car | 0.00"), Run("tap 0 1"));
    }
}
