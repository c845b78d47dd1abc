/*
 * Builds the home screen. It shows the latest draw and the prize lines from the static values held
 * by MainActivity, and wires several labels to open web addresses through view intents. It also
 * runs a generator of five distinct numbers from 1 to 40. The generator starts locked behind a
 * rewarded video: a tap offers the video, and only closing that video sets the static flag that
 * lets taps start generation. Generation runs on a background thread that animates the five cells
 * through RunOnUiThread. The last result is kept in a static array, so a rebuilt view shows it
 * again and it can be handed on to open a ticket.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Net;
using casa_sistemi_free.pubblicita;
using Newtonsoft.Json;
using Android.App;
using Android.Gms.Ads;
using Android.OS;
using Android.Graphics;
using Android.Support.V7.Widget;

namespace casa_sistemi_free.principale
{
    public class Fragment_home : Android.Support.V4.App.Fragment
    {
        View view;

        Button genera_numeri;

        /// <summary>
        /// Static, so the last five numbers outlive this fragment instance. It starts empty, and
        /// OnCreateView restores it only once it holds exactly five values.
        /// </summary>
        static string[] salva_numeri_generati = new string[]{};
        /// <summary>
        /// Per instance: set only at the end of a finished generation and checked by
        /// Edit_generatore_Click before the shown numbers can be used.
        /// </summary>
        bool numeri_generati;
        /// <summary>
        /// Static and public. Once a rewarded video has been closed it stays true, so every later
        /// tap goes straight to generation; nothing in this class sets it back to true's opposite
        /// except the No button, which writes false.
        /// </summary>
        public static bool pubblicita_blocco_generatore_numeri=false;
        ImageButton edit_generatore;

        /// <summary>
        /// Host activity, used for dialogs, toasts and package info, and to post work to the UI
        /// thread from the generator thread.
        /// </summary>
        Activity attivita;

        /// <summary>
        /// The five number cells, looked up in OnCreateView. The generator thread changes them only
        /// through RunOnUiThread.
        /// </summary>
        TextView[] generatore_numeri = new TextView[5];
        /// <summary>
        /// Pool of values to draw from; progesso_generatore fills it before every run.
        /// </summary>
        int[] numeri_estraibili = new int[40];
        /// <summary>
        /// One Random is shared by calls from the UI thread and from the generator thread, so every
        /// use goes through RandomNumber under syncLock.
        /// </summary>
        readonly Random random = new Random();
        readonly object syncLock = new object();
        /// <summary>
        /// Set when the user accepts the video and cleared when it closes or fails to load, so
        /// further taps on the button do nothing while an ad is pending.
        /// </summary>
        bool video_attivo;
        /// <summary>
        /// Stops two generations from running together. It is set under syncLock at the start of
        /// progesso_generatore and cleared at its end. It is volatile because one generator thread
        /// writes it and a later thread reads it.
        /// </summary>
        volatile bool gen_attivo;
        /// <summary>
        /// Parameterless constructor for when the system recreates the fragment; OnCreate then
        /// takes the activity from the fragment itself.
        /// </summary>
        public Fragment_home()
        {
        }
        public Fragment_home(Activity act)
        {
            attivita = act;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Recreated by the system with no arguments, the fragment takes its activity here.
            if (attivita == null)
            {
                attivita = Activity;
            }
        }
        /// <summary>
        /// Reads MainActivity.VALORI_SERVER directly, so those values must be loaded before this
        /// view is built. Each field is shown as text with no check.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_home, container, false);
            


            //visualizzazione estrazione
            TextView data_Sella = view.FindViewById<TextView>(Resource.Id.data_sella);
            TextView num1_Sella = view.FindViewById<TextView>(Resource.Id.num1_sella);
            TextView num2_Sella = view.FindViewById<TextView>(Resource.Id.num2_sella);
            TextView num3_Sella = view.FindViewById<TextView>(Resource.Id.num3_sella);
            TextView num4_Sella = view.FindViewById<TextView>(Resource.Id.num4_sella);
            TextView num5_Sella = view.FindViewById<TextView>(Resource.Id.num5_sella);
            //vincite

            TextView vin2 = view.FindViewById<TextView>(Resource.Id.vincite_2);
            TextView vin3 = view.FindViewById<TextView>(Resource.Id.vincite_3);
            TextView vin4 = view.FindViewById<TextView>(Resource.Id.vincite_4);
            TextView vin5 = view.FindViewById<TextView>(Resource.Id.vincite_5);

            data_Sella.Text = MainActivity.VALORI_SERVER.data;
            num1_Sella.Text = MainActivity.VALORI_SERVER.num1;
            num2_Sella.Text = MainActivity.VALORI_SERVER.num2;
            num3_Sella.Text = MainActivity.VALORI_SERVER.num3;
            num4_Sella.Text = MainActivity.VALORI_SERVER.num4;
            num5_Sella.Text = MainActivity.VALORI_SERVER.num5;

            // Each prize line joins the winner count and the amount as received. For example, vin3
            // "12" and val3 "25,50" give "3 Punti: vincitori: 12 vinti: 25,50 Euro".
            vin2.Text = "2 Punti: vincitori: " + MainActivity.VALORI_SERVER.vin2 + " vinti: " + MainActivity.VALORI_SERVER.val2 + " Euro";
            vin3.Text = "3 Punti: vincitori: " + MainActivity.VALORI_SERVER.vin3 + " vinti: " + MainActivity.VALORI_SERVER.val3 + " Euro";
            vin4.Text = "4 Punti: vincitori: " + MainActivity.VALORI_SERVER.vin4 + " vinti: " + MainActivity.VALORI_SERVER.val4 + " Euro";
            vin5.Text = "5 Punti: vincitori: " + MainActivity.VALORI_SERVER.vin5 + " vinti: " + MainActivity.VALORI_SERVER.val5 + " Euro";

            // Raised every time the view is built, right after the draw values are on screen.
            Activity_principale.controllo_vincite_ok = true;
            //social
            TextView facebook = view.FindViewById<TextView>(Resource.Id.casa_sistemi_facebook);
            TextView facebook_gruppo = view.FindViewById<TextView>(Resource.Id.casa_sistemi_gruppo_facebook);
            TextView telegram = view.FindViewById<TextView>(Resource.Id.casa_sistemi_telegram);
            TextView sito = view.FindViewById<TextView>(Resource.Id.casa_sistemi_sito);

            facebook.Click += Facebook_Click;
            facebook_gruppo.Click += Facebook_gruppo_Click;
            telegram.Click += Telegram_Click;
            sito.Click += Mio_sito_Click;

            generatore_numeri[0] = view.FindViewById<TextView>(Resource.Id.textView1);
            generatore_numeri[1] = view.FindViewById<TextView>(Resource.Id.textView2);
            generatore_numeri[2] = view.FindViewById<TextView>(Resource.Id.textView3);
            generatore_numeri[3] = view.FindViewById<TextView>(Resource.Id.textView4);
            generatore_numeri[4] = view.FindViewById<TextView>(Resource.Id.textView5);
			// Restores the last result when the view is rebuilt. The empty starting array skips
			// this block.
			if (salva_numeri_generati.Length == 5) {
				generatore_numeri[0].Text= salva_numeri_generati[0];
				generatore_numeri[1].Text= salva_numeri_generati[1];
				generatore_numeri[2].Text= salva_numeri_generati[2];
				generatore_numeri[3].Text= salva_numeri_generati[3];
				generatore_numeri[4].Text= salva_numeri_generati[4];
			}

            edit_generatore = view.FindViewById<ImageButton>(Resource.Id.imageButton1);
            genera_numeri = view.FindViewById<Button>(Resource.Id.button_genera);

            genera_numeri.Click += Genera_numeri_Click;
            edit_generatore.Click += Edit_generatore_Click;

            TextView versione = view.FindViewById<TextView>(Resource.Id.versione_corrente);
            // Shows the version name of the installed package.
            versione.Text= attivita.PackageManager.GetPackageInfo(attivita.PackageName, 0).VersionName;

            CardView cardView_versione = view.FindViewById<CardView>(Resource.Id.cardView5);
            // The update card stays visible only when Class_settaggi.aggiorna_versione is true.
            if (Class_settaggi.aggiorna_versione==false) {
                cardView_versione.Visibility = ViewStates.Gone;
            }

            TextView link = view.FindViewById<TextView>(Resource.Id.link);
            link.Click += Link_Click;



            return view;
        }

        /// <summary>
        /// Opens the address held in Class_settaggi.link_download with whatever app handles a view
        /// intent for it.
        /// </summary>
        void Link_Click(object sender, EventArgs e)
        {
            var uri = Android.Net.Uri.Parse(Class_settaggi.link_download);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Opens a fixed web address through a view intent. The next three handlers do the same,
        /// each with its own address.
        /// </summary>
        void Mio_sito_Click(object sender, EventArgs e)
        {

                var uri = Android.Net.Uri.Parse("https://www.app-maker.example");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
 
        }
     
        void Telegram_Click(object sender, EventArgs e)
        {
            var uri = Android.Net.Uri.Parse("https://t.me/example_channel");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        void Facebook_gruppo_Click(object sender, EventArgs e)
        {
            var uri = Android.Net.Uri.Parse("https://www.facebook.com/groups/example.group/");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        void Facebook_Click(object sender, EventArgs e)
        {
            var uri = Android.Net.Uri.Parse("https://www.facebook.com/example.page/");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Hands the five shown numbers to Class_operazioni.apri_schedina_con_numeri.
        /// MainActivity.SCHEDINA_GLOBALE is passed by reference, so that call can replace it.
        /// </summary>
        void Edit_generatore_Click(object sender, EventArgs e)
        {
            // numeri_generati belongs to the instance. A fragment rebuilt with restored numbers
            // therefore still needs one fresh generation before this works.
            if (numeri_generati == false) {
                Toast.MakeText(attivita.ApplicationContext, "Genera i numeri", ToastLength.Long).Show();
                return;
            }

            // Only the first cell's text is tested here.
            if ((generatore_numeri[0].Text == string.Empty) || (generatore_numeri[0].Text==null)) {
                Toast.MakeText(attivita.ApplicationContext, "Genera i numeri",ToastLength.Long).Show();
                return;
            }
            Class_operazioni operazioni=new Class_operazioni();
            operazioni.apri_schedina_con_numeri(attivita, new string[] { generatore_numeri[0].Text, generatore_numeri[1].Text, generatore_numeri[2].Text, generatore_numeri[3].Text, generatore_numeri[4].Text }, ref MainActivity.SCHEDINA_GLOBALE);
        }


        /// <summary>
        /// While the generator is locked, a tap opens a yes/no dialog that offers the rewarded
        /// video. Once it is unlocked, each tap starts a new background thread, and
        /// progesso_generatore drops any run that starts while another is in progress.
        /// </summary>
        void Genera_numeri_Click(object sender, EventArgs e)
        {
            if (pubblicita_blocco_generatore_numeri==false) {
				// A video is already loading or showing, so this tap is ignored.
				if (video_attivo == true) {
					return;
				}


                Android.App.AlertDialog.Builder dialog_blocca_generatore = new Android.App.AlertDialog.Builder(attivita);

                dialog_blocca_generatore.SetTitle("");
                dialog_blocca_generatore.SetMessage("Visualizzando un breve video sbloccherai questa opzione vuoi proseguire ?");
                dialog_blocca_generatore.SetPositiveButton("SI", (senderAlert, args) =>
                {
					// Set before loading so taps during the load do nothing. It is cleared again
					// when the ad closes, when it fails to load, or when it loads but is not
					// ready.
					video_attivo = true;

                    var FinalAd = AdWrapper.ConstructFullPageAdd(attivita, MainActivity.video);
                    adlistener adlis = new adlistener();
                    adlis.AdLoaded += () =>
                    {
                        // The loaded event may arrive with the ad not ready to show. Clearing
                        // video_attivo in that case lets the user tap again.
                        if (FinalAd.IsLoaded)
                        {
                            FinalAd.Show();
                        }
                        else
                        {
                            video_attivo = false;
                        }

                    };
                    // An ad that fails to load never closes, so the next tap may ask again.
                    adlis.AdFailedToLoad += () =>
                    {
                        video_attivo = false;
                    };
                    // The listener is attached before CustomBuild is called.
                    FinalAd.AdListener = adlis;

                    AdWrapper.CustomBuild(FinalAd);


					// Closing the video is the only path shown here that unlocks the generator.
					FinalAd.RewardedVideoAdClosed += FinalAd_RewardedVideoAdClosed;




                    }); 

                // Declining leaves the flag false, so the generator stays locked and the next tap
                // asks again.
                dialog_blocca_generatore.SetNegativeButton("No", (senderAlert, args) =>
                {
                    pubblicita_blocco_generatore_numeri = false; ;
                });
                AlertDialog alert_gen = dialog_blocca_generatore.Create();
                alert_gen.Show();
            }
            else {

                // Generation sleeps for several seconds, so it runs off the UI thread. Any
                // exception it throws is caught and dropped here, so none escapes the thread.
                Thread t = new Thread(new ThreadStart(()=>
                {
                    try
                    {
                        progesso_generatore();
                    }
                    catch (Exception)
                    {
                    }
                }));
                t.Start();

            }
        }

		/// <summary>
		/// Unlocks the generator and frees the button for new taps.
		/// </summary>
		void FinalAd_RewardedVideoAdClosed(object sender, EventArgs e)
		{
            pubblicita_blocco_generatore_numeri =true;
            video_attivo = false;
		}

        /// <summary>
        /// Runs on a background thread. It spins the five cells through random values with a
        /// slowing rhythm, then picks five distinct numbers and shows them. It saves them to
        /// salva_numeri_generati and flashes the cells twice before marking the run finished.
        /// </summary>
        void progesso_generatore()
        {
			// Check and set happen under the same lock, so of two threads started by quick taps
			// only one gets past; the other returns at once.
			lock (syncLock) {
				if (gen_attivo == true) {
					return;
				}
				gen_attivo = true;
			}
			// Index i holds i + 1, so the pool is 1 to 40.
			for (int i = 0; i < numeri_estraibili.Length; i++) {
                numeri_estraibili[i] = i+1;
            }

            // Thirty animation steps with a growing pause: 11 of 100 ms, 6 of 150, 5 of 200 and 4
            // of 250, then single steps of 300, 350, 400 and 450 ms. That adds up to 5500 ms.
            for (int i = 0; i < 30; i++)
            {
                if (i <= 10)
                {
                    Thread.Sleep(100);
                    // During the animation each cell gets its own draw on the UI thread, so cells
                    // may show the same value at once. Only the final set is checked for
                    // duplicates.
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i >= 11 && i <= 16)
                {
                    Thread.Sleep(150);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i >= 17 && i <= 21)
                {
                    Thread.Sleep(200);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i >= 22 && i <= 25)
                {
                    Thread.Sleep(250);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i == 26)
                {
                    Thread.Sleep(300);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i == 27)
                {
                    Thread.Sleep(350);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i == 28)
                {
                    Thread.Sleep(400);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }
                if (i == 29)
                {
                    Thread.Sleep(450);
                    attivita.RunOnUiThread(() => { generatore_numeri[0].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[1].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[2].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[3].Text = random_1_numero(numeri_estraibili); });
                    attivita.RunOnUiThread(() => { generatore_numeri[4].Text = random_1_numero(numeri_estraibili); });
                }

            }
			// Final draw: all five values are drawn again until every one of the ten pairs
			// differs.
			bool controllo_numeri_doppi = false;
            string num1 = "";
            string num2="";
            string num3="";
            string num4="";
            string num5="";
			// For example, 7, 22, 7, 35, 14 fails on num1 == num3 and all five are redrawn; 7, 22,
			// 3, 35, 14 passes.
			do {
                num1 = random_1_numero(numeri_estraibili);
                num2 = random_1_numero(numeri_estraibili);
                num3 = random_1_numero(numeri_estraibili);
                num4 = random_1_numero(numeri_estraibili);
                num5 = random_1_numero(numeri_estraibili);

				// Reset on every pass, so a duplicate from an earlier draw does not keep the loop
				// going after a clean draw.
				controllo_numeri_doppi = false;
				if (num1 == num2) {
                    controllo_numeri_doppi = true;
				}
				if (num1 == num3) {
					controllo_numeri_doppi = true;
				}
				if (num1 == num4) {
					controllo_numeri_doppi = true;
				}
				if (num1 == num5) {
					controllo_numeri_doppi = true;
				}

				if (num2 == num3) {
					controllo_numeri_doppi = true;
				}
				if (num2 == num4) {
					controllo_numeri_doppi = true;
				}
				if (num2 == num5) {
					controllo_numeri_doppi = true;
				}

				if (num3 == num4) {
					controllo_numeri_doppi = true;
				}
				if (num3 == num5) {
					controllo_numeri_doppi = true;
				}

				if (num4 == num5) {
					controllo_numeri_doppi = true;
				}

			} while (controllo_numeri_doppi==true);



            // The captured values are locals that no longer change, so each posted update shows
            // the final number.
            attivita.RunOnUiThread(() => { generatore_numeri[0].Text = num1; });
            attivita.RunOnUiThread(() => { generatore_numeri[1].Text = num2; });
            attivita.RunOnUiThread(() => { generatore_numeri[2].Text = num3; });
            attivita.RunOnUiThread(() => { generatore_numeri[3].Text = num4; });
            attivita.RunOnUiThread(() => { generatore_numeri[4].Text = num5; });
           //salvo i numeri generati
            salva_numeri_generati = new string[5];
				                                                                           
			salva_numeri_generati [0] = num1;
			salva_numeri_generati [1] = num2;
			salva_numeri_generati [2] = num3;
			salva_numeri_generati [3] = num4;
			salva_numeri_generati [4] = num5;

           


            // The cells flash fuchsia, black, fuchsia, black with 300 ms between changes, so they
            // end on black.
            attivita.RunOnUiThread(() => { generatore_numeri[0].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[1].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[2].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[3].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[4].SetTextColor(Color.Fuchsia);});

			Thread.Sleep (300);
			attivita.RunOnUiThread(() => { generatore_numeri[0].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[1].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[2].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[3].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[4].SetTextColor(Color.Black);});
			
			Thread.Sleep (300);
			attivita.RunOnUiThread(() => { generatore_numeri[0].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[1].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[2].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[3].SetTextColor(Color.Fuchsia);});
			attivita.RunOnUiThread(() => { generatore_numeri[4].SetTextColor(Color.Fuchsia);});
			
			Thread.Sleep (300);
			attivita.RunOnUiThread(() => { generatore_numeri[0].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[1].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[2].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[3].SetTextColor(Color.Black);});
			attivita.RunOnUiThread(() => { generatore_numeri[4].SetTextColor(Color.Black);});

			// Cleared only after the flashing, so a tap during the flashes is still dropped.
			gen_attivo = false;

			// From here on, Edit_generatore_Click accepts the shown numbers.
			numeri_generati = true;


        }
        /// <summary>
        /// Picks a random entry from the pool and returns it as text. With the 40-value pool,
        /// indexes 0 to 39 give numbers 1 to 40.
        /// </summary>
        string random_1_numero(int[] gruppo)
        {

            int numero_scelto = RandomNumber(0, gruppo.Length);
            return Convert.ToString(gruppo[numero_scelto]);
        }
        /// <summary>
        /// max is exclusive, as in Random.Next, so RandomNumber(0, 40) returns 0 to 39. The lock is
        /// needed because System.Random is not safe to use from several threads at once, and this
        /// method runs on both the UI thread and the generator thread.
        /// </summary>
        private int RandomNumber(int min, int max)
        {
            lock (syncLock)
            {
                return random.Next(min, max);
            }
        }
    }
}
