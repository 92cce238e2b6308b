/*
 * Main screen that lists records from a local SQLite table in a two-column grid (title and sum),
 * switches between active and archived records, and exports the grid to PDF or spreadsheet files.
 * RefreshDataGrid is the hub: creating, editing, archiving, unarchiving, switching modes from the
 * menu and an Ok result from Details all end by building a new repository for the current
 * archiveViewMode and binding the grid to it, which also retitles the screen and re-runs menu
 * preparation. Titles are entered in one dialog whose buttons depend on whether the ID is new (0)
 * or existing (1 and up) and on the archive mode. The dialog's text box is kept in a field that
 * the save methods read after the dialog closes. Exports are written to a folder under external
 * storage, and a snackbar's Open action launches a viewer for the most recently written file.
 */
using System;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using Android.Net;
using Android.OS;
using Java.IO;
using SQLite.Net;
using Syncfusion.Pdf;
using Syncfusion.SfDataGrid;
using Syncfusion.SfDataGrid.Exporting;
using Syncfusion.XlsIO;
using Toolbar = Android.Support.V7.Widget.Toolbar;



namespace MoneyInOut
{
    [Activity(Label = "@string/app_name", Theme = "@style/MyTheme.Base", MainLauncher = true, Icon = "@mipmap/ic_launcher")]
    public class MainActivity : AppCompatActivity
    {

        /// <summary>
        /// Helper whose GetConnection supplies the connection stored in _connection; the direct
        /// EventTbl reads and writes in this class go through that connection.
        /// </summary>
        private SQLite_Android _sqliteConnection;
        private SQLiteConnection _connection;
        private SfDataGrid dataGrid;
        private EditText userInput;
        /// <summary>
        /// A new one is built on each RefreshDataGrid for the current mode. Its Events list is the
        /// grid's item source, and AddEditTitle looks up an existing title in it, so it must be
        /// loaded before the edit dialog opens.
        /// </summary>
        private RepEventsRepository viewModel;
        /// <summary>
        /// False shows active records and true shows archived ones. It picks the list
        /// RefreshDataGrid loads, the enabled menu items and the dialog buttons, and it is sent to
        /// and returned from the Details screen.
        /// </summary>
        private bool archiveViewMode;
        RelativeLayout _firstMainLayout; // snackbar layout
        /// <summary>
        /// Root of external storage; exports go to the MoneyInOut folder beneath it.
        /// </summary>
        string documentsPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        private Java.IO.File myDir;
        /// <summary>
        /// Hold the name of the last exported file so the snackbar's Open action can find it after
        /// the export method has returned.
        /// </summary>
        private string pdfFileName;
        private string excelFileName;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_mainPage);

            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // Created only for what its constructor does; the instance is not kept.
            new DataOperations();

            _firstMainLayout = (RelativeLayout)FindViewById(Resource.Id.rlFirstMainLayout); // snackbar

            LinearLayout dataGridContent = FindViewById<LinearLayout>(Resource.Id.dataGrid_content);
            dataGrid = new SfDataGrid(this.BaseContext);
            dataGrid.ColumnSizer = ColumnSizer.Star;
            // Columns come only from ApplyColumns or ApplyExportExcelFormat, not from the record's
            // properties.
            dataGrid.AutoGenerateColumns = false;



            _sqliteConnection = new SQLite_Android();
            _connection = _sqliteConnection.GetConnection();


            // Mkdir returns false when the folder already exists; the result is ignored, so later
            // launches reuse the folder.
            myDir = new Java.IO.File(documentsPath + "/MoneyInOut");
            myDir.Mkdir();


            // Long press opens the add/edit dialog; a plain tap, wired below, opens the Details
            // screen.
            dataGrid.GridLongPressed += DataGrid_GridLongPressed;

            LinearLayout.LayoutParams dataGridContentLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // The grid gets layout weight 2 inside the content area, above the ad block that is
            // appended later.
            dataGridContentLayoutParams.Weight = 2;

