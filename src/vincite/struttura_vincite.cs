using System.Collections.Generic;

namespace casa_sistemi_free.vincite
{
    /// <summary>
    /// Vincite sull'ultima estrazione: totali da 2 a 5 punti e il dettaglio di ogni combinazione.
    /// </summary>
    public class struttura_vincite
    {
        public int due;
        public int tre;
        public int quattro;
        public int cinque;
        public float vin_due;
        public float vin_tre;
        public float vin_quattro;
        public float vin_cinque;
        public List<dettaglio_vincita> lista_det;
    }

    /// <summary>
    /// Dettaglio di una combinazione: posizioni dei numeri usciti, numero della schedina e vincita.
    /// </summary>
    public class dettaglio_vincita
    {
        public int[] num_vinc;
        public int schedina;
        public float vincita;
    }
}
