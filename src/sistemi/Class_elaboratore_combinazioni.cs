using System;
using System.Collections.Generic;

namespace casa_sistemi_free.sistemi
{
    /// <summary>
    /// Costruisce le combinazioni di cinque numeri di un sistema a partire dai numeri scelti.
    /// </summary>
    class Class_elaboratore_combinazioni
    {
        /// <summary>
        /// Sceglie costo combinazioni diverse, una alla volta: la prossima è quella che mette
        /// insieme più coppie di numeri non ancora insieme in una combinazione precedente; a
        /// parità quella con i numeri usati meno finora (somma degli utilizzi), poi la prima in
        /// ordine crescente. Così lo stesso input dà sempre lo stesso sistema.
        /// Ritorna false, senza cambiare nulla, con meno di cinque numeri, costo minore di 1 o
        /// maggiore delle combinazioni possibili.
        /// </summary>
        /// <param name="numeri">Numeri scelti, come testo.</param>
        /// <param name="costo">Quante combinazioni costruire.</param>
        /// <param name="lista_sistemi_presi">Riceve le combinazioni come "n1,n2,n3,n4,n5".</param>
        /// <param name="lista_tutti">Non usato.</param>
        /// <param name="massimo">Non usato.</param>
        /// <param name="algoritmo_utilizzato">Non usato.</param>
        public bool elabora_dinamico(string[] numeri, int costo, ref string[] lista_sistemi_presi, bool[] lista_tutti, bool[] massimo, bool algoritmo_utilizzato)
        {
            if (numeri == null || numeri.Length < 5 || costo < 1)
            {
                return false;
            }
            int n = numeri.Length;
            long possibili = (long)n * (n - 1) * (n - 2) * (n - 3) * (n - 4) / 120;
            if (costo > possibili)
            {
                return false;
            }

            //numeri in ordine numerico crescente, così lo è anche ogni combinazione
            string[] ordinati = (string[])numeri.Clone();
            int[] valori = new int[n];
            for (int i = 0; i < n; i++)
            {
                valori[i] = Convert.ToInt32(ordinati[i]);
            }
            Array.Sort(valori, ordinati);

            //tutte le combinazioni possibili, cinque indici ciascuna, in ordine crescente
            int[] candidati = new int[possibili * 5];
            int totale = 0;
            for (int a = 0; a < n; a++)
                for (int b = a + 1; b < n; b++)
                    for (int c = b + 1; c < n; c++)
                        for (int d = c + 1; d < n; d++)
                            for (int e = d + 1; e < n; e++)
                            {
                                candidati[totale * 5] = a;
                                candidati[totale * 5 + 1] = b;
                                candidati[totale * 5 + 2] = c;
                                candidati[totale * 5 + 3] = d;
                                candidati[totale * 5 + 4] = e;
                                totale++;
                            }

            //per ogni coppia di indici a < b (posto a * n + b) le combinazioni che la contengono
            int[][] con_coppia = new int[n * n][];
            int[] riempite = new int[n * n];
            for (int a = 0; a < n; a++)
                for (int b = a + 1; b < n; b++)
                    con_coppia[a * n + b] = new int[(n - 2) * (n - 3) * (n - 4) / 6];
            //coppie_nuove[x]: coppie della combinazione x non ancora insieme in una combinazione presa
            int[] coppie_nuove = new int[totale];
            for (int x = 0; x < totale; x++)
            {
                coppie_nuove[x] = 10;
                for (int i = 0; i < 4; i++)
                    for (int j = i + 1; j < 5; j++)
                    {
                        int coppia = candidati[x * 5 + i] * n + candidati[x * 5 + j];
                        con_coppia[coppia][riempite[coppia]++] = x;
                    }
            }

            bool[] insieme = new bool[n * n];
            int[] utilizzi = new int[n];
            bool[] presa = new bool[totale];
            List<string[]> combinazioni = new List<string[]>();
            string[] testi = new string[costo];

            for (int k = 0; k < costo; k++)
            {
                int scelta = -1;
                int migliori_coppie = -1;
                int minore_utilizzo = int.MaxValue;
                for (int x = 0; x < totale; x++)
                {
                    if (presa[x] || coppie_nuove[x] < migliori_coppie)
                    {
                        continue;
                    }
                    int p = x * 5;
                    int utilizzo = utilizzi[candidati[p]] + utilizzi[candidati[p + 1]] + utilizzi[candidati[p + 2]]
                        + utilizzi[candidati[p + 3]] + utilizzi[candidati[p + 4]];
                    // A parità di tutto resta la prima trovata, cioè la prima in ordine crescente.
                    if (coppie_nuove[x] > migliori_coppie || utilizzo < minore_utilizzo)
                    {
                        scelta = x;
                        migliori_coppie = coppie_nuove[x];
                        minore_utilizzo = utilizzo;
                    }
                }

                presa[scelta] = true;
                string[] combinazione = new string[5];
                for (int i = 0; i < 5; i++)
                {
                    int indice = candidati[scelta * 5 + i];
                    utilizzi[indice]++;
                    combinazione[i] = ordinati[indice];
                    for (int j = i + 1; j < 5; j++)
                    {
                        int coppia = indice * n + candidati[scelta * 5 + j];
                        if (!insieme[coppia])
                        {
                            insieme[coppia] = true;
                            foreach (int y in con_coppia[coppia])
                            {
                                coppie_nuove[y]--;
                            }
                        }
                    }
                }
                combinazioni.Add(combinazione);
                testi[k] = string.Join(",", combinazione);
            }

            MainActivity.SISTEMA_GLOBALE.lista_combinazioni = combinazioni;
            lista_sistemi_presi = testi;
            return true;
        }
    }
}