            dataGridContent.AddView(dataGrid, dataGridContentLayoutParams);

            dataGrid.AllowSorting = true;
            dataGrid.AllowTriStateSorting = true;

            TableLayout adsTableLayout = new TableLayout(this.BaseContext);
            TableRow adsTableRow = new TableRow(this.BaseContext);
            TableRow footerText = new TableRow(this.BaseContext);
            TableLayout.LayoutParams adsTableLayoutParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            adsTableLayoutParams.Weight = 1;
            adsTableLayoutParams.Height = 90;


            AdView ad = new AdView(this);
            ad.AdSize = AdSize.SmartBanner;
            ad.AdUnitId = "YOUR_AD_UNIT_ID";

            AdRequest.Builder requestBuilder = new AdRequest.Builder();

            ad.LoadAd(requestBuilder.Build());
            ad.SetMinimumWidth(500);
            ad.SetMinimumHeight(90);
            requestBuilder.AddTestDevice("YOUR_TEST_DEVICE_ID");

            //---Ad row---
            TableRow.LayoutParams adscontentLayoutParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            adscontentLayoutParams.Weight = 3;
            adscontentLayoutParams.Gravity = GravityFlags.CenterHorizontal;
            // The ad cell spans three table columns, is centered horizontally, and is 90 high to
            // match the banner's minimum height.
            adscontentLayoutParams.Span = 3;
            adscontentLayoutParams.Height = 90;


            TableRow.LayoutParams adstextViewLayoutParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            adstextViewLayoutParams.Weight = 2;



            //---TextView---
            TextView footerTextAd = new TextView(this);
            footerTextAd.SetHeight(30);

            adsTableRow.AddView(ad);
            footerText.AddView(footerTextAd);

            adsTableLayout.AddView(adsTableRow, adscontentLayoutParams);
            adsTableLayout.AddView(footerText, adstextViewLayoutParams);

            dataGridContent.AddView(adsTableLayout);

            dataGrid.GridTapped += HandleGridTappedEventHandler;

