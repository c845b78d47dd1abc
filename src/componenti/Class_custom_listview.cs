/*
 * Adapter that shows each lista_semplice as one row of the custom_listview layout, with its testo
 * in the row's text view. It keeps the list object the caller passes in, so Count and the indexer
 * always read that same list as it is now.
 */
using System.Collections.Generic;

using Android.Content;

using Android.Views;
using Android.Widget;
using casa_sistemi_free.componenti;

namespace casa_sistemi_free.componenti
{
    class Class_custom_listview :BaseAdapter<lista_semplice>
    {

        /// <summary>
        /// Same list object the caller passed to the constructor.
        /// </summary>
        public List<lista_semplice> myitems;
        Context mcontext;
        public override lista_semplice this[int position]
        {
            get 
            {
                return myitems[position];
            }
        }

        public Class_custom_listview(Context con, List<lista_semplice> arc):base()
        {
            myitems = arc;
            mcontext = con;
        }

        public override int Count
        {
            get { return myitems.Count; }
        }

        /// <summary>
        /// The id is just the position, so it changes whenever items move.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses the recycled row when the list supplies one. Otherwise it inflates a new row
        /// without attaching it to parent. Either way the text view is overwritten with the item at
        /// this position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mcontext).Inflate(Resource.Layout.custom_listview, null, false);
            }

            TextView txtName = row.FindViewById<TextView>(Resource.Id.txt_simple);
            txtName.Text = myitems[position].testo;

            return row;
        }


    }


    class lista_semplice
    {
        public string testo;
    }
}
