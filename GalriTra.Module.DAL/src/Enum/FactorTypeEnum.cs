/*
 * Factor kinds, User 0 and Factory 1 by declaration order; Description holds a key string.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 系数类型
    /// </summary>
    public enum FactorTypeEnum
    {
        [Description("txt_Function_Config_Calibration_FactorType_User")]
        User,
        [Description("txt_Function_Config_Calibration_FactorType_Factory")]
        Factory
    }
}
