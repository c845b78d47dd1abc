/*
 * Shows the saved slip files from MainActivity.percorso_cartella_schedine on ten cards per page,
 * with previous and next buttons and a label such as "2 di 3". The static carica_salvataggi does
 * the work. It counts the folder's files, picks the index range for the current page, loads each
 * file in that range to decide whether it has won, and fills the static card views. It needs
 * OnCreateView to have filled those view arrays first, and the delete handlers and both page
 * buttons call it again to refresh. Each of the ten slots has three buttons: load the slip into
 * SCHEDINA_GLOBALE and the number screen, delete its file after a confirmation, or open the wins
 * dialog for it. All three rebuild the file path from the name shown on the card plus ".sc". The
 * static pagina property holds the page index, and its setter pulls moves past either end back
 * onto a valid page.
 */
using Android.App;
using Android.OS;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Support.V4.App;
using static casa_sistemi_free.MainActivity;
using casa_sistemi_free.componenti;
using Android.Support.V7.Widget;
using casa_sistemi_free.vincite;
using casa_sistemi_free.principale;
using Android.Graphics;

namespace casa_sistemi_free.schedina {
	/// <summary>
	/// Slot arrays are indexed in parallel: position i of card, textView_nome_file, textView_vinc,
	/// avvia, vincita and elimina all belong to the same card on screen.
	/// </summary>
	public class Fragment_sche_salvataggi : Android.Support.V4.App.Fragment {
		View view;
		/// <summary>
		/// Ten cards make one page, and carica_salvataggi uses card.Length as the page size.
		/// Changing the length changes the paging, and the layout must then supply the same number
		/// of card ids. These view arrays are static because the static carica_salvataggi reads
		/// them. Every instance shares them, and each call to OnCreateView overwrites them with the
		/// newest view's widgets.
		/// </summary>
		static CardView[] card = new CardView[10];
		static TextView[] textView_tipo_sistema = new TextView[10];
		static TextView[] textView_nome_file = new TextView[10];
		static TextView[] textView_vinc = new TextView[10];
		static TextView[] textView_schedine = new TextView[10];
		/// <summary>
		/// The button arrays are per instance because only OnCreateView and eventi_image use them.
		/// The static loader never reads them.
		/// </summary>
		ImageButton[] avvia = new ImageButton[10];
		ImageButton[] vincita = new ImageButton[10];
		ImageButton[] elimina = new ImageButton[10];
		static ImageButton avanti, indietro;
		/// <summary>
		/// inizio is the first file index shown on the current page, and fine is one past the last.
		/// Both index the array returned by DirectoryInfo.GetFiles.
		/// </summary>
		static int inizio = 0, fine = 0;
		static TextView salvataggi_di;
		/// <summary>
		/// Page count, recomputed from the number of files on every call to carica_salvataggi. It
		/// is at least 1 whenever the folder has files.
		/// </summary>
		static int numero_pagine;
		/// <summary>
		/// Holds only the entries for the current page. Entry i is drawn on card i, so it never
		/// holds more than card.Length items.
		/// </summary>
		static List<Class_lista_salvataggi_schedina> salvataggi = new List<Class_lista_salvataggi_schedina>();
		/// <summary>
		/// Zero-based page index behind the pagina property. The label shows it plus one.
		/// </summary>
		static int pagina_interna;
		Activity act;
		/// <summary>
		/// Every change to the page goes through this property, including the ++ and -- of the page
		/// buttons and the step back in carica_salvataggi, so the clamping below applies to all of
		/// them.
		/// </summary>
		static int pagina {
			get {
				return pagina_interna;
			}
			set {
				// Stepping onto the page count, one past the last page, puts the index back on the
				// last page. For example, with 3 pages, going forward from index 2 gives 3, which
				// is stored as 2. The setter also lowers numero_pagine by one, but
				// carica_salvataggi recounts it from the files straight afterwards.
				if (value == numero_pagine) {
					numero_pagine = value - 1;
					pagina_interna = numero_pagine;
				} else if (value == -1) {
					pagina = 0;
					pagina_interna = 0;
				} else {
					pagina_interna = value;
				}
			}
		}

