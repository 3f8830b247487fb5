using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;
using System.Reflection;


namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Pairs one device configuration with the timestamp it was recorded at.
    /// </summary>
    public class DeviceConfigModelAddTs
    {

        public DeviceConfigModel deviceConfigModel;    // 设备配置


        /// <summary>
        /// Timestamp stays 0 until set.
        /// </summary>
        public long Ts { get; set; }      // 时间戳

        /// <summary>
        /// The entry as the cloud stores it: each member holds one configuration object.
        /// </summary>
        public JObject value { get; set; }

        public DeviceConfigModelAddTs()
        {

        }


    }
}
