using GalriTra.Module.DAL.Model;

namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a device was marked for the cloud show.
    /// </summary>
    public class AddDeviceShowParameter
    {
        public string SN { get; set; }

        public DeviceInfoModel DeviceInfo { get; set; }
    }
}
