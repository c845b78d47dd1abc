using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.componenti;
using casa_sistemi_free.sistemi;
using casa_sistemi_free.vincite;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace casa_sistemi_free
{
    public class Class_operazioni
    {
        //variabili versioni
        public static int versione = 1;
        public static int versione_schedina = 1;
        /// <summary>
        /// Older file version numbers that can still be read. The loaders' switch must have a case
        /// for each one, or the file fails with code 10.
        /// </summary>
        public int[] retro_compatibilita_versione = new int[] { };
        public int[] retro_compatibilita_schedina = new int[] { };

        //variabili operazioni di sistema e routine comuni(contollo sistemi, salva e carica...)

        public readonly int massimo_sistema12 = 8;
        public readonly int massimo_sistema16 = 13;
        public readonly int massimo_sistema18 = 20;
        public readonly int massimo_sistema24 = 30;
        public readonly int massimo_sistema28 = 30;

        //ENUM
        #region enum
        /// <summary>
        /// Enum tipo sistemi.
        /// </summary>
        public enum enum_sistemi
        {
            sistema12, sistema16, sistema18, sistema24, sistema28, nessuno
        }
        //fine enum
        #endregion
        /// <summary>
        /// Ritorna il tipo sistema enum in base alla stringa inserita
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        public enum_sistemi ritorna_tipo_sistema(string tipo)
        {
            // These labels are also written into saved system files, so changing one makes
            // existing files fail to load with code 9.
            switch (tipo)
            {
                case "Sistema 12 numeri":
                    return enum_sistemi.sistema12;
                case "Sistema 16 numeri":
                    return enum_sistemi.sistema16;
                case "Sistema 18 numeri":
                    return enum_sistemi.sistema18;
                case "Sistema 24 numeri":
                    return enum_sistemi.sistema24;
                case "Sistema 28 numeri":
                    return enum_sistemi.sistema28;
                default:
                    return enum_sistemi.nessuno;
            }
        }
        /// <summary>
        /// Ritorna testo enum tipo sistema.
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        public string ritorna_tipo_sistema_testo(enum_sistemi tipo)
        {
            switch (tipo)
            {
                case enum_sistemi.sistema12:
                    return "Sistema 12 numeri";
                case enum_sistemi.sistema16:
                    return "Sistema 16 numeri";
                case enum_sistemi.sistema18:
                    return "Sistema 18 numeri";
                case enum_sistemi.sistema24:
                    return "Sistema 24 numeri";
                case enum_sistemi.sistema28:
                    return "Sistema 28 numeri";
                case enum_sistemi.nessuno:
                    // Empty text for nessuno. Saving it would write an empty label, which reloads
                    // as type nessuno and fails.
                    return "";
                default:
                    return "";
            }
        }
        //immagini sistemi
        public int ritorna_img_sistema(string sistema)
        {

            switch (ritorna_tipo_sistema(sistema))
            {
                case enum_sistemi.sistema12:
                    return Resource.Drawable.immagine_btn_elenco_nu8;
                case enum_sistemi.sistema16:
                    return Resource.Drawable.immagine_btn_elenco_nu8;
                case enum_sistemi.sistema18:
                    return Resource.Drawable.immagine_btn_elenco_nu8;
                case enum_sistemi.sistema24:
                    return Resource.Drawable.immagine_btn_elenco_nu8;
                case enum_sistemi.sistema28:
                    return Resource.Drawable.immagine_btn_elenco_nu8;
                case enum_sistemi.nessuno:
                    return 0;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Inizializza sistema e apri.
        /// </summary>
        /// <param name="tipo_sistema">Tipo sistema.</param>
        /// <param name="act">Act.</param>
        public void inizializza_sistema_e_apri(Class_operazioni.enum_sistemi tipo_sistema, Android.App.Activity act)
        {
            //inizializiza sistema standard e apri activity
            MainActivity.SISTEMA_GLOBALE = new sistema();
            // Start from empty numbers and combinations, not null, because salva_sistema rejects
            // null with code 1.
            MainActivity.SISTEMA_GLOBALE.numeri = new string[] { };
            MainActivity.SISTEMA_GLOBALE.lista_combinazioni = new List<string[]>();
            MainActivity.SISTEMA_GLOBALE.tipo_sistema = tipo_sistema;
            //impostiamo tipo sistema testo
            MainActivity.SISTEMA_GLOBALE.tipo_sistema_testo = ritorna_tipo_sistema_testo(MainActivity.SISTEMA_GLOBALE.tipo_sistema);
            MainActivity.SISTEMA_GLOBALE.versione = versione;
            MainActivity.SISTEMA_GLOBALE.salva = false;
            MainActivity.SISTEMA_GLOBALE.percorso = "";
            // The mode is set before starting, so Activity_sistemi opens as a new system and not
            // as a loaded one.
            Activity_sistemi.Tipo_apertura = Activity_sistemi.tipo_apertura.inizio;
            act.StartActivity(typeof(Activity_sistemi));
            act.Finish();

        }
        /// <summary>
        /// Inizializza schedina ed apre.
        /// </summary>
        /// <param name="act">Attività corrente.</param>
        public void inizializza_schedina_e_apri(Android.App.Activity act)
        {
            // Only these fields are reset. The existing SCHEDINA_GLOBALE instance is reused, so it
            // must not be null here.
            MainActivity.SCHEDINA_GLOBALE.numeri = new string[] { };
            MainActivity.SCHEDINA_GLOBALE.salva = false;
            MainActivity.SCHEDINA_GLOBALE.percorso = "";
            MainActivity.SCHEDINA_GLOBALE.versione = versione_schedina;
            act.StartActivity(typeof(schedina.Activity_schedina));
            act.Finish();
        }
        /// <summary>
        /// Salves the specified percorso and sit.
        /// </summary>
        /// <param name="percorso">The percorso.</param>
        /// <param name="sit">The sit.</param>
        /// <returns>
        /// /0 good exit0 
        /// /1 error internal sistem
        /// /2 error writing file;
        /// </returns>
        public int salva_sistema(string percorso, ref sistema sit)
        {
            #region errori uscita
            if (sit.lista_combinazioni == null)
            {
                return 1;
            }
            if (sit.numeri == null)
            {
                return 1;
            }
            if (sit.tipo_sistema_testo == null)
            {
                return 1;
            }
            #endregion
            try
            {
                //controlla esiste file se esiste cancellalo
                if (System.IO.File.Exists(percorso))
                {
                    System.IO.File.Delete(percorso);
                }
                //crea nuovo file
                System.IO.File.Create(percorso).Dispose();
                //costruisci la stringa sistema
                string sistema = "";
                //ID app+versione+id sistema+id numeri selezionati+le combinazioni divise da ; i numeri divisi da virgole
                //aggiungi id app 
                sistema += Class_settaggi.tipo_app;
                sistema += "@";
                //aggiungi versione
                sistema += versione.ToString();
                sistema += "@";
                //aggiungi il tipo di sistema
                sistema += sit.tipo_sistema_testo;
                sistema += "@";
                //vai avanti con i numeri selezioanti
                for (int i = 0; i < sit.numeri.Length; i++)
                {
                    //se è l'ulina metti il ; 
                    if (i != sit.numeri.Length - 1)
                    {
                        sistema += sit.numeri[i];
                        sistema += ";";
                    }
                    else
                    {
                        sistema += sit.numeri[i];
                    }
                }
                sistema += "@";
                //fine dei numeri selezioanti

                //vai avanti con le combinazioni
                for (int i = 0; i < sit.lista_combinazioni.Count; i++)
                {
                    string[] combi = sit.lista_combinazioni[i];
                    for (int y = 0; y < combi.Length; y++)
                    {
                        if (y != combi.Length - 1)
                        {
                            sistema += combi[y];
                            sistema += ",";
                        }
                        else
                        {
                            sistema += combi[y];
                        }
                    }
                    if (i != sit.lista_combinazioni.Count - 1)
                    {
                        sistema += ";";
                    }
                }
                //fine delle combinazioni
                //salva sistema in testo
                using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(percorso))
                {
                    outputFile.Write(sistema);
                }
                // salva and percorso are updated only after the write succeeds. On failure the
                // structure keeps its previous save state.
                sit.salva = true;
                sit.percorso = percorso;
                return 0;
            }
            catch (Exception)
            {
                return 2;
            }

        }
        /// <summary>
        /// Carica_sistema.Ritorna 0 no errori. Ritorna 1 file no esiste. Ritorna 2 errore caricamento file. Ritorna 5 Chiave file diversa dall'app. Ritorna 6 chiave di altra versione. 3 file vuoto
        /// </summary>
        public int carica_sistema(string percorso, ref sistema sit)
        {
            #region caricamento del file
            //file non esiste
            sit = new sistema();
            if (!System.IO.File.Exists(percorso))
            {
                return 1;
            }
            string testo_sistema = "";
            //leggi il file riceviti in formato stringa
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(percorso))
                {
                    testo_sistema = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return 2;
            }

            // esci se vuoto
            if (testo_sistema == string.Empty || testo_sistema == null)
            {
                return 3;
            }
            //se il file è corretto procedi dividendo i punti principali
            string[] parti = testo_sistema.Split('@');
            //ritorna errore se non sono presenti versione e chiave
            if (parti.Length < 2)
            {
                return 4;
            }
            //controlla chiave inserita nel file
            if (parti[0] != Class_settaggi.tipo_app)
            {
                if (parti[0] == Class_settaggi.tipo_app_altraversione)
                {
                    //chiave di altra versione
                    if (!Class_settaggi.apri_altraversione)
                    {
                        //chiusura file per errore
                        return 6;
                    }
                }
                else
                {
                    //chiusura file per errore
                    return 5;
                }
            }


            //controlla versione del file
            //attualmente c'è 1 sola versione
            if (parti[1] != versione.ToString())
            {
                //controllo backwards compatibility
                //variabile impostata a false per controllo completo dell'array delle retro compatibilità
                bool compatibilita = false;
                // Versions listed here load under their own layout in the switch below. The array
                // is empty, so any version text other than the current one returns 7.
                for (int i = 0; i < retro_compatibilita_versione.Length; i++)
                {
                    if (parti[1] == retro_compatibilita_versione[i].ToString())
                    {
                        //case the version of this document is the same but in text form is different than true
                        sit.versione = retro_compatibilita_versione[i];
                        compatibilita = true;
                    }
                }
                if (!compatibilita)
                {
                    return 7;
                }
            }
            else
            {
                //Caso perfetto
                sit.versione = versione;
            }
            //se il controllo non risulta false carica le variabili 
            string[] parti_numeri = new string[] { };
            #endregion
            switch (sit.versione)
            {
                case 1:
                    // A '@' inside the label or the data would add parts and fail this count. Save
                    // does not escape it.
                    if (parti.Length != 5)
                    {
                        return 8;
                    }
                    enum_sistemi tipo_sistema = ritorna_tipo_sistema(parti[2]);
                    if (tipo_sistema == enum_sistemi.nessuno)
                    {
                        return 9;
                    }
                    sit.tipo_sistema = tipo_sistema;
                    //carico variabile sistema tipo testo
                    sit.tipo_sistema_testo = parti[2];
                    sit.numeri = parti[3].Split(';');
                    //controllo per nessun numero inserito
                    if (parti[3].Split(';').Length == 1 && sit.numeri[0] == string.Empty)
                    {
                        sit.numeri = new string[] { };
                    }
                    parti_numeri = parti[4].Split(';');
                    if (parti[4].Split(';').Length == 1 && parti_numeri[0] == string.Empty)
                    {
                        parti_numeri = new string[] { };
                    }
                    //salva il percorso qui vicino al salvataggio della lista combinazioni
                    sit.salva = true;
                    sit.percorso = percorso;
                    sit.lista_combinazioni = new List<string[]>();
                    // Combinations are kept as strings, and their count and length are not checked
                    // against the system type. Empty entries, for example from ";;", become a
                    // one-element array holding "".
                    for (int i = 0; i < parti_numeri.Length; i++)
                    {
                        //carico le combinazioni dentro la variabile sistema (carico variabile sistema di destinazione)
                        sit.lista_combinazioni.Add(parti_numeri[i].Split(','));
                    }
                    return 0;

                default:
                    return 10;
            }

        }
        /// <summary>
        /// Carica_e_apri_sistema.
        /// </summary>
        /// <param name="act">Attivita corrente.</param>
        /// <param name="percorso">Percorso file sistema.</param>
        public void carica_e_apri_sistema(Android.App.Activity act, string percorso)
        {
            #region variabili iniziali caricamento
            // Loading directly into the shared global replaces it even on failure, because
            // carica_sistema assigns a new sistema before any check. After an error the previous
            // system is lost.
            int err = carica_sistema(percorso, ref MainActivity.SISTEMA_GLOBALE);
            if (err != 0)
            {
                ritorna_errore_testo_carica(err, act);
                return;
            }
            #endregion

            #region variabili di controllo vincite
            //mostra le vincite o meno
            Activity_sistemi.combinazioni_vincite = true;
            //creazione sistema vincite
            struttura_vincite strut = new struttura_vincite();
            //procedi con i controlli e per ogni combinazione confrontala con acutal_sistem_num(generico)
            if (Activity_sistemi.combinazioni_vincite && MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count != 0)
            {
                Class_controllo_vincite controllo = new Class_controllo_vincite();
                strut = controllo.controlla_vincita(MainActivity.SISTEMA_GLOBALE.lista_combinazioni);
            }
            #endregion
            Activity_sistemi.Tipo_apertura = Activity_sistemi.tipo_apertura.carica;

            #region progress dialog
            ProgressDialog progressDialog = ProgressDialog.Show(act, "Caricamento", "Caricamento Sistema", true);
            // setting dialog to be transparent
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.White));
            //start new thread
            new Thread(new ThreadStart(delegate
            {
                Android.Content.Intent intent = null;
                // put the time consuming operation here 
                if (err == 0)
                {
                    switch (MainActivity.SISTEMA_GLOBALE.tipo_sistema)
                    {
                        case Class_operazioni.enum_sistemi.nessuno:
                            break;
                        case Class_operazioni.enum_sistemi.sistema12:
                            intent = new Android.Content.Intent(act, typeof(Activity_sistemi));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                            // StartActivity and Finish are called from the worker thread; the
                            // progress dialog is dismissed after the switch.
                            act.StartActivity(intent);
                            act.Finish();
                            break;
                        case Class_operazioni.enum_sistemi.sistema16:
                            intent = new Android.Content.Intent(act, typeof(Activity_sistemi));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                            act.StartActivity(intent);
                            act.Finish();
                            break;
                        case Class_operazioni.enum_sistemi.sistema18:
                            intent = new Android.Content.Intent(act, typeof(Activity_sistemi));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                            act.StartActivity(intent);
                            act.Finish();
                            break;
                        case Class_operazioni.enum_sistemi.sistema24:
                            intent = new Android.Content.Intent(act, typeof(Activity_sistemi));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                            act.StartActivity(intent);
                            act.Finish();
                            break;
                        case Class_operazioni.enum_sistemi.sistema28:
                            intent = new Android.Content.Intent(act, typeof(Activity_sistemi));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                            act.StartActivity(intent);
                            act.Finish();
                            break;
                    }
                }

                act.RunOnUiThread(() =>
                {
                    progressDialog.Dismiss();
                });
            })).Start();
            #endregion
        }
        /// <summary>
        /// Ritorna_errore_testo_salva.
        /// </summary>
        /// <param name="errore">Codice errore.</param>
        /// <param name="con">Contesto per la toast.</param>
        public void ritorna_errore_testo_salva(int errore, Context con)
        {
            // Codes 1 and 2 show the same message. Any other code shows nothing.
            switch (errore)
            {
                case 0:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_salvato), ToastLength.Long).Show();
                    break;
                case 1:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_errore_salva), ToastLength.Long).Show();
                    break;
                case 2:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_errore_salva), ToastLength.Long).Show();
                    break;
            }
        }
        /// <summary>
        /// Ritorna_errore_testo_carica salva.
        /// </summary>
        /// <param name="errore">Codice errore.</param>
        /// <param name="con">Contesto per la toast.</param>
        public void ritorna_errore_testo_carica(int errore, Context con)
        {
            // Code 0 and unknown codes show nothing. The codes match those returned by
            // carica_sistema, and carica_schedina reuses them.
            switch (errore)
            {
                case 1:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_errore_apri_file), ToastLength.Long).Show();
                    break;
                case 2:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_errore_caricamento_file), ToastLength.Long).Show();
                    break;
                case 3:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_vuoto), ToastLength.Long).Show();
                    break;
                case 4:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_corrotto), ToastLength.Long).Show();
                    break;
                case 5:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_errore_file_diverso), ToastLength.Long).Show();
                    break;
                case 6:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_altraversione), ToastLength.Long).Show();
                    break;
                case 7:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_versione_errata), ToastLength.Long).Show();
                    break;
                case 8:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_errore_operazione_4), ToastLength.Long).Show();
                    break;
                case 9:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_errore_operazione_7), ToastLength.Long).Show();
                    break;
                case 10:
                    Toast.MakeText(con, con.GetString(Resource.String.alert_sistema_errore_operazione_8), ToastLength.Long).Show();
                    break;

            }
        }
        #region schedine
        /// <summary>
        /// Salva schedina.
        /// </summary>
        /// <param name="percorso">Percorso completo dove salvare file.</param>
        /// <param name="sche">Struttura schedina.</param>
        /// <returns> errori: 
        /// 0:uscita pulita
        /// 1: numeri non impostati
        /// 2: errore durante la scrittura
        /// </returns>
        public int salva_schedina(string percorso, stru_schedina sche)
        {
            #region  errori

            if (sche.numeri == null)
            {
                return 1;
            }
            #endregion
            try
            {
                //controlla esiste file se esiste cancellalo
                if (System.IO.File.Exists(percorso))
                {
                    System.IO.File.Delete(percorso);
                }
                //crea nuovo file
                System.IO.File.Create(percorso).Dispose();
                //costruisci la stringa sistema
                string schedina = "";
                //ID app+versione+numeri selezionati divisi da ;
                //aggiungi id app 
                schedina += Class_settaggi.tipo_app;
                schedina += "@";
                //aggiungi versione
                schedina += versione_schedina.ToString();
                schedina += "@";
                //vai avanti con i numeri selezioanti
                for (int i = 0; i < sche.numeri.Length; i++)
                {
                    //se è l'ulina metti il ; 
                    if (i != sche.numeri.Length - 1)
                    {
                        schedina += sche.numeri[i];
                        schedina += ";";
                    }
                    else
                    {
                        schedina += sche.numeri[i];
                    }
                }
                //fine dei numeri selezioanti

                //salva sistema in testo
                using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(percorso))
                {
                    outputFile.Write(schedina);
                }
                return 0;
            }
            catch (Exception)
            {
                return 2;
            }

        }
        /// <summary>
        /// Carica_schedina.
        /// </summary>
        /// <returns>
        /// errori: 
        /// 0: no errori
        /// 1: file no esiste
        /// 2: errore caricamento file
        /// 3: file vuoto
        /// 4: file corrotto
        /// 7: versione diversa da supportata
        /// 8: errore operazione
        /// 10: versione incompatibile
        /// </returns>
        /// <param name="percorso">Path file.</param>
        /// <param name="sit">Struttura schedina.</param>
        public int carica_schedina(string percorso, ref stru_schedina sit)
        {
            #region caricamento del file
            //file non esiste
            sit = new stru_schedina();
            if (!System.IO.File.Exists(percorso))
            {
                return 1;
            }
            string testo_schedina = "";
            //leggi il file riceviti in formato stringa
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(percorso))
                {
                    testo_schedina = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return 2;
            }

            // esci se vuoto
            if (testo_schedina == string.Empty || testo_schedina == null)
            {
                return 3;
            }
            //se il file è corretto procedi dividendo i punti principali
            string[] parti = testo_schedina.Split('@');
            //ritorna errore se non sono presenti versione e chiave
            if (parti.Length < 2)
            {
                return 4;
            }
            //controllo chiave
            //non effettuato con le schedine
            //controlla versione del file
            //attualmente c'è 1 sola versione
            if (parti[1] != versione_schedina.ToString())
            {
                //variabile impostata a false per controllo completo dell'array delle retro compatibilità
                bool compatibilita = false;
                for (int i = 0; i < retro_compatibilita_schedina.Length; i++)
                {
                    if (parti[1] == retro_compatibilita_schedina[i].ToString())
                    {
                        //case the version of this document is the same but in text form is different than true
                        sit.versione = retro_compatibilita_schedina[i];
                        compatibilita = true;
                    }
                }
                if (!compatibilita)
                {
                    return 7;
                }
            }
            else
            {
                //Caso perfetto
                sit.versione = versione;
            }
            //se il controllo non risulta false carica le variabili 
            string[] parti_numeri = new string[] { };
            #endregion
            switch (sit.versione)
            {
                case 1:
                    //==============================================================
                    //INIZIO CASE VERSIONE 1
                    //==============================================================
                    if (parti.Length != 3)
                    {
                        return 8;
                    }
                    sit.salva = true;
                    sit.percorso = percorso;
                    //==============================================================
                    //	QUI CARICARE TUTTE LE VARIABILI
                    sit.numeri = parti[2].Split(';');
                    // Same empty-split guard as for systems: "" gives {""}, which is reset to no
                    // numbers.
                    if (sit.numeri.Length == 1)
                    {
                        if (sit.numeri[0] == string.Empty || sit.numeri[0] == null)
                        {
                            sit.numeri = new string[] { };
                        }
                    }
                    //==============================================================
                    return 0;
                //==============================================================
                //FINE CASE VERSIONE 1
                //==============================================================
                default:
                    return 10;
            }




        }
        /// <summary>
        /// Carica_e_apri_schedine.Serve per il caricamento delle schedine che vengono passate
        /// </summary>
        /// <param name="act">Attività corrente.</param>
        /// <param name="percorso">Percorso.</param>
        public void carica_e_apri_schedine(Activity act, string percorso)
        {
            //carica
            int err = carica_schedina(percorso, ref MainActivity.SCHEDINA_GLOBALE);
            if (err != 0)
            {
                ritorna_errore_testo_carica(err, act);
                return;
            }
            //file e variabili caricate 
            Intent nuova = new Intent(act, typeof(schedina.Activity_schedina));
            nuova.SetFlags(ActivityFlags.ReorderToFront);
            act.StartActivity(nuova);
            act.Finish();
        }
        /// <summary>
        /// Apri_schedina_con_numeri.
        /// </summary>
        /// <param name="act">Attività corrente.</param>
        /// <param name="numeri">Numeri.</param>
        /// <param name="sit">Struttura schedina.</param>
        public void apri_schedina_con_numeri(Activity act, string[] numeri, ref stru_schedina sit)
        {
            // The new structure replaces the caller's variable through ref. The numbers array is
            // stored by reference, not copied.
            sit = new stru_schedina();
            sit.numeri = numeri;
            sit.percorso = "";
            sit.salva = false;
            sit.versione = versione_schedina;
            act.StartActivity(typeof(schedina.Activity_schedina));
            act.Finish();
        }
        #endregion
        /// <summary>
        /// Carica il archivio in formato anno string
        /// </summary>
        /// <returns>The anno archivio.</returns>
        /// <param name="anno">Anno.</param>
        public List<Class_struttura_archivio> carica_anno_archivio(string anno, string mese)
        {
            List<Class_struttura_archivio> lista = new List<Class_struttura_archivio>();
            string file_string = "";
            // A missing archive file for the year throws FileNotFoundException to the caller.
            // There is no error code path as in the system and slip loaders.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(MainActivity.percorso_cartella_archivio + "/" + anno + ".txt"))
            {
                file_string = sr.ReadToEnd();
            }
            string[] split = file_string.Split('@');
            string[] corr;
            // Every '@' piece is parsed, including a trailing empty one if the file ends with '@'.
            // An empty piece has no whitespace, so b[1] throws.
            foreach (string q in split)
            {
                corr = q.Split(';');
                Class_struttura_archivio a = new Class_struttura_archivio();
                a.estrazione = corr[0];
                bool controllo_mese = false;
                //controllo mese
                string[] b = a.estrazione.Split((char[])null);
                // Splitting on null means splitting on whitespace, so a label like "12 03 ..."
                // gives day in b[0] and month in b[1]. The month match is a plain string
                // comparison, so "3" and "03" are different months.
                if (b[1] == mese)
                {
                    controllo_mese = true;
                }
                else
                {
                    controllo_mese = false;
                }

                if (controllo_mese)
                {
                    string[] c = corr[1].Split(',');
                    a.numero1 = c[0];
                    // Archive record layout, separated by ';': draw label, five numbers joined by
                    // ',', then four fields each split on '|' where only the text after the first
                    // '|' is kept as v2..v5. A record with fewer than six fields, fewer than five
                    // numbers, or a value field without '|' throws IndexOutOfRangeException, and
                    // nothing here catches it.
                    a.numero2 = c[1];
                    a.numero3 = c[2];
                    a.numero4 = c[3];
                    a.numero5 = c[4];
                    b = corr[2].Split('|');
                    a.v2 = b[1];
                    b = corr[3].Split('|');
                    a.v3 = b[1];
                    b = corr[4].Split('|');
                    a.v4 = b[1];
                    b = corr[5].Split('|');
                    a.v5 = b[1];
                    lista.Add(a);
                }

            }
            return lista;

        }
        /// <summary>
        /// Carica_anno_archivio.
        /// </summary>
        /// <returns>The anno_archivio.</returns>
        /// <param name="mese">Mese.</param>
        /// <param name="giorno">Giorno.</param>
        public Class_struttura_archivio carica_anno_archivio(string anno, string mese, string giorno)
        {
            List<Class_struttura_archivio> lista = new List<Class_struttura_archivio>();
            string file_string = "";
            using (System.IO.StreamReader sr = new System.IO.StreamReader(MainActivity.percorso_cartella_archivio + "/" + anno + ".txt"))
            {
                file_string = sr.ReadToEnd();
            }
            string[] split = file_string.Split('@');
            string[] corr;
            foreach (string q in split)
            {
                corr = q.Split(';');
                Class_struttura_archivio a = new Class_struttura_archivio();
                a.estrazione = corr[0];
                bool controllo_mese = false;
                //controllo mese
                string[] b = a.estrazione.Split((char[])null);
                // The day is only checked once the month matches. The first matching record is
                // returned, so if a day appears twice the later duplicates are never seen.
                if (b[1] == mese)
                {
                    if (b[0] == giorno)
                    {
                        controllo_mese = true;
                    }
                }
                else
                {
                    controllo_mese = false;
                }

                if (controllo_mese)
                {
                    string[] c = corr[1].Split(',');
                    a.numero1 = c[0];
                    a.numero2 = c[1];
                    a.numero3 = c[2];
                    a.numero4 = c[3];
                    a.numero5 = c[4];
                    b = corr[2].Split('|');
                    a.v2 = b[1];
                    b = corr[3].Split('|');
                    a.v3 = b[1];
                    b = corr[4].Split('|');
                    a.v4 = b[1];
                    b = corr[5].Split('|');
                    a.v5 = b[1];
                    return a;
                }

            }
            // Null means no draw in that month and day. Callers must check for it.
            return null;

        }
        /// <summary>
        /// Carica anno archivio.
        /// </summary>
        /// <returns></returns>
        public List<Class_struttura_archivio> carica_anno_archivio(string anno)
        {
            List<Class_struttura_archivio> lista = new List<Class_struttura_archivio>();
            string file_string = "";
            using (System.IO.StreamReader sr = new System.IO.StreamReader(MainActivity.percorso_cartella_archivio + "/" + anno + ".txt"))
            {
                file_string = sr.ReadToEnd();
            }
            string[] split = file_string.Split('@');
            string[] corr;
            // Unlike the month and day overloads, every record is parsed with no filter, so one
            // malformed record makes the whole year fail.
            for (int i = 0; i < split.Length;i++)
            {
                Class_struttura_archivio a = new Class_struttura_archivio();
                //prendo il split
                corr = split[i].Split(';');
                a.estrazione = corr[0];
                string[] c = corr[1].Split(',');
                a.numero1 = c[0];
                a.numero2 = c[1];
                a.numero3 = c[2];
                a.numero4 = c[3];
                a.numero5 = c[4];
                c = corr[2].Split('|');
                a.v2 = c[1];
                c = corr[3].Split('|');
                a.v3 = c[1];
                c = corr[4].Split('|');
                a.v4 = c[1];
                c = corr[5].Split('|');
                a.v5 = c[1];
                lista.Add(a);
            }
            return lista;
        }
        /// <summary>
        /// Archivio giorni mesi.
        /// </summary>
        /// <returns>The giorni archivio.</returns>
        /// <param name="anno">Anno.</param>
        /// <param name="mese">Mese.</param>
        public string[] ritorna_giorni_archivio(string anno, string mese)
        {
            // The result is in archive file order and has one entry per draw in the month. The day
            // strings are taken from the label as they are, so a day with two draws appears twice.
            List<Class_struttura_archivio> lista = carica_anno_archivio(anno, mese);
            string[] giorni = new string[lista.Count];
            for (int i = 0; i < lista.Count; i++)
            {
                string[] parti = lista[i].estrazione.Split((char[])null);
                giorni[i] = parti[0];
            }
            return giorni;
        }
    }
    class Class_settaggi
    {
        public static string tipo_app = "Casa Sistemi free";
        public static string tipo_app_altraversione = "Casa Sistemi pro";
        public static readonly bool apri_altraversione = false;
        public static readonly int anno_odierno = 2021;
        /// <summary>
        /// The current year followed by the three before it, counting down, giving four archive
        /// years.
        /// </summary>
        public static int[] lista_anni = new int[] { anno_odierno, anno_odierno - 1, anno_odierno - 2, anno_odierno - 3 };
        public static readonly string link_download = "https://play.google.com/store/apps/details?id=casa_sistemi_free.casa_sistemi_free";
        public static bool aggiorna_versione = false;
        // Base of the draw server, from SERVER_ESTRAZIONI when set (the environment file on a phone).
        static readonly string server_estrazioni = System.Environment.GetEnvironmentVariable("SERVER_ESTRAZIONI") ?? "https://lotto-service.example";
        public static readonly string link_estrazione = server_estrazioni + "/supersistemi/api/estrazione";
        public static readonly string link_archivio = server_estrazioni + "/supersistemi/api/archivio";
    }
}
