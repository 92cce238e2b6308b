// Stand-in for Mono.Android's Android.App and Android.Support.V7.App (AppCompat): activities on the phone's
// stack (Phone), started, finished with their results, recreated; dialogs that stay open until a button is pressed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App {
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Application : Context {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context {
        internal View Content;
        internal readonly Menu OptionsMenu = new Menu();
        internal Activity Caller;
        internal int RequestCode;
        private Result _resultCode = Result.Canceled;
        private Intent _resultData;

        public Intent Intent { get; internal set; }
        public string Title { get; set; }
        public Context BaseContext => this;
        public MenuInflater MenuInflater => new MenuInflater(this);
        public Resources Resources => new Resources();

        protected internal virtual void OnCreate(Bundle savedInstanceState) {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResID) => Content = Phone.Inflate(this, Phone.Xml("layout", "Layout", layoutResID));

        public View FindViewById(int id) => Content?.Tree().FirstOrDefault(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void StartActivity(Intent intent) => StartActivityForResult(intent, -1);

        public void StartActivityForResult(Intent intent, int requestCode) {
            if (intent.Component == null) {
                Phone.Intents.Add(intent); // another app's: recorded, not run
                return;
            }
            var existing = Phone.Activities.FindIndex(a => a.GetType() == intent.Component);
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && existing >= 0) {
                Phone.Activities.RemoveRange(existing, Phone.Activities.Count - existing);
            }
            // Unlike a device, where StartActivity returns before the new activity's OnCreate
            // runs, here OnCreate runs inside this call.
            Phone.Launch(intent, requestCode >= 0 ? this : null, requestCode, Phone.Activities.Count);
        }

        /// <summary>
        /// Loads both animation files, so an unknown id throws, but plays nothing, unlike a device.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) {
            Phone.Xml("anim", "Animation", enterAnim);
            Phone.Xml("anim", "Animation", exitAnim);
        }

        /// <summary>
        /// Does nothing here; on a device it makes OnCreateOptionsMenu run again, while here only
        /// the OnPrepareOptionsMenu call before each screen reflects changes.
        /// </summary>
        public void InvalidateOptionsMenu() {
        }

        public void SetResult(Result resultCode, Intent data) {
            _resultCode = resultCode;
            _resultData = data;
        }

        public void Finish() {
            if (Phone.Activities.Remove(this)) {
                // The caller's OnActivityResult runs at once, inside Finish; a device delivers it
                // later, before the caller resumes.
                Caller?.OnActivityResult(RequestCode, _resultCode, _resultData);
            }
        }

        public void FinishAffinity() => Phone.Activities.Clear();

        public void Recreate() {
            var at = Phone.Activities.IndexOf(this);
            Phone.Activities.RemoveAt(at);
            // The new instance gets OnCreate(null); a device passes it the Bundle saved from the
            // old one.
            Phone.Launch(Intent, Caller, RequestCode, at);
        }
    }

    public class Dialog {
        internal string Title;
        internal string Message;
        internal View View;
        internal readonly List<(string Text, EventHandler Handler)> Buttons = new List<(string Text, EventHandler Handler)>();

        public void Show() => Phone.Dialog = this;
    }
}

namespace Android.Support.V7.App {
    using Android.App;
    using Android.Support.V7.Widget;

    public class AppCompatActivity : Activity {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Toolbar toolbar) => SupportActionBar = new ActionBar();
    }

    public class ActionBar {
        internal bool HomeAsUp;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    public class AlertDialog : Dialog {
        public class Builder {
            private readonly AlertDialog _dialog = new AlertDialog();
            private (string Text, EventHandler Handler) _neutral, _negative, _positive;

            public Builder(Context context) {
            }

            public Builder SetTitle(string title) {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message) {
                _dialog.Message = message;
                return this;
            }

            public Builder SetView(View view) {
                _dialog.View = view;
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler handler) {
                _neutral = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler handler) {
                _negative = (text, handler);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler handler) {
                _positive = (text, handler);
                return this;
            }

            public AlertDialog Create() {
                _dialog.Buttons.Clear();
                _dialog.Buttons.AddRange(new[] { _neutral, _negative, _positive }.Where(b => b.Text != null));
                return _dialog;
            }

            public AlertDialog Show() {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
