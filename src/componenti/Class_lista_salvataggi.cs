/*
 * Plain data holders with public fields and no behaviour: an entry for a saved file, a smaller
 * entry for a saved schedina, and one archive row for a draw.
 */
namespace casa_sistemi_free.componenti
{
    class Class_lista_salvataggi
    {
        public string nome_file;
        public string tipo_file;
        public int immagine;
        public int combinazioni;
        public bool ok_vincita;
    }

	class Class_lista_salvataggi_schedina
	{
		public string nome_file;
		public bool ok_vincita;
	}

    /// <summary>
    /// The only public one of the three; every field is a string.
    /// </summary>
    public class Class_struttura_archivio
    {
        public string estrazione;
        public string numero1;
        public string numero2;
        public string numero3;
        public string numero4;
        public string numero5;
        public string v5;
        public string v4;
        public string v3;
        public string v2;
    }
}
