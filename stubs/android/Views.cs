// Stand-in for Mono.Android's Android.Views, Android.Widget and Android.Graphics types the app calls:
// plain view objects that keep their text, colours, visibility and state, and raise their events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;
        public Color(uint argb) { this.argb = argb; }
        public byte A => (byte)(argb >> 24);
        public int ToArgb() => (int)argb;
        public static implicit operator int(Color c) => c.ToArgb();

        public static Color Transparent => new Color(0x00000000);
        public static Color Black => new Color(0xFF000000);
        public static Color White => new Color(0xFFFFFFFF);
        public static Color Red => new Color(0xFFFF0000);
        public static Color Green => new Color(0xFF008000);
        public static Color Lime => new Color(0xFF00FF00);
        public static Color Fuchsia => new Color(0xFFFF00FF);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class ColorDrawable : Drawable
    {
        /// <summary>
        /// The colour is ignored.
        /// </summary>
        public ColorDrawable(Color color) { }
    }
}

namespace Android.Views.Animations
{
    public class Animation { }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and an empty Animation comes back, and StartAnimation does nothing, so
        /// no animation ever runs.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) => new Animation();
    }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Left = 3 }

    public enum WindowFeatures { NoTitle = 1 }

    public class WindowManagerLayoutParams
    {
        public int WindowAnimations { get; set; }
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        /// <summary>
        /// This always reports success and changes nothing, and SetBackgroundDrawable is likewise
        /// empty.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetBackgroundDrawable(Drawable drawable) { }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetChecked(bool @checked);
    }

    internal class MenuItem : IMenuItem
    {
        public MenuItem(int id, string idName, string title) { ItemId = id; IdName = idName; Title = title; }
        public int ItemId { get; }
        public string IdName { get; }
        public string Title { get; }
        public bool Checked { get; private set; }
        public IMenuItem SetChecked(bool @checked) { Checked = @checked; return this; }
    }

    public class LayoutInflater
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Host.Inflate(resource, context);
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }
    }

    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;
        internal string IdName;
        internal ViewGroup Parent;
        /// <summary>Background colour (ARGB) or resource; shown as [bg] when not transparent or none.</summary>
        internal bool HasBackground;

        /// <summary>
        /// Only whether the colour is non-transparent is kept, and the colour itself is dropped.
        /// </summary>
        public void SetBackgroundColor(Color color) => HasBackground = color.A != 0;
        public void SetBackgroundResource(int resid) => HasBackground = resid != 0;
        public void StartAnimation(Animation animation) { }

        public bool PerformClick()
        {
            OnClicked();
            Click?.Invoke(this, EventArgs.Empty);
            // This always returns true, unlike Android's performClick, which returns true only
            // when a click listener ran.
            return true;
        }

        internal virtual void OnClicked() { }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id && id != 0 ? this : null;
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        internal override View Find(int id)
        {
            View self = base.Find(id);
            if (self != null) return self;
            foreach (View child in Children)
            {
                View found = child.Find(id);
                if (found != null) return found;
            }
            return null;
        }
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }

    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public string Text { get => text; set => text = value ?? ""; }
        public void SetTextColor(Color color) { }
    }

    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class EditText : TextView { public EditText(Context context) : base(context) { } }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        /// <summary>
        /// A click does not toggle Checked here, unlike Android's CompoundButton, whose
        /// performClick toggles it; only RadioButton changes it on click.
        /// </summary>
        public bool Checked { get; set; }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        /// <summary>Checks this button and unchecks the others of its RadioGroup.</summary>
        internal override void OnClicked()
        {
            if (Parent is RadioGroup group)
                foreach (View v in group.Children)
                    if (v is RadioButton r) r.Checked = false;
            Checked = true;
        }
    }

    public class RadioGroup : LinearLayout { public RadioGroup(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public void SetImageResource(int resId) { }
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

    public class SeekBar : View
    {
        int progress;
        public SeekBar(Context context) : base(context) { }
        public int Max { get; set; } = 100;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public int Progress
        {
            get => progress;
            set => SetProgress(value);
        }

        internal void SetProgress(int value)
        {
            value = Math.Max(0, Math.Min(Max, value));
            if (value == progress) return;
            progress = value;
            // The event carries only the new value, without the FromUser flag or the SeekBar that
            // Xamarin's event args also carry.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(value));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(int progress) { Progress = progress; }
            public int Progress { get; }
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The duration is ignored, and Show reports the text as an event instead of drawing it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));
        public void Show() => Host.Event("[toast] " + text);
    }

    public interface IAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        /// <summary>Builds one row view per adapter item, as the list shows them.</summary>
        internal void Fill(IAdapter adapter)
        {
            Children.Clear();
            if (adapter == null) return;
            // Every row is built at once with convertView always null, unlike ListView and
            // Spinner, which create only the rows in view and hand back old rows for reuse.
            for (int i = 0; i < adapter.Count; i++) AddView(adapter.GetView(i, null, this));
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        ISpinnerAdapter adapter;
        public Spinner(Context context) : base(context) { }
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        internal int SelectedItemPosition = -1;

        /// <summary>As after layout on Android, the first row is reported selected once the current UI work is done.</summary>
        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SelectedItemPosition = -1;
                Fill(value);
                if (value != null && value.Count > 0) Host.Post(() => { if (adapter == value) Select(0); });
            }
        }

        internal void Select(int position)
        {
            if (adapter == null || position < 0 || position >= adapter.Count || position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }
    }

    public class ListView : AdapterView
    {
        IListAdapter adapter;
        public ListView(Context context) : base(context) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.Changed -= Refresh;
                adapter = value;
                if (value is BaseAdapter b) b.Changed += Refresh;
                Refresh();
            }
        }

        void Refresh() => Fill(adapter);

        internal void ClickRow(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position));
    }
}
