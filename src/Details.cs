/*
 * Shows the money entries of one event in a grid and lets the user open or add entries in an
 * editor, delete the event, switch grouping and export the grid to PDF or spreadsheet files.
 * OnCreate reads the event ID and archive flag from the starting intent, builds the columns and
 * the caption summary, and binds the grid to the repository's Activities collection. Edits go
 * through DetailsEditor started for a result, and an Ok result recreates this activity so the grid
 * reloads from the database. Each export renders the grid into a memory stream, writes it to a
 * timestamped file in a folder under external storage and offers an Open action on a Snackbar.
 * GroupDateConverter supplies the per-day key used when grouping by date.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Syncfusion.Data;
using Syncfusion.SfDataGrid;
using Syncfusion.SfDataGrid.Exporting;
using Syncfusion.XlsIO;
using System;
using System.Diagnostics;
using System.IO;
using Syncfusion.Pdf;
using Java.IO;
using Android.Net;

namespace MoneyInOut {
    [Activity(Label = "Details", Theme = "@style/MyTheme.Base")]
    public class Details : AppCompatActivity {
        //DB
        private SQLite_Android _sqliteConnection;
        /// <summary>
        /// Async connection used for the EventTbl lookups and the delete; the row data for the grid
        /// comes from RepActivitiesRepository instead.
        /// </summary>
        private SQLite.Net.Async.SQLiteAsyncConnection _asyncConnection;

        // Controls
        private SfDataGrid dataGrid;
        /// <summary>
        /// Event whose details are shown; defaults to 0 when the intent carries no "EventId", and
        /// the grid is only added to the layout for values of 1 or more.
        /// </summary>
        private int _eventId;
        /// <summary>
        /// When true, the double-tap and long-press editing handlers are not attached, the
        /// new-detail menu item is hidden and no editor opens on an empty event.
        /// </summary>
        private bool _archiveViewMode;
        /// <summary>
        /// Anchor view for every Snackbar raised by the export methods.
        /// </summary>
        private RelativeLayout _firstDetailsLayout;

        //Database
        private RepActivitiesRepository viewModel;
        /// <summary>
        /// Kept as a field so RemColumnEventTbl removes the same column instance that was added.
        /// </summary>
        private GridTextColumn colEventTblID;

        //grouping
        GroupColumnDescription dateGrouping;
        /// <summary>
        /// Only the latest description is kept here; switching grouping clears the grid's
        /// collection rather than removing these instances.
        /// </summary>
        GroupColumnDescription eventGrouping;

        //export save as
        Java.IO.File myDir;
        /// <summary>
        /// Root of external storage; exported files go to its MoneyInOut subfolder through myDir.
        /// </summary>
        private string documentsPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

        //export
        string pdfFileName;
        /// <summary>
        /// Hold the name of the most recent export so the Snackbar Open actions can rebuild the
        /// file path later.
        /// </summary>
        string excelFileName;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.activityDetails);

            _eventId = Intent.GetIntExtra("EventId", 0);
            _archiveViewMode = Intent.GetBooleanExtra("archiveViewMode", false);

            // Mkdir creates the export folder if it is absent; its false result when the folder
            // already exists is ignored.
            myDir = new Java.IO.File(documentsPath + "/MoneyInOut");
            myDir.Mkdir();

            var relDetails = FindViewById<LinearLayout>(Resource.Id.detailsHolder);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            _firstDetailsLayout = FindViewById<RelativeLayout>(Resource.Id.firstDetails);

            _sqliteConnection = new SQLite_Android();
            _asyncConnection = _sqliteConnection.GetAsyncConnection();

            SetSupportActionBar(toolbar);
            // Blocks on the async lookup so the event's title is ready before it is set as the
            // activity title.
            var readyItem = _asyncConnection.GetAsync<EventTbl>(_eventId).Result;
            Title = readyItem.Title;

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            dataGrid = new SfDataGrid(BaseContext);
            // Editing gestures are attached only outside archive mode.
            if (!_archiveViewMode) {
                dataGrid.GridDoubleTapped += DataGrid_GridDoubleTapped;
                dataGrid.GridLongPressed += DataGrid_GridLongPressed;
            }
            dataGrid.AutoGenerateColumns = false;
            ApplyColumns();
            dataGrid.AllowSorting = true;
            dataGrid.AllowTriStateSorting = true;
            // ApplyColumns has already added the event grouping, so the collection is cleared
            // before ApplyGroupingAll runs again, leaving exactly one EventTblID group.
            dataGrid.GroupColumnDescriptions.Clear();
            ApplyGroupingAll();

            if (_eventId >= 1) {
                dataGrid.ColumnSizer = ColumnSizer.Auto;
                viewModel = new RepActivitiesRepository(_eventId);
                dataGrid.ItemsSource = viewModel.Activities;
                relDetails.AddView(dataGrid);
            }
            // viewModel is never null here because ApplyColumns created it; an event with no
            // entries opens the editor straight away unless in archive mode.
            if (viewModel.Activities.Count <= 0) {
                if (!_archiveViewMode) {
                    NewDetailsEdit();
                }
            }

            //we need to call the mainActivity so we can recreate it when we resume from this activity
            Intent intent = new Intent(this, typeof(MainActivity));
            // MainActivity gets back the archive flag with an Ok result when this activity closes.
            intent.PutExtra("archiveViewMode", _archiveViewMode);
            SetResult(Result.Ok, intent);
        }

        /// <summary>
        /// Rebuilds the four display columns, rebinds a fresh repository and resets grouping to the
        /// single event group; also used after a spreadsheet export to undo ApplyExportExcelFormat.
        /// </summary>
        private void ApplyColumns() {
            dataGrid.Columns.Clear();
            // Width 0 keeps the ID column out of sight while it still serves as the grouping key
            // and as the field counted by the countContent summary.
            colEventTblID = new GridTextColumn() { MappingName = "EventTblID", AllowSorting = false, Width = 0 };
            var colDate = new GridTextColumn() { Width = 90, MappingName = "Date", HeaderText = "Date", Format = "dd/MM/yy" };
            var colDescription = new GridTextColumn() { MappingName = "Description", AllowSorting = false, LineBreakMode = LineBreakMode.WordWrap, TextAlignment = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Start };
            // The two-section format shows 1234.5 as "1,234.50" and -1234.5 as "(1,234.50)"; the
            // currency symbol goes in the header instead of each cell.
            var colMoney = new GridTextColumn() { Width = 131, MappingName = "Money", HeaderText = "Money " + Helpers.Settings.CurrencySymbol, Format = "#,##0.00;(#,##0.00)", AllowSorting = true, TextAlignment = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical };

            viewModel = new RepActivitiesRepository(_eventId);
            dataGrid.ItemsSource = viewModel.Activities;
            dataGrid.Columns.Add(colEventTblID);
            dataGrid.Columns.Add(colDate);
            dataGrid.Columns.Add(colDescription);
            dataGrid.Columns.Add(colMoney);
            dataGrid.GroupColumnDescriptions.Clear();
            ApplyGroupingAll();
        }

        /// <summary>
        /// Clearing ItemsSource first makes the grid drop the old collection before a fresh
        /// repository reloads the event's rows.
        /// </summary>
        private void RefreshDataGrid() {
            dataGrid.ItemsSource = null;
            viewModel = new RepActivitiesRepository(_eventId);
            dataGrid.ItemsSource = viewModel.Activities;
        }

        private void AddColumnEventTbl() {
            // Unlike the column built in ApplyColumns, this one sets no width, so it is shown at
            // the grid's sizing rules.
            colEventTblID = new GridTextColumn() { MappingName = "EventTblID", AllowSorting = false };
            dataGrid.Columns.Add(colEventTblID);
        }

        private void RemColumnEventTbl() {
            dataGrid.Columns.Remove(colEventTblID);
        }

        /// <summary>
        /// Groups every row by EventTblID, which is the same for all rows of one event, so the
        /// caption row acts as a grand total line.
        /// </summary>
        private void ApplyGroupingAll() {
            eventGrouping = new GroupColumnDescription() { ColumnName = "EventTblID" };
            dataGrid.GroupColumnDescriptions.Add(eventGrouping);
            var gridSummaryRow = new GridSummaryRow();
            // The format yields "{countContent} Items, Total: {moneySum}", whose placeholders the
            // grid fills from the summary columns named below; three rows summing 12.5 with symbol
            // "$" give "3 Items, Total: $12.50".
            gridSummaryRow.Title = string.Format("{1} Items, Total: {0}", "{moneySum}", "{countContent}");
            gridSummaryRow.ShowSummaryInRow = true;
            // Negative sums use the second format section, so -4 with "$" shows as "($4.00)".
            gridSummaryRow.SummaryColumns.Add(
                new GridSummaryColumn {
                    Name = "moneySum",
                    MappingName = "Money",
                    Format = "{Sum:" + Helpers.Settings.CurrencySymbol + "#,##0.00;(" + Helpers.Settings.CurrencySymbol + "#,##0.00)}",
                    SummaryType = SummaryType.DoubleAggregate
                }
            );
            // Counts rows through the ID column, which every row has, so the count equals the
            // number of rows in the group.
            gridSummaryRow.SummaryColumns.Add(
                new GridSummaryColumn {
                    Name = "countContent",
                    MappingName = "EventTblID",
                    Format = "{Count}",
                    SummaryType = SummaryType.LongAggregate
                }
            );
            dataGrid.CaptionSummaryRow = gridSummaryRow;
        }

        /// <summary>
        /// Groups rows by the day string from GroupDateConverter, giving one caption row per
        /// distinct date.
        /// </summary>
        private void ApplyGroupingDate() {
            dateGrouping = new GroupColumnDescription() { ColumnName = "Date", Converter = new GroupDateConverter() };
            dataGrid.GroupColumnDescriptions.Add(dateGrouping);
            var gridSummaryRow = new GridSummaryRow();
            // The format yields "{Key}, {countContent} Items, Total: {moneySum}", where Key is the
            // group's dd/MM/yyyy string.
            gridSummaryRow.Title = string.Format("{1}, {2} Items, Total: {0}", "{moneySum}", "{Key}", "{countContent}");
            gridSummaryRow.ShowSummaryInRow = true;
            gridSummaryRow.SummaryColumns.Add(
                new GridSummaryColumn {
                    Name = "moneySum",
                    MappingName = "Money",
                    Format = "{Sum:" + Helpers.Settings.CurrencySymbol + "#,##0.00;(" + Helpers.Settings.CurrencySymbol + "#,##0.00)}",
                    SummaryType = SummaryType.DoubleAggregate
                }
            );
            gridSummaryRow.SummaryColumns.Add(
                new GridSummaryColumn {
                    Name = "countContent",
                    MappingName = "EventTblID",
                    Format = "{Count}",
                    SummaryType = SummaryType.LongAggregate
                }
            );
            dataGrid.CaptionSummaryRow = gridSummaryRow;
        }

        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu) {
            MenuInflater.Inflate(Resource.Menu.mnuDetails, menu);
            // The menu's own items are managed in OnPrepareOptionsMenu, which runs before it is
            // shown.
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.mnExportPdf:
                    ExportToPdf();
                    return true;
                case Resource.Id.mnExportExcel:
                    ExportToExcel();
                    return true;
                case Resource.Id.mnMore:
                    var uri = Android.Net.Uri.Parse("http://moneyapp.example/p/money-in-out.html");
                    var intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                    return true;

                case Resource.Id.mnGroupDate:
                    // Both grouping choices clear first so only one grouping is active at a time.
                    dataGrid.GroupColumnDescriptions.Clear();
                    ApplyGroupingDate();
                    return true;
                case Resource.Id.mnGroupAll:
                    dataGrid.GroupColumnDescriptions.Clear();
                    ApplyGroupingAll();
                    return true;
                case Resource.Id.mnuDeleteEvent:
                    ConfirmDeleteEvent(_eventId);
                    return true;
                case Resource.Id.mnNewDetail:
                    NewDetailsEdit();
                    return true;
                case Android.Resource.Id.Home:
                    // Finishing lets the result set in OnCreate reach MainActivity; the animation
                    // plays the screen out to the right.
                    Finish();
                    OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Runs before each display of the menu, so the new-detail item tracks the archive flag.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu) {
            IMenuItem mnNewDetail = menu.FindItem(Resource.Id.mnNewDetail);
            if (_archiveViewMode) {
                mnNewDetail.SetVisible(false);
            }
            if (!_archiveViewMode) {
                mnNewDetail.SetVisible(true);
            }
            return true;
        }

        void DataGrid_GridLongPressed(object sender, GridLongPressedEventsArgs e) {
            // The header row and the caption summary rows carry no ActivityTbl, so only data rows
            // open the editor.
            if (e.RowColumnindex.RowIndex != GridIndexResolver.GetHeaderIndex(dataGrid)) {
                if (!SfDataGridHelpers.IsCaptionSummaryRow(dataGrid, e.RowColumnindex.RowIndex)) {
                    var activityForDetail = e.RowData as ActivityTbl;
                    var iDeditor = new Intent(this, typeof(DetailsEditor));
                    // The editor is told which entry and which event to load; request code 0 is
                    // not checked in OnActivityResult.
                    iDeditor.PutExtra("activityId", activityForDetail.ID);
                    iDeditor.PutExtra("eventId", _eventId);
                    StartActivityForResult(iDeditor, 0);
                    OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
                }
            }
        }

        /// <summary>
        /// Same behaviour as a long press, so either gesture opens the tapped entry.
        /// </summary>
        void DataGrid_GridDoubleTapped(object sender, GridDoubleTappedEventsArgs e) {
            if (e.RowColumnindex.RowIndex != GridIndexResolver.GetHeaderIndex(dataGrid)) {
                if (!SfDataGridHelpers.IsCaptionSummaryRow(dataGrid, e.RowColumnindex.RowIndex)) {
                    var activityForDetail = e.RowData as ActivityTbl;
                    var iDeditor = new Intent(this, typeof(DetailsEditor));
                    iDeditor.PutExtra("activityId", activityForDetail.ID);
                    iDeditor.PutExtra("eventId", _eventId);
                    StartActivityForResult(iDeditor, 0);
                    OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
                }
            }
        }

        /// <summary>
        /// Opens the editor with activityId 0 rather than an existing entry's ID, for the current
        /// event.
        /// </summary>
        private void NewDetailsEdit() {
            var iDeditor = new Intent(this, typeof(DetailsEditor));
            iDeditor.PutExtra("activityId", 0);
            iDeditor.PutExtra("eventId", _eventId);
            StartActivityForResult(iDeditor, 0);
            OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok) {
                // Recreate reruns OnCreate, so columns, grouping and data all reload after the
                // editor saves.
                Recreate();
            }
        }

        private void DeleteEvent(int eventID) {
            if (eventID >= 1) {
                // The delete is started without being awaited and the screen closes at once,
                // returning to MainActivity.
                _asyncConnection.DeleteAsync<EventTbl>(eventID);
                Finish();
                OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
            }
        }

        private void ConfirmDeleteEvent(int eventID) {
            // The event is read first so its title can appear in the prompt and in the toast.
            var readyData = _asyncConnection.GetAsync<EventTbl>(eventID).Result;
            var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetTitle("Confirm delete");
            builder.SetMessage(string.Format("Do you really want to delete `{0}` and its details?", readyData.Title));
            builder.SetPositiveButton("Delete", (senderAlert, args) => {
                Android.Widget.Toast.MakeText(this, string.Format("Deleted: `{0}`", readyData.Title), ToastLength.Short).Show();
                DeleteEvent(eventID);
            });

            builder.SetNegativeButton("Cancel", (senderAlert, args) => {
                //user wishes to keep the event
            });
            builder.Create().Show();
        }

        /// <summary>
        /// Declared async void because it runs from a menu handler; errors while writing the file
        /// are shown on a Snackbar, but the export before the try block is not covered by it.
        /// </summary>
        private async void ExportToPdf() {
            DataGridPdfExportingController pdfExport = new DataGridPdfExportingController();
            DataGridPdfExportOption options = new DataGridPdfExportOption();
            options.FitAllColumnsInOnePage = true;
            options.ApplyGridStyle = false;
            options.ExportColumnWidth = false;
            options.ExportRowHeight = false;
            options.DefaultColumnWidth = 100f;
            options.DefaultRowHeight = 39f;
            // The hidden ID column is left out of the PDF, leaving date, description and money.
            options.ExcludeColumns.Add("EventTblID");
            //Exporting to Pdf
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // The document is fully saved into memory and closed before any file is opened, so a
            // write failure leaves no half-rendered PDF.
            PdfDocument document = pdfExport.ExportToPdf(dataGrid, options);
            document.Save(stream);
            document.Close(true);

            //set the filename
            pdfFileName = "MIO-Details-" + DateTime.Now.ToFileTime() + ".pdf";
            //save pdf to external storage
            var file = new Java.IO.File(myDir, pdfFileName);
            // Stores the external storage root in the shared settings each time a PDF is written.
            Helpers.Settings.DatabasePath = documentsPath;
            try {
                using (FileOutputStream outs = new FileOutputStream(file)) {
                    // ToFileTime counts 100-nanosecond ticks, so two exports get different names
                    // unless made within the same tick.
                    await outs.WriteAsync(stream.ToArray());
                    await outs.FlushAsync();
                    outs.Close();
                }
            } catch (System.Exception ex) {
                Snackbar.Make(_firstDetailsLayout, "PDF not created: " + ex.Message, Snackbar.LengthLong).Show();
                return;
            }
            //Launch the viewer.
            Snackbar.Make(_firstDetailsLayout, "PDF Created", Snackbar.LengthLong)
                .SetAction("Open", action => {
                    // OpenPDF rebuilds the path from pdfFileName, so it opens the newest PDF even
                    // if this Snackbar is old.
                    OpenPDF();
                }).Show();
        }

        /// <summary>
        /// The grid is switched to export columns first and restored with ApplyColumns after the
        /// workbook is saved, so the user briefly sees the export layout.
        /// </summary>
        private async void ExportToExcel() {
            ApplyExportExcelFormat();
            DataGridExcelExportingController excelExport = new DataGridExcelExportingController();
            DataGridExcelExportingOption options = new DataGridExcelExportingOption();
            options.ExportColumnWidth = false;
            options.ExportHeader = true;
            options.ExportRowHeight = false;
            options.DefaultColumnWidth = 131;
            // Exports whatever columns the grid holds at this point, which ApplyExportExcelFormat
            // limited to date, description and money.
            ExcelEngine excelEngine = excelExport.ExportToExcel(dataGrid, options);
            IWorkbook workBook = excelEngine.Excel.Workbooks[0];
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            workBook.SaveAs(stream);
            workBook.Close();
            excelEngine.Dispose();

            excelFileName = "MIO-Details-" + DateTime.Now.ToFileTime() + ".xlsx";
            //save excel to external storage
            var file = new Java.IO.File(myDir, excelFileName);
            // Restores display columns and single event grouping; a date grouping chosen earlier
            // is not reapplied.
            ApplyColumns();
            try {
                using (FileOutputStream outs = new FileOutputStream(file)) {
                    await outs.WriteAsync(stream.ToArray());
                    await outs.FlushAsync();
                    outs.Close();
                }
            } catch (System.Exception ex) {
                Snackbar.Make(_firstDetailsLayout, "Spreadsheet not created: " + ex.Message, Snackbar.LengthLong).Show();
                return;
            }
            Snackbar.Make(_firstDetailsLayout, "Spreadsheet Created", Snackbar.LengthLong)
                .SetAction("Open", action => {
                    // Like the PDF action, opens the file named by the current excelFileName.
                    OpenExcel();
                }).Show();
        }

        /// <summary>
        /// Replaces all columns with three, dropping the ID column, and formats money with the "n"
        /// standard format instead of the bracketed one so the values export as plain numbers.
        /// </summary>
        private void ApplyExportExcelFormat() {
            dataGrid.Columns.Clear();
            var colDate = new GridTextColumn() { Width = 90, MappingName = "Date", HeaderText = "Date", Format = "dd/MM/yy" };
            var colDescription = new GridTextColumn() { MappingName = "Description", AllowSorting = false, LineBreakMode = LineBreakMode.WordWrap, TextAlignment = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Start };
            var colMoney = new GridTextColumn() { Width = 131, MappingName = "Money", HeaderText = "Money " + Helpers.Settings.CurrencySymbol, Format = "n", AllowSorting = true, TextAlignment = Android.Views.GravityFlags.Right };
            // A new repository is bound so the grid holds freshly loaded rows for export.
            viewModel = new RepActivitiesRepository(_eventId);
            //set the item source
            dataGrid.ItemsSource = viewModel.Activities;
            //no need to export date grouping column, or event grouping
            dataGrid.Columns.Add(colDate);
            dataGrid.Columns.Add(colDescription);
            dataGrid.Columns.Add(colMoney);
        }

        private void OpenPDF() {
            var file = new Java.IO.File(myDir, pdfFileName);
            // Does nothing if the file cannot be read, for example when the write failed.
            if (file.CanRead()) {
                var intent = new Intent(Intent.ActionView);
                // Builds a file: URI pointing straight at the saved document.
                var uri = Android.Net.Uri.FromFile(file);
                intent.SetDataAndType(uri, "application/pdf");
                // NewTask lets the viewer start as its own task; ClearWhenTaskReset drops it when
                // the task is reset.
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                try {
                    // Any failure to start a viewer, such as no app for PDFs, is caught and
                    // ignored, so the tap simply has no effect.
                    StartActivity(intent);
                } catch (Exception) {

                }
            }
        }
        private void OpenExcel() {
            Java.IO.File file = new Java.IO.File(myDir, excelFileName);
            if (file.CanRead()) {
                var intent = new Intent(Intent.ActionView);
                var uri = Android.Net.Uri.FromFile(file);
                // Uses the older spreadsheet MIME type even though the file is saved with an .xlsx
                // name.
                intent.SetDataAndType(uri, "application/vnd.ms-excel");
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                try {
                    StartActivity(intent);
                } catch (Exception) {

                }
            }
        }
    }

    /// <summary>
    /// Value converter for date grouping that turns a row into a whole-day key.
    /// </summary>
    public class GroupDateConverter :IValueConverter {
        public GroupDateConverter() {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The grid passes the whole row, so the value is cast to ActivityTbl to reach its
            // date.
            ActivityTbl activity = value as ActivityTbl;
            // The time of day is dropped, so every entry on the same calendar day lands in one
            // group.
            return string.Format("{0:dd/MM/yyyy}", activity.Date);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Grouping only needs the forward conversion, so no value is produced in the other
            // direction.
            return null;
        }
    }
}
