namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// One entry of a device's configuration history, as the historical-data screen lists it.
    /// </summary>
    public class ConfigParaListModel
    {
        /// <summary>
        /// The configuration as it stood at that time (its ts holds the time).
        /// </summary>
        public DeviceConfigModel DeviceConfig { get; set; }
    }
}
