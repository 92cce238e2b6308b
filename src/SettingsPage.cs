/*
 * Shows the stored currency symbol in a text box; Save stores whatever was typed, empty text
 * included, and goes back to MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;

namespace MoneyInOut {
    // Sets the currency symbol; the main screen starts anew to show it.
    [Activity(Label = "Settings", Theme = "@style/MyTheme.Base")]
    public class SettingsPage : AppCompatActivity {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activitySettings);

            var currencySymbol = FindViewById<EditText>(Resource.Id.txtCurrencySymbol);
            currencySymbol.Text = Helpers.Settings.CurrencySymbol;
            FindViewById<Button>(Resource.Id.btnSave).Click += (sender, e) => {
                Helpers.Settings.CurrencySymbol = currencySymbol.Text;
                var main = new Intent(this, typeof(MainActivity));
                // ClearTop removes this screen and any others above the existing MainActivity,
                // which is then created again and so reads the new symbol.
                main.SetFlags(ActivityFlags.ClearTop);
                StartActivity(main);
                OverridePendingTransition(Resource.Animation.pull_in_left, Resource.Animation.slide_to_right);
            };
        }
    }
}
