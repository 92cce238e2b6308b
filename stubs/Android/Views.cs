// Stand-in for Mono.Android's views, widgets and menus, AppCompat's Toolbar and the Design library's Snackbar:
// a tree of views that the phone (Phone) prints and the user types into, clicks and chooses from.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Views {
    [Flags]
    public enum GravityFlags { Left = 3, Right = 5, CenterVertical = 16, Center = 17, CenterHorizontal = 1, Start = 8388611 }

    public class View {
        public View(Context context) {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }

        internal virtual IEnumerable<View> Tree() => new[] { this };
    }

    public class ViewGroup : View {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) {
        }

        public void AddView(View child) => _children.Add(child);

        /// <summary>
        /// The layout parameters are dropped, where Android stores them on the child, so widths,
        /// weights, gravity and spans set by the app change nothing here.
        /// </summary>
        public void AddView(View child, LayoutParams layoutParams) => _children.Add(child);

        internal override IEnumerable<View> Tree() => base.Tree().Concat(_children.SelectMany(c => c.Tree()));

        public class LayoutParams {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams {
            public MarginLayoutParams(int width, int height) : base(width, height) {
            }

            /// <summary>
            /// Does nothing here; Android keeps the margins for layout.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom) {
            }
        }
    }

    public interface IMenuItem {
        int ItemId { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
    }

    public interface IMenu {
        IMenuItem FindItem(int id);
    }

    public class MenuItem : IMenuItem {
        public MenuItem(int itemId, string name) {
            ItemId = itemId;
            Name = name;
        }

        public int ItemId { get; }
        internal string Name { get; }
        internal bool Visible { get; private set; } = true;
        internal bool Enabled { get; private set; } = true;

        public IMenuItem SetVisible(bool visible) {
            Visible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled) {
            Enabled = enabled;
            return this;
        }
    }

    public class Menu : IMenu {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    public class MenuInflater {
        public MenuInflater(Context context) {
        }

        public void Inflate(int menuRes, IMenu menu) {
            foreach (var item in Phone.Xml("menu", "Menu", menuRes).Elements("item")) {
                var name = Phone.IdName(item);
                ((Menu)menu).Items.Add(new MenuItem(Phone.Id(name), name));
            }
        }
    }
}

namespace Android.Text {
    public interface IInputFilter {
        string Filter(string text);
    }

    public class InputFilterLengthFilter : IInputFilter {
        private readonly int _max;

        public InputFilterLengthFilter(int max) {
            _max = max;
        }

        public string Filter(string text) => text.Length > _max ? text.Substring(0, _max) : text;
    }
}

namespace Android.Widget {
    public class LinearLayout : ViewGroup {
        public LinearLayout(Context context) : base(context) {
        }

        public new class LayoutParams : MarginLayoutParams {
            public LayoutParams(int width, int height) : base(width, height) {
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup {
        public RelativeLayout(Context context) : base(context) {
        }
    }

    public class TableLayout : LinearLayout {
        public TableLayout(Context context) : base(context) {
        }

        public new class LayoutParams : LinearLayout.LayoutParams {
            public LayoutParams(int width, int height) : base(width, height) {
            }
        }
    }

    public class TableRow : LinearLayout {
        public TableRow(Context context) : base(context) {
        }

        public new class LayoutParams : LinearLayout.LayoutParams {
            public LayoutParams(int width, int height) : base(width, height) {
            }

            public int Span { get; set; }
        }
    }

    public class TextView : View {
        public TextView(Context context) : base(context) {
        }

        public virtual string Text { get; set; } = "";

        /// <summary>
        /// Ignored here, where Android sets the view's height.
        /// </summary>
        public void SetHeight(int pixels) {
        }
    }

    public class EditText : TextView {
        private IInputFilter[] _filters = new IInputFilter[0];

        public EditText(Context context) : base(context) {
        }

        public override string Text {
            get => base.Text;
            set => base.Text = _filters.Aggregate(value ?? "", (text, filter) => filter.Filter(text));
        }

        public void SetFilters(IInputFilter[] filters) => _filters = filters;
    }

    public class Button : TextView {
        public Button(Context context) : base(context) {
        }

        public event EventHandler Click;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public enum ToastLength { Short = 0 }

    public class Toast {
        private string _text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };

        /// <summary>
        /// The toast's text takes the snackbar's place and replaces any snackbar shown, whereas on
        /// Android a toast and a snackbar are shown apart.
        /// </summary>
        public void Show() => Phone.Note = new Android.Support.Design.Widget.Snackbar(null, _text);
    }
}

namespace Android.Support.V7.Widget {
    public class Toolbar : View {
        public Toolbar(Context context) : base(context) {
        }
    }
}

namespace Android.Support.Design.Widget {
    // On screen until another snackbar or a toast replaces it; a toast has no view.
    public class Snackbar {
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        internal Snackbar(View view, string text) {
            View = view;
            Text = text;
        }

        internal View View { get; }
        internal string Text { get; }
        internal string ActionText { get; private set; }
        internal Action<View> Action { get; private set; }

        public static Snackbar Make(View view, string text, int duration) {
            // Any non-null view is taken, where Android searches up from the view for a
            // coordinator or content layout and throws only when it finds none. The duration is
            // also ignored here, while Android hides the bar after it.
            return new Snackbar(view ?? throw new ArgumentException("No suitable parent found from the given view."), text);
        }

        public Snackbar SetAction(string text, Action<View> listener) {
            ActionText = text;
            Action = listener;
            return this;
        }

        public void Show() => Phone.Note = this;
    }
}
