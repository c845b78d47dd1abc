/*
 * Scores number entries against the five numbers num1 to num5 in MainActivity.VALORI_SERVER and
 * the prize texts val2 to val5. Every check goes through controlla_numero, which gives 0 or 1 for
 * one entry number; the callers add these up per combination or per ticket. Two methods answer
 * only whether something has at least two hits. The other two return a struttura_vincite with
 * counts per prize tier, per-entry details and amounts parsed through ritorna_numero.
 */
using System;
using System.Globalization;

namespace casa_sistemi_free.vincite
{
    class Class_controllo_vincite
    {
        /*Controlla le vincite per i sistemi.*/
        public bool controlla_vincite_sistemi_ok(System.Collections.Generic.List<string[]> miei_numeri)
        {
            // Stops at the first combination with two or more hits, and an empty list returns
            // false. Only indices 0 to 4 are read, so each combination needs at least five
            // entries.
            for (int i = 0; i < miei_numeri.Count; i++)
            {
                int conto_numeri = 0;
                string[] combinazione = miei_numeri[i];
                conto_numeri += controlla_numero(combinazione[0]);
                conto_numeri += controlla_numero(combinazione[1]);
                conto_numeri += controlla_numero(combinazione[2]);
                conto_numeri += controlla_numero(combinazione[3]);
                conto_numeri += controlla_numero(combinazione[4]);
                if (conto_numeri > 1)
                {
                    return true;

                }
            }
            return false;
        }

        /*Controllo vincite per le schedine normali*/
        public bool controlla_vincite_schedine_ok(string[] num)
        {
            int conto_numeri = 0;

            // Unlike the system check, every number of the ticket is counted, not just the first
            // five.
            for (int y = 0; y < num.Length; y++)
            {
                conto_numeri += controlla_numero(num[y]);
            }
            // Two or more hits count as a win; one hit or none returns false.
            if (conto_numeri > 1)
            {
                return true;
            }
            return false;
        }

        //Controlla il risultato delle schedine normali il vincit

        public struttura_vincite controlla_vincita_schedina(string[] num)
        {
            // Every counter starts at zero, and a single detail entry is made for the whole
            // ticket.
            struttura_vincite vinc = new struttura_vincite();
            vinc.due = 0;
            vinc.tre = 0;
            vinc.quattro = 0;
            vinc.cinque = 0;
            vinc.vin_cinque = 0;
            vinc.vin_due = 0;
            vinc.vin_quattro = 0;
            vinc.vin_tre = 0;
            vinc.lista_det = new System.Collections.Generic.List<dettaglio_vincita>();
            int conto_numeri = 0;
            dettaglio_vincita det = new dettaglio_vincita();
            det.num_vinc = new int[] { };
            det.schedina = 0;
            det.vincita = 0;

            for (int y = 0; y < num.Length; y++)
            {
                //controlla il numero
                conto_numeri += controlla_numero(num[y]);
                // num_vinc records positions in num, not the numbers themselves: a hit at num[2]
                // stores 2. schedina becomes 1 on any hit, and vincita stays 0 in this method.
                if (controlla_numero(num[y]) == 1)
                {
                    det.schedina = 1;
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = y;
                }
            }
            vinc.lista_det.Add(det);

            // k hits count as every smaller winning subset: k choose 2 pairs, k choose 3 triples,
            // and so on. So 3 hits give 3 pairs and 1 triple, and 5 hits give 10, 10, 5 and 1. A
            // count of 0, 1 or any value not listed adds nothing.
            switch (conto_numeri)
            {
                case 2:
                    vinc.due++;
                    break;
                case 3:
                    vinc.due += 3;
                    vinc.tre++;
                    break;
                case 4:
                    vinc.due += 6;
                    vinc.tre += 4;
                    vinc.quattro++;
                    break;
                case 5:
                    vinc.cinque++;
                    vinc.quattro += 5;
                    vinc.tre += 10;
                    vinc.due += 10;
                    break;
            }

            // Each tier's amount is its prize parsed from text times its count. For example, val2
            // "2,50" with due 3 gives 7.5.
            vinc.vin_due = ritorna_numero(MainActivity.VALORI_SERVER.val2) * vinc.due;
            vinc.vin_tre = ritorna_numero(MainActivity.VALORI_SERVER.val3) * vinc.tre;
            vinc.vin_quattro = ritorna_numero(MainActivity.VALORI_SERVER.val4) * vinc.quattro;
            vinc.vin_cinque = ritorna_numero(MainActivity.VALORI_SERVER.val5) * vinc.cinque;

            return vinc;

        }

