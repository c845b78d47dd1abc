/*
 * Adapter that turns the caller's list of saved-system entries into ListView rows. The ListView
 * reads Count, then calls GetView for each visible position. GetView reuses a recycled row or
 * inflates custom_listview_salvataggi, and fills it from the entry at that position.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace casa_sistemi_free.componenti
{
    /// <summary>
    /// Adapter dei sistemi salvati: immagine, nome, tipo, numero di combinazioni e vincita
    /// sull'ultima estrazione.
    /// </summary>
    class Class_custom_listview_salvataggi : BaseAdapter<Class_lista_salvataggi>
    {
        /// <summary>
        /// GetView, the indexer and Count all read this one list object, which is the caller's own
        /// list and not a copy, so the caller's index for a tapped row matches the adapter's.
        /// </summary>
        public List<Class_lista_salvataggi> myitems;
        Context mcontext;
        public override Class_lista_salvataggi this[int position]
        {
            get
            {
                return myitems[position];
            }
        }

        public Class_custom_listview_salvataggi(Context con, List<Class_lista_salvataggi> arc)
            : base()
        {
            myitems = arc;
            mcontext = con;
        }

        public override int Count
        {
            get { return myitems.Count; }
        }

        /// <summary>
        /// The id is just the position, so it names a row slot and not a saved file, and it shifts
        /// when entries are added or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            // A recycled row still holds the values of the entry it showed before, which is why
            // every view below is set on each call.
            if (row == null)
            {
                row = LayoutInflater.From(mcontext).Inflate(Resource.Layout.custom_listview_salvataggi, null, false);
            }

            Class_lista_salvataggi l = myitems[position];
            row.FindViewById<ImageView>(Resource.Id.img_sistema).SetImageResource(l.immagine);
            row.FindViewById<TextView>(Resource.Id.txt_nome_sistema).Text = l.nome_file;
            row.FindViewById<TextView>(Resource.Id.txt_tipo_sistema).Text = l.tipo_file;
            // For an entry with 84 combinations this shows "Combinazioni: 84".
            row.FindViewById<TextView>(Resource.Id.txt_combinazioni).Text = "Combinazioni: " + l.combinazioni.ToString();

            TextView vincita = row.FindViewById<TextView>(Resource.Id.txt_vincita);
            // Both branches set the text and the colour, since a reused row may still carry the
            // other state's red or lime.
            if (l.ok_vincita)
            {
                vincita.Text = "Hai Vinto";
                vincita.SetTextColor(Color.Lime);
            }
            else
            {
                vincita.Text = "Non hai Vinto";
                vincita.SetTextColor(Color.Red);
            }

            return row;
        }
    }
}
