namespace casa_sistemi_free.classi
{
    /// <summary>
    /// MainActivity only constructs it before the download of the current year.
    /// </summary>
    public class Class_tempo
    {
    }
}
