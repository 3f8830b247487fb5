/*
 * Maps rows of tb_group: a string id and a title stored in the column name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_group")]
    public class GroupItem
    {
        [Key]
        [Column("id")]
        public string ID { get; set; }

        [Column("name")]
        public string Title { get; set; }
    }
}
