/*
 * Drives the details screen of one title with typed phone commands, then checks the printed
 * screen, the activity on top, the intents sent and the exported files. Most tests seed the data
 * and open Groceries with "tap 1". In its grid, row 0 is the header, row 1 the caption and rows 2
 * to 4 the entries Bread -2.50, Milk -1.20 and Refund 20.00. These entries give the caption total
 * of 16.30.
 */
using System.Linq;
using Android;
using MoneyInOut;
using Xunit;

public class DetailsTests : PhoneTest {
    /// <summary>
    /// The ungrouped details of Groceries: one caption over all three entries, with a negative
    /// amount shown in parentheses, so -2.50 prints as (2.50).
    /// </summary>
    private static readonly string Groceries = Rows("Date | Description | Money $", "[3 Items, Total: $16.30]",
        "01/12/26 | Bread | (2.50)", "01/12/26 | Milk | (1.20)", "02/12/26 | Refund | 20.00");

    [Fact]
    public void DetailsShowTheEntriesUnderOneCaptionAndUpReturnsToTheRefreshedList() {
        Seed();
        var screen = Run("tap 1");
        Assert.StartsWith("== Groceries ==", screen);
        Assert.Contains(Groceries, screen);
        Assert.StartsWith("== Money In Out ==", Run("menu home"));
    }

    [Fact]
    public void GroupByDateGivesACaptionForEachDateAndGroupAllOne() {
        Seed();
        // Grouping by date splits the caption in two: 01/12 holds -2.50 and -1.20, a total of
        // -3.70 printed as ($3.70), and 02/12 holds the 20.00 refund.
        var screen = Run("tap 1", "menu mnGroupDate");
        Assert.Contains(Rows("Date | Description | Money $", "[01/12/2026, 2 Items, Total: ($3.70)]", "01/12/26 | Bread | (2.50)",
            "01/12/26 | Milk | (1.20)", "[02/12/2026, 1 Items, Total: $20.00]", "02/12/26 | Refund | 20.00"), screen);
        Assert.Contains(Groceries, Run("menu mnGroupAll"));
    }

    [Fact]
    public void NewEntryShowsInTheDetailsTheCaptionAndTheMainListsSum() {
        Seed();
        // Adding Eggs at -3.3 takes the total from 16.30 to 13.00 over 4 entries. The new entry,
        // dated last, lands at row 5, after the caption and the three seeded rows.
        var screen = Run("tap 1", "menu mnNewDetail", "type txtDate 03/12/2026", "type txtDescription Eggs", "type txtMoney -3.3", "click btnSave");
        Assert.Contains("  1 [4 Items, Total: $13.00]", screen);
        Assert.Contains("  5 03/12/26 | Eggs | (3.30)", screen);
        Assert.Contains("  1 Groceries | 13.00", Run("menu home"));
    }

    [Fact]
    public void AMoneyOrDateThatIsNotReadSavesNothing() {
        Seed();
        // The first save fails on the money "abc" and the second on the date "3/12", so the editor
        // stays on top, and back finds the caption unchanged.
        Run("tap 1", "menu mnNewDetail", "type txtDescription Eggs", "type txtMoney abc", "click btnSave", "type txtDate 3/12", "type txtMoney 1", "click btnSave");
        Assert.IsType<DetailsEditor>(Phone.Top);
        Assert.Contains("  1 [3 Items, Total: $16.30]", Run("back"));
    }

    [Fact]
    public void DoubleTapOrLongPressOnAnEntryEditsItButNotOnACaption() {
        Seed();
        Assert.Contains("txtDate: 01/12/2026\ntxtDescription: Milk\ntxtMoney: -1.2\n", Run("tap 1", "doubletap 3"));
        Assert.Contains("  3 01/12/26 | Milk | (1.50)", Run("type txtMoney -1.5", "click btnSave"));
        Assert.StartsWith("== Entry ==", Run("longpress 4"));
        // Neither touch on the caption at row 1 opens the editor. After grouping by date, row 4 is
        // the second date's caption, not Refund, so Details stays on top.
        Run("back", "doubletap 1", "longpress 1", "menu mnGroupDate", "longpress 4");
        Assert.IsType<Details>(Phone.Top);
    }

