/*
 * Shows a board of 40 tappable number cells and keeps the picked numbers in step with
 * MainActivity.SCHEDINA_GLOBALE.numeri. OnCreateView binds the cells into static fields and paints
 * the board from the shared ticket through carica. carica_remoto does the same after loading a
 * file. A tap goes through num_Click to aggiorna_numeri, which toggles one number and writes the
 * whole selection back to the ticket. The fields are static so the static methods can reach the
 * views, which means they point at the cells of the latest OnCreateView and must be bound before
 * any static method runs.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Text;
using Android.Graphics;
using Android.Content;

namespace casa_sistemi_free.schedina
{
    public class Fragment_sche_numeri : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; its Context becomes contesto.
        /// </summary>
        View view;
        /// <summary>
        /// Ticket entry "n" maps to num[n - 1], and carica and aggiorna_numeri read a cell's Text
        /// as its number.
        /// </summary>
        static TextView[] num = new TextView[40];
        /// <summary>
        /// Selected numbers in the order they were picked, with no repeats from taps. carica and
        /// carica_remoto rebuild it, and aggiorna_numeri edits one value at a time. It is null
        /// until carica or carica_remoto first runs.
        /// </summary>
        static int[] numer;
        /// <summary>
        /// Shows numer joined as "a - b - c".
        /// </summary>
        static TextView visualizza_num;
        /// <summary>
        /// Context of the inflated view, kept so the static methods can show toasts and error text.
        /// </summary>
        static Context contesto;
        

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, 
            Android.Views.ViewGroup container, 
            Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.schedina_numeri_fragment, container, false);
            contesto = view.Context;
           
            // Index i gets textView(i+1), so num[0] is the cell with id textView1; carica relies
            // on this to map ticket entry "1" to num[0].
            num[0] = view.FindViewById<TextView>(Resource.Id.textView1);
            num[1] = view.FindViewById<TextView>(Resource.Id.textView2);
            num[2] = view.FindViewById<TextView>(Resource.Id.textView3);
            num[3] = view.FindViewById<TextView>(Resource.Id.textView4);
            num[4] = view.FindViewById<TextView>(Resource.Id.textView5);
            num[5] = view.FindViewById<TextView>(Resource.Id.textView6);
            num[6] = view.FindViewById<TextView>(Resource.Id.textView7);
            num[7] = view.FindViewById<TextView>(Resource.Id.textView8);
            num[8] = view.FindViewById<TextView>(Resource.Id.textView9);
            num[9] = view.FindViewById<TextView>(Resource.Id.textView10);
            num[10] = view.FindViewById<TextView>(Resource.Id.textView11);
            num[11] = view.FindViewById<TextView>(Resource.Id.textView12);
            num[12] = view.FindViewById<TextView>(Resource.Id.textView13);
            num[13] = view.FindViewById<TextView>(Resource.Id.textView14);
            num[14] = view.FindViewById<TextView>(Resource.Id.textView15);
            num[15] = view.FindViewById<TextView>(Resource.Id.textView16);
            num[16] = view.FindViewById<TextView>(Resource.Id.textView17);
            num[17] = view.FindViewById<TextView>(Resource.Id.textView18);
            num[18] = view.FindViewById<TextView>(Resource.Id.textView19);
            num[19] = view.FindViewById<TextView>(Resource.Id.textView20);
            num[20] = view.FindViewById<TextView>(Resource.Id.textView21);
            num[21] = view.FindViewById<TextView>(Resource.Id.textView22);
            num[22] = view.FindViewById<TextView>(Resource.Id.textView23);
            num[23] = view.FindViewById<TextView>(Resource.Id.textView24);
            num[24] = view.FindViewById<TextView>(Resource.Id.textView25);
            num[25] = view.FindViewById<TextView>(Resource.Id.textView26);
            num[26] = view.FindViewById<TextView>(Resource.Id.textView27);
            num[27] = view.FindViewById<TextView>(Resource.Id.textView28);
            num[28] = view.FindViewById<TextView>(Resource.Id.textView29);
            num[29] = view.FindViewById<TextView>(Resource.Id.textView30);
            num[30] = view.FindViewById<TextView>(Resource.Id.textView31);
            num[31] = view.FindViewById<TextView>(Resource.Id.textView32);
            num[32] = view.FindViewById<TextView>(Resource.Id.textView33);
            num[33] = view.FindViewById<TextView>(Resource.Id.textView34);
            num[34] = view.FindViewById<TextView>(Resource.Id.textView35);
            num[35] = view.FindViewById<TextView>(Resource.Id.textView36);
            num[36] = view.FindViewById<TextView>(Resource.Id.textView37);
            num[37] = view.FindViewById<TextView>(Resource.Id.textView38);
            num[38] = view.FindViewById<TextView>(Resource.Id.textView39);
            num[39] = view.FindViewById<TextView>(Resource.Id.textView40);

            
            //Visualizzazione numeri
            visualizza_num = view.FindViewById<TextView>(Resource.Id.vis_num);
            visualizza_num.SetTextColor(Android.Graphics.Color.Lime);

            for (int x = 0; x < num.Length; x++)
            {
                // New cells are inflated on every OnCreateView, so each fresh cell gets this
                // handler once.
                num[x].Click += num_Click;
                num[x].SetTextColor(Android.Graphics.Color.Green);
            }

            // Paints the board from SCHEDINA_GLOBALE, so a ticket chosen before this view existed
            // shows up as soon as the view is built.
            carica();

            return view;
        }
        /// <summary>
        /// Repaints the board from SCHEDINA_GLOBALE.numeri. It first clears every cell, then for
        /// each entry n highlights num[n - 1] and appends that cell's number to numer, and finally
        /// joins numer into visualizza_num. Example: numeri {"7", "21"} highlights num[6] and
        /// num[20] and shows "7 - 21". Each entry must parse as an integer from 1 to 40, or the
        /// conversion or the index lookup throws.
        /// </summary>
        public void carica()
        {
            //Cicliamo per tutti i numeri
            for (int y = 0; y < num.Length; y++)
            {
                // Clearing first means cells dropped from the ticket lose their highlight.
                num[y].SetBackgroundColor(Android.Graphics.Color.Transparent);
                num[y].SetTextColor(Android.Graphics.Color.Lime);
            }
            visualizza_num.Text = "";
            //Resettiamo i numeri
            numer = new int[0];
            for (int x = 0; x < MainActivity.SCHEDINA_GLOBALE.numeri.Length; x++)
            {
                //Cicliamo per tutti i numeri
                Array.Resize(ref numer, numer.Length + 1);
                // The stored value is read back from the cell's Text, the same source
                // aggiorna_numeri uses, so later toggles compare like with like.
                numer[numer.Length - 1] = Convert.ToInt32(num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].Text);
                num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].SetBackgroundColor(Android.Graphics.Color.Lime);
                num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].SetTextColor(Android.Graphics.Color.White);
               
            }
            visualizza_num.Text = "";
            for (int x = 0; x < numer.Length; x++)
            {
                // The last item gets no separator, giving "a - b - c" rather than a trailing " -
                // ".
                if (x == numer.Length - 1)
                {
                    visualizza_num.Text += numer[x].ToString();
                }
                else
                {
                    visualizza_num.Text += numer[x].ToString() + " - ";
                }
            }
        }
        /// <summary>
        /// Static entry point used after a file is picked. It loads the file into SCHEDINA_GLOBALE,
        /// then repaints just as carica does; a file that does not load leaves an empty ticket.
        /// </summary>
        public static void  carica_remoto(string percorso)
        {
            //Cicliamo per tutti i numeri
            for (int y = 0; y < num.Length; y++)
            {
                num[y].SetBackgroundColor(Android.Graphics.Color.Transparent);
                num[y].SetTextColor(Android.Graphics.Color.Lime);
            }

            Class_operazioni operazioni = new Class_operazioni();
            // esito 0 means the file loaded; any other value is an error code handed to
            // ritorna_errore_testo_carica.
            int esito = operazioni.carica_schedina(percorso, ref MainActivity.SCHEDINA_GLOBALE);
            visualizza_num.Text = "";
            //Resettiamo i numeri
            numer = new int[0];
            // A file that does not load leaves an empty ticket and says why.
            if (esito != 0)
            {
                MainActivity.SCHEDINA_GLOBALE.numeri = new string[] { };
                operazioni.ritorna_errore_testo_carica(esito, contesto);
                return;
            }
            // From here the repaint matches carica; the success toast comes only after the board
            // and the display text are filled.
            for (int x = 0; x < MainActivity.SCHEDINA_GLOBALE.numeri.Length; x++)
            {
                //Cicliamo per tutti i numeri
                Array.Resize(ref numer, numer.Length + 1);
                numer[numer.Length - 1] = Convert.ToInt32(num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].Text);
                num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].SetBackgroundColor(Android.Graphics.Color.Lime);
                num[Convert.ToInt32(MainActivity.SCHEDINA_GLOBALE.numeri[x]) - 1].SetTextColor(Android.Graphics.Color.White);

            }
            visualizza_num.Text = "";
            for (int x = 0; x < numer.Length; x++)
            {
                if (x == numer.Length - 1)
                {
                    visualizza_num.Text += numer[x].ToString();
                }
                else
                {
                    visualizza_num.Text += numer[x].ToString() + " - ";
                }
            }
            Toast.MakeText(contesto, contesto.GetString(Resource.String.schedina_caricata), ToastLength.Long).Show();
        }

        /// <summary>
        /// Every cell shares this handler; sender identifies which cell was tapped.
        /// </summary>
        private void num_Click(object sender, EventArgs e)
        {
            TextView temp = (TextView)sender;
            aggiorna_numeri(temp);
        }



        /// <summary>
        /// Toggles the tapped cell's number in numer and repaints that cell. It then rebuilds the
        /// display and replaces SCHEDINA_GLOBALE.numeri with numer as strings, in pick order.
        /// Example: with numer {5, 12}, tapping 12 gives {5}, shows "5" and sets numeri to {"5"};
        /// tapping 30 instead gives {5, 12, 30} and shows "5 - 12 - 30".
        /// </summary>
        static void aggiorna_numeri(TextView tex)
        {
     
            
                bool esiste_num = esistenza_numero(Convert.ToInt32(tex.Text));
                if (esiste_num)
                {
                    elimina_numero(Convert.ToInt32(tex.Text));
                    tex.SetBackgroundColor(Android.Graphics.Color.Transparent);
                     tex.SetTextColor(Android.Graphics.Color.Lime);
                }
                else
                {
                // At most 20 numbers. A 21st tap only shows max_numeri and returns before the
                // shared ticket is rewritten; removing has no such limit.
                if (numer.Length == 20)
                {
                    Toast.MakeText(contesto, Resource.String.max_numeri, ToastLength.Short).Show();
                        return;
                }
                    Array.Resize(ref numer, numer.Length + 1);
                    numer[numer.Length - 1] = Convert.ToInt32(tex.Text);
                    tex.SetBackgroundColor(Android.Graphics.Color.Lime);
                    tex.SetTextColor(Android.Graphics.Color.White);
                }
            

            visualizza_num.Text = "";
            // A new array each time, so the ticket never keeps entries from the previous
            // selection.
            MainActivity.SCHEDINA_GLOBALE.numeri = new string[numer.Length];
            for (int x = 0; x < numer.Length; x++)
            {
                if (x == numer.Length - 1)
                {
                    visualizza_num.Text += numer[x].ToString();
                }
                else
                {
                    visualizza_num.Text += numer[x].ToString() + " - ";
                }
                MainActivity.SCHEDINA_GLOBALE.numeri[x] = Convert.ToString(numer[x]);
            }
        }

        /// <summary>
        /// Linear scan of numer; true when x is already selected.
        /// </summary>
        static bool esistenza_numero(int x)
        {
            for (int y=0;y<numer.Length;y++)
            {
                if (x == numer[y])
                {
                    //Esiste
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Copies numer without x into an array one shorter. x must occur exactly once:
        /// aggiorna_numeri calls this only after esistenza_numero found x, and it appends only
        /// values that are absent. If x were missing the copy would run past the end of temp, and
        /// if x occurred twice temp would end with a stray 0.
        /// </summary>
        static void elimina_numero(int x)
        {
            int[] temp = new int[numer.Length - 1];
            int indice = 0;
            for (int y = 0; y < numer.Length; y++)
            {
                if(x != numer[y])
                {
                    temp[indice] = numer[y];
                    indice++;
                }
            }
            numer = temp;
        }
    }
}
