/*
 * Lists the supported meter models with implicit values in declaration order, from TUS_6_3 as 0 to
 * TUS as 17. Each member carries two attributes. MyDescriptionAttribute, from
 * GalriTra.Util.Common, holds one string of eight comma-separated fields. DescriptionAttribute
 * holds an image key. In that string the first field repeats the member name with hyphens for
 * underscores, and the last field ends in the same size suffix.
 */
using GalriTra.Util.Common;
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 设备型号
    /// </summary>
    public enum DeviceModelEnum
    {
        /// <summary>
        /// TUS_4_3 and the plain TUS member repeat this entry's six middle fields exactly, so those
        /// fields alone cannot tell these models apart.
        /// </summary>
        [MyDescriptionAttribute("TUS-6-3,530,0.073,0.004185387,DN80,4.5,14000,iSonic_6_3")]
        [Description("img_TUS_6X6C")]
        TUS_6_3,
        [MyDescriptionAttribute("TUS-6-4,900,0.095,0.007088218,DN100,7.7,8500,iSonic_6_4")]
        [Description("img_TUS_6X6C")]
        TUS_6_4,
        [MyDescriptionAttribute("TUS-6-6,2000,0.14,0.015393804,DN150,16.6,3400,iSonic_6_6")]
        [Description("img_TUS_6X6C")]
        TUS_6_6,
        [MyDescriptionAttribute("TUS-6-8,3400,0.185,0.026880252,DN200,29,2000,iSonic_6_8")]
        [Description("img_TUS_6X6C")]
        TUS_6_8,
        [MyDescriptionAttribute("TUS-6-10,5500,0.235,0.043373614,DN250,46.8,1300,iSonic_6_10")]
        [Description("img_TUS_6X6C")]
        TUS_6_10,
        [MyDescriptionAttribute("TUS-6-12,7200,0.27,0.057255526,DN300,61.8,900,iSonic_6_12")]
        [Description("img_TUS_6X6C")]
        TUS_6_12,
        [MyDescriptionAttribute("TUS-6-14,9500,0.31,0.075476764, DN350,81.5,800,iSonic_6_14")]
        [Description("img_TUS_6X6C")]
        TUS_6_14,
        [MyDescriptionAttribute("TUS-6-16,12500,0.355,0.098979804,DN400,106.9,600,iSonic_6_16")]
        [Description("img_TUS_6X6C")]
        TUS_6_16,
        /// <summary>
        /// Each TUS_8 entry repeats the six middle fields of the TUS_6 entry with the same size
        /// suffix. TUS_8_4 through TUS_8_12 use img_TUS_8, and TUS_8_14 and TUS_8_16 use
        /// img_TUS_6X6C.
        /// </summary>
        [MyDescriptionAttribute("TUS-8-4,900,0.095,0.007088218,DN100,7.7,8500,iSonic_8_4")]
        [Description("img_TUS_8")]
        TUS_8_4,
        [MyDescriptionAttribute("TUS-8-6,2000,0.14,0.015393804,DN150,16.6,3400,iSonic_8_6")]
        [Description("img_TUS_8")]
        TUS_8_6,
        [MyDescriptionAttribute("TUS-8-8,3400,0.185,0.026880252,DN200,29,2000,iSonic_8_8")]
        [Description("img_TUS_8")]
        TUS_8_8,
        [MyDescriptionAttribute("TUS-8-10,5500,0.235,0.043373614,DN250,46.8,1300,iSonic_8_10")]
        [Description("img_TUS_8")]
        TUS_8_10,
        [MyDescriptionAttribute("TUS-8-12,7200,0.27,0.057255526,DN300,61.8,900,iSonic_8_12")]
        [Description("img_TUS_8")]
        TUS_8_12,
        [MyDescriptionAttribute("TUS-8-14,9500,0.31,0.075476764, DN350,81.5,800,iSonic_8_14")]
        [Description("img_TUS_6X6C")]
        TUS_8_14,
        [MyDescriptionAttribute("TUS-8-16,12500,0.355,0.098979804,DN400,106.9,600,iSonic_8_16")]
        [Description("img_TUS_6X6C")]
        TUS_8_16,
        [MyDescriptionAttribute("TUS-4-3,530,0.073,0.004185387,DN80,4.5,14000,iSonic_4_3")]
        [Description("img_TUS_6X6C")]
        TUS_4_3,
        /// <summary>
        /// TUS_4_4 is the only entry whose middle fields differ from the TUS_6 entry of the same
        /// size.
        /// </summary>
        [MyDescriptionAttribute("TUS-4-4,800,0.09,0.006361725,DN100,6.7,8500,iSonic_4_4")]
        [Description("img_TUS_6X6C")]
        TUS_4_4,
        /// <summary>
        /// TUS is last, value 17; its first field is just TUS, and it is the only member using
        /// img_TUS.
        /// </summary>
        [MyDescriptionAttribute("TUS,530,0.073,0.004185387,DN80,4.5,14000,iSonic")]
        [Description("img_TUS")]
        TUS
    }
}
