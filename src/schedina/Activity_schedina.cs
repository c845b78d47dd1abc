/*
 * Hosts the ticket section screen. OnCreate inflates the layout, installs the toolbar as the
 * action bar with a menu icon, puts an ad banner into the top container, wires the side drawer,
 * fills a tabbed view pager with three fragments and hooks the floating button to a share prompt.
 * The banner is kept in a field so the lifecycle overrides can pause, resume and destroy it along
 * with the activity. The home button opens the drawer, while the back key and two drawer entries
 * return to Activity_principale and close this activity.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Gms.Ads;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using casa_sistemi_free.sistemi;
using casa_sistemi_free.pubblicita;
using casa_sistemi_free.principale;
namespace casa_sistemi_free.schedina
{
    /// <summary>
    /// Because screen size, orientation and keyboard changes are listed here, Android hands them to
    /// the running activity instead of recreating it, so OnCreate does not run again on rotation
    /// and the banner and tab fragments are not rebuilt.
    /// </summary>
    [Activity(Label = "Home Schdina", Theme = "@style/Theme.DesignDemo", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]

    /// <summary>
    /// classe che regola la pagina principale della sezione schedina
    /// va a caricare anche l'annuncio pubblicitario in alto
    /// </summary>
    public class Activity_schedina : AppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate and used by OnOptionsItemSelected and the drawer handler, so both rely
        /// on OnCreate having run first.
        /// </summary>
        DrawerLayout mDrawerLayout;
        /// <summary>
        /// Created in OnCreate; the lifecycle overrides check it for null before forwarding pause,
        /// resume and destroy.
        /// </summary>
        AdView _bannerad1;
        LinearLayout contenitore_pubblicita;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.schedina_principale);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            var ab = SupportActionBar;
            ab.SetHomeAsUpIndicator(Resource.Mipmap.ic_menu);
            ab.SetDisplayHomeAsUpEnabled(true);
            mDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            contenitore_pubblicita = FindViewById<LinearLayout>(Resource.Id.publi);

            //crea l'annuncio nella barra
            _bannerad1 = AdWrapper_banner.ConstructStandardBanner(this, AdSize.SmartBanner, MainActivity.Banner);
            AdWrapper_banner.CustomBuild(_bannerad1);
            contenitore_pubblicita.AddView(_bannerad1);


            //annuncio finito crea il resto della pagina
           


            //drawer layout
            NavigationView nv = FindViewById<NavigationView>(Resource.Id.nvView);
            // The drawer menu is wired only when the layout contains the navigation view.
            if (nv != null)
            {
                SetUpDrawerContent(nv);
            }
            //caricamento del view pager
            TabLayout tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            var viewpager = FindViewById<ViewPager>(Resource.Id.viewpager);
            // The adapter must be in place before SetupWithViewPager, since the tab titles are
            // read from it.
            SetUpViewPager(viewpager);
            tabLayout.SetupWithViewPager(viewpager);

            var fab = FindViewById<Android.Support.Design.Widget.FloatingActionButton>(Resource.Id.fab);

            fab.Click += (o, e) =>
            {
                View view = (View)o;
                Android.Support.Design.Widget.Snackbar.Make(view, "Condividi il sistema", Android.Support.Design.Widget.Snackbar.LengthLong)
                                    .SetAction("Vai", v => {
                                        // The share kind goes through a static field of
                                        // Activity_share, set before StartActivity so it is
                                        // already there when that screen starts.
                                        Activity_share.tipo_shared = Activity_share.tipo.schedina;
                                        StartActivity(typeof(Activity_share)); })
                                    .Show();
            };

        }
        
        /// <summary>
        /// override per il bottone indietro
        /// </summary>

        public override void OnBackPressed()
        {
            // Starts the main screen explicitly and finishes this one, so backing out of this
            // section lands on Activity_principale.
            base.OnBackPressed();
            StartActivity(typeof(casa_sistemi_free.principale.Activity_principale));
            this.Finish();
        }

        protected override void OnPause()
        {
            if (_bannerad1 != null)
                _bannerad1.Pause();


            base.OnPause();
        }


        protected override void OnResume()
        {
            if (_bannerad1 != null)
                _bannerad1.Resume();

            base.OnResume();
        }

        protected override void OnDestroy()
        {
            // Destroying the banner releases its resources before the activity goes; GC.Collect
            // then forces a managed collection.
            if (_bannerad1 != null)
                _bannerad1.Destroy();

            base.OnDestroy();
            GC.Collect();
        }

        /// <summary>
        /// metodo per caricare il view pager
        /// </summary>
        /// <param name="viewPager"></param>
        private void SetUpViewPager(ViewPager viewPager)
        {
            // Tabs appear in the order they are added: numbers, operations, saves; the save
            // fragment receives this activity as its argument.
            TabAdapter adapter = new TabAdapter(SupportFragmentManager);
            adapter.AddFragment(new Fragment_sche_numeri(), GetString(Resource.String.tabnumeri));
            adapter.AddFragment(new Fragment_schedina_operazioni(), GetString(Resource.String.tabopera));
            adapter.AddFragment(new Fragment_sche_salvataggi(this), GetString(Resource.String.tabsalva));

            viewPager.Adapter = adapter;
        }

        /// <summary>
        /// apre il drawer layout quando viene premuto il bottone home
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // Home is the id the action bar gives to the menu icon enabled in OnCreate; returning
            // true marks the event as handled.
            if (id == Android.Resource.Id.Home)
            {
                mDrawerLayout.OpenDrawer((int)GravityFlags.Left);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// classe per caricare il toolbar con la indicazioni delle sezioni
        /// </summary>
        public class TabAdapter : FragmentPagerAdapter
        {
            /// <summary>
            /// Fragments and FragmentNames are parallel lists kept in step by AddFragment, so a
            /// single position indexes both the page and its title.
            /// </summary>
            public List<Android.Support.V4.App.Fragment> Fragments { get; set; }
            public List<string> FragmentNames { get; set; }



            public TabAdapter(Android.Support.V4.App.FragmentManager sfm)
                : base(sfm)
            {
                Fragments = new List<Android.Support.V4.App.Fragment>();
                FragmentNames = new List<string>();
            }

            public void AddFragment(Android.Support.V4.App.Fragment fragment, string name)
            {
                Fragments.Add(fragment);
                FragmentNames.Add(name);
            }



            public override int Count
            {
                get { return Fragments.Count; }
            }

            /// <summary>
            /// Returns the instance created in SetUpViewPager rather than building a new one;
            /// position ranges from 0 to Count - 1.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return Fragments[position];
            }

            /// <summary>
            /// Wraps the stored title in a Java string for the TabLayout, e.g. position 1 gives the
            /// text of tabopera.
            /// </summary>
            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                return new Java.Lang.String(FragmentNames[position]);
            }

        }
        /// <summary>
        /// metodo per caricare il drawer layout
        /// </summary>
        /// <param name="navigationView"></param>
        void SetUpDrawerContent(NavigationView navigationView)
        {
            // After any item, including testa_scheda, which starts nothing, the item is marked
            // checked and the drawer is closed.
            navigationView.NavigationItemSelected += (object sender, NavigationView.NavigationItemSelectedEventArgs e) =>
            {
                switch (e.MenuItem.ItemId)
                {
                    // Both entries lead back to Activity_principale and finish this activity.
                    case Resource.Id.schedina_default:
                        StartActivity(typeof(casa_sistemi_free.principale.Activity_principale)); this.Finish();
                        break;
                    case Resource.Id.sistema_head:
                        StartActivity(typeof(casa_sistemi_free.principale.Activity_principale)); this.Finish();
                        break;

                    case Resource.Id.testa_scheda:
                        break;
                }

                e.MenuItem.SetChecked(true);
                mDrawerLayout.CloseDrawers();
            };
        }
    }
}
