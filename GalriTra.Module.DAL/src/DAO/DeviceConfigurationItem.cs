/*
 * Maps rows of tb_device_configuration, each holding float parameters for one path of one device
 * model.
 */
using GalriTra.Module.DAL.Enum;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_device_configuration")]
    public class DeviceConfigurationItem
    {
        public string Name
        {
            get
            {
                // The label adds one to the stored path number, so Path 0 is shown as "Path 1".
                return $"Path {Path + 1}";
            }
        }

        /// <summary>
        /// The composite key orders DeviceModel first and Path second, so a model can have at most
        /// one row per path.
        /// </summary>
        [Key]
        [Column("device_model", Order = 0)]
        public DeviceModelEnum DeviceModel { get; set; }

        [Key]
        [Column("path", Order = 1)]
        public int Path { get; set; }

        [Column("path_chord")]
        public float PathChordPosition { get; set; }

        [Column("angle")]
        public float Angle { get; set; }

        [Column("lff")]
        public float Lff { get; set; }

        [Column("path_weight")]
        public float PathWeight { get; set; }

        [Column("vnorm0")]
        public float Vnorm0 { get; set; }
    }
}
