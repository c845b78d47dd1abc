/*
 * Backs the operations tab of the systems section, which saves the shared system
 * MainActivity.SISTEMA_GLOBALE to a file and tests its combinations against the archive. Three
 * spinners store the chosen year, month and day in the anno, mese and giorno fields; changing the
 * year or month rebuilds the day list from Class_operazioni.ritorna_giorni_archivio. The test
 * button reads those fields and, depending on the checked radio button, calls one of the
 * Class_test.esegui_test overloads and writes the per-category totals into d2 to d5. Saving either
 * overwrites the file the system was opened from or creates a new .s file after checking the typed
 * name.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using casa_sistemi_free.componenti;
using Microsoft.AppCenter.Analytics;
namespace casa_sistemi_free.sistemi
{
    public class Fragment_operazioni : Android.Support.V4.App.Fragment
    {
        View view;
        EditText edit_salva;
        Button but_salva;
        TextView nome_salvataggio;

        Spinner spin_anno;
        Spinner spin_mese;
        Spinner spin_giorno;

        Button esegui_test;
        /// <summary>
        /// Current spinner selections, passed as text to Class_test and Class_operazioni; giorno
        /// stays unset until the day spinner reports a selection.
        /// </summary>
        string anno;
        string mese;
        string giorno;
        RadioButton rad_an;
        RadioButton rad_an_me;
        RadioButton rad_an_me_gi;

        /// <summary>
        /// Result labels for the four categories, filled from the due, tre, quattro and cinque
        /// fields of struttura_test.
        /// </summary>
        TextView d2, d3, d4, d5;
        

        /// <summary>
        /// Each list backs the spinner of the same name, so a spinner position indexes its list
        /// directly in the ItemSelected handlers.
        /// </summary>
        List<lista_semplice> lista_anno = new List<lista_semplice>();
        List<lista_semplice> lista_mese = new List<lista_semplice>();
        List<lista_semplice> lista_giorno = new List<lista_semplice>();

        public Fragment_operazioni()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.layout_fragment_operazioni, container, false);

            edit_salva = view.FindViewById<EditText>(Resource.Id.nome_salva);
            but_salva = view.FindViewById<Button>(Resource.Id.salva_siste);
            but_salva.Click += But_salva_Click;
            nome_salvataggio = view.FindViewById<TextView>(Resource.Id.nome_salvataggio_);
            nome_salvataggio.Click += Nome_salvataggio_Click;

            spin_anno = view.FindViewById<Spinner>(Resource.Id.spin_anno);
            lista_anno = new List<lista_semplice>();
            lista_anno.Add(new lista_semplice() { testo = "2018" });
            lista_anno.Add(new lista_semplice() { testo = "2017" });
            lista_anno.Add(new lista_semplice() { testo = "2016" });
            lista_anno.Add(new lista_semplice() { testo = "2015" });
            lista_anno.Add(new lista_semplice() { testo = "2014" });
         
            // Five years, newest first, so position 0 is 2018.
            Class_custom_listview adapter_anno = new Class_custom_listview(Context, lista_anno);
            spin_anno.Adapter = adapter_anno;

            spin_mese = view.FindViewById<Spinner>(Resource.Id.spin_mese);
            lista_mese = new List<lista_semplice>();
            lista_mese.Add(new lista_semplice() { testo = "gennaio" });
            lista_mese.Add(new lista_semplice() { testo = "febbraio" });
            lista_mese.Add(new lista_semplice() { testo = "marzo" });
            lista_mese.Add(new lista_semplice() { testo = "aprile" });
            lista_mese.Add(new lista_semplice() { testo = "maggio" });
            lista_mese.Add(new lista_semplice() { testo = "giugno" });
            lista_mese.Add(new lista_semplice() { testo = "luglio" });
            lista_mese.Add(new lista_semplice() { testo = "agosto"});
            lista_mese.Add(new lista_semplice() { testo = "settembre"});
            lista_mese.Add(new lista_semplice() { testo = "ottobre"});
            lista_mese.Add(new lista_semplice() { testo = "novembre" });
            lista_mese.Add(new lista_semplice() { testo = "dicembre" });

            Class_custom_listview adapter_mese = new Class_custom_listview(Context, lista_mese);
            spin_mese.Adapter = adapter_mese;

            //seleziono alla partenza anno 2018 e mese gennaio
            anno = "2018";
            mese = "gennaio";

            spin_giorno = view.FindViewById<Spinner>(Resource.Id.spin_giorno);

            // Handlers are attached after the lists and the anno and mese presets, which match
            // position 0 of each list, so a handler firing for the initial selection finds both
            // fields set.
            spin_anno.ItemSelected += Spin_anno_ItemSelected;
            spin_mese.ItemSelected += Spin_mese_ItemSelected;
            spin_giorno.ItemSelected += Spin_giorno_ItemSelected;

            esegui_test = view.FindViewById<Button>(Resource.Id.esegui_test);
            esegui_test.Click += Esegui_test_Click;
            rad_an = view.FindViewById<RadioButton>(Resource.Id.radio_anno);
            rad_an_me = view.FindViewById<RadioButton>(Resource.Id.radio_anno_me);
            rad_an_me_gi = view.FindViewById<RadioButton>(Resource.Id.radio_anno_me_gio);

            d2 = view.FindViewById<TextView>(Resource.Id.d2);
            d3 = view.FindViewById<TextView>(Resource.Id.d3);
            d4 = view.FindViewById<TextView>(Resource.Id.d4);
            d5 = view.FindViewById<TextView>(Resource.Id.d5);

            
            //alla partenza se è stato aperto un salvataggio il nome nel campo di testo viene inserito
            //altrimenti il campo viene svuotato
            if (MainActivity.SISTEMA_GLOBALE.salva) {
                // The label shows the opened file's name without its extension, e.g. a path ending
                // in prova.s gives prova; copying it into the edit field makes an immediate save
                // take the overwrite branch of But_salva_Click.
                nome_salvataggio.Text = System.IO.Path.GetFileNameWithoutExtension(MainActivity.SISTEMA_GLOBALE.percorso);
                edit_salva.Text = nome_salvataggio.Text;
            }
            else
            {
                // When no save was opened, the label is left empty.
                nome_salvataggio.Text = GetString(Resource.String.f_schedina_nom4);
                nome_salvataggio.Text = "";
            }

            return view;
        }

        private void Nome_salvataggio_Click(object sender, EventArgs e)
        {
            // Tapping the label copies it back into the edit field, which makes both texts equal
            // again for the overwrite branch.
            edit_salva.Text = nome_salvataggio.Text;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        private void Esegui_test_Click(object sender, EventArgs e)
        {
            //se non risultano numeri nella lista si ritorna
            if (MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count == 0)
            {
                Toast.MakeText(Context, GetString(Resource.String.f_schedina_nom2), ToastLength.Long).Show();
                return;
            }
            // risultato is passed by ref; esegui_test sets it to false on an error, and the
            // handler then returns, leaving the labels as they were.
            bool risultato = true;

            // Each radio button is tested on its own: year only, year and month, or year, month
            // and day, each with its own esegui_test overload; a later run writes over the labels
            // of an earlier one.
            if (rad_an.Checked)
            {
                Class_test ct = new Class_test();
                struttura_test t = ct.esegui_test(MainActivity.SISTEMA_GLOBALE.lista_combinazioni, anno, ref risultato);
                
                //caso di errore scrivendo nel metodo
                if (!risultato)
                {
                    return;
                }

                // Each line gives the count and the winnings with two decimals in the current
                // culture, e.g. due 3 and vin_due 12.5 give Tot.: 3 Vin.: 12.50 Euro, with a comma
                // as separator in an Italian locale.
                d2.Text = "Tot.: " + t.due.ToString() + " Vin.: " + t.vin_due.ToString("0.00") + " Euro";
                d3.Text = "Tot.: " + t.tre.ToString() + " Vin.: " + t.vin_tre.ToString("0.00") + " Euro";
                d4.Text = "Tot.: " + t.quattro.ToString() + " Vin.: " + t.vin_quattro.ToString("0.00") + " Euro";
                d5.Text = "Tot.: " + t.cinque.ToString() + " Vin.: " + t.vin_cinque.ToString("0.00") + " Euro";


            }
            if (rad_an_me.Checked)
            {

                Class_test ct = new Class_test();
                struttura_test t = ct.esegui_test(MainActivity.SISTEMA_GLOBALE.lista_combinazioni, anno, mese, ref risultato);
                //caso di errore scrivendo nel metodo
                if (!risultato)
                {
                    return;
                }

                d2.Text = "Tot.: " + t.due.ToString() + " Vin.: " + t.vin_due.ToString("0.00") + " Euro";
                d3.Text = "Tot.: " + t.tre.ToString() + " Vin.: " + t.vin_tre.ToString("0.00") + " Euro";
                d4.Text = "Tot.: " + t.quattro.ToString() + " Vin.: " + t.vin_quattro.ToString("0.00") + " Euro";
                d5.Text = "Tot.: " + t.cinque.ToString() + " Vin.: " + t.vin_cinque.ToString("0.00") + " Euro";
            }
            if (rad_an_me_gi.Checked)
            {
                Class_test ct = new Class_test();
                struttura_test t = ct.esegui_test(MainActivity.SISTEMA_GLOBALE.lista_combinazioni, anno,mese, giorno, ref risultato);
                //caso di errore scrivendo nel metodo
                if (!risultato)
                {
                    return;
                }

                d2.Text = "Tot.: " + t.due.ToString() + " Vin.: " + t.vin_due.ToString("0.00") + " Euro";
                d3.Text = "Tot.: " + t.tre.ToString() + " Vin.: " + t.vin_tre.ToString("0.00") + " Euro";
                d4.Text = "Tot.: " + t.quattro.ToString() + " Vin.: " + t.vin_quattro.ToString("0.00") + " Euro";
                d5.Text = "Tot.: " + t.cinque.ToString() + " Vin.: " + t.vin_cinque.ToString("0.00") + " Euro";

            }
        }

        

        private void Spin_giorno_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // -1 means no item is selected, and an empty day list has nothing to index, so giorno
            // keeps its earlier value in both cases.
            if (e.Position == -1)
            {
                return;
            }

            if (lista_giorno.Count == 0)
            {
                return;
            }

            giorno = lista_giorno[e.Position].testo;



        }

        private void Spin_mese_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            // The month comes from the tapped position; the day list is then rebuilt for the
            // current anno and this month, and a new adapter replaces the old one on the day
            // spinner.
            mese = lista_mese[e.Position].testo;
            Class_operazioni t = new Class_operazioni();
            string[] array = t.ritorna_giorni_archivio(anno, mese);

            lista_giorno = new List<lista_semplice>();

            for (int x = 0; x < array.Length; x++)
            {
                lista_giorno.Add(new lista_semplice() { testo = array[x] });
            }
            Class_custom_listview adapter_giorno = new Class_custom_listview(Context, lista_giorno);
            spin_giorno.Adapter = adapter_giorno;


       

        }

        private void Spin_anno_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            // Same rebuild as the month handler, keyed on the new year and the current mese, which
            // the preset in OnCreateView gives a value from the start.
            anno = lista_anno[e.Position].testo;
            Class_operazioni t = new Class_operazioni();
            string[] array = t.ritorna_giorni_archivio(anno,mese);

            lista_giorno = new List<lista_semplice>();

            for (int x = 0; x < array.Length; x++)
            {
                lista_giorno.Add(new lista_semplice() { testo = array[x] });
            }
            Class_custom_listview adapter_giorno = new Class_custom_listview(Context, lista_giorno);
            spin_giorno.Adapter = adapter_giorno;

 
        }


        /// <summary>
        /// Metodo per fare il salvataggio del sistema su un file
        /// se la lista delle combinazioni è vuota lancio un toast
        /// se il sistema è stato aperto da un salvataggio e il contenuto del campo è uguale
        /// a quello del salvataggio allora richiamo il metodo salvataggio sullo stesso file
        /// altrimenti controllo il nome inserito (vuoto, caratteri speciali, file già esistente)
        /// e salvo il sistema in un nuovo file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void But_salva_Click(object sender, EventArgs e)
        {
            //se la lista è vuota si ritorna lanciando messaggio
            if (MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count == 0) {
                Toast.MakeText(Context, GetString(Resource.String.f_schedina_nom4), ToastLength.Long).Show();
                return;
            }

            // errore holds the code from salva_sistema; 0 means success, and any other value is
            // turned into a message by ritorna_errore_testo_salva.
            Class_operazioni t = new Class_operazioni();
            int errore = 0;
            //viene aperto un sistema da galleria e il campo salvataggio e il campo di testo
            //salva sono uguali quindi viene eseguito questo metodo
            if (MainActivity.SISTEMA_GLOBALE.salva && nome_salvataggio.Text == edit_salva.Text)
            {
                // Overwrites the file at SISTEMA_GLOBALE.percorso; the global system is passed by
                // ref, so salva_sistema may update it.
                errore = t.salva_sistema(MainActivity.SISTEMA_GLOBALE.percorso, ref MainActivity.SISTEMA_GLOBALE);
                if (errore != 0)
                {
                    t.ritorna_errore_testo_salva(errore, Context);
                    return;
                }

                Toast.MakeText(Context, GetString(Resource.String.f_schedina_nom5), ToastLength.Long).Show();
                return;
            }

            // The empty check comes before controllo_testo_salvataggio, which reads each character
            // of the text.
            if (edit_salva.Text == string.Empty || edit_salva.Text == null)
            {
                Toast.MakeText(Context, GetString(Resource.String.f_schedina_nom6), ToastLength.Long).Show();
                return;
            }

            // Rejects names that contain any character listed in controllo_testo_salvataggio.
            bool nome_valido = controllo_testo_salvataggio(edit_salva.Text);
            if (nome_valido == false)
            {
                Toast.MakeText(view.Context, "Il nome salvataggio contiene caratteri speciali", ToastLength.Short).Show();
                return;
            }

            //controllo se esiste nella directory
            DirectoryInfo di = new DirectoryInfo(MainActivity.percorso_cartella_progetti);
            // The name is compared with every file in the project folder, ignoring extensions, so
            // prova is refused if prova.s or a prova with any other extension exists.
            foreach (FileInfo fi in di.GetFiles())
            {

                if (edit_salva.Text == System.IO.Path.GetFileNameWithoutExtension(fi.FullName))
                {
                    Toast.MakeText(Context, GetString(Resource.String.f_schedina_nom7), ToastLength.Long).Show();
                    return;
                }
               
            }

            // New files go to the project folder as the name plus .s, e.g. prova becomes
            // percorso_cartella_progetti/prova.s.
            errore = t.salva_sistema(MainActivity.percorso_cartella_progetti + "/" + edit_salva.Text + ".s",ref MainActivity.SISTEMA_GLOBALE);

            // Called for any result, including 0; the label takes the new name only on success.
            t.ritorna_errore_testo_salva(errore, Context);
            if (errore == 0)
            {
                nome_salvataggio.Text = edit_salva.Text;
            }

            return;
        }
        public bool controllo_testo_salvataggio(string tes)
        {
            // Returns false at the first of the thirteen rejected characters, e.g. sche.1 stops at
            // the dot, while schedina 1 passes because space is not listed; an empty string passes
            // since the loop never runs.
            foreach (var c in tes) {

                switch (c) {
                    case ';':
                        return false;
                    case ',':
                        return false;
                    case '.':
                        return false;
                    case ':':
                        return false;
                    case '|':
                        return false;
                    case '/':
                        return false;
                    case '\\':
                        return false;
                    case '-':
                        return false;
                    case '!':
                        return false;
                    case '"':
                        return false;
                    case '*':
                        return false;
                    case '+':
                        return false;
                    case '_':
                        return false;
                    
                    default:
                        break;
                }
            
            }
            return true;

        }
    }
}
