/*
 * Lists four identification levels, numbered 0 to 3 in declared order, each tagged with a txt_
 * text key in its Description attribute.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum IdentificationEnum
    {
        [Description("txt_Identification_Casual")]
        Casual,
        [Description("txt_Identification_Maintenance")]
        Maintenance,
        [Description("txt_Identification_Administrator")]
        Administrator,
        [Description("txt_Identification_Manufacturer")]
        Manufacturer
    }
}
