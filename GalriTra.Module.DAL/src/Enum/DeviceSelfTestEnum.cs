/*
 * Names the device self-test items, with implicit values 0 to 18 in declaration order. Each
 * Description is one comma-separated string of five fields. The first is a name key. The second is
 * a number. The last three are a warning key, a name and an icon key, or else the literal text
 * "null" in each place. Code that splits these strings must compare against the text "null", not a
 * C# null.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum DeviceSelfTestEnum
    {
        [Description("txt_Function_Config_DeviceSelfTest_Name_Ethernet,0,null,null,null")]
        Ethernet,
        [Description("txt_Function_Config_DeviceSelfTest_Name_MCU,0,null,null,null")]
        MCU,
        [Description("txt_Function_Config_DeviceSelfTest_Name_FileSystem,0,null,null,null")]
        Filesystem,
        [Description("txt_Function_Config_DeviceSelfTest_Name_FRAM,0,null,null,null")]
        FRAM,
        [Description("txt_Function_Config_DeviceSelfTest_Name_APU,0,null,null,null")]
        APU,
        [Description("txt_Function_Config_DeviceSelfTest_Name_FPGA,0,null,null,null")]
        FPGA,
        [Description("txt_Function_Config_DeviceSelfTest_Name_WiFi,0,null,null,null")]
        WiFi,
        [Description("txt_Function_Config_DeviceSelfTest_Name_CommBoard,0,null,null,null")]
        CommBoard,
        [Description("txt_Function_Config_DeviceSelfTest_Name_RTD,0,null,null,null")]
        RTD,
        [Description("txt_Function_Config_DeviceSelfTest_Name_Touch,0,null,null,null")]
        Touch,
        /// <summary>
        /// OLED, PulseIO and DIgitalIO are the only members whose second field is 20 and whose last
        /// three fields are filled; every other member has 0,null,null,null.
        /// </summary>
        [Description("txt_Function_Config_DeviceSelfTest_Name_OLED,20,txt_Function_Config_DeviceSelfTest_Warning_OLED,TurnOffOLEDCheck,icon_WorkBench_DeviceSelfTest_OLED")]
        OLED,
        [Description("txt_Function_Config_DeviceSelfTest_Name_PulseIO,20,txt_Function_Config_DeviceSelfTest_Warning_PulseIO,TurnOffPulseIOCheck,icon_WorkBench_DeviceSelfTest_PulseIO")]
        PulseIO,
        [Description("txt_Function_Config_DeviceSelfTest_Name_DIgitalIO,20,txt_Function_Config_DeviceSelfTest_Warning_DIgitalIO,TurnOffDIgitalIOCheck,icon_WorkBench_DeviceSelfTest_DIgitalIO")]
        DIgitalIO,
        [Description("txt_Function_Config_DeviceSelfTest_Name_AnalogIO,0,null,null,null")]
        AnalogIO,
        [Description("txt_Function_Config_DeviceSelfTest_Name_RS485,0,null,null,null")]
        RS485,
        [Description("txt_Function_Config_DeviceSelfTest_Name_InterRTC,0,null,null,null")]
        InterRTC,
        [Description("txt_Function_Config_DeviceSelfTest_Name_ExterRTC,0,null,null,null")]
        ExterRTC,
        [Description("txt_Function_Config_DeviceSelfTest_Name_Transducer,0,null,null,null")]
        Transducer,
        [Description("txt_Function_Config_DeviceSelfTest_Name_Hart,0,null,null,null")]
        Hart
    }
}
