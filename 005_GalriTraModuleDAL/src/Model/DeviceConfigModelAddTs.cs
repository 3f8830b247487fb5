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

        public DeviceConfigModelAddTs()
        {

        }


    }
}