    [Fact]
    public void DeleteAsksThenRemovesTheTitle() {
        Seed();
        var screen = Run("tap 1", "menu mnuDeleteEvent");
        Assert.Contains("dialog: Confirm delete - Do you really want to delete `Groceries` and its details?\n  buttons: Cancel | Delete", screen);
        Assert.StartsWith("== Groceries ==", Run("press Cancel"));
        screen = Run("menu mnuDeleteEvent", "press Delete");
        Assert.Contains(Rows("Title | Sum $", "Salary | 1,200.00", "Car | 0.00"), screen);
        Assert.Contains("toast: Deleted: `Groceries`", screen);
    }

    [Fact]
    public void DetailsToPdfLeaveOutTheTitlesIdAndOpenAsPdf() {
        Seed();
        Assert.Contains("snackbar: PDF Created [Open]", Run("tap 1", "menu mnExportPdf"));
        var file = Exported("MIO-Details-*.pdf");
        // The PDF holds only the three grid columns of each entry, in screen order and format.
        Assert.Equal("Date Description Money $ 01/12/26 Bread (2.50) 01/12/26 Milk (1.20) 02/12/26 Refund 20.00", PdfText(file));
        Run("press Open");
        Assert.Equal($"android.intent.action.VIEW file://{file} application/pdf", Phone.Intents.Single().ToString());
        BlockExports();
        Assert.Contains("snackbar: PDF not created: ", Run("menu mnExportPdf"));
    }

    [Fact]
    public void DetailsToSpreadsheetHoldDateDescriptionMoneyThenTheScreenIsAsBefore() {
        Seed();
        // The export runs while the grid is grouped by date, yet the screen afterwards shows the
        // single Groceries caption again.
        var screen = Run("tap 1", "menu mnGroupDate", "menu mnExportExcel");
        Assert.Contains(Groceries, screen);
        Assert.Contains("snackbar: Spreadsheet Created [Open]", screen);
        var file = Exported("MIO-Details-*.xlsx");
        var rows = SpreadsheetRows(file);
        Assert.Equal(new[] { "Date", "Description", "Money $" }, rows[0].Keys);
        // rows[2] is Refund: skipping the date leaves its description and its money as the number
        // 20.0, not the text 20.00.
        Assert.Equal(new object[] { "Refund", 20.0 }, rows[2].Values.Skip(1));
        Assert.Equal(3, rows.Count);
        Run("press Open");
        Assert.EndsWith(".xlsx application/vnd.ms-excel", Phone.Intents.Single().ToString());
        BlockExports();
        screen = Run("menu mnExportExcel");
        Assert.Contains(Groceries + "snackbar: Spreadsheet not created: ", screen);
    }

    [Fact]
    public void MoreAsksTheSystemToViewTheAppsPage() {
        Seed();
        Assert.Contains("to another app: android.intent.action.VIEW http://moneyapp.example/p/money-in-out.html", Run("tap 1", "menu mnMore"));
    }

    [Fact]
    public void AnArchivedTitlesDetailsAreReadOnly() {
        Seed();
        // Old is row 1 of the archived list; a double tap or a long press on its one entry, row 2,
        // opens no editor.
        var screen = Run("menu menuArchivedList", "tap 1", "doubletap 2", "longpress 2");
        Assert.StartsWith("== Old ==\nmenu: mnGroupDate", screen);
        Assert.Contains(Rows("Date | Description | Money $", "[1 Items, Total: $5.00]", "01/11/26 | Gift | 5.00"), screen);
        Assert.IsType<Details>(Phone.Top);
        // Home returns to the archived list, whose row 2 is Empty, a title with no entries.
        Assert.StartsWith("== Empty ==", Run("menu home", "tap 2"));
        Assert.IsType<Details>(Phone.Top);
    }
}
