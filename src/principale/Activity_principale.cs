/*
 * Sets up the main screen. OnCreate installs the toolbar with a menu icon as its home button,
 * wires the navigation drawer, and fills the ViewPager with Fragment_home and Fragment_sistemi
 * through Activity_sistemi.TabAdapter before linking the TabLayout to it. The home button opens
 * the drawer, and choosing the drawer's ticket item starts a new ticket through Class_operazioni.
 * ConfigurationChanges keeps this activity alive on rotation and keyboard changes instead of
 * recreating it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using casa_sistemi_free.sistemi;
using ActionBar = Android.Support.V7.App.ActionBar;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace casa_sistemi_free.principale
{
    /// <summary>
    /// Pagina principale: le schede Home e Sistemi, e il drawer da cui si apre una nuova schedina.
    /// Back lascia l'app (comportamento di base).
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.DesignDemo",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class Activity_principale : AppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate and used by both the home button and the drawer handler, so neither may
        /// run before OnCreate.
        /// </summary>
        DrawerLayout mDrawerLayout;

        /// <summary>
        /// Set by Fragment_home once the latest draw is shown, so the saved lists can check wins
        /// against it.
        /// </summary>
        public static bool controllo_vincite_ok;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_principale);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            ActionBar ab = SupportActionBar;
            ab.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            ab.SetDisplayHomeAsUpEnabled(true);
            mDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            // A layout without nav_view skips item handling, but the home button still opens the
            // drawer.
            if (navigationView != null)
            {
                SetUpDrawerContent(navigationView);
            }
            var tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = FindViewById<ViewPager>(Resource.Id.view_pager);
            SetUpViewPager(viewPager);
            // TabLayout builds its tabs from the pager's adapter, so SetUpViewPager has to run
            // first.
            tabLayout.SetupWithViewPager(viewPager);
        }

        void SetUpViewPager(ViewPager viewPager)
        {
            var tabAdapter = new Activity_sistemi.TabAdapter(SupportFragmentManager);
            // The order of these calls is the tab order, and each fragment gets this activity in
            // its constructor.
            tabAdapter.AddFragment(new Fragment_home(this), "Home");
            tabAdapter.AddFragment(new Fragment_sistemi(this), "Sistemi");
            viewPager.Adapter = tabAdapter;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Android.Resource.Id.Home is the id of the toolbar's up button, enabled above
                // with the menu icon.
                case Android.Resource.Id.Home:
                    mDrawerLayout.OpenDrawer((int)GravityFlags.Left);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void SetUpDrawerContent(NavigationView navigationView)
        {
            // Only the ticket item leaves this screen; the others are this screen already.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                switch (e.MenuItem.ItemId)
                {
                    case Resource.Id.testa_scheda:
                        new Class_operazioni().inizializza_schedina_e_apri(this);
                        break;
                }

                // Every chosen item, the ticket item included, is marked checked before the drawer
                // closes.
                e.MenuItem.SetChecked(true);
                mDrawerLayout.CloseDrawers();
            };
        }
    }
}