		/// <summary>
		/// Parameterless constructor that the system can use to recreate the fragment. act is then
		/// filled in OnCreate.
		/// </summary>
		public Fragment_sche_salvataggi() {
		}

		/// <summary>
		/// The activity kept here is the one whose FragmentManager the vincita handlers use to show
		/// the wins dialog.
		/// </summary>
		public Fragment_sche_salvataggi(Activity ac) {
			act = ac;
		}

		public override void OnCreate(Bundle savedInstanceState) {

			base.OnCreate(savedInstanceState);
			// Recreated by the system with no arguments, the fragment takes its activity here.
			if (act == null) {
				act = Activity;
			}
		}

		public override void OnResume() {
			base.OnResume();
		}

		/// <summary>
		/// Each FindViewById result goes into the same slot index as its card. The handlers and
		/// carica_salvataggi depend on that index match, for example slot 3 pairing
		/// cardView_schedina4 with textView_nomefile4 and imageButton_avvia4.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			view = inflater.Inflate(Resource.Layout.activity_sche_salvataggi, container, false);
			avanti = view.FindViewById<ImageButton>(Resource.Id.imageButton_avanti);
			indietro = view.FindViewById<ImageButton>(Resource.Id.imageButton_indietro);
			salvataggi_di = view.FindViewById<TextView>(Resource.Id.textView_salvataggi_di);
			card[0] = view.FindViewById<CardView>(Resource.Id.cardView_schedina1);
			card[1] = view.FindViewById<CardView>(Resource.Id.cardView_schedina2);
			card[2] = view.FindViewById<CardView>(Resource.Id.cardView_schedina3);
			card[3] = view.FindViewById<CardView>(Resource.Id.cardView_schedina4);
			card[4] = view.FindViewById<CardView>(Resource.Id.cardView_schedina5);
			card[5] = view.FindViewById<CardView>(Resource.Id.cardView_schedina6);
			card[6] = view.FindViewById<CardView>(Resource.Id.cardView_schedina7);
			card[7] = view.FindViewById<CardView>(Resource.Id.cardView_schedina8);
			card[8] = view.FindViewById<CardView>(Resource.Id.cardView_schedina9);
			card[9] = view.FindViewById<CardView>(Resource.Id.cardView_schedina10);
			textView_tipo_sistema[0] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema1);
			textView_tipo_sistema[1] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema2);
			textView_tipo_sistema[2] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema3);
			textView_tipo_sistema[3] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema4);
			textView_tipo_sistema[4] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema5);
			textView_tipo_sistema[5] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema6);
			textView_tipo_sistema[6] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema7);
			textView_tipo_sistema[7] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema8);
			textView_tipo_sistema[8] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema9);
			textView_tipo_sistema[9] = view.FindViewById<TextView>(Resource.Id.textView_sche_tipoSistema10);
			textView_nome_file[0] = view.FindViewById<TextView>(Resource.Id.textView_nomefile1);
			textView_nome_file[1] = view.FindViewById<TextView>(Resource.Id.textView_nomefile2);
			textView_nome_file[2] = view.FindViewById<TextView>(Resource.Id.textView_nomefile3);
			textView_nome_file[3] = view.FindViewById<TextView>(Resource.Id.textView_nomefile4);
			textView_nome_file[4] = view.FindViewById<TextView>(Resource.Id.textView_nomefile5);
			textView_nome_file[5] = view.FindViewById<TextView>(Resource.Id.textView_nomefile6);
			textView_nome_file[6] = view.FindViewById<TextView>(Resource.Id.textView_nomefile7);
			textView_nome_file[7] = view.FindViewById<TextView>(Resource.Id.textView_nomefile8);
			textView_nome_file[8] = view.FindViewById<TextView>(Resource.Id.textView_nomefile9);
			textView_nome_file[9] = view.FindViewById<TextView>(Resource.Id.textView_nomefile10);
			textView_vinc[0] = view.FindViewById<TextView>(Resource.Id.textView_vinc1);
			textView_vinc[1] = view.FindViewById<TextView>(Resource.Id.textView_vinc2);
			textView_vinc[2] = view.FindViewById<TextView>(Resource.Id.textView_vinc3);
			textView_vinc[3] = view.FindViewById<TextView>(Resource.Id.textView_vinc4);
			textView_vinc[4] = view.FindViewById<TextView>(Resource.Id.textView_vinc5);
			textView_vinc[5] = view.FindViewById<TextView>(Resource.Id.textView_vinc6);
			textView_vinc[6] = view.FindViewById<TextView>(Resource.Id.textView_vinc7);
			textView_vinc[7] = view.FindViewById<TextView>(Resource.Id.textView_vinc8);
			textView_vinc[8] = view.FindViewById<TextView>(Resource.Id.textView_vinc9);
			textView_vinc[9] = view.FindViewById<TextView>(Resource.Id.textView_vinc10);

			textView_schedine[0] = view.FindViewById<TextView>(Resource.Id.textView_sche1);
			textView_schedine[1] = view.FindViewById<TextView>(Resource.Id.textView_sche2);
			textView_schedine[2] = view.FindViewById<TextView>(Resource.Id.textView_sche3);
			textView_schedine[3] = view.FindViewById<TextView>(Resource.Id.textView_sche4);
			textView_schedine[4] = view.FindViewById<TextView>(Resource.Id.textView_sche5);
			textView_schedine[5] = view.FindViewById<TextView>(Resource.Id.textView_sche6);
			textView_schedine[6] = view.FindViewById<TextView>(Resource.Id.textView_sche7);
			textView_schedine[7] = view.FindViewById<TextView>(Resource.Id.textView_sche8);
			textView_schedine[8] = view.FindViewById<TextView>(Resource.Id.textView_sche9);
			textView_schedine[9] = view.FindViewById<TextView>(Resource.Id.textView_sche10);

			avvia[0] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia1);
			avvia[1] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia2);
			avvia[2] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia3);
			avvia[3] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia4);
			avvia[4] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia5);
			avvia[5] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia6);
			avvia[6] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia7);
			avvia[7] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia8);
			avvia[8] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia9);
			avvia[9] = view.FindViewById<ImageButton>(Resource.Id.imageButton_avvia10);

			vincita[0] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc1);
			vincita[1] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc2);
			vincita[2] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc3);
			vincita[3] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc4);
			vincita[4] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc5);
			vincita[5] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc6);
			vincita[6] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc7);
			vincita[7] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc8);
			vincita[8] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc9);
			vincita[9] = view.FindViewById<ImageButton>(Resource.Id.imageButton_vinc10);

			elimina[0] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina1);
			elimina[1] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina2);
			elimina[2] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina3);
			elimina[3] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina4);
			elimina[4] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina5);
			elimina[5] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina6);
			elimina[6] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina7);
			elimina[7] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina8);
			elimina[8] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina9);
			elimina[9] = view.FindViewById<ImageButton>(Resource.Id.imageButton_elimina10);


			// Click handlers are attached before any load runs, so the buttons respond even if
			// loading fails below.
			eventi_image();
			avanti.Click += Avanti_Click;
			indietro.Click += Indietro_Click;
			// numero_pagine is set to 1 before pagina is set to 0. Otherwise the setter would see
			// value == numero_pagine when both are 0 and store -1 as the page. With 1 pages, the
			// value 0 goes to the plain branch and the page becomes 0.
			numero_pagine = 1;
			pagina = 0;
			// The list is filled only when Activity_principale.controllo_vincite_ok is set and the
			// first card id was found in the layout. Any exception thrown while loading is
			// swallowed so the view is still returned.
			if (Activity_principale.controllo_vincite_ok && card[0] != null) {
				try {
					carica_salvataggi();
				} catch (Exception) {

				}
			}

			System.GC.Collect();
			return view;
		}

		/// <summary>
		/// Each slot gets its own three handlers, and every handler hard-codes its slot index.
		/// Adding a slot needs a new id lookup in OnCreateView, three new handlers and three new
		/// lines here.
		/// </summary>
		void eventi_image() {
			avvia[0].Click += avvia1_Click;
			avvia[1].Click += avvia2_Click;
			avvia[2].Click += avvia3_Click;
			avvia[3].Click += avvia4_Click;
			avvia[4].Click += avvia5_Click;
			avvia[5].Click += avvia6_Click;
			avvia[6].Click += avvia7_Click;
			avvia[7].Click += avvia8_Click;
			avvia[8].Click += avvia9_Click;
			avvia[9].Click += avvia10_Click;

			elimina[0].Click += elimina1_Click;
			elimina[1].Click += elimina2_Click;
			elimina[2].Click += elimina3_Click;
			elimina[3].Click += elimina4_Click;
			elimina[4].Click += elimina5_Click;
			elimina[5].Click += elimina6_Click;
			elimina[6].Click += elimina7_Click;
			elimina[7].Click += elimina8_Click;
			elimina[8].Click += elimina9_Click;
			elimina[9].Click += elimina10_Click;

			vincita[0].Click += vincita1_Click;
			vincita[1].Click += vincita2_Click;
			vincita[2].Click += vincita3_Click;
			vincita[3].Click += vincita4_Click;
			vincita[4].Click += vincita5_Click;
			vincita[5].Click += vincita6_Click;
			vincita[6].Click += vincita7_Click;
			vincita[7].Click += vincita8_Click;
			vincita[8].Click += vincita9_Click;
			vincita[9].Click += vincita10_Click;
		}

		/// <summary>
		/// Loads the slip of slot 0 twice. First it is read by ref into the shared
		/// SCHEDINA_GLOBALE, then its path is passed to Fragment_sche_numeri.carica_remoto. After
		/// that, Fragment_schedina_operazioni.salvataggio_caricato is called. The path is built
		/// from the card's label, which carica_salvataggi sets to the file name without extension.
		/// For example, "prova" becomes folder + "/prova.sc".
		/// </summary>
		private void avvia1_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[0].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[0].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		/// <summary>
		/// Same steps as avvia1_Click for slot 1. Only the index into textView_nome_file differs,
		/// and it must match the button wired in eventi_image.
		/// </summary>
		private void avvia2_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[1].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[1].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia3_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[2].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[2].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia4_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[3].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[3].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia5_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[4].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[4].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia6_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[5].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[5].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia7_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[6].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[6].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia8_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[7].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[7].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		private void avvia9_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[8].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[8].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}

		/// <summary>
		/// Last slot, index 9. It uses the name on the tenth card of the current page.
		/// </summary>
		private void avvia10_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[9].Text + ".sc", ref SCHEDINA_GLOBALE);
			Fragment_sche_numeri.carica_remoto(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[9].Text + ".sc");
			Fragment_schedina_operazioni.salvataggio_caricato();
		}


		/// <summary>
		/// Asks for confirmation before deleting the file of slot 0. The message ends with the name
		/// shown on the card. The file is removed only from the positive button's callback, and its
		/// path is built from that label in the same way as in avvia1_Click.
		/// </summary>
		private void elimina1_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[0].Text + " ?");
			// The list is reloaded whether or not the delete succeeds, so the cards and the page
			// count follow the folder. If the deleted file was the only one on the last page,
			// carica_salvataggi moves back one page. For example, with 11 files and page index 1,
			// the count falls to 10, one page remains, and index 0 is shown.
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[0].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					// On failure the code shows a message, reloads, and returns early, so the
					// reload after the try block does not run a second time.
					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			// The negative button only closes the dialog, and the file and the list stay as they
			// were.
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}


		/// <summary>
		/// Same confirmation and delete as elimina1_Click, for slot 1.
		/// </summary>
		private void elimina2_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[1].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[1].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina3_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[2].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[2].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina4_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[3].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[3].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina5_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[4].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[4].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina6_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[5].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[5].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina7_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[6].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[6].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina8_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[7].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[7].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		private void elimina9_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[8].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[8].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}

		/// <summary>
		/// Delete handler of the last slot, index 9.
		/// </summary>
		private void elimina10_Click(object sender, EventArgs e) {
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this.Context);
			dialog.SetTitle(GetString(Resource.String.attenzione));
			dialog.SetMessage(GetString(Resource.String.verrà_eliminato_definitivamente) + textView_nome_file[9].Text + " ?");
			dialog.SetPositiveButton("SI", (senderAlert, args) => {
				try {
					System.IO.File.Delete(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[9].Text + ".sc");
					Toast.MakeText(this.Context, GetString(Resource.String.file_cancellato_con_suc), ToastLength.Short).Show();
				} catch (Exception) {

					Toast.MakeText(this.Context, GetString(Resource.String.impossibile_eliminare_file), ToastLength.Short).Show();
					carica_salvataggi();
					return;
				}
				carica_salvataggi();
			});
			dialog.SetNegativeButton("No", (senderAlert, args) => {

			});
			Dialog chiedi = dialog.Create();
			chiedi.Show();
		}



		/// <summary>
		/// Loads the slip of slot 0 into the shared SCHEDINA_GLOBALE and sets the static
		/// Fragment_dialog_vincite.Tipo to schedina before the dialog is created. The dialog
		/// receives no constructor arguments, so these two static values are the only slip data
		/// passed to it. The dialog is shown through the Android.App FragmentManager of act, not
		/// the support library manager of this fragment.
		/// </summary>
		private void vincita1_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[0].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		/// <summary>
		/// Same as vincita1_Click for slot 1.
		/// </summary>
		private void vincita2_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[1].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita3_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[2].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita4_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[3].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita5_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[4].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita6_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[5].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita7_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[6].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita8_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[7].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		private void vincita9_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[8].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		/// <summary>
		/// Wins handler of the last slot, index 9. It loads the tenth file of the current page.
		/// </summary>
		private void vincita10_Click(object sender, EventArgs e) {
			Class_operazioni c = new Class_operazioni();
			c.carica_schedina(MainActivity.percorso_cartella_schedine + "/" + textView_nome_file[9].Text + ".sc", ref SCHEDINA_GLOBALE);
			Android.App.FragmentTransaction ft = act.FragmentManager.BeginTransaction();
			Fragment_dialog_vincite.Tipo = Fragment_dialog_vincite.tipo.schedina;
			Fragment_dialog_vincite dialog = new Fragment_dialog_vincite();
			dialog.Show(ft, "Visualizza Vincite");
		}

		/// <summary>
		/// Recomputes the pages from the folder, clamps the current page, loads the files of that
		/// page to decide each win flag, and then redraws all ten cards. It is static and public,
		/// and it reads the static views, so it works only after OnCreateView has filled them.
		/// </summary>
		public static void carica_salvataggi() {
			System.IO.DirectoryInfo d;
			int diviso;
			int resto;
			bool vuoto = false;
			// The loop ends once the page index is inside the page count. Each pass reads the
			// folder again, because the only thing that changes between passes is the page index.
			while (true) {
				d = new System.IO.DirectoryInfo(MainActivity.percorso_cartella_schedine);
				// Every file in the folder is counted, whatever its extension. For example, 23
				// files give diviso 2 and resto 3.
				diviso = d.GetFiles().Length / card.Length;
				resto = d.GetFiles().Length % card.Length;
				// With an empty folder the page list is cleared and loading is skipped. The cards
				// are then all hidden further down.
				if (diviso == 0 && resto == 0) {
					salvataggi = new List<Class_lista_salvataggi_schedina>();
					vuoto = true;
					break;
				}
				// The count of full pages, plus one for a partial page. For example, 23 files give
				// 3 pages and exactly 20 files give 2.
				numero_pagine = diviso;
				if (resto != 0) {
					numero_pagine++;
				}
				// A page index past the end can come from a delete that emptied the last page.
				// Stepping back goes through the setter, and the loop then checks the new index
				// again.
				if (pagina >= numero_pagine) {
					pagina--;
				} else {
					// Last, partial page. For example, 23 files on page index 2 give inizio 20 and
					// fine 23. When resto is 0 this case cannot occur, because the page index is
					// then below diviso.
					if (pagina == diviso) {
						inizio = pagina * card.Length;
						fine = pagina * card.Length + resto;
					}
					// Full page. For example, page index 1 gives files 10 to 19, with fine 20.
					if (pagina < diviso) {
						inizio = pagina * card.Length;
						fine = pagina * card.Length + card.Length;
					}
					break;
				}


			}
			if (!vuoto) {
				// The label shows the page number starting from 1 and the total, for example "3 di
				// 3".
				salvataggi_di.Text = (pagina + 1).ToString() + " di " + numero_pagine.ToString();
				salvataggi = new List<Class_lista_salvataggi_schedina>();
				// The files are read again here, and inizio and fine index into this array in the
				// order GetFiles returns it.
				System.IO.FileInfo[] file = d.GetFiles();
				for (int i = inizio; i < fine; i++) {
					Class_operazioni o = new Class_operazioni();
					stru_schedina trovato = new stru_schedina();
					System.IO.FileInfo f = file[i];
					int errore = o.carica_schedina(f.FullName, ref trovato);
					Class_lista_salvataggi_schedina l = new Class_lista_salvataggi_schedina();
					// Only the bare name is kept. The slot handlers add the folder and ".sc" back
					// to reach the file.
					l.nome_file = System.IO.Path.GetFileNameWithoutExtension(f.FullName);
					Class_controllo_vincite controllo = new Class_controllo_vincite();
					// Each slip's win flag is computed from its numbers every time the page is
					// shown. Nothing is cached between pages. A file that does not load has not won.
					l.ok_vincita = errore == 0 && controllo.controlla_vincite_schedine_ok(trovato.numeri);
					salvataggi.Add(l);
				}
			}
			// All cards are hidden before the current entries are shown, so slots beyond the
			// page's count stay hidden. For example, with 3 files on the last page, cards 3 to 9
			// stay hidden.
			for (int i = 0; i < card.Length; i++) {
				card[i].Visibility = ViewStates.Gone;
			}
			// Entry i fills card i and makes it visible. Only the name and the win label are
			// written here.
			for (int i = 0; i < salvataggi.Count; i++) {
				Class_lista_salvataggi_schedina l = salvataggi[i];
				card[i].Visibility = ViewStates.Visible;
				textView_nome_file[i].Text = l.nome_file;
				// Green "Hai Vinto" when the flag is set. Otherwise the red "Non hai Vinto" is
				// shown, which is also the case for a file that failed to load.
				if (l.ok_vincita) {
					textView_vinc[i].Text = "Hai Vinto";
					textView_vinc[i].SetTextColor(Color.Lime);
				} else {
					textView_vinc[i].Text = "Non hai Vinto";
					textView_vinc[i].SetTextColor(Color.Red);
				}

			}

		}
		/// <summary>
		/// On the first page the decrement gives -1, which the setter turns into 0, so the reload
		/// shows the first page again.
		/// </summary>
		private void Indietro_Click(object sender, EventArgs e) {
			pagina--;
			carica_salvataggi();
			GC.Collect();
		}

		/// <summary>
		/// On the last page the increment reaches the page count, which the setter maps back to the
		/// last index. For example, index 2 of 3 pages goes to 3 and is stored as 2.
		/// </summary>
		private void Avanti_Click(object sender, EventArgs e) {
			pagina++;
			carica_salvataggi();
			GC.Collect();
		}

	}
}
