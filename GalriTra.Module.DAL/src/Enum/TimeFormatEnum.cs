/*
 * Clock formats: Format24 is 0 and Format12 is 1, with the hour count as Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum TimeFormatEnum
    {
        [Description("24")]
        Format24,
        [Description("12")]
        Format12
    }
}
