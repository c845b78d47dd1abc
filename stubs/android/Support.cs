// Stand-in for the Android support libraries (v4, v7 AppCompat/RecyclerView/CardView, Design) that the
// app calls: fragments and their pager, drawers, tabs, lists, the toolbar and snackbars.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public string GetString(int resId) => Host.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm) { Manager = fm; }
        internal FragmentManager Manager { get; }
        public abstract Fragment GetItem(int position);
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        public FragmentManager SupportFragmentManager { get; }

        /// <summary>As the pager does after layout, every page's fragment is created and its view made.</summary>
        internal override void OnCreated()
        {
            // Unlike the support ViewPager, which by default builds only the current page and one
            // on each side, this builds every page's fragment and view at once. It also passes a
            // null bundle and never calls OnResume.
            foreach (var pager in Descendants(Content).OfType<Android.Support.V4.View.ViewPager>())
                if (pager.Adapter is FragmentPagerAdapter adapter)
                    for (int i = 0; i < adapter.Count; i++)
                    {
                        Fragment f = adapter.GetItem(i);
                        f.Activity = this;
                        f.OnCreate(null);
                        pager.AddView(f.OnCreateView(LayoutInflater.From(this), pager, null) ?? new ViewGroup(this));
                    }
        }

        internal static IEnumerable<Android.Views.View> Descendants(Android.Views.View v)
        {
            if (v == null) yield break;
            yield return v;
            if (v is ViewGroup g)
                foreach (Android.Views.View c in g.Children.ToList())
                    foreach (Android.Views.View d in Descendants(c)) yield return d;
        }
    }

    public static class ActivityCompat
    {
        /// <summary>Shows the permission request; the user's answer reaches OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Host.PermissionRequest = (activity, permissions, requestCode);
            Host.Event("[permission] " + string.Join(", ", permissions.Select(p => p.Substring(p.LastIndexOf('.') + 1))) + " (allow / deny)");
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter
    {
        public abstract int Count { get; }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
    }

    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public PagerAdapter Adapter { get; set; }
        public int CurrentItem { get; set; }
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
        internal bool IsOpen;
        /// <summary>
        /// The gravity is ignored and one flag stands for the whole layout, whereas DrawerLayout
        /// opens only the drawer on that edge.
        /// </summary>
        public void OpenDrawer(int gravity) => IsOpen = true;
        public void CloseDrawers() => IsOpen = false;
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar
    {
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        /// <summary>
        /// The toolbar is ignored and a new ActionBar is made on every call, unlike AppCompat,
        /// which wraps the given toolbar.
        /// </summary>
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup { public Toolbar(Context context) : base(context) { } }

    public class CardView : FrameLayout { public CardView(Context context) : base(context) { } }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }

    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }

        public void SetLayoutManager(LayoutManager layout) { }

        /// <summary>Creates and binds a holder for every item.</summary>
        public void SetAdapter(Adapter adapter)
        {
            Children.Clear();
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                // Every item gets a view-type-0 holder at once, unlike RecyclerView, which asks
                // GetItemViewType and builds only the rows on screen.
                ViewHolder holder = adapter.OnCreateViewHolder(this, 0);
                adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter
        {
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
        }

        public abstract class LayoutManager { }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout : ViewGroup
    {
        public TabLayout(Context context) : base(context) { }
        internal Android.Support.V4.View.ViewPager Pager;
        /// <summary>
        /// Only the pager is kept, and no tabs are built from its page titles as the Design
        /// TabLayout does.
        /// </summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager) => Pager = viewPager;
    }

    public class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        internal void Select(MenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(item));

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(IMenuItem menuItem) { MenuItem = menuItem; }
            public IMenuItem MenuItem { get; }
        }
    }

    public class FloatingActionButton : ImageButton { public FloatingActionButton(Context context) : base(context) { } }

    public class Snackbar
    {
        public const int LengthShort = -1;
        public const int LengthLong = 0;
        internal string Text, ActionText;
        internal Action<View> Action;
        internal View View;
        internal Activity Owner => View.Context as Activity;

        public static Snackbar Make(View view, string text, int duration) => new Snackbar { View = view, Text = text };

        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            ActionText = text;
            Action = clickHandler;
            return this;
        }

        public void Show() => Host.Invoke(() => Host.Snackbar = this);
    }
}
