using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using casa_sistemi_free.vincite;

namespace casa_sistemi_free.componenti
{
    /// <summary>
    /// Adapter delle combinazioni di un sistema: ogni riga è quella di
    /// Class_custom_listview_visualizza_numeri, con i numeri usciti evidenziati e la vincita
    /// dopo "Schedina N".
    /// </summary>
    class Recyclerview_ada : RecyclerView.Adapter
    {
        public List<lista_visualizza_numeri> myitems;

        public Recyclerview_ada(List<lista_visualizza_numeri> arc)
        {
            myitems = arc;
        }

        public override int ItemCount
        {
            get { return myitems.Count; }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_listview_visualizza_schedine, parent, false);
            return new ViewHolder_combinazione(row);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ViewHolder_combinazione vh = (ViewHolder_combinazione)holder;
            // The row already exists, so GetView only writes the heading and the five numbers.
            new Class_custom_listview_visualizza_numeri(holder.ItemView.Context, myitems).GetView(position, holder.ItemView, null);

            // Rows are recycled: clear the highlight left by an earlier combination first.
            for (int i = 0; i < vh.numeri.Length; i++)
            {
                vh.numeri[i].SetBackgroundColor(Color.Transparent);
                vh.numeri[i].SetTextColor(Color.Black);
            }

            dettaglio_vincita vinc = myitems[position].vinc;
            if (vinc == null)
            {
                return;
            }
            if (vinc.num_vinc != null)
            {
                // num_vinc holds the positions 0 to 4 of the numbers that are in the draw.
                foreach (int posizione in vinc.num_vinc)
                {
                    vh.numeri[posizione].SetBackgroundColor(Color.Lime);
                    vh.numeri[posizione].SetTextColor(Color.White);
                }
            }
            if (vinc.vincita > 0)
            {
                vh.schedina.Text += " - " + vinc.vincita.ToString("0.00") + " Euro";
            }
        }
    }

    class ViewHolder_combinazione : RecyclerView.ViewHolder
    {
        public TextView schedina;
        public TextView[] numeri;

        public ViewHolder_combinazione(View itemView) : base(itemView)
        {
            schedina = itemView.FindViewById<TextView>(Resource.Id.textView_schedina_numero);
            numeri = new TextView[]
            {
                itemView.FindViewById<TextView>(Resource.Id.textView1),
                itemView.FindViewById<TextView>(Resource.Id.textView2),
                itemView.FindViewById<TextView>(Resource.Id.textView3),
                itemView.FindViewById<TextView>(Resource.Id.textView4),
                itemView.FindViewById<TextView>(Resource.Id.textView5)
            };
        }
    }
}
