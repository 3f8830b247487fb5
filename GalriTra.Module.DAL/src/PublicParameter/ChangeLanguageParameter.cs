namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: the interface language changed.
    /// </summary>
    public class ChangeLanguageParameter
    {
    }
}
