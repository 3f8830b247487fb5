/*
 * Maps one row of tb_fingerprint: a string-keyed record tied to a device serial, holding minimum
 * and maximum flow, pressure and temperature, a float data-points value, an apply flag, and text
 * for live data and a comment.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_fingerprint")]
    public class FingerprintItem
    {
        [Key]
        [Column("id")]
        public string ID { get; set; }

        /// <summary>
        /// SN is a plain column and not part of the key, so the key does not stop several rows from
        /// sharing one serial.
        /// </summary>
        [Column("sn")]
        public string SN { get; set; }

        [Column("flow_min")]
        public float FlowMin { get; set; }

        [Column("flow_max")]
        public float FlowMax { get; set; }

        [Column("pressure_min")]
        public float PressureMin { get; set; }

        [Column("pressure_max")]
        public float PressureMax { get; set; }

        [Column("temp_min")]
        public float TempMin { get; set; }

        [Column("temp_max")]
        public float TempMax { get; set; }

        [Column("data_points")]
        public float DataPoints { get; set; }

        [Column("isapply")]
        public bool IsApply { get; set; }

        [Column("livedata")]
        public string LiveData { get; set; }

        [Column("comment")]
        public string Comment { get; set; }
    }
}