        public struttura_vincite controlla_vincita(System.Collections.Generic.List<string[]> miei_numeri)
        {
            struttura_vincite vinc = new struttura_vincite();
            vinc.due = 0;
            vinc.tre = 0;
            vinc.quattro = 0;
            vinc.cinque = 0;
            vinc.vin_cinque = 0;
            vinc.vin_due = 0;
            vinc.vin_quattro = 0;
            vinc.vin_tre = 0;
            vinc.lista_det = new System.Collections.Generic.List<dettaglio_vincita>();

            //carico le vincite
            int conto_numeri = 0;

            // Each combination gets its own detail, which is added even when it has no hits.
            for (int i = 0; i < miei_numeri.Count; i++)
            {
                //per ogni schedina
                dettaglio_vincita det = new dettaglio_vincita();
                det.num_vinc = new int[] { };
                det.schedina = 0;
                det.vincita = 0;
                string[] combinazione = miei_numeri[i];
                // Reset for each combination, so hits never carry over from one to the next.
                conto_numeri = 0;

                conto_numeri += controlla_numero(combinazione[0]);
                conto_numeri += controlla_numero(combinazione[1]);
                conto_numeri += controlla_numero(combinazione[2]);
                conto_numeri += controlla_numero(combinazione[3]);
                conto_numeri += controlla_numero(combinazione[4]);

                // schedina is the one-based index of the combination when it has any hit, and 0
                // otherwise. num_vinc holds the hit positions 0 to 4.
                if (controlla_numero(combinazione[0]) == 1)
                {
                    det.schedina = (i + 1);
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = 0;
                }
                if (controlla_numero(combinazione[1]) == 1)
                {
                    det.schedina = (i + 1);
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = 1;
                }
                if (controlla_numero(combinazione[2]) == 1)
                {
                    det.schedina = (i + 1);
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = 2;
                }
                if (controlla_numero(combinazione[3]) == 1)
                {
                    det.schedina = (i + 1);
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = 3;
                }
                if (controlla_numero(combinazione[4]) == 1)
                {
                    det.schedina = (i + 1);
                    Array.Resize(ref det.num_vinc, det.num_vinc.Length + 1);
                    det.num_vinc[det.num_vinc.Length - 1] = 4;
                }


                // Uses the same subset counting as the single-ticket method, but det.vincita also
                // adds up this combination's own amount. Example: 3 hits with val2 "1,50" and val3
                // "10,00" give 3 x 1.5 + 10 = 14.5.
                switch (conto_numeri)
                {
                    case 2:
                        vinc.due++;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val2) * 1;
                        break;
                    case 3:
                        vinc.due += 3;
                        vinc.tre++;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val2) * 3;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val3) * 1;
                        break;
                    case 4:
                        vinc.due += 6;
                        vinc.tre += 4;
                        vinc.quattro++;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val2) * 6;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val3) * 4;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val4) * 1;
                        break;
                    case 5:
                        vinc.cinque++;
                        vinc.quattro += 5;
                        vinc.tre += 10;
                        vinc.due += 10;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val2) * 10;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val3) * 10;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val4) * 5;
                        det.vincita += ritorna_numero(MainActivity.VALORI_SERVER.val5) * 1;
                        break;
                }
                vinc.lista_det.Add(det);
            }
            // Tier totals come from the summed counts, separately from the per-combination amounts
            // in lista_det.
            vinc.vin_due = ritorna_numero(MainActivity.VALORI_SERVER.val2) * vinc.due;
            vinc.vin_tre = ritorna_numero(MainActivity.VALORI_SERVER.val3) * vinc.tre;
            vinc.vin_quattro = ritorna_numero(MainActivity.VALORI_SERVER.val4) * vinc.quattro;
            vinc.vin_cinque = ritorna_numero(MainActivity.VALORI_SERVER.val5) * vinc.cinque;

            return vinc;
        }

        /// <summary>
        /// Keeps only digits and commas, then parses the result with Italian culture, where the
        /// comma is the decimal mark. Example: "1.234,50 €" becomes "1234,50" and then 1234.5. A
        /// period is dropped rather than read as a decimal mark. If no digits remain, float.Parse
        /// throws.
        /// </summary>
        public float ritorna_numero(string num)
        {
            char[] numero = num.ToCharArray();
            string numero_restituito = "";
            for (int i = 0; i < numero.Length; i++)
            {
                switch (numero[i])
                {
                    case '0':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '1':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '2':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '3':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '4':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '5':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '6':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '7':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '8':
                        numero_restituito += numero[i].ToString();
                        break;
                    case '9':
                        numero_restituito += numero[i].ToString();
                        break;
                    case ',':
                        numero_restituito += ",";
                        break;
                    default:
                        break;
                }
            }

            CultureInfo ci = new CultureInfo("it-IT");
            return float.Parse(numero_restituito, ci);
        }

        private int controlla_numero(String numero)
        {
            // A hit is exact string equality with one of the five numbers, so "7" and "07" differ.
            // The result is at most 1, even when several of the five values are equal.
            if (numero.Equals(MainActivity.VALORI_SERVER.num1))
            {
                return 1;
            }
            if (numero.Equals(MainActivity.VALORI_SERVER.num2))
            {
                return 1;
            }
            if (numero.Equals(MainActivity.VALORI_SERVER.num3))
            {
                return 1;
            }
            if (numero.Equals(MainActivity.VALORI_SERVER.num4))
            {
                return 1;
            }
            if (numero.Equals(MainActivity.VALORI_SERVER.num5))
            {
                return 1;
            }
            return 0;
        }
    }

}
