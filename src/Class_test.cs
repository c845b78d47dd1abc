/*
 * Scores number combinations or a single ticket against stored draws and totals hits and winnings
 * per tier. Each esegui_test and esegui_test_schedina overload loads the draws of a year, a month
 * or one day through Class_operazioni, reports a missing archive through the ref ok flag, and
 * counts the matched numbers in every draw with controlla_numero. A fixed table turns that count
 * into winning pairs, triples, quaterne and cinquine. aggiungi_vincite adds those counts, priced
 * with the same draw's prize values, into one struttura_test. ritorna_numero and ritorna_nume read
 * Euro amounts written in Italian number format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using casa_sistemi_free.componenti;

namespace casa_sistemi_free
{
    class Class_test
    {

        /// <summary>
        /// Tests every five-number combination against every draw returned by
        /// carica_anno_archivio(anno). ok is set true first and turns false only when the archive
        /// is null; the result is then returned with no counting done, so callers must check ok
        /// rather than the totals. An empty draw list or an empty combinazioni leaves all counts at
        /// zero with ok true. Indices 0 to 4 of each combination are read unconditionally, so a
        /// shorter array throws IndexOutOfRangeException, and entries past the fifth are ignored.
        /// </summary>
        public struttura_test esegui_test(List<string[]> combinazioni, string anno,ref bool ok)
        {
            ok = true;

            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            List<Class_struttura_archivio> carica_archivio = class_operazioni.carica_anno_archivio(anno);

            if (carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;


                // The outer loop runs over draws and the inner loop over combinations, so the work
                // is draws × combinations. With 300 draws and 84 combinations, controlla_numero
                // runs 300 × 84 × 5 = 126,000 times.
                for (int num_estrazioni = 0; num_estrazioni < carica_archivio.Count; num_estrazioni++)
                {

                    Class_struttura_archivio temp = carica_archivio[num_estrazioni];

                    for (int combi = 0; combi < combinazioni.Count; combi++)
                    {

                        string[] combo = combinazioni[combi];

                        // Each call adds 1 when that number is among the draw's five, so numero
                        // ends between 0 and 5. For combination 3,17,22,40,51 and a draw
                        // containing 3, 22 and 40, numero is 3.
                        int numero = controlla_numero(combo[0], temp);

                        numero += controlla_numero(combo[1], temp);
                        numero += controlla_numero(combo[2], temp);
                        numero += controlla_numero(combo[3], temp);
                        numero += controlla_numero(combo[4], temp);


                        // These are reset for every pair, so each call to aggiungi_vincite adds only
                        // this pair's wins.
                        int vincita2 = 0;
                        int vincita3 = 0;
                        int vincita4 = 0;
                        int vincita5 = 0;


                        // The case values count the winning sub-combinations inside the matched
                        // numbers: k matches hold C(k,2) pairs, C(k,3) triples and C(k,4)
                        // quaterne, so 4 matches give 6, 4 and 1. Totals of 0 or 1 hit no case,
                        // and aggiungi_vincite then adds only zeros.
                        switch (numero)
                        {
                            case 2:
                                vincita2 += 1;
                                break;
                            case 3:
                                vincita2 += 3;
                                vincita3 += 1;
                                break;
                            case 4:
                                vincita2 += 6;
                                vincita3 += 4;
                                vincita4 += 1;
                                break;
                            // Five matches give 10 pairs, 10 triples, 5 quaterne and 1 cinquina.
                            case 5:
                                vincita2 += 10;
                                vincita3 += 10;
                                vincita4 += 5;
                                vincita5 += 1;
                                break;
                        }
                    // This runs once per combination per draw with that draw's own prize values,
                    // so the money totals follow each draw's payouts rather than one fixed rate.
                    aggiungi_vincite(ref retorno, temp, vincita2, vincita3, vincita4, vincita5);

                }
                    

                }

            return retorno;
        }

        /// <summary>
        /// Uses the same counting, five-entry requirement and tier table as the year overload, but
        /// the draws come from carica_anno_archivio(anno, mese), so only that month's draws are
        /// tested.
        /// </summary>
        public struttura_test esegui_test(List<string[]> combinazioni, string anno, string mese,ref bool ok)
        {
            ok = true;

            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            List<Class_struttura_archivio> carica_archivio = class_operazioni.carica_anno_archivio(anno, mese);

            if (carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;




            for (int num_estrazioni = 0; num_estrazioni < carica_archivio.Count; num_estrazioni++)
                {

                    Class_struttura_archivio temp = carica_archivio[num_estrazioni];

                    for (int combi = 0; combi < combinazioni.Count; combi++)
                    {

                        string[] combo = combinazioni[combi];

                        int numero = controlla_numero(combo[0], temp);
                        numero += controlla_numero(combo[1], temp);
                        numero += controlla_numero(combo[2], temp);
                        numero += controlla_numero(combo[3], temp);
                        numero += controlla_numero(combo[4], temp);

                        int vincita2 = 0;
                        int vincita3 = 0;
                        int vincita4 = 0;
                        int vincita5 = 0;


                        switch (numero)
                        {
                            case 2:
                                vincita2 += 1;
                                break;
                            case 3:
                                vincita2 += 3;
                                vincita3 += 1;
                                break;
                            case 4:
                                vincita2 += 6;
                                vincita3 += 4;
                                vincita4 += 1;
                                break;
                            case 5:
                                vincita2 += 10;
                                vincita3 += 10;
                                vincita4 += 5;
                                vincita5 += 1;
                                break;
                        }
                    aggiungi_vincite(ref retorno, temp, vincita2, vincita3, vincita4, vincita5);



                }
                    

                }

            return retorno;
        }

        /// <summary>
        /// In this single-day variant, carica_anno_archivio(anno, mese, giorno) returns one draw
        /// object instead of a list. Only the combination loop remains, and aggiungi_vincite runs
        /// once per combination. A null result sets ok false and returns the result untouched.
        /// </summary>
        public struttura_test esegui_test(List<string[]> combinazioni, string anno, string mese,string giorno,ref bool ok)
        {
            ok = true;
            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            Class_struttura_archivio carica_archivio = class_operazioni.carica_anno_archivio(anno, mese, giorno);

            if(carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;


            for (int combi = 0; combi < combinazioni.Count; combi++)
            {

                    string[] combo = combinazioni[combi];

                    int numero = controlla_numero(combo[0], carica_archivio);
                    numero += controlla_numero(combo[1], carica_archivio);
                    numero += controlla_numero(combo[2],carica_archivio);
                    numero += controlla_numero(combo[3],carica_archivio);
                    numero += controlla_numero(combo[4],carica_archivio);

                    int vincita2 = 0;
                    int vincita3 = 0;
                    int vincita4 = 0;
                    int vincita5 = 0;

                    switch (numero)
                    {
                        case 2:
                            vincita2 += 1;
                            break;
                        case 3:
                            vincita2 += 3;
                            vincita3 += 1;
                            break;
                        case 4:
                            vincita2 += 6;
                             vincita3 += 4;
                              vincita4 += 1;
                            break;
                        case 5:
                            vincita2 += 10;
                            vincita3 += 10;
                            vincita4 += 5;
                            vincita5 += 1;
                            break;
                    }
                
               aggiungi_vincite(ref retorno, carica_archivio, vincita2, vincita3, vincita4, vincita5);

            }

            return retorno;
        }

        /// <summary>
        /// Tests one ticket, nume, against every draw of the year. Unlike esegui_test, the ticket
        /// may hold any number of entries: all of them are checked against each draw, their hits
        /// are summed, and the total goes through the same tier table. Each entry counts
        /// separately, so a number listed twice adds two hits. A total above 5 matches no case and
        /// adds nothing, and an empty nume scores zero on every draw.
        /// </summary>
        public struttura_test esegui_test_schedina(string[] nume, string anno,ref bool ok)
        {

            ok = true;

            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            List<Class_struttura_archivio> carica_archivio = class_operazioni.carica_anno_archivio(anno);

            if (carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;


            for (int num_estrazioni = 0; num_estrazioni < carica_archivio.Count; num_estrazioni++)
            {
                Class_struttura_archivio temp = carica_archivio[num_estrazioni];

                int numero = 0;

                // For a ten-number ticket with four numbers drawn, numero ends at 4. That draw is
                // credited with 6 pairs, 4 triples and 1 quaterna, which are all the
                // sub-combinations formed by the matched numbers.
                for(int o = 0;o < nume.Length; o++)
                {
                    numero += controlla_numero(nume[o], temp);

                }

               

                int vincita2 = 0;
                int vincita3 = 0;
                int vincita4 = 0;
                int vincita5 = 0;


                switch (numero)
                {
                    case 2:
                        vincita2 += 1;
                        break;
                    case 3:
                        vincita2 += 3;
                        vincita3 += 1;
                        break;
                    case 4:
                        vincita2 += 6;
                        vincita3 += 4;
                        vincita4 += 1;
                        break;
                    case 5:
                        vincita2 += 10;
                        vincita3 += 10;
                        vincita4 += 5;
                        vincita5 += 1;
                        break;
                }
                aggiungi_vincite(ref retorno, temp, vincita2, vincita3, vincita4, vincita5);

            }

            return retorno;
        }

        /// <summary>
        /// This is the month variant of the ticket test: draws come from carica_anno_archivio(anno,
        /// mese), and each is scored as in the year overload.
        /// </summary>
        public struttura_test esegui_test_schedina(string[] nume,string anno, string mese,ref bool ok)
        {

            ok = true;

            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            List<Class_struttura_archivio> carica_archivio = class_operazioni.carica_anno_archivio(anno, mese);

            if (carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;


            for (int num_estrazioni = 0; num_estrazioni < carica_archivio.Count; num_estrazioni++)
            {

                Class_struttura_archivio temp = carica_archivio[num_estrazioni];

                int numero = 0;

                for (int o = 0; o < nume.Length; o++)
                {
                    numero += controlla_numero(nume[o], temp);

                }



                int vincita2 = 0;
                int vincita3 = 0;
                int vincita4 = 0;
                int vincita5 = 0;


                switch (numero)
                {
                    case 2:
                        vincita2 += 1;
                        break;
                    case 3:
                        vincita2 += 3;
                        vincita3 += 1;
                        break;
                    case 4:
                        vincita2 += 6;
                        vincita3 += 4;
                        vincita4 += 1;
                        break;
                    case 5:
                        vincita2 += 10;
                        vincita3 += 10;
                        vincita4 += 5;
                        vincita5 += 1;
                        break;
                }
                aggiungi_vincite(ref retorno, temp, vincita2, vincita3, vincita4, vincita5);
                    



            }

            return retorno;
        }

        /// <summary>
        /// Ticket test against a single day's draw, so aggiungi_vincite runs exactly once.
        /// </summary>
        public struttura_test esegui_test_schedina(string[] nume,string anno, string mese,string giorno,ref bool ok)
        {

            // ok starts true, and only a null draw from carica_anno_archivio(anno, mese, giorno)
            // turns it false.
            ok = true;
            struttura_test retorno = new struttura_test();

            Class_operazioni class_operazioni = new Class_operazioni();

            Class_struttura_archivio carica_archivio = class_operazioni.carica_anno_archivio(anno, mese, giorno);

            if (carica_archivio == null)
            {
                ok = false;
                return retorno;
            }

            retorno.due = 0;

            retorno.tre = 0;

            retorno.quattro = 0;

            retorno.cinque = 0;

            int numero = 0;

            for (int o = 0; o < nume.Length; o++)
            {
                numero += controlla_numero(nume[o], carica_archivio);

            }



                int vincita2 = 0;
                int vincita3 = 0;
                int vincita4 = 0;
                int vincita5 = 0;


                switch (numero)
                {
                    case 2:
                        vincita2 += 1;
                        break;
                    case 3:
                        vincita2 += 3;
                        vincita3 += 1;
                        break;
                    case 4:
                        vincita2 += 6;
                        vincita3 += 4;
                        vincita4 += 1;
                        break;
                    case 5:
                        vincita2 += 10;
                        vincita3 += 10;
                        vincita4 += 5;
                        vincita5 += 1;
                        break;
                }
                    aggiungi_vincite(ref retorno, carica_archivio, vincita2, vincita3, vincita4, vincita5);
                    

            return retorno;
        }

        /// <summary>
        /// Adds one draw's hit counts to the running totals. Each money total grows by that draw's
        /// prize value for the tier times the number of hits, after conversion with
        /// Convert.ToSingle. If those values are strings, the conversion uses the current culture
        /// and throws FormatException on text it cannot read. Example: d2 = 6 and a v2 of 2.5 add
        /// 15 to vin_due and 6 to due. The ref parameter makes the additions land in the caller's
        /// own variable.
        /// </summary>
        public void aggiungi_vincite(ref struttura_test stu, Class_struttura_archivio arch, int d2, int d3, int d4, int d5)
        {

            stu.vin_due += Convert.ToSingle(arch.v2) * d2;
            stu.vin_tre += Convert.ToSingle(arch.v3) * d3;
            stu.vin_quattro += Convert.ToSingle(arch.v4) * d4;
            stu.vin_cinque += Convert.ToSingle(arch.v5) * d5;
            stu.due += d2;
            stu.tre += d3;
            stu.quattro += d4;
            stu.cinque += d5;
        }


        /// <summary>
        /// Splits testo on whitespace and returns the amount from the first token that contains
        /// "Euro", parsed by ritorna_nume, or 0 when no token does. The amount must be in the same
        /// token: "12,50Euro" gives 12.5. For "12,50 Euro" the matching token is "Euro" alone,
        /// which leaves ritorna_nume an empty string that float.Parse rejects with FormatException.
        /// Contains is case-sensitive, so "euro" is not found.
        /// </summary>
        private float ritorna_numero(string testo)
        {
            string[] valori = testo.Split();

            for (int a = 0; a < valori.Length; a++)
            {

                if (valori[a].Contains("Euro"))
                {
                    float numero = ritorna_nume(valori[a]);

                    return numero;
                }
            }

            return 0;
        }

        /// <summary>
        /// Keeps only the digits and commas of num, dropping letters, currency signs and dots. The
        /// rest is parsed with the it-IT culture, where the comma is the decimal separator.
        /// Example: "1.234,50€" becomes "1234,50", which parses to 1234.5. A string with no digits
        /// leaves "", and float.Parse throws FormatException.
        /// </summary>
        public float ritorna_nume(string num)
        {
            char[] carat = num.ToCharArray();

            string nume = "";

            for (int a = 0; a < carat.Length; a++)
            {

                switch (carat[a]) { 

                    case '0':
                        nume += carat[a].ToString();
                        break;
                    case '1':
                        nume += carat[a].ToString();
                        break;
                    case '2':
                        nume += carat[a].ToString();
                        break;
                    case '3':
                        nume += carat[a].ToString();
                        break;
                    case '4':
                        nume += carat[a].ToString();
                        break;
                    case '5':
                        nume += carat[a].ToString();
                        break;
                    case '6':
                        nume += carat[a].ToString();
                        break;
                    case '7':
                        nume += carat[a].ToString();
                        break;
                    case '8':
                        nume += carat[a].ToString();
                        break;
                    case '9':
                        nume += carat[a].ToString();
                        break;

                    case ',':
                        nume+=",";
                        break;
                
                }

            }

            // The culture is fixed rather than taken from the device, so the same text parses to
            // the same value whatever locale the phone uses.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("it-IT");
            
            return float.Parse(nume, culture);
        }

        /// <summary>
        /// Returns 1 if numero equals any of the draw's five numbers and 0 otherwise, stopping at
        /// the first match, so a draw holding a value twice still counts once. The comparison is
        /// exact string equality: "7" does not match "07", so tickets and archive must use the same
        /// formatting.
        /// </summary>
        private int controlla_numero(string numero, Class_struttura_archivio arc)
        {

            if (numero.Equals(arc.numero1))
            {
                return 1;
            }

            if (numero.Equals(arc.numero2))
            {
                return 1;
            }

            if (numero.Equals(arc.numero3))
            {
                return 1;
            }

            if (numero.Equals(arc.numero4))
            {
                return 1;
            }

            if (numero.Equals(arc.numero5))
            {
                return 1;
            }

            return 0;
        }
    }
}
