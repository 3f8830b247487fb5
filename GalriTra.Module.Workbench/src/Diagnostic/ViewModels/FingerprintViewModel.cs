/*
 * Collects the live samples published for this device while the page is open and turns them into
 * stored fingerprints. It also lists, applies, deletes, exports and imports the fingerprints kept
 * for the device's SN. OnLoad subscribes to the live-data event, and Unload drops the subscription
 * and the collected samples, so a fingerprint covers only what arrived during one visit to the
 * page. Creating a fingerprint stores the range of the samples and the merged sample as JSON;
 * applying one deserializes that JSON into DeviceInfo.Fingerprint and publishes it. After every
 * change the list is reread from DataFactory rather than edited in place.
 */
using GalriTra.Base.Util;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The fingerprint page. A fingerprint merges the live samples received while the page is
    /// open (LiveDataModel.GetLivedata) and keeps the flow, pressure and temperature range they
    /// span. The applied fingerprint is what the live-data charts compare against; applying one
    /// publishes FingerprintParameter. Fingerprints move between computers as .slf files.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FingerprintViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Samples gathered since the page opened or since the last saved fingerprint. DataPoints
        /// is only ever set to this list's count, or to zero right after the list is cleared, so
        /// CreateCommand's DataPoints &gt; 0 check means the list is not empty.
        /// </summary>
        private readonly List<LiveDataModel> liveDatas = new List<LiveDataModel>();
        private int dataPoints;
        private string comment;

        /// <summary>
        /// 指纹列表
        /// </summary>
        public ObservableCollection<FingerprintModel> FingerprintItems { get; } = new ObservableCollection<FingerprintModel>();

        /// <summary>
        /// Number of live samples received since the page opened or the last fingerprint was
        /// made.
        /// </summary>
        public int DataPoints { get => dataPoints; set => SetProperty(ref dataPoints, value); }

        /// <summary>
        /// Comment given to the next fingerprint.
        /// </summary>
        public string Comment { get => comment; set => SetProperty(ref comment, value); }

        public override void OnLoad()
        {
            base.OnLoad();
            // Delivered on the UI thread, so UpdateLiveData changes liveDatas and the bound
            // DataPoints there.
            Subscribe<LiveDataParameter>(UpdateLiveData, ThreadOption.UIThread);
            GetFingerprints();
        }

        public override void Unload()
        {
            base.Unload();
            Unsubscribe<LiveDataParameter>(UpdateLiveData);
            // Leaving the page discards any unsaved samples, and coming back starts the count
            // again from zero.
            liveDatas.Clear();
            DataPoints = 0;
        }

        /// <summary>
        /// 由实时数据生成指纹
        /// </summary>
        public ICommand CreateCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DataPoints > 0,
            ExecuteCallback = obj =>
            {
                // With a single sample each range collapses to one value (for example FlowMin
                // equals FlowMax), so the user is asked first. Any answer other than a
                // confirmation cancels.
                if (liveDatas.Count < 2 && WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_Fingerprint_Create_warnning) != true)
                {
                    return;
                }
                bool result;
                try
                {
                    // Each range is the minimum and maximum over all collected samples, and flow
                    // uses only the first entry of FlowWithUnit. For example, pressures of 3.1,
                    // 3.4 and 3.2 give PressureMin 3.1 and PressureMax 3.4.
                    var fingerprint = new FingerprintModel()
                    {
                        ID = Guid.NewGuid().ToString(),
                        SN = SN,
                        FlowMin = liveDatas.Min(item => item.FlowWithUnit[0]),
                        FlowMax = liveDatas.Max(item => item.FlowWithUnit[0]),
                        PressureMin = liveDatas.Min(item => item.PressureWithUnit),
                        PressureMax = liveDatas.Max(item => item.PressureWithUnit),
                        TempMin = liveDatas.Min(item => item.TemperatureWithUnit),
                        TempMax = liveDatas.Max(item => item.TemperatureWithUnit),
                        DataPoints = liveDatas.Count,
                        LiveData = JsonConvert.SerializeObject(LiveDataModel.GetLivedata(liveDatas)),
                        Comment = Comment
                    };
                    result = DataFactory.SaveFingerprint(fingerprint);
                }
                catch (Exception ex)
                {
                    // Any exception while building or saving is logged and then reported the same
                    // way as a false return from SaveFingerprint.
                    Logger.Instance.Error("Create fingerprint failed", ex);
                    result = false;
                }
                if (result)
                {
                    // Samples are dropped only after a successful save. On failure they are kept,
                    // so Create can be tried again with the same data.
                    liveDatas.Clear();
                    DataPoints = 0;
                    GetFingerprints();
                    WinMessageBox.Info(Strings.Txt_Function_Diagnostic_Fingerprint_CreateSuccessfully);
                }
                else
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_Fingerprint_CreateFailed, WinMessageBoxButtons.OK);
                }
            }
        };

        /// <summary>
        /// 应用指纹：其余指纹取消应用
        /// </summary>
        public ICommand ApplyCommand => new GenericCommand()
        {
            ExecuteCallback = obj =>
            {
                if (obj is FingerprintModel fingerprint)
                {
                    // Only the fingerprints currently applied and the chosen one are written. With
                    // A applied and C chosen, A is saved with IsApply false and C with true, and
                    // every other row is left as it is.
                    foreach (var item in FingerprintItems.Where(item => item.IsApply || item.ID == fingerprint.ID).ToList())
                    {
                        item.IsApply = item.ID == fingerprint.ID;
                        DataFactory.UpdateFingerprint(item);
                    }
                    // The stored JSON is the merged sample built at creation, read back as a
                    // LiveDataModel for the charts to compare against.
                    DeviceInfo.Fingerprint = JsonConvert.DeserializeObject<LiveDataModel>(fingerprint.LiveData);
                    // Carries the SN so subscribers can tell which device's fingerprint changed.
                    Publish(new FingerprintParameter() { SN = SN, Fingerprint = DeviceInfo.Fingerprint });
                    GetFingerprints();
                }
            }
        };

        /// <summary>
        /// 删除指纹
        /// </summary>
        public ICommand DeleteCommand => new GenericCommand()
        {
            ExecuteCallback = obj =>
            {
                if (obj is FingerprintModel fingerprint && WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_Fingerprint_Delete_warnning) == true)
                {
                    DataFactory.DeleteFingerprint(new[] { fingerprint });
                    // If the deleted fingerprint was the applied one, the device is left with
                    // none, so a live-data page opened afterwards draws no fingerprint.
                    if (fingerprint.IsApply)
                    {
                        DeviceInfo.Fingerprint = null;
                    }
                    GetFingerprints();
                }
            }
        };

        /// <summary>
        /// 导出指纹
        /// </summary>
        public ICommand ExportCommand => new GenericCommand()
        {
            ExecuteCallback = obj =>
            {
                if (obj is FingerprintModel fingerprint)
                {
                    // The default name joins "Fingerprint", the SN and a time ID taken from the
                    // current time, and the fingerprint extension is added.
                    var sfd = new SaveFileDialog()
                    {
                        FileName = "Fingerprint" + SN + DateTime.Now.GetTimeID(),
                        DefaultExt = GlobalDataParameter.FingerprintDefaultExt,
                        AddExtension = true,
                        InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath
                    };
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen folder is remembered in the settings and the app config
                        // before exporting, so it becomes the start folder of later dialogs even
                        // if the export fails.
                        GlobalDataParameter.SystemSetting.ExportPath = Path.GetDirectoryName(sfd.FileName);
                        AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);
                        if (DataMigrationFactory.ExportFingerprint(sfd.FileName, new[] { fingerprint }))
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully);
                        }
                        else
                        {
                            WinMessageBox.Warnning(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
                        }
                    }
                }
            }
        };

        /// <summary>
        /// 导入指纹：只收本设备的指纹，已有的跳过
        /// </summary>
        public ICommand ImportCommand => new GenericCommand()
        {
            ExecuteCallback = obj =>
            {
                var ofd = new OpenFileDialog()
                {
                    DefaultExt = GlobalDataParameter.FingerprintDefaultExt,
                    Filter = "Fingerprint|*." + GlobalDataParameter.FingerprintDefaultExt,
                    InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath
                };
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // A file made for another SN is refused before anything is imported.
                if (SN != DataMigrationFactory.GetImportFingerprintSN(ofd.FileName))
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_Warning_RepeatSerialNumber, WinMessageBoxButtons.OK);
                    return;
                }
                var result = DataMigrationFactory.ImportFingerprint(ofd.FileName);
                // The list is reread whatever the outcome, so it shows what the import stored
                // before any message box is shown.
                GetFingerprints();
                if (!result.ResultBool)
                {
                    WinMessageBox.Warnning(Strings.Txt_dlg_Import_Failed, WinMessageBoxButtons.OK);
                }
                else if (result.Error.IsNullOrEmpty())
                {
                    WinMessageBox.Info(Strings.Txt_dlg_Import_Successfully);
                }
                else
                {
                    // The import succeeded, but Error holds text from ImportFingerprint, which is
                    // placed between the two warning strings. Per the command's note, these are
                    // fingerprints that were already present and were skipped.
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_Fingerprint_RepeatSerialNumber_warnning + result.Error + Strings.Txt_Function_Diagnostic_Fingerprint_Import_warnning, WinMessageBoxButtons.OK);
                }
            }
        };

        private void GetFingerprints()
        {
            // Rebuilt from the database for this SN, so new rows and changed IsApply flags appear
            // as they were stored.
            FingerprintItems.Clear();
            foreach (var item in DataFactory.GetFingerprintItems(SN))
            {
                FingerprintItems.Add(item);
            }
        }

        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            // Samples for other devices and null samples are ignored. Each accepted sample raises
            // DataPoints, and a count above zero is what enables CreateCommand.
            if (SN == liveDataParameter.SN && !liveDataParameter.LiveData.IsNull())
            {
                liveDatas.Add(liveDataParameter.LiveData);
                DataPoints = liveDatas.Count;
            }
        }
    }
}
