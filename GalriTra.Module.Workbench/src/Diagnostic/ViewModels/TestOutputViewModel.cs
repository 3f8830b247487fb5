/*
 * Lets the user force a test current or frequency onto the device's outputs, stop it, or switch
 * the communication board's RF test mode, all through DeviceMqttDataFactory. Outcomes are shown in
 * message boxes. Every command can run only while DeviceInfo.IsCanExecute holds and no request is
 * pending. IsLoading marks a pending request and is set by ForceOutput and SetCOMBoardTestMode
 * around their awaits. Force commands check their input on the page first. Stop commands send the
 * same values to the same factory call with a trailing 1. Each command property builds a new
 * GenericCommand whenever it is read.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The test-output page: forces a current on an analog output or a frequency on the frequency
    /// output, stops either again, and switches the communication board into or out of its RF
    /// test mode.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TestOutputViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Defaults to channel 0.
        /// </summary>
        private int channel;
        /// <summary>
        /// Starts at 4 mA, the lowest accepted value, so forcing works without editing the box.
        /// </summary>
        private int current = 4;
        private int frequency;

        /// <summary>
        /// Analog output channel the current is forced on.
        /// </summary>
        public int Channel { get => channel; set => SetProperty(ref channel, value); }

        /// <summary>
        /// Current to force, in mA (4 to 20).
        /// </summary>
        public int Current { get => current; set => SetProperty(ref current, value); }

        /// <summary>
        /// Frequency to force, in Hz (0 to the configured full-scale frequency).
        /// </summary>
        public int Frequency { get => frequency; set => SetProperty(ref frequency, value); }

        /// <summary>
        /// 强制电流
        /// </summary>
        public ICommand ForceCurrentCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj =>
            {
                // Both bounds are inclusive: 4 and 20 are sent, while 3 or 21 only warn and send
                // nothing.
                if (Current < 4 || Current > 20)
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_TestOutput_CurrentRange, WinMessageBoxButtons.OK);
                    return;
                }
                // The lambda delays the call, so ForceOutput can set IsLoading before the request
                // goes out.
                ForceOutput(() => DeviceMqttDataFactory.ForceCurrent(DeviceInfo, Channel, Current));
            }
        };

        /// <summary>
        /// 停止强制电流
        /// </summary>
        public ICommand StopCurrentCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj => ForceOutput(() => DeviceMqttDataFactory.ForceCurrent(DeviceInfo, Channel, Current, 1))
        };

        /// <summary>
        /// 强制频率
        /// </summary>
        public ICommand ForceFrequencyCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj =>
            {
                // A frequency output configured as Notvalid is refused before the range is
                // checked.
                if (DeviceConfig.FrequencyMode == FrequencyOutputEnum.Notvalid)
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_TestOutput_FrequencyModeError, WinMessageBoxButtons.OK);
                    return;
                }
                // 0 and FreqScale are both accepted. FreqScale is read from DeviceConfig at the
                // moment of the click.
                if (Frequency < 0 || Frequency > DeviceConfig.FreqScale)
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_TestOutput_FrequencyRange, WinMessageBoxButtons.OK);
                    return;
                }
                ForceOutput(() => DeviceMqttDataFactory.ForceFrequency(DeviceInfo, Frequency));
            }
        };

        /// <summary>
        /// 停止强制频率
        /// </summary>
        public ICommand StopFrequencyCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj => ForceOutput(() => DeviceMqttDataFactory.ForceFrequency(DeviceInfo, Frequency, 1))
        };

        /// <summary>
        /// 通讯板进入射频测试模式
        /// </summary>
        public ICommand COMBoardTestModeCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj => SetCOMBoardTestMode("On", Strings.Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Warning, Strings.Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Successfully)
        };

        /// <summary>
        /// 通讯板退出射频测试模式
        /// </summary>
        public ICommand COMBoardTestModeCloseCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = obj => SetCOMBoardTestMode("Off", Strings.Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseWarning, Strings.Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseSuccessfully)
        };

        /// <summary>
        /// Sends one force or stop and reports the meter's answer; a timeout reports its error.
        /// </summary>
        private async void ForceOutput(Func<Task<ResultParameter>> force)
        {
            // The CanExecute of every command here reads IsLoading, so no second request can start
            // while this one is pending.
            IsLoading = true;
            var result = await force();
            // Cleared before the message box, so the page is usable again once the answer is
            // shown.
            IsLoading = false;
            if (result.ResultBool)
            {
                WinMessageBox.Info(Strings.Txt_Function_Diagnostic_TestOutput_Successfully);
            }
            else
            {
                // The error text from the result is shown as it is, for example a timeout.
                WinMessageBox.Warnning(result.Error, WinMessageBoxButtons.OK);
            }
        }

        private async void SetCOMBoardTestMode(string mode, string warning, string success)
        {
            // Only a true answer goes on. "No" or closing the box sends nothing.
            if (WinMessageBox.Warnning(warning) != true)
            {
                return;
            }
            IsLoading = true;
            // The mode string is "On" or "Off", passed in by the two board commands.
            var result = await DeviceMqttDataFactory.COMBoardIntoTestMode(DeviceInfo, mode);
            IsLoading = false;
            if (result)
            {
                WinMessageBox.Info(success);
            }
            else
            {
                // This call returns only a bool, so a failure shows the generic save-failed text.
                WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed, WinMessageBoxButtons.OK);
            }
        }
    }
}
