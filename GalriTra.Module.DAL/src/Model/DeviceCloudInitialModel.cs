namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// What the cloud returns when a device is created or its password renewed: the settings the
    /// meter needs to push to the cloud and the device user's cloud password.
    /// </summary>
    public class DeviceCloudInitialModel
    {
        public string iv { get; set; }

        public string mqttAccount { get; set; }

        public string customerPassword { get; set; }
    }
}
