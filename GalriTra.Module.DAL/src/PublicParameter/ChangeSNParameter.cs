namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a device's serial number changed.
    /// </summary>
    public class ChangeSNParameter
    {
        public string OldSN { get; set; }

        public string NewSN { get; set; }
    }
}
