using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataTypeEnum
    {
        /// <summary>
        /// The letter groups give the byte order of multi-register values, e.g. CDAB swaps the two
        /// 16-bit words of ABCD.
        /// </summary>
        UnknowdDataType,//未知
        SignedChar,//字符型
        UnsignedChar,//无符号字符型
        SignedInt,//整型
        UnsignedInt,//无符号整型
        LongABCD,//长整型
        LongCDAB,//长整型
        LongBADC,//长整型
        LongDCBA,//长整型
        FloatABCD,//浮点型
        FloatCDAB,//浮点型
        FloatBADC,//浮点型
        FloatDCBA,//浮点型
        DobuleABCDEFGH,//双浮点型
        DobuleGHEFCDAB,//双浮点型
        DobuleBADCFEHG,//双浮点型
        DobuleHGFEDCBA//双浮点型
    }
}
