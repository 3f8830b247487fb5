using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 数据记录详情数据类
    /// </summary>
    [Table("tb_record_data")]
    public class RecordDataItem
    {
        /// <summary>
        /// 记录Id
        /// </summary>
        [Key]
        [Column("id", Order = 0)]
        public string Id { get; set; }
        /// <summary>
        /// 详细索引
        /// </summary>
        [Key]
        [Column("index", Order = 1)]
        public int Index { get; set; }
        /// <summary>
        /// 实时数据数组
        /// </summary>
        [Column("livedata")]
        public string LiveData { get; set; }
        /// <summary>
        /// 波形数据数组
        /// </summary>
        [Column("waveformdata")]
        public string WaveFormData { get; set; }
        /// <summary>
        /// 报警数据数组
        /// </summary>
        [Column("alarmdata")]
        public string AlarmData { get; set; }
    }
}
