/*
 * Maps a tb_shortcut row to one configurable action: a SettingOption, a display name, and a
 * current and a default key combination. The modifier columns use the WPF ModifierKeys flags,
 * while the main key columns use the Windows Forms Keys enum, so two different key enums are
 * stored side by side.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Input;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 设置选项
    /// </summary>
    public enum SettingOption
    {
        /// <summary>
        /// Values are implicit, from StoragePath 0 through KeyVideo 10, so adding options anywhere
        /// but the end renumbers the stored FuncOption values.
        /// </summary>
        StoragePath,//存储地址
        IsShowThirdApps,//显示第三方应用
        KeyPlay,
        KeyPreFrame,
        KeyNextFrame,
        KeyScreenshot,
        KeyOpen,
        KeyPreVideo,
        KeyNextVideo,
        Theme,
        KeyVideo,
    }

    /// <summary>
    /// 快捷键类
    /// </summary>
    [Table("tb_shortcut")]
    public class ShortcutItem
    {
        /// <summary>
        /// Id alone is the key, so this mapping by itself does not stop one SettingOption from
        /// appearing in several rows.
        /// </summary>
        [Key]
        [Column("id")]
        public int Id { get; set; }

        /// <summary>
        /// 功能选项
        /// </summary>
        [Column("func_option")]
        public SettingOption FuncOption { get; set; }

        /// <summary>
        /// 功能名称
        /// </summary>
        [Column("func_name")]
        public string FuncName { get; set; }

        /// <summary>
        /// 控制键
        /// </summary>
        [Column("ctrl_keys")]
        public ModifierKeys CtrlKeys { get; set; }
        /// <summary>
        /// 键值
        /// </summary>
        [Column("key")]
        public System.Windows.Forms.Keys Key { get; set; }

        /// <summary>
        /// 默认控制键
        /// </summary>
        [Column("default_ctrl_keys")]
        public ModifierKeys DefaultCtrlKeys { get; set; }

        /// <summary>
        /// 默认键值
        /// </summary>
        [Column("default_key")]
        public System.Windows.Forms.Keys DefaultKey { get; set; }



    }
}
