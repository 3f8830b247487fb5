namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a device's cloud show pane was closed.
    /// </summary>
    public class RemoveDeviceShowParameter
    {
        public string SN { get; set; }
    }
}
