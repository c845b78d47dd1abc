/*
 * Shows the systems screen: a button opens the saved-systems activity, and five labels each open a
 * system of one size through Class_operazioni.inizializza_sistema_e_apri. The tapped label is
 * recognised by its visible text. The 24 and 28 sizes open only when Class_settaggi.tipo_app
 * contains "pro"; otherwise a toast asks the user to move to the PRO version.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.principale;

namespace casa_sistemi_free.principale
{
    public class Fragment_sistemi : Android.Support.V4.App.Fragment
    {
        View view;

        Activity attivita;

        TextView[] tipo = new TextView[5];
        TextView[] descrizione = new TextView[5];
        Button[] apri = new Button[5];
        /// <summary>
        /// The only constructor. The host activity must be passed in, because the click handlers
        /// use it to start activities and show toasts.
        /// </summary>
        public Fragment_sistemi(Activity act)
        {
            attivita = act;


        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_sistemi, container, false);

            Button carica_Sistema = view.FindViewById<Button>(Resource.Id.button_carica_sistema);

            carica_Sistema.Click += Carica_Click;

            TextView sistemi_12 = view.FindViewById<TextView>(Resource.Id.lista_sistemi_12);
            TextView sistemi_16 = view.FindViewById<TextView>(Resource.Id.lista_sistemi_16);
            TextView sistemi_18 = view.FindViewById<TextView>(Resource.Id.lista_sistemi_18);
            TextView sistemi_24 = view.FindViewById<TextView>(Resource.Id.lista_sistemi_24);
            TextView sistemi_28 = view.FindViewById<TextView>(Resource.Id.lista_sistemi_28);



            // All five labels share one handler, which tells them apart by their text.
            sistemi_12.Click += Personalizzati_Click;
            sistemi_16.Click += Personalizzati_Click;
            sistemi_18.Click += Personalizzati_Click;
            sistemi_24.Click += Personalizzati_Click;
            sistemi_28.Click += Personalizzati_Click;

            return view;
        }

        /// <summary>
        /// Starts Activity_carica_sistemi and then finishes the host activity, so that activity is
        /// not left underneath.
        /// </summary>
        void Carica_Click(object sender, EventArgs e)
        {
            attivita.StartActivity(typeof(Activity_carica_sistemi));
            attivita.Finish();
        }

       
        void Personalizzati_Click(object sender, EventArgs e)
        {

            // The sender is always one of the five labels wired in OnCreateView, so the cast
            // holds.
            TextView visualizza = (TextView)sender;
           
            Class_operazioni operazioni = new Class_operazioni();


            // Matching uses the exact visible text. A label whose layout text differs from every
            // case here does nothing when tapped.
            switch (visualizza.Text)
            {
                case "12 Numeri":
                    operazioni.inizializza_sistema_e_apri(Class_operazioni.enum_sistemi.sistema12, attivita);
                    break;
                case "16 Numeri":
                    operazioni.inizializza_sistema_e_apri(Class_operazioni.enum_sistemi.sistema16, attivita);
                    break;
                case "18 Numeri":
                    operazioni.inizializza_sistema_e_apri(Class_operazioni.enum_sistemi.sistema18, attivita);
                    break;
                case "24 Numeri PRO":
                    // Contains is case-sensitive, so only a tipo_app that holds lowercase "pro"
                    // opens the larger systems.
                    if (!Class_settaggi.tipo_app.Contains("pro")) {
                        Toast.MakeText(attivita,"Passa alla versione PRO pre usare questo sistema",ToastLength.Long).Show();
                    }
                    else {
                        operazioni.inizializza_sistema_e_apri(Class_operazioni.enum_sistemi.sistema24, attivita);
                    }

                    break;
                case "28 Numeri PRO":
                    // Same gate as the 24-number case.
                    if (!Class_settaggi.tipo_app.Contains("pro")) {
                        Toast.MakeText(attivita,"Passa alla versione PRO pre usare questo sistema",ToastLength.Long).Show();
                    }
                    else {
                        operazioni.inizializza_sistema_e_apri(Class_operazioni.enum_sistemi.sistema28, attivita);
                    }

                    break;

            }

        }

    }



}
