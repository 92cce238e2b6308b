// Stand-in for the phone that runs the app (no Android device or emulator here): the activity stack, the open
// dialog, the snackbar or toast, the intents sent to other apps, the app's resource files, and the user's input
// as typed commands (menu, type, click, press, tap, longpress, doubletap, back), with the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Syncfusion.SfDataGrid;

namespace Android {
    public static class Phone {
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Intent> Intents = new List<Intent>(); // sent to other apps by the last command
        public static Dialog Dialog;
        public static Snackbar Note; // the snackbar or toast on screen
        public static Activity Top => Activities.LastOrDefault();
        private static Type _resource;
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public static void Start(Assembly app) {
            Activities.Clear();
            Intents.Clear();
            Dialog = null;
            Note = null;
            _resource = app.GetTypes().First(t => t.Name == "Resource");
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Launch(new Intent(Application.Context, launcher), null, 0, 0);
        }

        internal static void Launch(Intent intent, Activity caller, int requestCode, int at) {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            var label = intent.Component.GetCustomAttribute<ActivityAttribute>()?.Label ?? "";
            // Only a whole @string/ label is looked up; other resource references stay as written,
            // though Android would resolve them.
            activity.Title = label.StartsWith("@string/") ? String(label.Substring(8)) : label;
            Activities.Insert(at, activity);
            // Only OnCreate and OnCreateOptionsMenu run, one after the other; OnStart and
            // OnResume, which a device calls, are never called.
            activity.OnCreate(null);
            activity.OnCreateOptionsMenu(activity.OptionsMenu);
        }

        public static void Run(string line) {
            Intents.Clear();
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            if (Top == null) {
                throw new InvalidOperationException("the app is closed");
            }
            if (Dialog != null && words[0] != "type" && words[0] != "press") {
                throw new InvalidOperationException("a dialog is open: press one of its buttons");
            }
            switch (words[0]) {
                case "menu":
                    ChooseMenuItem(rest);
                    break;
                case "type":
                    if (Dialog != null) {
                        Dialog.View.Tree().OfType<EditText>().First().Text = rest;
                    } else {
                        var field = rest.Split(' ', 2);
                        ((EditText)ScreenView(field[0])).Text = field.Length > 1 ? field[1] : "";
                    }
                    break;
                case "click":
                    ((Button)ScreenView(rest)).PerformClick();
                    break;
                case "press":
                    Press(rest);
                    break;
                case "tap":
                case "longpress":
                case "doubletap":
                    var at = rest.Split(' ').Select(int.Parse).ToArray();
                    var grid = Top.Content.Tree().OfType<SfDataGrid>().FirstOrDefault() ?? throw new InvalidOperationException("no grid on screen");
                    grid.Touch(words[0], at[0], at.Length > 1 ? at[1] : 0);
                    break;
                case "back":
                    Top.OnBackPressed();
                    break;
                default:
                    throw new InvalidOperationException("unknown command: " + line);
            }
        }

        private static View ScreenView(string id) {
            return Top.FindViewById(Id(id)) ?? throw new InvalidOperationException("no view " + id + " on screen");
        }

        private static void ChooseMenuItem(string id) {
            var top = Top;
            top.OnPrepareOptionsMenu(top.OptionsMenu);
            var item = id == "home"
                ? (HasUpArrow(top) ? new MenuItem(Android.Resource.Id.Home, id) : null)
                : top.OptionsMenu.Items.FirstOrDefault(i => i.Name == id && i.Visible && i.Enabled);
            top.OnOptionsItemSelected(item ?? throw new InvalidOperationException("no menu item " + id + " to choose"));
        }

        private static void Press(string label) {
            if (Dialog != null) {
                var button = Dialog.Buttons.FirstOrDefault(b => b.Text == label);
                if (button.Text == null) {
                    throw new InvalidOperationException("the dialog has no button " + label);
                }
                Dialog = null;
                button.Handler?.Invoke(null, EventArgs.Empty);
            } else if (NoteShown() && Note.ActionText == label) {
                var note = Note;
                Note = null;
                note.Action(note.View);
            } else {
                throw new InvalidOperationException("nothing to press: " + label);
            }
        }

