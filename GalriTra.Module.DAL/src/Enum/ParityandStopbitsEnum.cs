/*
 * Declares RS485 parity and stop-bit choices separately, plus a combined enum whose value encodes
 * both; every member carries a txt_ text key.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// None, OddParity and EvenParity take 0, 1 and 2, the numbers multiplied by 256 in the
    /// combined enum.
    /// </summary>
    public enum ParityEnum
    {
        [Description("txt_Function_Config_IOConfiguration_RS485_Pairty_None")]
        None,
        [Description("txt_Function_Config_IOConfiguration_RS485_Pairty_Odd")]
        OddParity,
        [Description("txt_Function_Config_IOConfiguration_RS485_Pairty_Even")]
        EvenParity
    }
    public enum StopBitEnum
    {
        [Description("txt_Function_Config_IOConfiguration_RS485_StopBits_One")]
        OneStopBit,
        [Description("txt_Function_Config_IOConfiguration_RS485_StopBits_Two")]
        TwoStopBit
    }
    /// <summary>
    /// Each value equals the parity number times 256 plus the stop-bit number, so the high byte
    /// holds parity and the low byte holds stop bits. For example, OddParityAndTwoStopBit is 1 *
    /// 256 + 1 = 257.
    /// </summary>
    public enum ParityandStopbitsEnum
    {
        [Description("txt_Function_Config_IOConfiguration_RS485_NoneAndOneStopBit")]
        NoneAndOneStopBit = 0,
        [Description("txt_Function_Config_IOConfiguration_RS485_NoneAndTwoStopBit")]
        NoneAndTwoStopBit = 1,
        [Description("txt_Function_Config_IOConfiguration_RS485_OddParityAndOneStopBit")]
        OddParityAndOneStopBit = 256,
        [Description("txt_Function_Config_IOConfiguration_RS485_OddParityAndTwoStopBit")]
        OddParityAndTwoStopBit = 257,
        [Description("txt_Function_Config_IOConfiguration_RS485_EvenAndOneStopBit")]
        EvenParityAndOneStopBit = 512,
        [Description("txt_Function_Config_IOConfiguration_RS485_EvenAndTwoStopBit")]
        EvenParityAndTwoStopBit = 513
    }
}
