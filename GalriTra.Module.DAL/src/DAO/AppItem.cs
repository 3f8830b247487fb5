/*
 * Maps one row of tb_apps: an entry with a file path, a position index and an enabled flag, keyed
 * by an integer id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_apps")]
    public class AppItem
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }

        [Column("file_path")]
        public string Path { get; set; }

        [Column("pos_index")]
        public int Index { get; set; }

        [Column("is_enabled")]
        public bool IsEnabled { get; set; }
    }
}
