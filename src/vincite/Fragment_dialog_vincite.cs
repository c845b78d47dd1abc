/*
 * Shows a summary dialog of wins by tier. It scores either the global system's combinations or the
 * global ticket's numbers with Class_controllo_vincite, then writes the count and amount for 2, 3,
 * 4 and 5 hits into four text views.
 */
using Android.App;
using static Android.App.DialogFragment;

namespace casa_sistemi_free.vincite
{
    public class Fragment_dialog_vincite : DialogFragment
    {
        private Android.Views.View view;
        private Android.Widget.TextView d2, d3, d4, d5;

        public enum tipo
        {
            schedina,
            sistemi
        }

        /// <summary>
        /// Static, so it must be set before the dialog is shown. sistemi scores the global system's
        /// combinations, schedina the global ticket's numbers.
        /// </summary>
        public static tipo Tipo;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
        {
            // The title feature must be requested before the base call, where DialogFragment gives
            // the dialog its content; requesting a window feature after content is set throws.
            Dialog.Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.PauseDialogAnimation;

        }



        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {


            view = inflater.Inflate(Resource.Layout.riassunto_vincite_fragment, container, false);

            d2 = view.FindViewById<Android.Widget.TextView>(Resource.Id.textdue);
            d3 = view.FindViewById<Android.Widget.TextView>(Resource.Id.textdue2);
            d4 = view.FindViewById<Android.Widget.TextView>(Resource.Id.textdue3);
            d5 = view.FindViewById<Android.Widget.TextView>(Resource.Id.textdue4);

            Class_controllo_vincite cc = new Class_controllo_vincite();
            struttura_vincite vincita = new struttura_vincite();


            // Scoring runs each time the view is created, using whatever Tipo and the global state
            // hold at that moment.
            if (Tipo == tipo.sistemi)
            {
                vincita = cc.controlla_vincita(MainActivity.SISTEMA_GLOBALE.lista_combinazioni);
            }
            else if (Tipo == tipo.schedina)
            {
                vincita = cc.controlla_vincita_schedina(MainActivity.SCHEDINA_GLOBALE.numeri);
            }


            // d2 to d5 show the 2-, 3-, 4- and 5-hit tiers. Amounts are formatted with two
            // decimals in the current culture, so 14.5 shows as 14.50 or 14,50.
            d2.Text = "Tot.: " + vincita.due + " Vin.: " + ((vincita.vin_due).ToString("0.00")) + " Euro";
            d3.Text = "Tot.: " + vincita.tre + " Vin.: " + ((vincita.vin_tre).ToString("0.00")) + " Euro";
            d4.Text = "Tot.: " + vincita.quattro + " Vin.: " + ((vincita.vin_quattro).ToString("0.00")) + " Euro";
            d5.Text = "Tot.: " + vincita.cinque + " Vin.: " + ((vincita.vin_cinque).ToString("0.00")) + " Euro";

            return view;
        }

    }
}
