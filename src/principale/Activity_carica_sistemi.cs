/*
 * Lists the saved systems. carica_salvataggi reads every .s file in
 * MainActivity.percorso_cartella_progetti in sorted order and tries to load each through
 * Class_operazioni. It builds one Class_lista_salvataggi per file and hands the whole list to a
 * fresh adapter. Tapping a row opens a three-button dialog: open the system, load it into
 * MainActivity.SISTEMA_GLOBALE and show Fragment_dialog_vincite, or delete the file and rebuild
 * the list. Back returns to Activity_principale and finishes this screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using casa_sistemi_free.componenti;
using casa_sistemi_free.vincite;

namespace casa_sistemi_free.principale
{
    /// <summary>
    /// Elenco dei sistemi salvati (i file .s della cartella progetti). Toccando un sistema lo si
    /// apre, se ne vedono le vincite o lo si elimina.
    /// </summary>
    [Activity(Label = "Sistemi salvati", Theme = "@style/Theme.DesignDemo")]
    public class Activity_carica_sistemi : Activity
    {
        ListView lista;
        /// <summary>
        /// This is the same list object the adapter holds, so a tapped row's position indexes
        /// straight into it.
        /// </summary>
        List<Class_lista_salvataggi> salvataggi = new List<Class_lista_salvataggi>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_carica_sistemi);
            lista = FindViewById<ListView>(Resource.Id.lista_sistemi_salvati);
            lista.ItemClick += Lista_ItemClick;
            // Runs after lista is found, because carica_salvataggi assigns lista.Adapter.
            carica_salvataggi();
        }

        /// <summary>
        /// Rilegge la cartella e rifà l'elenco. Un file che non si carica resta in elenco col solo
        /// nome, così "Apri" ne mostra l'errore.
        /// </summary>
        void carica_salvataggi()
        {
            // A new list instead of Clear, so the old adapter keeps its own list until the new
            // adapter replaces it.
            salvataggi = new List<Class_lista_salvataggi>();
            string[] file = new string[] { };
            // With no project folder the array stays empty and the screen shows an empty list.
            if (System.IO.Directory.Exists(MainActivity.percorso_cartella_progetti))
            {
                file = System.IO.Directory.GetFiles(MainActivity.percorso_cartella_progetti, "*.s");
                // Paths share the same folder, so sorting full paths orders rows by file name, for
                // example "a.s" before "b.s".
                Array.Sort(file);
            }
            Class_operazioni o = new Class_operazioni();
            Class_controllo_vincite controllo = new Class_controllo_vincite();
            for (int i = 0; i < file.Length; i++)
            {
                sistema trovato = new sistema();
                Class_lista_salvataggi l = new Class_lista_salvataggi();
                // For ".../Lotto 1.s" the row name is "Lotto 1"; the click handler rebuilds the
                // path from this name plus ".s".
                l.nome_file = System.IO.Path.GetFileNameWithoutExtension(file[i]);
                l.tipo_file = "";
                // Zero means the load worked; any other value is an error code, the same kind the
                // Vincite button hands to ritorna_errore_testo_carica.
                if (o.carica_sistema(file[i], ref trovato) == 0)
                {
                    l.tipo_file = trovato.tipo_sistema_testo;
                    l.immagine = o.ritorna_img_sistema(trovato.tipo_sistema_testo);
                    l.combinazioni = trovato.lista_combinazioni.Count;
                    l.ok_vincita = controllo.controlla_vincite_sistemi_ok(trovato.lista_combinazioni);
                }
                salvataggi.Add(l);
            }
            // A new adapter on every reload is what makes the ListView redraw after a delete.
            lista.Adapter = new Class_custom_listview_salvataggi(this, salvataggi);
        }

        void Lista_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Class_lista_salvataggi l = salvataggi[e.Position];
            string percorso = MainActivity.percorso_cartella_progetti + "/" + l.nome_file + ".s";

            Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
            dialog.SetTitle(l.nome_file);
            dialog.SetPositiveButton("Apri", (senderAlert, args) =>
            {
                new Class_operazioni().carica_e_apri_sistema(this, percorso);
            });
            dialog.SetNeutralButton("Vincite", (senderAlert, args) =>
            {
                Class_operazioni c = new Class_operazioni();
                // Loads into the shared static MainActivity.SISTEMA_GLOBALE, so the system already
                // held there is replaced.
                int err = c.carica_sistema(percorso, ref MainActivity.SISTEMA_GLOBALE);
                // The dialog needs the combinations, so a file that does not load only shows its
                // error.
                if (err != 0)
                {
                    c.ritorna_errore_testo_carica(err, this);
                    return;
                }
                Android.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
                // Tipo is static and is set before the fragment is created and shown, so the
                // dialog knows it is listing saved systems.
                Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.sistemi;
                Fragment_dialog_vincite vincite = new Fragment_dialog_vincite();
                vincite.Show(ft, "Visualizza Vincite");
            });
            dialog.SetNegativeButton("Elimina", (senderAlert, args) =>
            {
                // The file is deleted without a further confirmation; the reload then drops its
                // row and realigns the positions.
                System.IO.File.Delete(percorso);
                carica_salvataggi();
            });
            dialog.Create().Show();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            StartActivity(typeof(Activity_principale));
            Finish();
        }
    }
}
