using GalriTra.Module.DAL.Model;

namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a device was logged in (or opened offline) and gets a tab.
    /// </summary>
    public class LoginDeviceParameter
    {
        public DeviceInfoModel DeviceInfo { get; set; }
    }
}
