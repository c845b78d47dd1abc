/*
 * Hosts the system screen: a toolbar whose home button opens a navigation drawer, a banner ad kept
 * in step with the activity lifecycle, and a view pager with three tabs backed by TabAdapter.
 * OnCreate builds all of this in one pass. After that, the drawer, pager and floating button
 * respond only to user events. Two public static fields hold state shared with the rest of the
 * app. Tipo_apertura decides whether pressing back also reopens Activity_principale.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.principale;
using ActionBar = Android.Support.V7.App.ActionBar;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace casa_sistemi_free.sistemi
{
    /// <summary>
    /// Rotation, screen size and keyboard changes are listed here, so Android hands them to the
    /// running activity instead of recreating it. The pager, drawer and banner built in OnCreate
    /// therefore survive a rotation.
    /// </summary>
    [Activity(Label = "Sistemi", Theme = "@style/Theme.DesignDemo",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class Activity_sistemi : AppCompatActivity
    {
        DrawerLayout mDrawerLayout;
        LinearLayout contenitore_pubblicita;
        Android.Gms.Ads.AdView _bannerad1;

        public static bool combinazioni_vincite;

        public enum tipo_apertura
        {
            carica,
            inizio
        }

        /// <summary>
        /// Static, so it is shared by every instance and has to be set before the activity starts.
        /// inizio makes OnBackPressed launch Activity_principale, while carica only closes this
        /// screen.
        /// </summary>
        public static tipo_apertura Tipo_apertura;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_navigationdrawer);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            // SupportActionBar is read right after this, so the toolbar must be installed first.
            // Its home button then shows the menu icon and is handled in OnOptionsItemSelected.
            SetSupportActionBar(toolbar);
            ActionBar ab = SupportActionBar;
            ab.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            ab.SetDisplayHomeAsUpEnabled(true);
            mDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            contenitore_pubblicita = FindViewById<LinearLayout>(Resource.Id.pubblicità2);
            // The banner is created in code and added to the placeholder layout, and it is paused,
            // resumed and destroyed together with the activity.
            _bannerad1 = casa_sistemi_free.pubblicita.AdWrapper_banner.ConstructStandardBanner(this, Android.Gms.Ads.AdSize.SmartBanner, MainActivity.Banner);
            casa_sistemi_free.pubblicita.AdWrapper_banner.CustomBuild(_bannerad1);
            contenitore_pubblicita.AddView(_bannerad1);


            NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            // The navigation view is optional in the layout; without it the drawer items get no
            // selection handler.
            if (navigationView != null)
            {
                SetUpDrawerContent(navigationView);
            }
            var tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = FindViewById<ViewPager>(Resource.Id.view_pager);
            SetUpViewPager(viewPager);
            // The pager needs its adapter before SetupWithViewPager, because the tabs are created
            // from the adapter's page count and titles.
            tabLayout.SetupWithViewPager(viewPager);

            FloatingActionButton fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click += (sender, e) =>
            {
                var view = sender as View;

                Snackbar.Make(view, "Condividi il sistema", Snackbar.LengthLong)
                        .SetAction("Vai", (v) =>
                        {
                            // The static tipo_shared is set before StartActivity, so it already
                            // holds sistemi when Activity_share starts.
                            Activity_share.tipo_shared = Activity_share.tipo.sistemi;
                            StartActivity(typeof(Activity_share));
                        }).Show();
            };
        }

        public override void OnBackPressed()
        {
            // Base handling runs first. Then, only for an opening of type inizio, the main screen
            // is started before Finish closes this one.
            base.OnBackPressed();
            if (Tipo_apertura == tipo_apertura.inizio)
            {
                StartActivity(typeof(Activity_principale));
            }
            Finish();
        }

        void SetUpViewPager(ViewPager viewPager)
        {
            // The order of AddFragment calls is the tab order: position 0 is Numeri, 1 is
            // Combinazioni and 2 is Ope. Fragment_numeri receives this activity so it can post UI
            // work from its background thread.
            var tabAdapter = new TabAdapter(SupportFragmentManager);

            tabAdapter.AddFragment(new Fragment_numeri(this), "Numeri");
            tabAdapter.AddFragment(new Fragment_visualizza_combinazioni(), "Combinazioni");
            tabAdapter.AddFragment(new Fragment_operazioni(), "Ope");

            viewPager.Adapter = tabAdapter;
        }

        /// <summary>
        /// Keeps two parallel lists, so index i of Fragments and FragmentNames describes the same
        /// tab. AddFragment appends to both, which keeps them the same length.
        /// </summary>
        public class TabAdapter : FragmentPagerAdapter
        {
            public List<Fragment> Fragments { get; set; }
            public List<string> FragmentNames { get; set; }

            public TabAdapter(FragmentManager sfm) : base(sfm)
            {
                Fragments = new List<Fragment>();
                FragmentNames = new List<string>();
            }

            public void AddFragment(Fragment fragment, string name)
            {
                Fragments.Add(fragment);
                FragmentNames.Add(name);
            }


            public override int Count
            {
                get { return Fragments.Count; }
            }

            public override Fragment GetItem(int position)
            {
                // Returns the instance built in SetUpViewPager instead of creating a new one.
                // FragmentPagerAdapter asks for it only when it has no fragment for that position
                // yet.
                return Fragments[position];
            }

            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                // The title is wrapped as a Java string because the tab layout takes a character
                // sequence from this call.
                return new Java.Lang.String(FragmentNames[position]);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Home is the toolbar button showing ic_menu. Tapping it opens the drawer from
                    // the left edge instead of navigating up.
                    mDrawerLayout.OpenDrawer((int)GravityFlags.Left);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void SetUpDrawerContent(NavigationView navigationView)
        {
            // Selecting an item only marks it checked and closes the drawer; no screen change
            // happens here.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);


                mDrawerLayout.CloseDrawers();
            };
        }

        protected override void OnPause()
        {
            // The banner follows the activity: it is paused before the base pause, resumed before
            // the base resume and destroyed before the base destroy. Each call is skipped while
            // the field is still null.
            if (_bannerad1 != null)
            {
                _bannerad1.Pause();
            }

            base.OnPause();
        }

        protected override void OnResume()
        {
            if (_bannerad1 != null)
            {
                _bannerad1.Resume();
            }

            base.OnResume();
        }

        protected override void OnDestroy()
        {
            if (_bannerad1 != null)
            {
                _bannerad1.Destroy();
            }

            base.OnDestroy();
        }
    }
}
