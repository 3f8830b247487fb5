namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: the user asked for the cloud data to be refreshed.
    /// </summary>
    public class ManualRefreshParameter
    {
    }
}