        // A snackbar shows on its own screen only; a toast (no view) on any.
        private static bool NoteShown() {
            return Note != null && (Note.View == null || Note.View.Context == Top);
        }

        private static bool HasUpArrow(Activity activity) {
            return (activity as AppCompatActivity)?.SupportActionBar?.HomeAsUp == true;
        }

        public static string Screen() {
            var top = Top;
            if (top == null) {
                return "(the app is closed)\n";
            }
            top.OnPrepareOptionsMenu(top.OptionsMenu);
            var screen = new StringBuilder($"== {top.Title} ==\n");
            screen.Append("menu: " + string.Join(" ", top.OptionsMenu.Items.Where(i => i.Visible).Select(i => i.Enabled ? i.Name : "(" + i.Name + ")")));
            if (HasUpArrow(top)) {
                screen.Append(" home");
            }
            screen.Append('\n');
            foreach (var view in top.Content?.Tree() ?? Enumerable.Empty<View>()) {
                if (view is SfDataGrid grid) {
                    screen.Append(grid.Text());
                } else if (view is EditText field && view.Id != 0) {
                    screen.Append($"{Name("Id", view.Id)}: {field.Text}\n");
                } else if (view is Button && view.Id != 0) {
                    screen.Append($"[{Name("Id", view.Id)}]\n");
                }
            }
            if (Dialog != null) {
                screen.Append($"dialog: {Dialog.Title} - {Dialog.Message}\n");
                foreach (var field in Dialog.View?.Tree().OfType<EditText>() ?? Enumerable.Empty<EditText>()) {
                    screen.Append($"  text: {field.Text}\n");
                }
                screen.Append("  buttons: " + string.Join(" | ", Dialog.Buttons.Select(b => b.Text)) + "\n");
            }
            if (NoteShown()) {
                screen.Append($"{(Note.View == null ? "toast" : "snackbar")}: {Note.Text}{(Note.ActionText == null ? "" : " [" + Note.ActionText + "]")}\n");
            }
            foreach (var intent in Intents) {
                screen.Append($"to another app: {intent}\n");
            }
            return screen.ToString();
        }

        // The app's resources: the ids in its Resource class, the files in its Resources folder.
        internal static string Name(string kind, int id) {
            // A missing id throws InvalidOperationException, where Android throws
            // Resources.NotFoundException; only the message names it.
            return _resource.GetNestedType(kind).GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == id)?.Name
                ?? throw new InvalidOperationException($"Resources$NotFoundException: {kind} 0x{id:x}");
        }

        internal static int Id(string name) {
            var field = _resource.GetNestedType("Id").GetField(name) ?? throw new InvalidOperationException("no id named " + name);
            return (int)field.GetRawConstantValue();
        }

        internal static XElement Xml(string folder, string kind, int id) {
            return XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", folder, Name(kind, id) + ".xml"));
        }

        internal static string String(string name) {
            var strings = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml"));
            return strings.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
        }

        internal static string IdName(XElement element) {
            var id = (string)element.Attribute(AndroidNs + "id");
            return id?.Substring(id.IndexOf('/') + 1);
        }

        internal static View Inflate(Context context, XElement element) {
            // The element's last dotted name part picks a View type from this assembly, and only
            // android:id is read; attributes such as text or hint, which Android's inflater
            // applies, are ignored.
            var type = typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName.Split('.').Last() && typeof(View).IsAssignableFrom(t));
            var view = (View)Activator.CreateInstance(type, context);
            var id = IdName(element);
            if (id != null) {
                view.Id = Id(id);
            }
            foreach (var child in element.Elements()) {
                ((ViewGroup)view).AddView(Inflate(context, child));
            }
            return view;
        }
    }
}
