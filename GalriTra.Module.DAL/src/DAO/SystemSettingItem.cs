using GalriTra.Module.DAL.Enum;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 系统配置类
    /// </summary>
    [Table("tb_system_settings")]
    public class SystemSettingItem : BaseDo
    {
        /// <summary>
        /// 语言设置
        /// </summary>
        // [Column]注释的作用是：指定实体类属性和数据表列映射
        [Column("language")]
        public LanguageEnum Language { get; set; }
        /// <summary>
        /// 数据库地址
        /// </summary>
        [Column("database_path")]
        public string DataBasePath { get; set; }
        /// <summary>
        /// 数据导出地址
        /// </summary>
        [Column("export_path")]
        public string ExportPath { get; set; }
        /// <summary>
        /// 云端服务器IP地址
        /// </summary>
        [Column("cloud_ip")]
        public string CloudIP { get; set; }
        /// <summary>
        /// 云端服务器端口
        /// </summary>
        [Column("cloud_port")]
        public int CloudPort { get; set; }
        /// <summary>
        /// 云端主题
        /// </summary>
        [Column("tbId")]
        public string TbId { get; set; }
        /// <summary>
        /// 云端环境
        /// </summary>
        [Column("is_test")]
        public bool IsTest { get; set; }
        /// <summary>
        /// 显示刷新
        /// </summary>
        [Column("livedata_refresh_interval")]
        public int LiveDataRefreshInterval { get; set; }
        /// <summary>
        /// 温度单位
        /// </summary>
        [Column("temperature_unit")]
        public TemperatureUnitEnum TemperatureUnit { get; set; }
        /// <summary>
        /// 流量单位
        /// </summary>
        [Column("flow_unit")]
        public FlowUnitEnum FlowUnit { get; set; }

        /// <summary>
        /// 速度单位
        /// </summary>
        [Column("velosity_unit")]
        public VelosityUnitEnum VelosityUnit { get; set; }
        /// <summary>
        /// 压力单位
        /// </summary>
        [Column("pressure_unit")]
        public PressureUnitEnum PressureUnit { get; set; }
        /// <summary>
        /// 能量单位
        /// </summary>
        [Column("energy_unit")]
        public EnergyUnitEnum EnergyUnit { get; set; }
        /// <summary>
        /// 质量单位
        /// </summary>
        [Column("mass_unit")]
        public MassUnitEnum MassUnit { get; set; }
        /// <summary>
        /// 热值单位
        /// </summary>
        [Column("calorific_values_unit")]
        public CalorificValuesUnitEnum CalorificValuesUnit { get; set; }
    }
}
