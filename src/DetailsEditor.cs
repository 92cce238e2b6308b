/*
 * OnCreate loads the ActivityTbl row named by the intent, or starts a new one dated today, and
 * copies it into three text boxes; the Save button parses them back, inserts or updates the row,
 * and closes the screen with an Ok result.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using SQLite.Net;

namespace MoneyInOut {
    // One entry of a title: its Date, Description and Money ("activityId" 0 = a new entry of "eventId").
    [Activity(Label = "Entry", Theme = "@style/MyTheme.Base")]
    public class DetailsEditor : AppCompatActivity {
        private SQLiteConnection _connection;
        private ActivityTbl _activity;
        private EditText _date;
        private EditText _description;
        private EditText _money;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activityDetailsEditor);

            // Kept in a field for the activity's life because Save uses the same connection later.
            _connection = new SQLite_Android().GetConnection();
            var activityId = Intent.GetIntExtra("activityId", 0);
            // Any id below 1, including the 0 given when the extra is missing, means a new row
            // whose ID stays 0 until Save inserts it.
            _activity = activityId >= 1
                ? _connection.Get<ActivityTbl>(activityId)
                : new ActivityTbl() { EventTblID = Intent.GetIntExtra("eventId", 0), Date = DateTime.Today };

            _date = FindViewById<EditText>(Resource.Id.txtDate);
            _description = FindViewById<EditText>(Resource.Id.txtDescription);
            _money = FindViewById<EditText>(Resource.Id.txtMoney);
            _date.Text = _activity.Date.ToString("dd/MM/yyyy");
            _description.Text = _activity.Description;
            _money.Text = activityId >= 1 ? _activity.Money.ToString() : string.Empty;
            FindViewById<Button>(Resource.Id.btnSave).Click += (sender, e) => Save();
        }

        // A date or money that can't be read saves nothing.
        private void Save() {
            // The / in the pattern stands for the current culture's date separator, the same one
            // the ToString in OnCreate used, so an unedited date parses back.
            if (!DateTime.TryParseExact(_date.Text, "dd/MM/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                || !double.TryParse(_money.Text, out var money)) {
                return;
            }
            _activity.Date = date;
            _activity.Description = _description.Text;
            _activity.Money = money;
            // ID 0 marks a row not yet stored; Insert assigns its AutoIncrement ID.
            if (_activity.ID >= 1) {
                _connection.Update(_activity);
            } else {
                _connection.Insert(_activity);
            }
            // Returns the very intent that started this screen, so the caller gets back its own
            // extras.
            SetResult(Result.Ok, Intent);
            Finish();
            OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
        }
    }
}
