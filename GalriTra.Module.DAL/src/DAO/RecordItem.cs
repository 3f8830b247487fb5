using GalriTra.Module.DAL.Enum;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 数据记录数据类
    /// </summary>
    [Table("tb_record")]
    public class RecordItem
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        [Key]
        [Column("id")]
        public string ID { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        [Column("sn")]
        public string SN { get; set; }
        /// <summary>
        /// 记录名称
        /// </summary>
        [Column("name")]
        public string Name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("comments")]
        public string Comments { get; set; }
        /// <summary>
        /// 记录数目
        /// </summary>
        [Column("record_count")]
        public int RecordCount { get; set; }
        /// <summary>
        /// 是否记录实时数据
        /// </summary>
        [Column("check_livedata")]
        public bool CheckLiveData { get; set; }
        /// <summary>
        /// 是否记录波形数据
        /// </summary>
        [Column("check_waveform")]
        public bool CheckWaveform { get; set; }
        /// <summary>
        /// 记录的波形通道
        /// </summary>
        [Column("waveform_path")]
        public PathID PathID { get; set; }
        /// <summary>
        /// 所有通道
        /// </summary>
        [Column("is_all_path")]
        public bool IsAllPath { get; set; }
        /// <summary>
        /// 记录时间
        /// </summary>
        [Column("time")]
        public DateTime Time { get; set; }
        /// <summary>
        /// 记录时长
        /// </summary>
        [Column("interval")]
        public int Interval { get; set; }
        /// <summary>
        /// 设备信息
        /// </summary>
        [Column("device_info")]
        public string DeviceInfo { get; set; }
        /// <summary>
        /// 设备配置
        /// </summary>
        [Column("device_config")]
        public string DeviceConfig { get; set; }
    }
}
