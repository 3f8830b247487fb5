using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 设备类
    /// </summary>
    [Table("tb_device")]
    public class DeviceItem
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        // [Key]注释的作用是：标识实体属性和数据库表中主键相关联
        [Key]
        [Column("sn")]
        public string SN { get; set; }
        /// <summary>
        /// 所属分组
        /// </summary>
        [Column("group_id")]
        public string GroupID { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        [Column("name")]
        public string Name { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Column("model")]
        public string Model { get; set; }
        /// <summary>
        /// 设备IP地址
        /// </summary>
        [Column("ip")]
        public string IP { get; set; }
        /// <summary>
        /// 端口号
        /// </summary>
        [Column("port")]
        public int Port { get; set; }
        /// <summary>
        /// 账户名
        /// </summary>
        [Column("user")]
        public string User { get; set; }
        /// <summary>
        /// 连接时间
        /// </summary>
        [Column("open_time")]
        public DateTime OpenTime { get; set; }

        /// <summary>
        /// 连接时长
        /// </summary>
        [Column("interval")]
        public int Interval { get; set; }

        /// <summary>
        /// 云平台凭据
        /// </summary>
        [Column("cloud_password")]
        public string CloudPassword { get; set; }

        /// <summary>
        /// 显示到云平台
        /// </summary>
        [Column("is_cloud_show")]
        public bool IsCloudShow { get; set; }
    }
}
