using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 历史数据类
    /// </summary>
    [Table("tb_historical_data")]
    public class HistoricalItem
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [Key]
        [Column("sn", Order = 0)]
        public string SN { get; set; }
        /// <summary>
        /// 起始时间戳: the sample's Unix time (ms) times 10 plus its record type
        /// (HistoricalQueryTypeEnum), so records of each type are kept apart.
        /// </summary>
        [Key]
        [Column("index", Order = 1)]
        public long Index { get; set; }
        /// <summary>
        /// 历史数据数组
        /// </summary>
        [Column("data")]
        public string Data { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("create_time")]
        public DateTime CreateTime { get; set; }
    }
}
