using Android.App;
using Android.Content;
using Android.OS;

namespace casa_sistemi_free
{
    /// <summary>
    /// Condivide come testo la schedina o il sistema aperti, poi si chiude.
    /// </summary>
    [Activity(Label = "Condividi", Theme = "@style/Theme.DesignDemo")]
    public class Activity_share : Activity
    {
        public enum tipo
        {
            schedina,
            sistemi
        }

        /// <summary>
        /// Static, so the caller sets it before starting this activity.
        /// </summary>
        public static tipo tipo_shared;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            string testo = "";
            if (tipo_shared == tipo.schedina)
            {
                // The numbers as the ticket screen shows them, for example "3 - 17 - 40".
                testo = string.Join(" - ", MainActivity.SCHEDINA_GLOBALE.numeri);
            }
            else
            {
                // The system type, then one line per combination.
                testo = MainActivity.SISTEMA_GLOBALE.tipo_sistema_testo;
                foreach (string[] combinazione in MainActivity.SISTEMA_GLOBALE.lista_combinazioni)
                {
                    testo += "\n" + string.Join(",", combinazione);
                }
            }

            Intent i = new Intent(Intent.ActionSend);
            i.SetType("text/plain");
            i.PutExtra(Intent.ExtraText, testo);
            StartActivity(Intent.CreateChooser(i, "Condividi"));
            Finish();
        }
    }
}
