using System.Collections.Generic;

namespace casa_sistemi_free
{
    /// <summary>
    /// Sistema aperto: numeri scelti, combinazioni, tipo e stato del salvataggio.
    /// </summary>
    public class sistema
    {
        public string[] numeri;
        public List<string[]> lista_combinazioni;
        public Class_operazioni.enum_sistemi tipo_sistema;
        public string tipo_sistema_testo;
        public int versione;
        public bool salva;
        public string percorso;
    }

    /// <summary>
    /// Schedina aperta: numeri scelti e stato del salvataggio.
    /// </summary>
    public class stru_schedina
    {
        public string[] numeri;
        public bool salva;
        public string percorso;
        public int versione;
    }

    /// <summary>
    /// Ultima estrazione: data, cinque numeri, vincitori e vincite da 2 a 5 punti.
    /// </summary>
    public class struttura_vincicasa
    {
        public string data;
        public string num1;
        public string num2;
        public string num3;
        public string num4;
        public string num5;
        public string vin2;
        public string vin3;
        public string vin4;
        public string vin5;
        public string val2;
        public string val3;
        public string val4;
        public string val5;
    }

    /// <summary>
    /// Risultato di un test sull'archivio: vincite e importi da 2 a 5 punti.
    /// </summary>
    public class struttura_test
    {
        public int due;
        public int tre;
        public int quattro;
        public int cinque;
        public float vin_due;
        public float vin_tre;
        public float vin_quattro;
        public float vin_cinque;
    }
}
