/*
 * Links a group id to a device serial in tb_group_device; the composite key allows each pair only
 * once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [Table("tb_group_device")]
    public class GroupDeviceItem
    {
        [Key]
        [Column("id", Order = 0)]
        public string Id { get; set; }

        [Key]
        [Column("sn", Order = 1)]
        public string SN { get; set; }
    }
}
