/*
 * Adapter that shows each lista_visualizza_numeri as one ticket row. The row has a title "Schedina
 * N" and five cells filled from the entry's riga array. The title counts from one, so position 0
 * is shown as "Schedina 1". Each riga must hold at least five strings, because cells one to five
 * read indexes 0 to 4 directly.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.vincite;

namespace casa_sistemi_free.componenti
{
    class Class_custom_listview_visualizza_numeri : BaseAdapter<lista_visualizza_numeri>
    {

        public List<lista_visualizza_numeri> myitems;
        Context mcontext;
        /// <summary>
        /// Returns the entry stored in the caller's list at this position.
        /// </summary>
        public override lista_visualizza_numeri this[int position]
        {
            get
            {
                return myitems[position];
            }
        }

        public Class_custom_listview_visualizza_numeri(Context con, List<lista_visualizza_numeri> arc)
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
        /// Position doubles as the id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A recycled row keeps its old cell texts until they are overwritten below, so all six
        /// texts are set on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mcontext).Inflate(Resource.Layout.custom_listview_visualizza_schedine, null, false);
            }

            TextView schedina = row.FindViewById<TextView>(Resource.Id.textView_schedina_numero);


            TextView txtName_num1 = row.FindViewById<TextView>(Resource.Id.textView1);
            TextView txtName_num2 = row.FindViewById<TextView>(Resource.Id.textView2);
            TextView txtName_num3 = row.FindViewById<TextView>(Resource.Id.textView3);
            TextView txtName_num4 = row.FindViewById<TextView>(Resource.Id.textView4);
            TextView txtName_num5 = row.FindViewById<TextView>(Resource.Id.textView5);

            // riga needs at least five elements; a shorter array throws IndexOutOfRangeException
            // at the first index it lacks.
            string[] valore_num = myitems[position].riga;

            schedina.Text = "Schedina " + Convert.ToString(position + 1);

            txtName_num1.Text = valore_num[0];
            txtName_num2.Text = valore_num[1];
            txtName_num3.Text = valore_num[2];
            txtName_num4.Text = valore_num[3];
            txtName_num5.Text = valore_num[4];


            return row;
        }


    }


    class lista_visualizza_numeri
    {
        /// <summary>
        /// Numbers of one ticket as text, in display order.
        /// </summary>
        public string[] riga;
        public dettaglio_vincita vinc;
    }
}
