/*
 * Maps rows of tb_generic_settings: a named setting with its comment, a SettingOption kind, and
 * both its current and default values stored as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_generic_settings")]
    public class GenericSettingItem
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }

        [Column("func_name")]
        public string FuncName { get; set; }

        [Column("func_commnet")]
        public string Comment { get; set; }

        [Column("func_option")]
        public SettingOption FuncOption { get; set; }

        [Column("str_value")]
        public string StrValue { get; set; }

        [Column("default_value")]
        public string DefaultValue { get; set; }
    }
}
