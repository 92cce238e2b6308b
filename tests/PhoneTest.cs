/*
 * Base class for xUnit tests that drive the MoneyInOut app on a simulated phone. Each test
 * instance gets a fresh temporary HOME and the invariant culture before the app starts, then sends
 * typed commands and reads the resulting screen. Seed writes rows straight into the app's database
 * and restarts the app. The export helpers find, block or parse files written under HOME/sdcard.
 * Parallel runs are disabled because HOME and the culture are process-wide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android;
using MiniExcelLibs;
using MoneyInOut;
using UglyToad.PdfPig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets its own HOME (database, preferences, sdcard) and starts the app from the launcher,
// then drives it with the example's typed commands.
public abstract class PhoneTest {
    protected PhoneTest() {
        Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("mio-").FullName);
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
        // Keeps number and date text on screen stable across machines, e.g. -2.5 rather than -2,5.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Phone.Start(typeof(MainActivity).Assembly);
    }

    protected static string Run(params string[] commands) {
        foreach (var command in commands) {
            Phone.Run(command);
        }
        // Only the screen after the last command is returned.
        return Phone.Screen();
    }

    // The grid as printed: row 0 the header.
    protected static string Rows(params string[] rows) => string.Concat(rows.Select((r, i) => $"{i,3} {r}\n"));

    // Groceries (1) and Salary (2), Old (3) and Empty (4) archived, Car (5) with no entries; then a new start.
    protected static void Seed() {
        new DataOperations();
        using (var connection = new SQLite_Android().GetConnection()) {
            foreach (var title in new[] { "Groceries", "Salary", "Old", "Empty", "Car" }) {
                connection.Insert(new EventTbl() { Title = title, Archived = title == "Old" || title == "Empty" });
            }
            // Refund is inserted first but dated last, so date order differs from insertion order.
            connection.Insert(new ActivityTbl() { EventTblID = 1, Date = new DateTime(2026, 12, 2), Description = "Refund", Money = 20 });
            connection.Insert(new ActivityTbl() { EventTblID = 1, Date = new DateTime(2026, 12, 1), Description = "Bread", Money = -2.5 });
            connection.Insert(new ActivityTbl() { EventTblID = 1, Date = new DateTime(2026, 12, 1), Description = "Milk", Money = -1.2 });
            connection.Insert(new ActivityTbl() { EventTblID = 2, Date = new DateTime(2026, 12, 1), Description = "December", Money = 1200 });
            connection.Insert(new ActivityTbl() { EventTblID = 3, Date = new DateTime(2026, 11, 1), Description = "Gift", Money = 5 });
        }
        Phone.Start(typeof(MainActivity).Assembly);
    }

    private static string ExportFolder => Path.Combine(Environment.GetEnvironmentVariable("HOME"), "sdcard", "MoneyInOut");

    protected static string Exported(string pattern) {
        // Single throws unless exactly one file matches the pattern.
        return Directory.GetFiles(ExportFolder, pattern).Single();
    }

    // A file in the export folder's place: writing an export fails.
    protected static void BlockExports() {
        // A recursive delete throws if the folder does not exist, so call this only after the app
        // has created it.
        Directory.Delete(ExportFolder, true);
        File.WriteAllText(ExportFolder, "");
    }

    protected static string PdfText(string path) {
        using (var document = PdfDocument.Open(path)) {
            // Words from every page are joined with single spaces, so line breaks and layout are
            // lost.
            return string.Join(" ", document.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }
    }

    protected static List<IDictionary<string, object>> SpreadsheetRows(string path) {
        // The first row supplies the dictionary keys for every later row.
        return MiniExcel.Query(path, useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
    }
}
