/*
 * Drives the app's start-up screen: a rotating image and status text stay visible while storage
 * permission is secured and data prepared, then Activity_principale takes over. Control runs
 * through OnCreate, permesso, OnRequestPermissionsResult when Android must ask, and then
 * operazioni. operazioni creates the folders, copies the bundled yearly archive files from the
 * assets, downloads the current year's archive and the latest draw, and parses that draw into the
 * static VALORI_SERVER. A parsed draw is cached as XML at percorso_file_offline and read back when
 * the download fails.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Graphics;
using System.Net.Http;
using Android.Support.V4.App;
using Android;
using System.Drawing;
using Java.Lang;
using System.Xml.Serialization;
using System.IO;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace casa_sistemi_free
{
    /// <summary>
    /// MainLauncher makes this the activity opened from the launcher icon. The portrait lock keeps
    /// a rotation from recreating it during the asynchronous start-up work.
    /// </summary>
    [Activity(Label = "@string/app_name",MainLauncher = true,Icon = "@mipmap/logo",Theme = "@style/Theme.DesignDemo",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {

        //nome della cartella da aggiornare con la versione aggiornata

        public static string cartella_sp_sistemi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "casa_sistemi");


        //percorso del file di estrazione offline

        public static string percorso_file_offline = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "casa_sistemi/off.i");

        //percorso cartella sistemi

        public static readonly string percorso_cartella_sistemi = $"{Android.OS.Environment.ExternalStorageDirectory}/casasistemi";


        //percorso cartella progetti

        public static readonly string percorso_cartella_progetti = $"{Android.OS.Environment.ExternalStorageDirectory}/casasistemi/projects";


        //percorso cartella archivio

        public static readonly string percorso_cartella_archivio = $"{Android.OS.Environment.ExternalStorageDirectory}/casasistemi/archivio";

        //percorso cartella schedine

        public static readonly string percorso_cartella_schedine = $"{Android.OS.Environment.ExternalStorageDirectory}/casasistemi/schedine";

        //div. Id annuncio banner

        public static string Banner = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        //div. Id annuncio posizionale

        public static string video = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        //struttura valori estrazione

        public static struttura_vincicasa VALORI_SERVER = new struttura_vincicasa();

        //boolean archivio aggiornato

        public static bool archivio_aggiornato = false;

        //sistema usato globalmente

        public static sistema SISTEMA_GLOBALE = new sistema();

        //schedina usata globalmente 

        public static stru_schedina SCHEDINA_GLOBALE = new stru_schedina();

        //div. testo di caricamento

        TextView testo_caricamento;

        /// <summary>
        /// The layout and the spinning image are set up before permesso runs, so progress is
        /// visible during the permission and network steps. testo_caricamento must be assigned here
        /// because the later steps write their messages into it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // App Center analytics and crash reporting start before anything else, so its crash
            // reporting covers the rest of start-up.
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                             typeof(Analytics), typeof(Crashes));
            
            SetContentView(Resource.Layout.Main_activity);

            testo_caricamento = FindViewById<TextView>(Resource.Id.testo_caricamento);

            ImageView imageView = FindViewById<ImageView>(Resource.Id.imageView1);

            Animation animation = AnimationUtils.LoadAnimation(this, Resource.Animation.rotazione);

            imageView.StartAnimation(animation);

            permesso();

          
        }


        /// <summary>
        /// controlla permessi lettura e scrittura 
        /// </summary>
        private async void permesso()
        {

            // Before Android 6.0 (API 23), storage permissions are granted at install time and
            // CheckSelfPermission is not available, so the work starts directly.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
               await operazioni();
                return;
            }

            //richiesta di permesso di scrittura e lettura

            if (CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted
              && CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
            {
                
                await operazioni();

            }

            else
            {
                // Both permissions are requested together with code 200. The answer arrives later
                // in OnRequestPermissionsResult, which tests the same code and reads the results
                // in this array's order.
                ActivityCompat.RequestPermissions(this, new  string[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage },200);
            }
        }



        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {



            if (requestCode == 200)
            {

                // grantResults follows the order of the request, so index 0 is read and index 1 is
                // write. The length checks treat an empty array, which Android delivers when the
                // request is interrupted, as a denial.
                bool lettura = (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted);
                bool scrittura = (grantResults.Length > 1 && grantResults[1] == Android.Content.PM.Permission.Granted);

                if (lettura && scrittura)
                {
                    await operazioni();
                }

                else
                {
                    // Start-up stops here and asks again only when permesso runs from OnCreate.
                    testo_caricamento.Text = "Senza le autorizzazioni non posso avviare l' app, reavvia l' app";
                }
            }



            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }


        private bool crea_cartella()
        {

            // Directory.CreateDirectory also creates missing parents and does nothing for an
            // existing folder, so the Exists checks only skip work. Any exception returns false,
            // and operazioni then stops start-up with a message; folders created before the
            // failure stay in place.
            try
            {

                // cartella_sp_sistemi lives under the app's MyDocuments folder and must exist
                // before scrivi_offline writes percorso_file_offline inside it. The other four
                // folders are on external storage, which is why this runs only once the storage
                // permission is settled.
                if (!System.IO.Directory.Exists(cartella_sp_sistemi))
                {
                    System.IO.Directory.CreateDirectory(cartella_sp_sistemi);


                }

                if (!System.IO.Directory.Exists(percorso_cartella_sistemi))
                {
                    System.IO.Directory.CreateDirectory(percorso_cartella_sistemi);
                }


                if (!System.IO.Directory.Exists(percorso_cartella_archivio))
                {
                    System.IO.Directory.CreateDirectory(percorso_cartella_archivio);
                }



                if (!System.IO.Directory.Exists(percorso_cartella_progetti))
                {
                    System.IO.Directory.CreateDirectory(percorso_cartella_progetti);
                }


                if (!System.IO.Directory.Exists(percorso_cartella_schedine))
                {
                    System.IO.Directory.CreateDirectory(percorso_cartella_schedine);
                }

                return true;

            }


            catch (System.Exception)
            {
                return false;

            }
        }




        /// <summary>
        /// collega al server per il download dell'archivio,estrazione corrente e cartelle
        /// </summary>
        private async Task operazioni()
        {

            //crea cartella

            bool esito = crea_cartella();

            // Folders come first because every later step writes into them, followed by the asset
            // copy and then the network steps. Only a failure here or a lost draw stops start-up.
            if (esito == false)
            {
                testo_caricamento.Text = "Archivio non aggiornato riavvia l' app";
                return;
            }

            //aggiorna archivio anni precedenti

            aggiorna_archivio();

            //aggiorna archivio anno corrente

            esito = await aggiorna_archivio_anno_corrente("vincicasa");

            // A failed current-year download does not stop start-up; it only changes the status
            // text, and the year file keeps whatever it held.
            if(esito == false)
            {
                testo_caricamento.Text = "Senza le autorizzazioni non posso avviare l' app, riavvia l' app";
            }



            //aggiorna estrazione corrente

            esito = await aggiorna_estrazione("vincicasa");

            // When the latest draw cannot be downloaded or parsed, the draw cached by the last
            // successful run is loaded instead. Start-up stops only when that cache is missing or
            // unreadable.
            if (esito == false)
            {
                //provo a fare operazioni offline

                esito = leggi_offline();


                //se non ci riesco ritorno errorea

                if (esito == false)
                {
                    RunOnUiThread(() =>
                    {
                        testo_caricamento.Text = "Errore riavvia l app";
                    });

                    return;
                }

                //avvio activity principale
                StartActivity(typeof(casa_sistemi_free.principale.Activity_principale));

                Finish();
                
            }


            //avvio activity principale
            else
            {
                StartActivity(typeof(casa_sistemi_free.principale.Activity_principale));

                // Finish removes the loading screen from the back stack, so Back from the main
                // screen does not return to it.
                Finish();
            }


        }

        /// <summary>
        /// aggiorna tutti i file dell'archivio traendoli dagli assets
        /// </summary>
        /// <returns></returns>
        private bool aggiorna_archivio()
        {

            // Copies each bundled year file from 2014 to 2021 out of the assets into the archive
            // folder, but only when it is missing, so a file already on disk is never replaced by
            // the bundled copy. Each file is read whole into contenuto and written in one go.
            // File.Create followed by Dispose leaves an empty file, which the StreamWriter then
            // truncates and fills. The current year is handled separately by
            // aggiorna_archivio_anno_corrente.
            string contenuto = "";


            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2014.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2014.txt")))
                {
                    contenuto = reader.ReadToEnd();
                }

                System.IO.File.Create(percorso_cartella_archivio + "/2014.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2014.txt"))
                {

                    write.Write(contenuto);

                }
            }

            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2015.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2015.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2015.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2015.txt"))
                {

                    write.Write(contenuto);

                }
            }

            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2016.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2016.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2016.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2016.txt"))
                {

                    write.Write(contenuto);

                }
            }




            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2017.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2017.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2017.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2017.txt"))
                {

                    write.Write(contenuto);

                }
            }


            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2018.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2018.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2018.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2018.txt"))
                {

                    write.Write(contenuto);

                }
            }



            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2019.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2019.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2019.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2019.txt"))
                {

                    write.Write(contenuto);

                }
            }


            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2020.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2020.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2020.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2020.txt"))
                {

                    write.Write(contenuto);

                }
            }


            if (!System.IO.File.Exists(percorso_cartella_archivio + "/2021.txt"))
            {
                using (var reader = new StreamReader(Assets.Open("2021.txt")))
                {
                    contenuto = reader.ReadToEnd();

                }

                System.IO.File.Create(percorso_cartella_archivio + "/2021.txt").Dispose();

                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/2021.txt"))
                {

                    write.Write(contenuto);

                }
            }


            return true;




        }

        /// <summary>
        /// aggironamento anno corrente
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        private async Task<bool> aggiorna_archivio_anno_corrente(string tipo)
        {
              casa_sistemi_free.classi.Class_tempo cl = new casa_sistemi_free.classi.Class_tempo();
   

            // The current year's file is created empty first, so it exists even when the download
            // fails. Class_settaggi.anno_odierno supplies both the file name and the year
            // requested from the server.
            if (!System.IO.File.Exists(percorso_cartella_archivio + "/" + Class_settaggi.anno_odierno.ToString() + ".txt"))
                {

                System.IO.File.Create(percorso_cartella_archivio + "/" + Class_settaggi.anno_odierno.ToString() + ".txt").Dispose();

                }

         


            // leggi_archivio returns null for any network, HTTP-status or JSON error, which makes
            // this update fail.
            JObject risposta = await leggi_archivio(tipo,Class_settaggi.anno_odierno.ToString());


            if (risposta == null)
            {
                return false;
            }


            //converte in stringa

            string valori = Convert.ToString(risposta["valore"]);



                // JObject's indexer returns null for a missing "valore", and Convert.ToString
                // turns that into an empty string, so such a reply fails here too.
                if (valori == null || valori == string.Empty)
                {

                    return false;
                }


                // StreamWriter(path) overwrites the file, so the server's text replaces the year
                // file's previous content instead of being appended to it.
                using (StreamWriter write = new StreamWriter(percorso_cartella_archivio + "/" + Class_settaggi.anno_odierno.ToString() + ".txt"))
                {

                    write.Write(valori);

                }
            

    
            return true;
        }

        /// <summary>
        /// aggiorna estrazione corrente
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        private async Task<bool> aggiorna_estrazione(string tipo)
        {

            //legge dal server
            JObject risposta = await leggi_estrazione(tipo);


            if (risposta == null)
            {
                return false;
            }


    
            // "valore" is split on semicolons. sep[0] goes to data, and sep[1] holds five
            // comma-separated numbers. sep[2] to sep[5] each hold two parts split on '|' for tiers
            // 2 to 5. For "X;5,12,23,34,40;a|b;c|d;e|f;g|h", num1 is "5", num5 is "40", vin2 is
            // "a" and val2 is "b".
            string valori = Convert.ToString(risposta["valore"]);

            if(valori == string.Empty || valori == null)
            {
                return false;
            }

         

            //divide valori estrazione
            // A reply with fewer fields than a full draw fails the update, as no reply does.
            try
            {
                // Fields are written straight into the shared VALORI_SERVER as they are parsed. A
                // reply that fails partway leaves the earlier fields updated and the rest
                // unchanged, while the method reports false. Fields after sep[5] are ignored.
                string[] sep = valori.Split(';');

                VALORI_SERVER.data = sep[0];


                string[] numeri = sep[1].Split(',');

                VALORI_SERVER.num1 = numeri[0];
                VALORI_SERVER.num2 = numeri[1];
                VALORI_SERVER.num3 = numeri[2];
                VALORI_SERVER.num4 = numeri[3];
                VALORI_SERVER.num5 = numeri[4];


                numeri = sep[2].Split('|');
                VALORI_SERVER.vin2 = numeri[0];
                VALORI_SERVER.val2 = numeri[1];

                numeri = sep[3].Split('|');
                VALORI_SERVER.vin3 = numeri[0];
                VALORI_SERVER.val3 = numeri[1];

                numeri = sep[4].Split('|');
                VALORI_SERVER.vin4 = numeri[0];
                VALORI_SERVER.val4 = numeri[1];

                numeri = sep[5].Split('|');
                VALORI_SERVER.vin5 = numeri[0];
                VALORI_SERVER.val5 = numeri[1];
            }
            catch (System.IndexOutOfRangeException)
            {
                return false;
            }

            // Only a fully parsed draw is cached. The save's own result is not checked, so a
            // failed write still returns true, with the draw held in memory for this session.
            scrivi_offline();
            return true;
        }
  

        /// <summary>
        /// legge estrazione dal server
        /// </summary>
        /// <returns></returns>
        public async Task<JObject> leggi_estrazione(string tipo)
        {
            // Requests link_estrazione/tipo through Android's native HTTP handler.
            // EnsureSuccessStatusCode turns a non-2xx status into an exception, so network errors,
            // error statuses and a body that is not a JSON object all end in the catch and return
            // null. The using declarations dispose the response and the client when the method
            // exits.
            try
            {
                using HttpClient client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler());

                using HttpResponseMessage response = await client.GetAsync(Class_settaggi.link_estrazione + "/" + tipo);

                response.EnsureSuccessStatusCode();

               string valore = await response.Content.ReadAsStringAsync();

                return JObject.Parse(valore);
               
                    
            }


            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// legge archivio anno corrente
        /// </summary>
        /// <param name="tipo"></param>
        /// <param name="anno"></param>
        /// <returns></returns>
        public async Task<JObject> leggi_archivio(string tipo,string anno)
        {
            // Follows the same pattern as leggi_estrazione with the URL link_archivio/tipo/anno;
            // any failure returns null.
            try
            {
                using HttpClient client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler());

                using HttpResponseMessage response = await client.GetAsync(Class_settaggi.link_archivio + "/"+tipo+"/"+anno);

                response.EnsureSuccessStatusCode();

                string valore = await response.Content.ReadAsStringAsync();

              

                return JObject.Parse(valore);

            }


            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// scrive l'estrazione offline
        /// </summary>
        /// <returns></returns>
        private bool scrivi_offline()
        {
            //controlla se il file esiste

            if (!System.IO.File.Exists(percorso_file_offline))
            {
                //crea file

                System.IO.File.Create(percorso_file_offline).Dispose();

            }



            //scrivi

            try
            {
                //mi preparo per la seriarizzazione
                XmlSerializer xmlSer = new XmlSerializer(typeof(struttura_vincicasa));

                //apro il file

                using (Stream str = new FileStream(percorso_file_offline, FileMode.Create))
                {

                    //seriarizzo e lo salvo
                    xmlSer.Serialize(str, VALORI_SERVER);


                }
            }
            catch (System.Exception)
            {
                // FileMode.Create truncates the file before writing, so a failure during
                // serialization can leave it empty or partial, and leggi_offline will then fail on
                // it.
                return false;
            }


            // On success the file holds all of VALORI_SERVER as XML, which leggi_offline reads
            // back with an XmlSerializer for the same type.
            return true;
        }


        /// <summary>
        /// legge file estrazione offline
        /// </summary>
        /// <returns></returns>
        private bool leggi_offline()
        {
            //controlla se il file esiste
            if (!System.IO.File.Exists(percorso_file_offline))
            {
                // With no cached file there is nothing to fall back on, and operazioni stops
                // start-up.
                return false;
            }

            //leggo

            try
            {
                //preparo alla seriarizzazione
                XmlSerializer xml = new XmlSerializer(typeof(struttura_vincicasa));

                //leggo file

                using (Stream str = new FileStream(percorso_file_offline, FileMode.Open))
                {

                    // Deserialization replaces the whole VALORI_SERVER object, so fields partly
                    // filled by a failed aggiorna_estrazione give way to the cached draw.
                    VALORI_SERVER = (struttura_vincicasa)xml.Deserialize(str);
                }

                return true;
            }
            catch (System.Exception)
            {
                // Malformed or truncated XML makes Deserialize throw, and that counts here as a
                // failed read.
                return false;
            }
        }
    

    }
}