            // Builds the display columns and, through RefreshDataGrid, does the first data load,
            // which also creates viewModel.
            ApplyColumns();


        }


        /// <summary>
        /// Replaces the grid's columns with the on-screen layout and reloads data. ExportToExcel
        /// also calls it to undo the export layout set by ApplyExportExcelFormat.
        /// </summary>
        private void ApplyColumns()
        {
            dataGrid.Columns.Clear();

            Syncfusion.SfDataGrid.GridTextColumn titleColunm = new Syncfusion.SfDataGrid.GridTextColumn()
            {
                MappingName = "Title",
                HeaderText = "Title",
                LineBreakMode = LineBreakMode.NoWrap,
                TextAlignment = GravityFlags.Start | GravityFlags.Center,
            };

            // Custom format with a negative section: 1234.5 shows as 1,234.50 and -1234.5 as
            // (1,234.50). The header takes the currency symbol from settings each time the columns
            // are rebuilt.
            Syncfusion.SfDataGrid.GridTextColumn sumActivityColunm = new Syncfusion.SfDataGrid.GridTextColumn()
            {
                MappingName = "SumActivity",
                HeaderText = "Sum " + Helpers.Settings.CurrencySymbol,
                Width = 131,
                Format = "#,##0.00;(#,##0.00)",
                TextAlignment = GravityFlags.CenterVertical | GravityFlags.Right,
            };


            dataGrid.Columns.Add(titleColunm);
            dataGrid.Columns.Add(sumActivityColunm);



            RefreshDataGrid();

        }




        // -- menu
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // Details is started with StartActivityForResult. When it returns Ok, its
            // archiveViewMode extra (false if absent) becomes the current mode and the list is
            // reloaded; other results leave both mode and grid as they were.
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                archiveViewMode = data.GetBooleanExtra("archiveViewMode", false);
                RefreshDataGrid();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;

            // Each handled item returns true to consume the click; any other item goes to the base
            // class.
            switch (itemId)

            {

                case Resource.Id.pdfExport:

                    ExportToPdf();
                    return true;

                case Resource.Id.excelExport:

                    ExportToExcel();
                    return true;

                case Resource.Id.menuHelp:

                    #region OpenWebPage

                    // Opens the help page in whichever app handles the view action for a web
                    // address.
                    var uri = Android.Net.Uri.Parse("http://moneyhelp.example/p/money-in-out.html");
                    var intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);

                    #endregion OpenWebPage

                    return true; // no need to go to next action


                case Resource.Id.menuAddTitle:
                    // Reloads first so viewModel is current; AddEditTitle(0) then opens the dialog
                    // in New mode.
                    RefreshDataGrid();
                    AddEditTitle(0);
                    return true;

                case Resource.Id.menuArchivedList:
                    // Switching modes reloads the list, and RefreshDataGrid invalidates the menu
                    // so OnPrepareOptionsMenu swaps which mode item is enabled.
                    archiveViewMode = true;
                    RefreshDataGrid();
                    return true;

                case Resource.Id.menuNormalList:
                    archiveViewMode = false;
                    RefreshDataGrid();

                    return true;

                case Resource.Id.settingsPage:
                    GoSettings();
                    return true;

                case Android.Resource.Id.Home:

                    // The toolbar Home button closes this activity directly, without the exit
                    // confirmation used for the back key.
                    Finish(); // back key onthe left corner

                    return true;

                default:

                    return base.OnOptionsItemSelected(item);
            }
        }

        private void GoSettings()
        {
            var page = new Intent(this, typeof(SettingsPage));
            StartActivity(page);

            // Called right after StartActivity so the slide animation applies to that transition.
            this.OverridePendingTransition(Resource.Animation.slide_in, Resource.Animation.slide_out);
        }




        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu, menu);

            return base.OnCreateOptionsMenu(menu);
        }




        private void DataGrid_GridViewCreated(object sender, GridViewCreatedEventArgs e)
        {
        }





        private void DataGrid_GridLongPressed(object sender, GridLongPressedEventsArgs e)
        {
            // The header row has no record behind it, and IDs below 1 are not treated as stored
            // rows.
            if (e.RowColumnindex.RowIndex != GridIndexResolver.GetHeaderIndex(dataGrid))
            {
                int eventID = (e.RowData as EventTbl).ID;
                if (eventID >= 1)
                    AddEditTitle(eventID);
            }
        }


        private void HandleGridTappedEventHandler(object sender, GridTappedEventsArgs e)
        {

            if (e.RowColumnindex.RowIndex != GridIndexResolver.GetHeaderIndex(dataGrid))
            {

                int eventID = (e.RowData as EventTbl).ID;
                // The current mode goes along with the ID so Details opens the record in the same
                // archive state.
                if (eventID >= 1)
                    GoToDetails(archiveViewMode, eventID);


            }

        }

        private void GoToDetails(bool ArchiveViewMode, int EventTblID)
        {
            var page = new Intent(this, typeof(Details));
            page.PutExtra("EventId", EventTblID);
            page.PutExtra("archiveViewMode", ArchiveViewMode);
            // Request code 0; OnActivityResult acts only on an Ok result.
            StartActivityForResult(page, 0);

            this.OverridePendingTransition(Resource.Animation.slide_in, Resource.Animation.slide_out);

        }

        /// <summary>
        /// Shows the title dialog. An ID of 0 or less means New; 1 or more means Edit of that
        /// record, whose title is looked up in viewModel.Events. New gets Ok, which saves and opens
        /// Details; an active record gets Ok (save and reload) and Archive; an archived record gets
        /// only UnArchive. Cancel appears in every case.
        /// </summary>
        private void AddEditTitle(int eventID)
        {


            Android.Support.V7.App.AlertDialog.Builder alertDialogBuilder = new Android.Support.V7.App.AlertDialog.Builder(this);


            // Kept in a field because the save methods read its Text after the dialog closes; each
            // call replaces it with a new box.
            userInput = new EditText(this.BaseContext);
            // Titles are capped at 200 characters as they are typed.
            userInput.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(200) });

            string eventModeLabel = string.Empty;
            string eventTitleString = string.Empty;
            string messageString = string.Empty;

            if (eventID <= 0)
            {
                eventModeLabel = "New";
                messageString = "Enter new Title";
            }

            if (eventID >= 1)
            {

                eventModeLabel = "Edit";
                eventTitleString = viewModel.Events.Where(d => d.ID == eventID).Select(d => d.Title).FirstOrDefault();
                messageString = eventModeLabel + ": " + eventTitleString;
            }

            alertDialogBuilder.SetTitle(eventModeLabel);
            userInput.Text = eventTitleString;






            TableLayout layout = new TableLayout(this);
            TableRow row = new TableRow(this);
            TableLayout.LayoutParams tableParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            TableRow.LayoutParams rowParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            // 20-pixel side margins keep the text box away from the dialog edges.
            rowParams.SetMargins(20, 0, 20, 0);
            rowParams.Weight = 1;


            layout.AddView(row, tableParams);
            row.AddView(userInput, rowParams);

            alertDialogBuilder.SetView(layout);

            alertDialogBuilder.SetMessage(messageString);



            alertDialogBuilder.SetNeutralButton("Cancel", (senderAlert, args) =>
            {

            });
            if (eventID <= 0)
                alertDialogBuilder.SetPositiveButton("Ok", (sender, e) =>
                {
                    SaveTitleAddDetails(0);


                });


            // Editing is offered only for active records; an archived record can only be
            // unarchived, so its title cannot be changed here.
            if (eventID >= 1 && !archiveViewMode)
            {
                alertDialogBuilder.SetPositiveButton("Ok", (sender, e) =>
                {
                    SaveTitle(eventID);
                    RefreshDataGrid();
                });
                alertDialogBuilder.SetNegativeButton("Archive", (sender, e) =>
                {
                    ArchiveTheEvent(eventID);

                });
            }

            if (eventID >= 1 && archiveViewMode)
                alertDialogBuilder.SetPositiveButton("UnArchive", (sender, e) =>
                {
                    UnArchiveTheEvent(eventID);


                });

            alertDialogBuilder.Show();
        }


        /// <summary>
        /// Marks a record archived by writing a new object with the same ID and the stored title,
        /// so the update keyed on ID keeps the title and flips the flag. The list is then reloaded,
        /// so in active mode the record drops out of the grid, and a snackbar names it.
        /// </summary>
        private void ArchiveTheEvent(int eventID)
        {



            EventTbl itemToEdit = _connection.Get<EventTbl>(eventID);


            EventTbl updateData = new EventTbl();
            updateData.Archived = true;
            updateData.Title = itemToEdit.Title;
            updateData.ID = eventID;

            try
            {
                // UPDATE ONLY BASED ON primary key --- PK is ID
                _connection.Update(updateData);
            }
            catch (Exception)
            {
            }





            RefreshDataGrid();

            Snackbar.Make(
                _firstMainLayout,
               string.Format("Archived: `{0}` ", itemToEdit.Title), Snackbar.LengthShort)
               .Show();



        }


        private void UnArchiveTheEvent(int eventID)
        {
            // Mirror of ArchiveTheEvent with the flag cleared; in archive mode the record drops
            // out of the list after the reload.
            EventTbl itemToEdit = _connection.Get<EventTbl>(eventID);

            EventTbl updateData = new EventTbl();
            updateData.Archived = false;
            updateData.Title = itemToEdit.Title;
            updateData.ID = eventID;

            try
            {
                // UPDATE ONLY BASED ON primary key --- PK is ID
                _connection.Update(updateData);
            }
            catch (Exception)
            {
            }

            RefreshDataGrid();

            Snackbar.Make(
               _firstMainLayout,
              string.Format("Unarchived: `{0}`", itemToEdit.Title), Snackbar.LengthShort)
              .Show();

        }



        // Called each time before the menu is displayed -- sets menu item visibility
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            IMenuItem normalListMenuItem;
            IMenuItem archivedMenuItem;
            IMenuItem addTitleItem;

            // Only the item that switches away from the current mode is enabled, and Add Title is
            // hidden while archived records are shown. This runs again after each
            // InvalidateOptionsMenu in RefreshDataGrid.
            normalListMenuItem = menu.FindItem(Resource.Id.menuNormalList);
            archivedMenuItem = menu.FindItem(Resource.Id.menuArchivedList);
            addTitleItem = menu.FindItem(Resource.Id.menuAddTitle);

            if (archiveViewMode)
            {
                // hide Add Title

                addTitleItem.SetVisible(false);


                archivedMenuItem.SetEnabled(false);


                normalListMenuItem.SetEnabled(true);
            }

            if (!archiveViewMode)
            {
                // show Add Title

                addTitleItem.SetVisible(true);


                archivedMenuItem.SetEnabled(true);


                normalListMenuItem.SetEnabled(false);
            }

            return true;
        }





        /// <summary>
        /// The two branches differ only in the repository flag and the title: false loads active
        /// records with the plain app name, true loads archived records with " - Archive" appended.
        /// In both, the grid is cleared first and then bound to a new repository's Events.
        /// </summary>
        private void RefreshDataGrid()
        {


            if (!archiveViewMode)
            {
                dataGrid.ItemsSource = null; // clear
                viewModel = new RepEventsRepository(false);
                dataGrid.ItemsSource = viewModel.Events;

                Title = this.Resources.GetString(Resource.String.app_name); // Reset the tiltle
                InvalidateOptionsMenu(); // refresh menu
            }

            else
            {
                dataGrid.ItemsSource = null; // clear
                viewModel = new RepEventsRepository(true);
                dataGrid.ItemsSource = viewModel.Events;

                Title = this.Resources.GetString(Resource.String.app_name) + " - Archive"; // Reset the tiltle
                InvalidateOptionsMenu(); // refresh Menu
            }
        }

        private void SaveTitleAddDetails(int eventID)
        {

            // Used by the New dialog's Ok. Empty input does nothing: there is no insert and
            // Details does not open.
            if (eventID <= 0 && !string.IsNullOrEmpty(userInput.Text))
            {

                SaveTitle(eventID);
                RefreshDataGrid();


                // get the latest generated ID
                int lastID = _connection.ExecuteScalar<int>("SELECT seq FROM sqlite_sequence WHERE name='EventTbl'");

                GoToDetails(archiveViewMode, lastID);
            }
        }

        /// <summary>
        /// Writes the text box contents as the title. An ID of 1 or more updates that row by
        /// primary key; an ID of 0 inserts only when the box is not empty; a negative ID writes
        /// nothing.
        /// </summary>
        private void SaveTitle(int eventID)

        {
            EventTbl record = new EventTbl();

            record.Title = userInput.Text;
            record.ID = eventID;
            // Update also sets the flag to false, which matches the dialog offering edits only for
            // active records.
            record.Archived = false;
            try
            {
                if (eventID >= 1)
                {


                    _connection.Update(record);




                }

                if (eventID == 0) // a new reocd
                {
                    if (userInput.Text != null && userInput.Text != string.Empty)
                        _connection.Insert(record);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the row by primary key and reloads the list; IDs below 1 are ignored.
        /// </summary>
        private void DeleteEvent(int eventID)
        {
            if (eventID >= 1)
            {
                _connection.Delete<EventTbl>(eventID);
                RefreshDataGrid();
            }
        }


        public override void OnBackPressed()
        {
            // The back key asks for confirmation instead of closing at once.
            ConfirmExit();
        }

        void ConfirmExit()
        {
            // Instantiate builder variable
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);

            // set title
            builder.SetTitle("Confirm exit");

            // set dialog message
            builder
                .SetMessage("Do you really want to exit")

                .SetPositiveButton("Exit", (senderAlert, args) =>
                {
                    // FinishAffinity closes this activity together with the activities below it in
                    // the task that share its affinity.
                    FinishAffinity();

                })
                .SetNegativeButton("Cancel", (senderAlert, args) =>
                {


                });
            Dialog dialog = builder.Create();
            dialog.Show();
        }



        /// <summary>
        /// Exports the grid as it is currently bound (current mode and on-screen columns) to an
        /// in-memory PDF, then writes the bytes to a new time-stamped file in the MoneyInOut
        /// folder. If the write throws, a snackbar shows the message and the method returns; on
        /// success a snackbar offers Open.
        /// </summary>
        private async void ExportToPdf()
        {
            //Initialize the PDF Exporting Controller
            DataGridPdfExportingController pdfExport = new DataGridPdfExportingController();
            //Initialize the PDF export options 

            DataGridPdfExportOption options = new DataGridPdfExportOption();


            // All columns fit across one page. Because widths and heights are not taken from the
            // grid, every column is 100 wide and every row 39 high.
            options.FitAllColumnsInOnePage = true;
            options.ApplyGridStyle = false;
            options.ExportColumnWidth = false;
            options.ExportRowHeight = false;
            options.DefaultColumnWidth = 100;
            options.DefaultRowHeight = 39;



            //Initializing a stream for document saving
            MemoryStream stream = new MemoryStream();

            //Exporting SfDataGrid to PDF
            PdfDocument pdfDocument = pdfExport.ExportToPdf(dataGrid, options);
            pdfDocument.Save(stream);


            {
                #region Mono Save and Launch
                // The document has already been saved into the stream, so it can be closed before
                // the file is written.
                pdfDocument.Close(true);
                // ToFileTime is a count of 100-nanosecond ticks, so exports made at different
                // moments get different names, e.g. MIO-Titles-133000000000000000.pdf.
                pdfFileName = "MIO-Titles-" + DateTime.Now.ToFileTime() + ".pdf";

                //Saving the file
                var file = new Java.IO.File(myDir, pdfFileName);

                Helpers.Settings.DatabasePath = documentsPath;

                try
                {
                    FileOutputStream outs = new FileOutputStream(file);


                    // ToArray copies the whole stream buffer whatever the stream's current
                    // position is.
                    byte[] byteData = stream.ToArray();

                    await outs.WriteAsync(byteData);
                    await outs.FlushAsync();
                    outs.Close();
                }
                catch (Exception ex)
                {
                    Snackbar.Make(_firstMainLayout, "PDF not created: " + ex.Message, Snackbar.LengthLong).Show();
                    return;
                }



                #endregion


                #region On Complete
                // On Complete
                Snackbar.Make(
               _firstMainLayout,
              "PDF Created",
              Snackbar.LengthLong)

              .SetAction("Open", action =>
              {

                  OpenPDF(); // launch PDF
              })
              .Show();

                #endregion On Complete


            }
        }



        private async void ExportToExcel()
        {
            // The exporter reads the grid's current columns, so the export layout must be in place
            // first. ApplyColumns then restores the screen layout before the try, so it comes back
            // even when the file write fails.
            ApplyExportExcelFormat();

            #region GET the To Excel Format
            DataGridExcelExportingController excelExportingController = new DataGridExcelExportingController();
            //Excel export options
            DataGridExcelExportingOption excelExportingOption = new DataGridExcelExportingOption();
            excelExportingOption.ExportColumnWidth = false;
            excelExportingOption.ExportHeader = true;
            excelExportingOption.ExportRowHeight = false;
            //Set DefaultColumnWidth in excel
            excelExportingOption.DefaultColumnWidth = 131;
            //Exporting to DataGrid
            ExcelEngine excelEngine = excelExportingController.ExportToExcel(dataGrid, excelExportingOption);
            //Get the excel application object
            IWorkbook workBook = excelEngine.Excel.Workbooks[0];
            //Memory stream to save the excel
            MemoryStream stream = new MemoryStream();
            //Save the workbook as an excel file
            workBook.SaveAs(stream);
            //Release the resources occupied by workbook
            workBook.Close();
            //Release the resources occupied by excel engine
            excelEngine.Dispose();
            #endregion To Excel Format



            #region Mono Save and Launch

            // Same time-stamped naming as the PDF export, with the .xlsx extension.
            excelFileName = "MIO-Titles-" + DateTime.Now.ToFileTime() + ".xlsx";

            //Saving the file
            Java.IO.File file = new Java.IO.File(myDir, excelFileName);

            ApplyColumns();

            try
            {

                FileOutputStream outs = new FileOutputStream(file);


                byte[] byteData = stream.ToArray();

                await outs.WriteAsync(byteData);
                await outs.FlushAsync();
                outs.Close();

            }
            catch (Exception ex)
            {
                Snackbar.Make(_firstMainLayout, "Spreadsheet not created: " + ex.Message, Snackbar.LengthLong).Show();
                return;
            }

            #endregion


            #region On Complete

            Snackbar.Make(
                _firstMainLayout,
               "Spreadsheet Created",
               Snackbar.LengthLong)

               .SetAction("Open", action =>
               {

                   OpenExcel(); // launch spreadsheet
               })
               .Show();

            #endregion On Complete

        }

        /// <summary>
        /// Opens the last exported PDF in an external viewer through a file URI. Nothing happens if
        /// the file cannot be read, and an exception from starting the viewer, such as when no app
        /// handles the type, is caught here.
        /// </summary>
        private void OpenPDF()
        {
            Java.IO.File _file = new Java.IO.File(myDir, pdfFileName);



            if (_file.CanRead())
            {
                Intent intent = new Intent(Intent.ActionView);
                Android.Net.Uri uri = Android.Net.Uri.FromFile(_file);
                intent.SetDataAndType(uri, "application/pdf");
                // NewTask starts the viewer in its own task; ClearWhenTaskReset removes it when
                // this task is reset from the launcher.
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                try
                {
                    StartActivity(intent);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Same as OpenPDF, but for the last spreadsheet and with the spreadsheet MIME type.
        /// </summary>
        private void OpenExcel()
        {
            Java.IO.File _file = new Java.IO.File(myDir, excelFileName);


            if (_file.CanRead())
            {
                Intent intent = new Intent(Intent.ActionView);
                Android.Net.Uri uri = Android.Net.Uri.FromFile(_file);
                intent.SetDataAndType(uri, "application/vnd.ms-excel");
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                try
                {
                    StartActivity(intent);
                }
                catch (Exception)
                {
                }
            }

        }


        /// <summary>
        /// Export layout: a left-aligned title and the sum in the standard numeric format, which
        /// uses the current culture's separators and a minus sign instead of parentheses. For
        /// example, -1234.5 becomes -1,234.50 under an en-US culture. Like ApplyColumns, it ends
        /// with a reload.
        /// </summary>
        private void ApplyExportExcelFormat()
        {
            dataGrid.Columns.Clear();

            Syncfusion.SfDataGrid.GridTextColumn titleColunm = new Syncfusion.SfDataGrid.GridTextColumn()
            {
                MappingName = "Title",
                HeaderText = "Title",
                TextAlignment = GravityFlags.Left,
                LineBreakMode = LineBreakMode.NoWrap
            };

            Syncfusion.SfDataGrid.GridTextColumn sumActivityColunm = new Syncfusion.SfDataGrid.GridTextColumn()
            {
                MappingName = "SumActivity",
                HeaderText = "Sum " + Helpers.Settings.CurrencySymbol,
                Width = 131,
                Format = "n",
                TextAlignment = GravityFlags.Right,
            };


            dataGrid.Columns.Add(titleColunm);
            dataGrid.Columns.Add(sumActivityColunm);

            RefreshDataGrid();

        }

    }
}
