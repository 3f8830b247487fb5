namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a recording of the device changed.
    /// </summary>
    public class RecordParameter
    {
        public string SN { get; set; }
    }
}
