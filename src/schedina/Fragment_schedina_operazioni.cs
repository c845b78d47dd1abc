/*
 * Drives the save and test panel for the shared ticket in MainActivity.SCHEDINA_GLOBALE.
 * OnCreateView fills the year and month spinners, and each year or month pick refetches the day
 * list from ritorna_giorni_archivio, so anno, mese and giorno track the current picks. The test
 * button sends the ticket numbers and the range of the checked radio button to Class_test and
 * writes the totals into d2 to d5. Saving either rewrites the already saved file, when the name
 * box still matches the shown name, or writes a new .sc file into percorso_cartella_schedine after
 * several checks.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.componenti;
using System;
using System.Collections.Generic;
using System.Text;
using static Android.Widget.AdapterView;

namespace casa_sistemi_free.schedina
{
    public class Fragment_schedina_operazioni : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// view, edit_salva and nome_salvataggio are static so salvataggio_caricato can reach them
        /// without an instance; they refer to the views of the latest OnCreateView.
        /// </summary>
        static View view;
        static EditText edit_salva;
        private Button but_salva;
        private static TextView nome_salvataggio;
        private Spinner spin_anno;
        private Spinner spin_mese;
        private Spinner spin_giorno;
        private Button esegui_test;
        /// <summary>
        /// Current spinner picks, passed as text to Class_test and ritorna_giorni_archivio; giorno
        /// stays null until the day spinner reports a selection.
        /// </summary>
        string anno;
        string mese;
        string giorno;

        /// <summary>
        /// Pick the test range, one per overload of esegui_test_schedina: year only, year and
        /// month, or year, month and day.
        /// </summary>
        private RadioButton rad_an;
        private RadioButton rad_an_me;
        private RadioButton rad_an_me_gi;
        /// <summary>
        /// Result labels, filled from risultato.due, tre, quattro and cinque in that order.
        /// </summary>
        private TextView d2;
        private TextView d3;
        private TextView d4;
        private TextView d5;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, 
            Android.Views.ViewGroup container, 
            Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.schedina_operazioni_fragment, container, false);

            edit_salva = view.FindViewById<EditText>(Resource.Id.edit_salva);

            but_salva = view.FindViewById<Button>(Resource.Id.but_salva);
            but_salva.Click += But_salva_Click;

            nome_salvataggio = view.FindViewById<TextView>(Resource.Id.nome_salvataggio);
            nome_salvataggio.Click += Nome_salvataggio_Click;



            spin_anno = view.FindViewById<Spinner>(Resource.Id.spin_anno);
            // Years listed in this order; the default anno set below matches the first item.
            lista_anno = new List<lista_semplice>();
            lista_anno.Add(new lista_semplice() {testo="2018" });
            lista_anno.Add(new lista_semplice() {testo="2017" });
            lista_anno.Add(new lista_semplice() {testo="2016" });
            lista_anno.Add(new lista_semplice() {testo="2015" });
            lista_anno.Add(new lista_semplice() {testo="2014" });
            Class_custom_listview adapter_anno = new Class_custom_listview(Context, lista_anno);
            spin_anno.Adapter = adapter_anno;
            
            spin_mese = view.FindViewById<Spinner>(Resource.Id.spin_mese);
            lista_mese = new List<lista_semplice>();
            lista_mese.Add(new lista_semplice() {  testo="gennaio"});
            lista_mese.Add(new lista_semplice() {  testo="febbraio"});
            lista_mese.Add(new lista_semplice() {  testo="marzo"});
            lista_mese.Add(new lista_semplice() {  testo="aprile"});
            lista_mese.Add(new lista_semplice() {  testo="maggio"});
            lista_mese.Add(new lista_semplice() {  testo="giugno"});
            lista_mese.Add(new lista_semplice() {  testo="luglio"});
            lista_mese.Add(new lista_semplice() {  testo="agosto"});
            lista_mese.Add(new lista_semplice() {  testo="settembre"});
            lista_mese.Add(new lista_semplice() {  testo="ottobre"});
            lista_mese.Add(new lista_semplice() {  testo="novembre"});
            lista_mese.Add(new lista_semplice() {  testo="dicembre"});
            Class_custom_listview adapter_mese = new Class_custom_listview(Context, lista_mese);
            spin_mese.Adapter = adapter_mese;
            // Set before the ItemSelected handlers are attached, because Spin_anno_ItemSelected
            // reads mese to fetch the day list.
            anno = "2018";
            mese = "gennaio";
            

            spin_giorno = view.FindViewById<Spinner>(Resource.Id.spin_giorno);
            // The year and month handlers both replace the day spinner's adapter, and
            // lista_giorno, which Spin_giorno_ItemSelected indexes.
            spin_anno.ItemSelected += Spin_anno_ItemSelected;
            spin_mese.ItemSelected += Spin_mese_ItemSelected;
            spin_giorno.ItemSelected += Spin_giorno_ItemSelected;
            
            esegui_test = view.FindViewById<Button>(Resource.Id.esegui_test);
            esegui_test.Click += Esegui_test_Click;

            rad_an = view.FindViewById<RadioButton>(Resource.Id.rad_an);
            rad_an_me = view.FindViewById<RadioButton>(Resource.Id.rad_an_me);
            rad_an_me_gi = view.FindViewById<RadioButton>(Resource.Id.rad_an_me_gi);

            //Costo
            d2 = view.FindViewById<TextView>(Resource.Id.d2);
            d3 = view.FindViewById<TextView>(Resource.Id.d3);
            d4 = view.FindViewById<TextView>(Resource.Id.d4);
            d5 = view.FindViewById<TextView>(Resource.Id.d5);

            // salva marks a ticket that already has a file. Its name, taken from percorso without
            // the extension, fills both the label and the edit box, so But_salva_Click sees them
            // as equal and updates that file.
            if (MainActivity.SCHEDINA_GLOBALE.salva)
            {
                nome_salvataggio.Text = System.IO.Path.GetFileNameWithoutExtension(MainActivity.SCHEDINA_GLOBALE.percorso);
                edit_salva.Text = nome_salvataggio.Text;
            }
            else
            {
                nome_salvataggio.Text =Context.GetString( Resource.String.nuova_schedina);
                nome_salvataggio.Text = "";
            }
            return view;

        }

        /// <summary>
        /// Static refresh of the save name from SCHEDINA_GLOBALE, using the same logic as the end
        /// of OnCreateView. It needs OnCreateView to have run, since the static views are null
        /// before then.
        /// </summary>
        public static void salvataggio_caricato()
        {
            if (MainActivity.SCHEDINA_GLOBALE.salva)
            {
                nome_salvataggio.Text = System.IO.Path.GetFileNameWithoutExtension(MainActivity.SCHEDINA_GLOBALE.percorso);
                edit_salva.Text = nome_salvataggio.Text;
            }
            else
            {
                nome_salvataggio.Text = view.Context.GetString(Resource.String.nuova_schedina);
                nome_salvataggio.Text = "";
            }
        }
        

        /// <summary>
        /// Tapping the shown name copies it back into the edit box, which turns the next save into
        /// an update of that file.
        /// </summary>
        private void Nome_salvataggio_Click(object sender, EventArgs e)
        {
            edit_salva.Text = nome_salvataggio.Text;
        }

        /// <summary>
        /// Sends the ticket numbers to Class_test with the range of each checked radio button. The
        /// three checks are separate ifs, so each checked button runs its own test and the last one
        /// to run writes d2 to d5.
        /// </summary>
        void Esegui_test_Click(object sender, EventArgs e)
        {
            // An empty ticket stops here with non_numeri, before any test runs.
            if (MainActivity.SCHEDINA_GLOBALE.numeri.Length == 0)
            {
                Toast.MakeText(Context,Context.GetString(Resource.String.non_numeri), ToastLength.Long).Show();
                return;
            }

            // Passed by ref; a false value after the call makes the handler return with the labels
            // keeping their old text.
            bool controllo_data = true;

            if (rad_an.Checked)
            {
                Class_test eseguo_test = new Class_test();
                struttura_test risultato = eseguo_test.esegui_test_schedina(MainActivity.SCHEDINA_GLOBALE.numeri,anno, ref controllo_data);
                if (!controllo_data)
                {
                    return;
                }
                // Example: due 12 and vin_due 30 give "Tot.: 12 Vin.: 30 Euro".
                d2.Text = "Tot.: " + risultato.due.ToString() + " Vin.: " + risultato.vin_due.ToString() + " Euro";
                d3.Text = "Tot.: " + risultato.tre.ToString() + " Vin.: " + risultato.vin_tre.ToString() + " Euro";
                d4.Text = "Tot.: " + risultato.quattro.ToString() + " Vin.: " + risultato.vin_quattro.ToString() + " Euro";
                d5.Text = "Tot.: " + risultato.cinque.ToString() + " Vin.: " + risultato.vin_cinque.ToString() + " Euro";
            }
            if (rad_an_me.Checked)
            {
                Class_test eseguo_test = new Class_test();
                struttura_test risultato = eseguo_test.esegui_test_schedina(MainActivity.SCHEDINA_GLOBALE.numeri, anno, mese, ref controllo_data);
                if (!controllo_data)
                {
                    return;
                }
                d2.Text = "Tot.: " + risultato.due.ToString() + " Vin.: " + risultato.vin_due.ToString() + " Euro";
                d3.Text = "Tot.: " + risultato.tre.ToString() + " Vin.: " + risultato.vin_tre.ToString() + " Euro";
                d4.Text = "Tot.: " + risultato.quattro.ToString() + " Vin.: " + risultato.vin_quattro.ToString() + " Euro";
                d5.Text = "Tot.: " + risultato.cinque.ToString() + " Vin.: " + risultato.vin_cinque.ToString() + " Euro";
            }
            if (rad_an_me_gi.Checked)
            {
                Class_test eseguo_test = new Class_test();
                struttura_test risultato = eseguo_test.esegui_test_schedina(MainActivity.SCHEDINA_GLOBALE.numeri, anno, mese,giorno, ref controllo_data);
                if (!controllo_data)
                {
                    return;
                }
                d2.Text = "Tot.: " + risultato.due.ToString() + " Vin.: " + risultato.vin_due.ToString() + " Euro";
                d3.Text = "Tot.: " + risultato.tre.ToString() + " Vin.: " + risultato.vin_tre.ToString() + " Euro";
                d4.Text = "Tot.: " + risultato.quattro.ToString() + " Vin.: " + risultato.vin_quattro.ToString() + " Euro";
                d5.Text = "Tot.: " + risultato.cinque.ToString() + " Vin.: " + risultato.vin_cinque.ToString() + " Euro";
            }

        }

        /// <summary>
        /// Stores the picked day. The guards cover a cleared selection (position -1) and an empty
        /// day list, where indexing lista_giorno would throw.
        /// </summary>
        private void Spin_giorno_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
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

        private void Spin_mese_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Saving mese before the fetch makes the day list use the new month together with the
            // current year.
            mese = lista_mese[e.Position].testo;

            Class_operazioni eseguiamo = new Class_operazioni();
            string[] stringa = eseguiamo.ritorna_giorni_archivio(anno, mese);
            lista_giorno = new List<lista_semplice>();
            for (int x = 0; x < stringa.Length; x++)
            {
                lista_giorno.Add(new lista_semplice() { testo = stringa[x] });
            }
            Class_custom_listview adapter_giorno = new Class_custom_listview(Context, lista_giorno);
            // The new adapter replaces every day choice; giorno changes only through
            // Spin_giorno_ItemSelected.
            spin_giorno.Adapter = adapter_giorno;

        }

        private void Spin_anno_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Same rebuild as Spin_mese_ItemSelected, with the new year and the current month.
            anno = lista_anno[e.Position].testo;

            Class_operazioni eseguiamo = new Class_operazioni();
            string[] stringa = eseguiamo.ritorna_giorni_archivio(anno, mese);
            lista_giorno = new List<lista_semplice>();
            for (int x = 0; x < stringa.Length; x++)
            {
                lista_giorno.Add(new lista_semplice() { testo = stringa[x] });
            }
            Class_custom_listview adapter_giorno = new Class_custom_listview(Context, lista_giorno);
            spin_giorno.Adapter = adapter_giorno;
        }

        /// <summary>
        /// lista_anno and lista_mese are replaced in OnCreateView, and lista_giorno in the spinner
        /// handlers. Each must match its spinner's adapter, since the handlers index the list by
        /// spinner position.
        /// </summary>
        List<lista_semplice> lista_anno = new List<lista_semplice>();
        List<lista_semplice> lista_mese = new List<lista_semplice>();
        List<lista_semplice> lista_giorno = new List<lista_semplice>();
        
        /// <summary>
        /// Has two paths. Updating an already saved ticket returns before the checks further down.
        /// A new save needs exactly 5 numbers, a non-empty name and a name no file in the folder
        /// already has.
        /// </summary>
        private void But_salva_Click(object sender, EventArgs e)
        {
            Class_operazioni salva_file = new Class_operazioni();
            int esito = 0;


            // Example: a percorso ending in /prova.sc shows prova in both boxes, so this save
            // rewrites prova.sc in percorso_cartella_schedine.
            if (MainActivity.SCHEDINA_GLOBALE.salva && nome_salvataggio.Text == edit_salva.Text)
            {
                esito = salva_file.salva_schedina(MainActivity.percorso_cartella_schedine + "/" + edit_salva.Text+".sc", MainActivity.SCHEDINA_GLOBALE);
                if (esito != 0)
                {
                    salva_file.ritorna_errore_testo_salva(esito, Context);
                    return;
                }

                // The label is refreshed from percorso, which this path leaves unchanged.
                nome_salvataggio.Text = System.IO.Path.GetFileNameWithoutExtension(MainActivity.SCHEDINA_GLOBALE.percorso);
                Toast.MakeText(Context, Context.GetString(Resource.String.aggiornato), ToastLength.Long).Show();

                return;
            }

            // A new save needs exactly 5 numbers, while Fragment_sche_numeri lets up to 20 be
            // picked.
            if ( MainActivity.SCHEDINA_GLOBALE.numeri.Length != 5)
            {
                Toast.MakeText(Context, Context.GetString(Resource.String.scheda_meno_numero), ToastLength.Long).Show();
                return;
            }
            // An empty name is refused with non_nome before the folder is read.
            if (edit_salva.Text == string.Empty || edit_salva.Text == null)
            {
                Toast.MakeText(Context, Context.GetString(Resource.String.non_nome), ToastLength.Long).Show();
                return;
            }
            var dirInfo = new System.IO.DirectoryInfo(MainActivity.percorso_cartella_schedine);
                
            // Compares names without the extension, so an existing file called prova, whatever its
            // extension, blocks the name prova.
            foreach (var file in dirInfo.GetFiles())
            {
                if (edit_salva.Text == System.IO.Path.GetFileNameWithoutExtension(file.FullName))
                {
                    Toast.MakeText(Context, Context.GetString(Resource.String.stesso_nome), ToastLength.Long).Show();
                    return;
                }
            }

            //Se non è salvata, quindi nuova e non stesso nome salviamo una nuova schedina
            esito = salva_file.salva_schedina(MainActivity.percorso_cartella_schedine+"/" + edit_salva.Text + ".sc", MainActivity.SCHEDINA_GLOBALE);
                
            // The result is shown either way; after a failed write the list and percorso stay as
            // they were.
            salva_file.ritorna_errore_testo_salva(esito, Context);
            if (esito != 0)
            {
                return;
            }
            // Reached only after a successful write; the list refresh and the new percorso follow
            // that write.
            Fragment_sche_salvataggi.carica_salvataggi();
            // Stored with the ".sc" extension, as the file is. GetFileNameWithoutExtension then
            // returns the name as typed, dots included.
            MainActivity.SCHEDINA_GLOBALE.percorso = MainActivity.percorso_cartella_schedine + "/" + edit_salva.Text + ".sc";
            nome_salvataggio.Text = System.IO.Path.GetFileNameWithoutExtension(MainActivity.SCHEDINA_GLOBALE.percorso);

            return;
        }
    }
}
