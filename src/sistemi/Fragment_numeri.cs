/*
 * Shows a 40-cell number grid and keeps three records of the user's pick in step: the cell
 * backgrounds, the static con_numeri flags, and MainActivity.SISTEMA_GLOBALE.numeri as strings.
 * OnCreateView takes the system size from SISTEMA_GLOBALE.tipo_sistema. Then crea_sistema_normale
 * wires the cells and resets the flags, and carica_numeri_sistemi_normale reapplies the saved
 * pick, so these two calls must stay in that order. A cell tap toggles one number within the
 * NUMERI_SISTEMA limit, and the random button refills the grid from a worker thread. The process
 * button hands the chosen numbers and the seek bar value to Class_elaboratore_combinazioni.
 */
using System;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace casa_sistemi_free.sistemi
{
    /// <summary>
    /// Number grid of 40 cells. The user picks exactly NUMERI_SISTEMA of them, or draws them
    /// at random, and then builds the combinations.
    /// </summary>
    public class Fragment_numeri : Android.Support.V4.App.Fragment
    {
        View view;
        /// <summary>
        /// Static, so the selection flags are shared by every instance of this fragment; index i
        /// stands for number i + 1.
        /// </summary>
        static bool[] con_numeri = new bool[40];
        /// <summary>
        /// Used to post grid updates and the dialog dismissal back to the UI thread from the
        /// random-draw thread.
        /// </summary>
        Activity attivita;

        Button Button_elabora;
        /// <summary>
        /// Shows the seek bar value plus one; button_elabora_personalizzato_click reads it back as
        /// an integer.
        /// </summary>
        Android.Widget.TextView text_costo;
        Android.Widget.SeekBar seek_costo;

        /// <summary>
        /// Upper bound for the seek bar, taken from Class_operazioni for the chosen system size.
        /// </summary>
        int MASSIMO_COMBINAZIONI;

        /// <summary>
        /// How many numbers the system needs: 12, 16, 18, 24 or 28, set in OnCreateView.
        /// </summary>
        int NUMERI_SISTEMA;

        TextView[] numeri = new TextView[40];
        /// <summary>
        /// Pool for the random draw, filled with 1 to 40 in crea_sistema_normale.
        /// </summary>
        int[] numeri_estraibili = new int[40];
        readonly System.Random random = new Random();
        /// <summary>
        /// System.Random is not thread-safe and draws run on a worker thread, so every call goes
        /// through this lock.
        /// </summary>
        readonly object syncLock = new object();

        public Fragment_numeri(Android.App.Activity act)
        {
            attivita = act;

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Class_operazioni cop = new Class_operazioni();
            // Every listed system uses the same layout and setup and differs only in the required
            // count and the combination limit. Any other type inflates nothing and returns view as
            // it already is.
            switch (MainActivity.SISTEMA_GLOBALE.tipo_sistema)
            {
                case Class_operazioni.enum_sistemi.sistema12:
                    NUMERI_SISTEMA = 12;
                    MASSIMO_COMBINAZIONI = cop.massimo_sistema12;
                    view = inflater.Inflate(Resource.Layout.layout_sistemi_numeri, container, false);
                    crea_sistema_normale();
                    carica_numeri_sistemi_normale();
                    break;
                case Class_operazioni.enum_sistemi.sistema16:
                    NUMERI_SISTEMA = 16;
                    MASSIMO_COMBINAZIONI = cop.massimo_sistema16;
                    view = inflater.Inflate(Resource.Layout.layout_sistemi_numeri, container, false);
                    crea_sistema_normale();
                    carica_numeri_sistemi_normale();
                    break;
                case Class_operazioni.enum_sistemi.sistema18:
                    NUMERI_SISTEMA = 18;
                    MASSIMO_COMBINAZIONI = cop.massimo_sistema18;
                    view = inflater.Inflate(Resource.Layout.layout_sistemi_numeri, container, false);
                    crea_sistema_normale();
                    carica_numeri_sistemi_normale();
                    break;
                case Class_operazioni.enum_sistemi.sistema24:
                    NUMERI_SISTEMA = 24;
                    MASSIMO_COMBINAZIONI = cop.massimo_sistema24;
                    view = inflater.Inflate(Resource.Layout.layout_sistemi_numeri, container, false);
                    crea_sistema_normale();
                    carica_numeri_sistemi_normale();
                    break;
                case Class_operazioni.enum_sistemi.sistema28:
                    NUMERI_SISTEMA = 28;
                    MASSIMO_COMBINAZIONI = cop.massimo_sistema28;
                    view = inflater.Inflate(Resource.Layout.layout_sistemi_numeri, container, false);
                    crea_sistema_normale();
                    carica_numeri_sistemi_normale();
                    break;
                default:
                    break;
            }

            return view;

        }

        void seek_costo_pro(object sender, Android.Widget.SeekBar.ProgressChangedEventArgs e)
        {
            // The seek bar starts at 0, so the shown value is one more. Progress 0 shows 1, and
            // progress MASSIMO_COMBINAZIONI - 1 shows MASSIMO_COMBINAZIONI.
            text_costo.Text = Convert.ToString((e.Progress + 1));
        }

        void crea_sistema_normale()
        {
            //crea i TextView con i numeri

            numeri[0] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num1);
            numeri[1] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num2);
            numeri[2] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num3);
            numeri[3] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num4);
            numeri[4] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num5);
            numeri[5] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num6);
            numeri[6] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num7);
            numeri[7] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num8);
            numeri[8] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num9);
            numeri[9] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num10);
            numeri[10] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num11);
            numeri[11] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num12);
            numeri[12] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num13);
            numeri[13] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num14);
            numeri[14] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num15);
            numeri[15] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num16);
            numeri[16] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num17);
            numeri[17] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num18);
            numeri[18] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num19);
            numeri[19] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num20);
            numeri[20] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num21);
            numeri[21] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num22);
            numeri[22] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num23);
            numeri[23] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num24);
            numeri[24] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num25);
            numeri[25] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num26);
            numeri[26] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num27);
            numeri[27] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num28);
            numeri[28] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num29);
            numeri[29] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num30);
            numeri[30] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num31);
            numeri[31] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num32);
            numeri[32] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num33);
            numeri[33] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num34);
            numeri[34] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num35);
            numeri[35] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num36);
            numeri[36] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num37);
            numeri[37] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num38);
            numeri[38] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num39);
            numeri[39] = view.FindViewById<Android.Widget.TextView>(Resource.Id.num40);


            for (int xf = 0; xf < numeri_estraibili.Length; xf++)
            {
                numeri_estraibili[xf] = (xf + 1);
            }

            //creo il bottone casualità
            Android.Widget.Button Casu = view.FindViewById<Android.Widget.Button>(Resource.Id.Casu);
            Casu.Click += Casu_Click;

            // One shared handler serves all 40 cells. It relies on numeri[i] being the cell whose
            // text is i + 1, the same offset the flags use.
            for (int i = 0; i < numeri.Length; i++)
            {
                numeri[i].Click += numeri_click;
            }

            // Clears the static flags each time the view is built, so a pick from an earlier
            // instance does not carry over. The saved pick is then reapplied from SISTEMA_GLOBALE.
            for (int i = 0; i < con_numeri.Length; i++)
            {
                con_numeri[i] = false;
            }

            //bottone elabora per calcolare le combinazioni
            Button_elabora = view.FindViewById<Android.Widget.Button>(Resource.Id.button_elabora);
            Button_elabora.Click += button_elabora_personalizzato_click;

            //costo per calcolare meno combinazioni
            text_costo = view.FindViewById<Android.Widget.TextView>(Resource.Id.textView28);
            seek_costo = view.FindViewById<Android.Widget.SeekBar>(Resource.Id.seekBar2);
            seek_costo.ProgressChanged += seek_costo_pro;

            // Moving the progress to 1 and back to 0 makes ProgressChanged fire, so text_costo
            // shows 1 before any drag. Max is set afterwards, which limits the chosen value to 1
            // through MASSIMO_COMBINAZIONI.
            seek_costo.Progress = 1;
            seek_costo.Progress = 0;
            seek_costo.Max = (MASSIMO_COMBINAZIONI - 1);

        }

        void carica_numeri_sistemi_normale()
        {
            //carico la lista
            if (MainActivity.SISTEMA_GLOBALE.numeri == null) { return; }
            // Each saved string "n" sets flag n - 1. Entries that are not numbers, or fall outside
            // 1 to 40, throw and are skipped by the empty catch.
            for (int i = 0; i < MainActivity.SISTEMA_GLOBALE.numeri.Length; i++)
            {
                try
                {
                    con_numeri[Convert.ToInt32(MainActivity.SISTEMA_GLOBALE.numeri[i]) - 1] = true;
                }
                catch (Exception)
                {
                }


            }

            //carico dentro la griglia
            for (int i = 0; i < con_numeri.Length; i++)
            {
                // Repaints every cell from the flags, not only the selected ones, so the grid
                // matches con_numeri exactly.
                if (con_numeri[i] == true)
                {
                    numeri[i].SetBackgroundResource(Resource.Drawable.borda_blue_selezionato);
                }
                else
                {
                    numeri[i].SetBackgroundResource(Android.Graphics.Color.Transparent);
                }
            }
        }


        void numeri_click(object sender, EventArgs e)
        {
            TextView comando = (TextView)sender;
            // Cell text is the number itself, so "7" maps to flag index 6.
            int numero = Convert.ToInt32(comando.Text) - 1;

            // Deselecting is always allowed. The saved list is rebuilt from scratch by scanning
            // the flags, so it ends up in ascending order whatever order the taps came in.
            if (con_numeri[numero] == true)
            {
                comando.SetBackgroundResource(Android.Graphics.Color.Transparent);
                con_numeri[numero] = false;
                MainActivity.SISTEMA_GLOBALE.numeri = new string[0];
                for (int i = 0; i < con_numeri.Length; i++)
                {
                    if (con_numeri[i] == true)
                    {
                        Array.Resize(ref MainActivity.SISTEMA_GLOBALE.numeri, MainActivity.SISTEMA_GLOBALE.numeri.Length + 1);
                        MainActivity.SISTEMA_GLOBALE.numeri[MainActivity.SISTEMA_GLOBALE.numeri.Length - 1] = (i + 1).ToString();
                    }
                }
            }
            else
            {
                // Counts the current picks plus the one being added. Example: with NUMERI_SISTEMA
                // 12 and 12 already picked, lung becomes 13, so the cell stays unselected and the
                // toast reports the limit.
                int lung = 0;
                for (int i = 0; i < con_numeri.Length; i++)
                {
                    if (con_numeri[i] == true)
                    {
                        lung++;
                    }
                }
                lung++;
                if (lung <= (NUMERI_SISTEMA))
                {
                    comando.SetBackgroundResource(Resource.Drawable.borda_blue_selezionato);
                    con_numeri[numero] = true;
                    MainActivity.SISTEMA_GLOBALE.numeri = new string[0];
                    for (int i = 0; i < con_numeri.Length; i++)
                    {
                        if (con_numeri[i] == true)
                        {
                            Array.Resize(ref MainActivity.SISTEMA_GLOBALE.numeri, MainActivity.SISTEMA_GLOBALE.numeri.Length + 1);
                            MainActivity.SISTEMA_GLOBALE.numeri[MainActivity.SISTEMA_GLOBALE.numeri.Length - 1] = (i + 1).ToString();
                        }
                    }

                }
                if (lung > (NUMERI_SISTEMA))
                {
                    Android.Widget.Toast t = Android.Widget.Toast.MakeText(view.Context, (GetString(Resource.String.error_max))
                      + NUMERI_SISTEMA.ToString() + GetString(Resource.String.GIOCA_TANTI_NUMERI), ToastLength.Long);
                    t.Show();
                }
            }
        }

        void button_elabora_personalizzato_click(object sender, EventArgs e)
        {
            //controllo se il numero di caselle è giusto
            int lung = 0;
            // Processing needs exactly NUMERI_SISTEMA picks. With fewer, the toast shows how many
            // are missing; for example, 13 picks of 16 shows 3.
            for (int g = 0; g < con_numeri.Length; g++)
            {
                if (con_numeri[g] == true)
                {
                    lung++;
                }
            }
            if (lung != NUMERI_SISTEMA)
            {
                ///mancano combinazioni
                Android.Widget.Toast t = Android.Widget.Toast.MakeText(view.Context,
                    GetString(Resource.String.mancano) + (NUMERI_SISTEMA - lung).ToString()
                    + GetString(Resource.String.GIOCA_TANTI_NUMERI), ToastLength.Long);
                t.Show();
                return;
            }

            // Numbers are copied from the cell texts in grid order, so miei_num is ascending.
            string[] miei_num = new string[lung];
            int indice = 0;

            for (int f = 0; f < con_numeri.Length; f++)
            {
                if (con_numeri[f])
                {
                    miei_num[indice] = numeri[f].Text;
                    indice++;
                }
            }


            //passo i miei_num
            //costo, massimo, lista sistemi presi, lista tutti, hai utilizzato l'algoritmo 
            Class_elaboratore_combinazioni cec = new Class_elaboratore_combinazioni();
            string[] sis_list = new string[] { };
            bool[] lis_tut = new bool[9];

            // Passes the chosen numbers and the value shown in text_costo, with sis_list by
            // reference and a fresh nine-slot lis_tut. A false result shows an error and returns
            // before Fragment_visualizza_combinazioni.carica_remoto is called.
            bool elabora = cec.elabora_dinamico(miei_num, Convert.ToInt32(text_costo.Text), ref sis_list, lis_tut, new bool[] { }, false);

            if (elabora == false)
            {
                Android.Widget.Toast t = Android.Widget.Toast.MakeText(view.Context, GetString(Resource.String.errore_impvel), ToastLength.Long);
                t.Show();
                return;
            }

            //se va tutto bene, sistemo il risultato

            Fragment_visualizza_combinazioni.carica_remoto();


        }

        int random_1_numero(int[] gruppo)
        {
            // Next treats its upper bound as exclusive, so the index runs from 0 to gruppo.Length
            // - 1 and every element can be chosen.
            int numero_scelto = RandomNumber(0, gruppo.Length);
            return gruppo[numero_scelto];
        }

        int RandomNumber(int min, int max)
        {
            lock (syncLock)
            { // synchronize
                return random.Next(min, max);
            }
        }


        void Casu_Click(object sender, EventArgs e)
        {

            // The random draw runs off the UI thread while a spinner is shown. The dialog is
            // dismissed back on the UI thread.
            ProgressDialog progressDialog = ProgressDialog.Show(view.Context, GetString(Resource.String.caricamento), GetString(Resource.String.aspetta), true);
            new Thread(new ThreadStart(delegate
            {

                elabora_casualita();

                // elabora_casualita has already queued its grid update on the UI thread before
                // returning, so that update runs before this dismissal.
                attivita.RunOnUiThread(() => progressDialog.Dismiss());
            })).Start();

        }

        void elabora_casualita()
        {
            int[] num_t = new int[0];
            // num_t grows by one entry per round and keeps draw order, not sorted order.
            for (int g = 0; g < NUMERI_SISTEMA; g++)
            {
                bool ok = false;
                int prova = 0;

                // Redraws until the value is not already picked. This always ends because
                // NUMERI_SISTEMA is at most 28, below 40.
                do
                {
                    prova = random_1_numero(numeri_estraibili);
                    //se va bene esce
                    ok = true;
                    for (int an = 0; an < num_t.Length; an++)
                    {
                        if (num_t[an] == prova)
                        {
                            ok = false;
                        }
                    }
                } while (ok != true);

                Array.Resize(ref num_t, (num_t.Length + 1));
                num_t[num_t.Length - 1] = prova;

            }

            ///Devo caricare dentro la griglia
            //salva in MainActivity, sistema_globale.numeri
            attivita.RunOnUiThread(() =>
            {
                // The views and shared state are touched only here, on the UI thread. Resizing to
                // the drawn count also creates the array when it was null. Its slots are then
                // overwritten in draw order, so, unlike after a tap, the saved list is not sorted.
                Array.Resize(ref MainActivity.SISTEMA_GLOBALE.numeri, num_t.Length);

                // All flags and backgrounds are cleared first, so the earlier pick is replaced
                // rather than merged.
                for (int m = 0; m < numeri.Length; m++)
                {
                    numeri[m].SetBackgroundResource(Android.Graphics.Color.Transparent);
                    con_numeri[m] = false;

                }

                for (int m = 0; m < num_t.Length; m++)
                {
                    // Number n maps to cell and flag n - 1, matching the grid layout.
                    numeri[num_t[m] - 1].SetBackgroundResource(Resource.Drawable.borda_blue_selezionato);
                    con_numeri[num_t[m] - 1] = true;
                    MainActivity.SISTEMA_GLOBALE.numeri[m] = num_t[m].ToString();

                }

            });



        }

    }
}
