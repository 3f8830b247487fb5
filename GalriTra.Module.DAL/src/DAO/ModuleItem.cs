/*
 * Maps one row of tb_modules to a module entry: its kind, title and icon keys, identification,
 * region string and cloud flag. Id alone is the primary key, and ModuleKind and Identification are
 * enums stored in their own columns.
 */
using GalriTra.Module.DAL.Enum;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 模块类型：诊断、数据记录、配置
    /// </summary>
    public enum ModuleKind
    {
        /// <summary>
        /// Values are implicit (Diagnositic 0, Logbook 1, Config 2), so reordering or inserting
        /// members changes which stored module_kind number means which kind.
        /// </summary>
        Diagnositic,
        Logbook,
        Config
    }

    /// <summary>
    /// 模块类
    /// </summary>
    [Table("tb_modules")]
    public class ModuleItem
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        // [Key]注释的作用是：标识实体属性和数据库表中主键相关联
        [Key]
        [Column("id")]
        public int Id { get; set; }
        /// <summary>
        /// 模块类型
        /// </summary>
        [Column("module_kind")]
        public ModuleKind ModuleKind { get; set; }
        /// <summary>
        /// 模块标题键
        /// </summary>
        [Column("titlekey")]
        public string TitleKey { get; set; }
        /// <summary>
        /// 图标键（图标名称）
        /// </summary>
        [Column("iconkey")]
        public string IconKey { get; set; }
        /// <summary>
        /// 模块标识
        /// </summary>
        [Column("identification")]
        public IdentificationEnum Identification { get; set; }
        /// <summary>
        /// 适用区域
        /// </summary>
        [Column("region")]
        public string RegionContract { get; set; }

        [Column("cloud_module")]
        public bool CloudModule { get; set; }
    }
}
