/*
 * Shows the combinations of MainActivity.SISTEMA_GLOBALE in a vertical RecyclerView, pairing each
 * one with its win details from Class_controllo_vincite. OnCreateView builds the list and stores
 * the RecyclerView and context in static fields, which carica_remoto reuses to rebuild the same
 * list from outside any instance and announce it with a toast. Both paths set
 * Activity_sistemi.combinazioni_vincite to true before computing.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Text;
using casa_sistemi_free.componenti;
using casa_sistemi_free.vincite;
namespace casa_sistemi_free.sistemi
{
    public class Fragment_visualizza_combinazioni : Android.Support.V4.App.Fragment
    {

        View view;
        /// <summary>
        /// Static so carica_remoto can reach them; each new OnCreateView replaces them with the
        /// latest view and context.
        /// </summary>
        static RecyclerView lista;
        RecyclerView.LayoutManager layoutManager;
        static Android.Content.Context contesto;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.layout_fragment_visualizza_combi, container, false);

            lista = view.FindViewById<RecyclerView>(Resource.Id.lista_numeri);
            layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            lista.SetLayoutManager(layoutManager);

            //serve per capire se bisogna o no fare i calcoli se visualizzare o no le vincite
            Activity_sistemi.combinazioni_vincite = true;

            // With no combinations, esito keeps its default value and the loops below run zero
            // times, so lista_det is not read.
            struttura_vincite esito = new struttura_vincite();
            if (Activity_sistemi.combinazioni_vincite && MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count != 0)
            {

                Class_controllo_vincite controllo = new Class_controllo_vincite();
                esito = controllo.controlla_vincita(MainActivity.SISTEMA_GLOBALE.lista_combinazioni);

            }


            if (lista != null)
            {

                List<lista_visualizza_numeri> array = new List<lista_visualizza_numeri>();

                if (Activity_sistemi.combinazioni_vincite)
                {
                    // Entries pair by index: combination x gets esito.lista_det[x], so
                    // controlla_vincita must return at least one entry per combination.
                    for (int x = 0; x < MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count; x++)
                    {
                        array.Add(new lista_visualizza_numeri() { riga = MainActivity.SISTEMA_GLOBALE.lista_combinazioni[x], vinc = esito.lista_det[x] });
                    }
                }
                else
                {

                    for (int x = 0; x < MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count; x++)
                    {
                        array.Add(new lista_visualizza_numeri() { riga = MainActivity.SISTEMA_GLOBALE.lista_combinazioni[x], vinc = new dettaglio_vincita() });
                    }
                }

                // A new adapter is built each time rather than updating the old one, so the list
                // shows exactly the current combinations.
                Recyclerview_ada mAdapter = new Recyclerview_ada(array);

                lista.SetAdapter(mAdapter);
            }

            // Stored after the list is built, for the toast shown by carica_remoto.
            contesto = Context;

            return view;
        }

        /// <summary>
        /// Static refresh used after the system changes remotely. It does nothing visible until
        /// OnCreateView has run once and set lista and contesto.
        /// </summary>
        public static void carica_remoto()
        {
            //serve per capire se bisogna o no fare i calcoli se visualizzare o no le vincite
            Activity_sistemi.combinazioni_vincite = true;

            struttura_vincite esito = new struttura_vincite();
            // Same computation as in OnCreateView, applied to the global list as it stands at call
            // time.
            if (Activity_sistemi.combinazioni_vincite && MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count != 0)
            {

                Class_controllo_vincite controllo = new Class_controllo_vincite();
                esito = controllo.controlla_vincita(MainActivity.SISTEMA_GLOBALE.lista_combinazioni);

            }


            if (lista != null)
            {

                List<lista_visualizza_numeri> array = new List<lista_visualizza_numeri>();

                if (Activity_sistemi.combinazioni_vincite)
                {
                    for (int x = 0; x < MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count; x++)
                    {
                        array.Add(new lista_visualizza_numeri() { riga = MainActivity.SISTEMA_GLOBALE.lista_combinazioni[x], vinc = esito.lista_det[x] });
                    }
                }
                else
                {

                    for (int x = 0; x < MainActivity.SISTEMA_GLOBALE.lista_combinazioni.Count; x++)
                    {
                        array.Add(new lista_visualizza_numeri() { riga = MainActivity.SISTEMA_GLOBALE.lista_combinazioni[x], vinc = new dettaglio_vincita() });
                    }
                }

                Recyclerview_ada mAdapter = new Recyclerview_ada(array);

                lista.SetAdapter(mAdapter);

                // The toast uses the stored context and is shown only together with a rebuilt
                // list.
                Android.Widget.Toast.MakeText(contesto, contesto.GetString(Resource.String.schedina_remoto), Android.Widget.ToastLength.Long).Show();
            }

        }
    }
}
