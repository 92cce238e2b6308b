/*
 * Reads and writes two string settings; each access fetches the preferences afresh and each set
 * commits synchronously. Unset keys give "$" for the currency symbol and an empty database path.
 */
using Android.App;
using Android.Content;

namespace MoneyInOut.Helpers {
    // Kept in Android's shared preferences.
    public static class Settings {
        private static ISharedPreferences Preferences => Application.Context.GetSharedPreferences("MoneyInOut.Settings", FileCreationMode.Private);

        public static string CurrencySymbol {
            get => Preferences.GetString("currency_symbol", "$");
            set => Preferences.Edit().PutString("currency_symbol", value).Commit();
        }

        public static string DatabasePath {
            get => Preferences.GetString("database_path", string.Empty);
            set => Preferences.Edit().PutString("database_path", value).Commit();
        }
    }
}
