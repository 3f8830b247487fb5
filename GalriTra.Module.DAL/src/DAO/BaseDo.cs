/*
 * Base class that gives subclasses only an integer primary key in column id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalriTra.Module.DAL.DAO
{
    [System.Serializable]
    public class BaseDo
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }
    }
}
