/*
 * Holds a DeviceConfigModel under a single Configuration property for JSON binding.
 */
using GalriTra.Module.DAL.Model;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    public class ConfigurationJson
    {
        public DeviceConfigModel Configuration { get; set; }
    }
}
