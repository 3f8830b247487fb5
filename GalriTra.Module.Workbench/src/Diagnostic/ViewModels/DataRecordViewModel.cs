/*
 * Backs a page that lists the recorded data sets for one SN. It lets the user check, delete,
 * re-comment, import and export those records, and write one record's samples to an Excel sheet.
 * OnLoad subscribes to RecordParameter events and fills RecordItems from DataFactory, and Unload
 * removes that subscription. Every command reads and changes the shared RecordItems collection.
 * Slow work runs on Task.Run, while the IsLoading and LoadString properties report progress, and
 * list changes and message boxes go back through RunOnUIThread. Each file dialog that is confirmed
 * stores its directory in GlobalDataParameter.SystemSetting.ExportPath and in the app config key
 * "exportPath", so the next dialog opens in that folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using C1.WPF.Excel;
using GalriTra.Base.Util;
using GalriTra.Base.Util.ExcelReport;
using GalriTra.Base.Windows;

using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.DAO;

using GalriTra.Resource;
using GalriTra.Util;
using System.ComponentModel.Composition;
using Prism.Events;
using GalriTra.Util.Extension;
using GalriTra.Util.Common;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Text;
using GalriTra.Module.DAL.PublicParameter;
using System.Windows.Forms;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// 数据记录页面ViewModel
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DataRecordViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Holds the records for the current SN. GetRecord clears and refills this instance in
        /// place, and the delete commands remove entries from it, so views bound to it see every
        /// change without a new collection being assigned.
        /// </summary>
        private ObservableCollection<RecordModel> recordItems = new ObservableCollection<RecordModel>();

        /// <summary>
        /// 模块激活将调用函数(加载所设置的基础参数)
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            // The subscription is made before the first load, so any RecordParameter published
            // from now on triggers a reload. Delivery on the UI thread lets UpdateRecord change
            // the bound collection directly.
            Subscribe<RecordParameter>(UpdateRecord, ThreadOption.UIThread);
            // Fills the list for the first time as soon as the page becomes active.
            GetRecord();
        }
        /// <summary>
        /// 模块关闭将调用函数(关闭时保存的数据)
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            // Uses the same handler reference as OnLoad, so a closed page stops reloading when
            // other pages publish record changes.
            Unsubscribe<RecordParameter>(UpdateRecord);
        }
        private bool isAllChecked;
        /// <summary>
        /// 全选
        /// </summary>
        public bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                // The flag is stored first and then pushed to every item now in the list; items
                // added later keep their own IsChecked value.
                SetProperty(ref isAllChecked, value);
                SetAllIsChecked(value);
            }
        }

        /// <summary>
        /// 标记删除列表
        /// </summary>
        public ObservableCollection<RecordModel> RecordItems
        {
            get { return recordItems; }
            set { recordItems = value; }
        }

        /// <summary>
        /// 批量删除列表项
        /// </summary>
        public ICommand ClearMultipleCommand
        {
            get
            {
                // Each read of this property builds a new command instance; the callbacks read
                // RecordItems when they run, so they always see the current list.
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // Enabled only while at least one item is checked; the count is recomputed
                        // each time the command is queried.
                        return RecordItems.Where(i => i.IsChecked).Count() > 0;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // The user confirms first; only a true result from the Yes/No box
                        // continues.
                        var result = WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_Button_Delete_warnning, WinMessageBoxButtons.YesNo);
                        if (result == true)
                        {
                            // If any checked item has the ID in DeviceInfo.PlayRecordID, or
                            // otherwise DeviceInfo.RecordID, the whole batch is refused with that
                            // ID in front of the message, and nothing is deleted.
                            if (RecordItems.Where(item => item.IsChecked && item.ID == DeviceInfo.PlayRecordID).Count() > 0)
                            {
                                WinMessageBox.Warnning(DeviceInfo.PlayRecordID + Strings.Txt_Function_Diagnostic_DataRecorder_DeletePlay_warnning, WinMessageBoxButtons.YesNo);
                                return;
                            }
                            else if (RecordItems.Where(item => item.IsChecked && item.ID == DeviceInfo.RecordID).Count() > 0)
                            {
                                WinMessageBox.Warnning(DeviceInfo.RecordID + Strings.Txt_Function_Diagnostic_DataRecorder_DeleteRecording_warnning, WinMessageBoxButtons.YesNo);
                                return;
                            }
                            // The progress overlay is shown before the background task starts.
                            IsLoading = true;
                            LoadString = Strings.Txt_Loading_Msg;
                            // This is a deferred LINQ query, so it is evaluated when
                            // DeleteRecordAsync enumerates it and reflects the IsChecked flags at
                            // that moment.
                            var recordModels = RecordItems.Where(item => item.IsChecked);
                            Task.Run(async () =>
                            {
                                // Deletion runs on a pool thread; only after it finishes are the
                                // checked entries removed from the bound list on the UI thread.
                                var ret = await DataFactory.DeleteRecordAsync(recordModels);
                                RunOnUIThread(() =>
                                {
                                    //先清空LIST
                                    for (int i = RecordItems.Count() - 1; i >= 0; i--)
                                    {
                                        // Walking from the end keeps the indexes still to visit
                                        // valid while removing. For example, with three items
                                        // where 0 and 2 are checked, index 2 is removed first and
                                        // then index 0, and the item at index 1 is never skipped.
                                        if (RecordItems[i].IsChecked)
                                        {
                                            RecordItems.Remove(RecordItems[i]);
                                        }
                                    }
                                });
                                // The flag is reset after the UI removal has been queued.
                                IsLoading = false;
                            });
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 修订备注列表项
        /// </summary>
        public void ReviseCommentCommand(object obj)
        {
            // Called with the edited row; any argument that is not a RecordModel is ignored.
            if (obj is RecordModel)
            {
                var item = obj as RecordModel;
                // Rows whose ID matches the one in PlayRecordID or RecordID cannot be
                // re-commented; a warning is shown and nothing is stored.
                if (item.ID == DeviceInfo.PlayRecordID)
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_RevisePlay_warnning, WinMessageBoxButtons.YesNo);
                    return;
                }
                else if (item.ID == DeviceInfo.RecordID)
                {
                    WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_ReviseRecording_warnning, WinMessageBoxButtons.YesNo);
                    return;
                }
                IsLoading = true;
                LoadString = Strings.Txt_Loading_Msg;
                // Every list entry that shares the edited row's ID receives its comment, so
                // duplicates of one record stay consistent before they are saved.
                var recordModels = RecordItems.Where(i => i.ID == item.ID);
                foreach (var r in recordModels)
                {
                    r.Comments = item.Comments;
                }
                // Saves the revised entries off the UI thread through
                // DataFactory.ReviseRecordAsync.
                Task.Run(async () =>
                {
                    DataFactory.ReviseRecordAsync(recordModels);
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// 清空列表项
        /// </summary>
        public ICommand ClearOneCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // Always enabled; the guards are in the execute callback.
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        if (obj is RecordModel)
                        {
                            var item = obj as RecordModel;
                            // Unlike the batch delete, the PlayRecordID and RecordID guards run
                            // here before the confirmation box, so a protected row never reaches
                            // the Yes/No prompt.
                            if (item.ID == DeviceInfo.PlayRecordID)
                            {
                                WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_DeletePlay_warnning, WinMessageBoxButtons.YesNo);
                                return;
                            }
                            else if (item.ID == DeviceInfo.RecordID)
                            {
                                WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_DeleteRecording_warnning, WinMessageBoxButtons.YesNo);
                                return;
                            }
                            var result = WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_Button_Delete_warnning, WinMessageBoxButtons.YesNo);
                            if (result == true)
                            {
                                IsLoading = true;
                                LoadString = Strings.Txt_Loading_Msg;
                                // Every stored record sharing the row's ID is deleted, while only
                                // the row that was passed is removed from the list.
                                var recordModels = RecordItems.Where(i => i.ID == item.ID);
                                Task.Run(async () =>
                                {
                                    await DataFactory.DeleteRecordAsync(recordModels);
                                    // The list change waits until the deletion has completed and
                                    // then runs on the UI thread.
                                    RunOnUIThread(() => RecordItems.Remove(item));
                                    IsLoading = false;
                                });
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // Import shows the file dialog itself and does its work in the background.
                        Import();
                    }
                };
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // Passing a RecordModel exports every list entry with that ID; other
                        // arguments do nothing.
                        if (obj is RecordModel)
                        {
                            Export((RecordModel)obj);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 批量导出
        /// </summary>
        public ICommand ExportMultipleCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // Enabled only while at least one row is checked, matching what Export()
                        // without an argument will pick up.
                        return RecordItems.Where(i => i.IsChecked).Count() > 0;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // With no argument, Export works on the checked rows.
                        Export();
                    }
                };
            }
        }

        /// <summary>
        /// 导出Excle文件
        /// </summary>
        public ICommand ExportExcelCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        if (obj is RecordModel)
                        {
                            // The Excel export uses the reflection-based layout, with columns
                            // sorted by name.
                            ExportExcelByAlphabetical((RecordModel)obj);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Property names hidden from the alphabetical Excel export unless the device
        /// identification is Manufacturer. Entries must match C# property names, not JSON names, because
        /// they are compared with PropertyInfo.Name.
        /// </summary>
        private List<string> maskproperties = new List<string> {
                "APUState",
                "Cksum",
                "SWCksum",
                "CloudComState",
                "CSQ",
                "DTDevLim",
                "DTDevLim",
                "Events",
                "FPGAState",
                "FrequencyOutputValueHz",
                "GainAvg",
                "InputStateRTD",
                "InputStates",
                "MCUState",
                "NumSamp",
                "PathState",
                "PercentGood",
                "Pressure",
                "RawAnalogInputValuemA",
                "RawAnalogOutputValuemA",
                "RawRTDInputValueohms",
                "SNRAvg",
                "StdDev",
                "StdDevPercent",
                "Vnorm0",
                "Vnorm1",
                "Vnorm2",
                "Vnorm3",
                "Vnorm4",
                "Vnorm5",
                "Vnorm6",
                "Vnorm7",
                "Vnorm8",
                "Vnorm9",
                "Time"
            };

        /// <summary>
        /// 设置所有的列表项标记状态
        /// </summary>
        /// <param name="isChecked"></param>
        private void SetAllIsChecked(bool isChecked)
        {
            // Sets the flag on each row; an empty list is left unchanged.
            foreach (var item in RecordItems)
            {
                item.IsChecked = isChecked;
            }
        }

        private void GetRecord()
        {
            // The collection is cleared and refilled rather than replaced, so bindings to this
            // instance stay valid.
            RecordItems.Clear();
            // DataFactory.GetRecordItems selects the records by this view model's SN.
            foreach (var i in DataFactory.GetRecordItems(SN))
            {
                RecordItems.Add(i);
            }
        }

        private void UpdateRecord(RecordParameter recordParameter)
        {
            // Events whose SN differs from this page's SN are ignored, so other pages' changes do
            // not reload this list.
            if (recordParameter.SN == SN)
            {
                GetRecord();
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="recordModel"></param>
        private void Export(RecordModel recordModel = null)
        {
            // A null recordModel means a batch export of the checked rows; otherwise all entries
            // sharing its ID are exported.
            IEnumerable<RecordModel> recordModels;
            if (!recordModel.IsNull())
            {
                recordModels = RecordItems.Where(item => item.ID == recordModel.ID);
            }
            else
            {
                recordModels = RecordItems.Where(item => item.IsChecked);
            }

            // An empty selection shows a warning and stops before any dialog opens.
            if (recordModels.Count() <= 0)
            {
                WinMessageBox.Warnning(Strings.Txt_dlg_DataNull, WinMessageBoxButtons.YesNo);
                return;
            }

            // The suggested name is "Record" followed by SN and a time ID made from the current
            // time; the extension comes from GlobalDataParameter.RecordDefaultExt.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "Record" + SN + TimeExtension.GetTimeID(DateTime.Now);
            sfd.DefaultExt = GlobalDataParameter.RecordDefaultExt;
            sfd.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            sfd.AddExtension = true;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // After OK, the export runs on a pool thread, and IsLoading is raised inside that
                // task.
                Task.Run(() =>
                {
                    //导出方法
                    IsLoading = true;
                    // The chosen directory becomes the new default export path and is saved under
                    // "exportPath" before the export starts, so it is kept even if the export then
                    // fails.
                    var filePath = Path.GetDirectoryName(sfd.FileName);//重新更新导出路径到全局
                    GlobalDataParameter.SystemSetting.ExportPath = filePath;
                    AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);

                    // ExportRecord reports progress as strings that are shown directly through
                    // LoadString, and returns true on success.
                    var result = DataMigrationFactory.ExportRecord(sfd.FileName, recordModels, progress =>
                    {
                        LoadString = progress;
                    });

                    IsLoading = false;
                    // The result message is shown on the UI thread after IsLoading has been
                    // cleared.
                    RunOnUIThread(() =>
                    {
                        if (result)
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully, WinMessageBoxButtons.YesNo);
                        }
                        else
                        {
                            WinMessageBox.Warnning(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.YesNo);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        private void Import()
        {
            // The open dialog starts in the shared export path and restores the working directory
            // once it closes.
            var ofd = new OpenFileDialog();
            ofd.DefaultExt = GlobalDataParameter.RecordDefaultExt;
            ofd.AddExtension = true;
            ofd.RestoreDirectory = true;
            ofd.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // As with export, the folder is remembered before the file's content is
                        // checked.
                        var filePath = Path.GetDirectoryName(ofd.FileName);//重新更新导出路径到全局
                        GlobalDataParameter.SystemSetting.ExportPath = filePath;
                        AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);

                        // A file whose SN differs from this page's SN is rejected with a warning;
                        // the return still passes through finally, which resets IsLoading.
                        if (SN != DataMigrationFactory.GetImportRecordSN(ofd.FileName))
                        {
                            RunOnUIThread(() =>
                            {
                                WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_DataRecorder_Warning_RepeatSerialNumber, WinMessageBoxButtons.YesNo);
                            });
                            return;
                        }

                        //导入方法
                        IsLoading = true;
                        // IsLoading is raised only after the SN check passes. ImportRecord returns
                        // a result whose ResultBool marks success and whose Error may carry text
                        // even when it succeeds.
                        var result = DataMigrationFactory.ImportRecord(ofd.FileName, progress =>
                        {
                            LoadString = progress;
                        });
                        RunOnUIThread(() =>
                        {
                            // On success the list is reloaded. A non-empty Error turns the success
                            // box into a warning that begins with that text.
                            if (result.ResultBool)
                            {
                                GetRecord();
                                if (result.Error.IsNullOrEmpty())
                                {
                                    WinMessageBox.Info(Strings.Txt_dlg_Import_Successfully, WinMessageBoxButtons.YesNo);
                                }
                                else
                                {
                                    WinMessageBox.Warnning(result.Error + Strings.Txt_Function_Diagnostic_Fingerprint_Import_warnning, WinMessageBoxButtons.YesNo);
                                }
                            }
                            else
                            {
                                WinMessageBox.Warnning(Strings.Txt_dlg_Import_Failed, WinMessageBoxButtons.YesNo);
                            }

                        });
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the config update, the SN read or the import is
                        // logged and reported as an import failure; finally clears IsLoading on
                        // every path.
                        Logger.Instance.Error("Import record failed", ex);
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning(Strings.Txt_dlg_Import_Failed, WinMessageBoxButtons.YesNo);
                        });
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                });
            }
        }

        /// <summary>
        /// Builds a sheet with a fixed column layout: header names in row 0, then one row per
        /// stored data item of the record.
        /// </summary>
        private void ExportExcel(RecordModel recordModel = null)
        {

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            // The filter offers .xls and xlsx files together under one Excel entry.
            sfd.Filter = "Excel|*.xls;*xlsx";
            // recordModel.Name is read directly, so a non-null model must be passed even though
            // the parameter defaults to null.
            sfd.FileName = recordModel.Name + TimeExtension.GetTimeID(DateTime.Now);
            sfd.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            if (sfd.ShowDialog().Value)
            {
                // Nothing is written yet; this action is handed to ExcelUtil.SaveBook below along
                // with the target file name.
                var workbookAction = new Action<C1XLBook>(book =>
                {
                    var sheet = book.Sheets[0];
                    sheet[0, 0].Value = "Index";
                    sheet[0, 1].Value = "Time";
                    sheet[0, 2].Value = "MeterState";
                    sheet[0, 3].Value = "MCUState";
                    sheet[0, 4].Value = "APUState";
                    sheet[0, 5].Value = "FPGAState";
                    sheet[0, 6].Value = "CloudComState";
                    sheet[0, 7].Value = "Cksum";
                    sheet[0, 8].Value = "InputStates";
                    sheet[0, 9].Value = "InputStateRTD";
                    sheet[0, 10].Value = "OutputStates";
                    sheet[0, 11].Value = "NumSamp";
                    sheet[0, 12].Value = "PATHSTATE";
                    sheet[0, 13].Value = "Events";
                    sheet[0, 14].Value = "PercentGood";
                    sheet[0, 15].Value = "SNRDn";
                    sheet[0, 16].Value = "SNRUp";
                    sheet[0, 17].Value = "SNRAvg";
                    sheet[0, 18].Value = "TDOWN";
                    sheet[0, 19].Value = "TUP";
                    sheet[0, 20].Value = "DELTAT";
                    sheet[0, 21].Value = "StdDev";
                    sheet[0, 22].Value = "StdDevPercent";
                    sheet[0, 23].Value = "DTDevLim";
                    sheet[0, 24].Value = "GainDn";
                    sheet[0, 25].Value = "GainUp";
                    sheet[0, 26].Value = "GainAvg";
                    sheet[0, 27].Value = "VELOCITY";
                    sheet[0, 28].Value = "Vnorm";
                    sheet[0, 29].Value = "SOS";
                    sheet[0, 30].Value = "Vnormsaved0";
                    sheet[0, 31].Value = "Vnormsaved1";
                    sheet[0, 32].Value = "Vnormsaved2";
                    sheet[0, 33].Value = "Vnormsaved3";
                    sheet[0, 34].Value = "Vnormsaved4";
                    sheet[0, 35].Value = "Vnormsaved5";
                    sheet[0, 36].Value = "Vnormsaved6";
                    sheet[0, 37].Value = "Vnormsaved7";
                    sheet[0, 38].Value = "Vnormsaved8";
                    sheet[0, 39].Value = "Vnormsaved9";
                    sheet[0, 40].Value = "Flow";
                    sheet[0, 41].Value = "MeterVelocity";
                    sheet[0, 42].Value = "Totalizers";
                    sheet[0, 43].Value = "TempMB";
                    sheet[0, 44].Value = "Temperature";
                    sheet[0, 45].Value = "Pressure";
                    sheet[0, 46].Value = "Density";
                    sheet[0, 47].Value = "Viscosity";
                    sheet[0, 48].Value = "Reyn";
                    sheet[0, 49].Value = "MeterSOS";
                    sheet[0, 50].Value = "AGASOS";
                    sheet[0, 51].Value = "MeterFactor";
                    sheet[0, 52].Value = "PF";
                    sheet[0, 53].Value = "Swirl";
                    sheet[0, 54].Value = "AR";
                    sheet[0, 55].Value = "PB";
                    sheet[0, 56].Value = "AnalogInputValueEngineeringUnits";
                    sheet[0, 57].Value = "ScaledAnalogInputValuemA";
                    sheet[0, 58].Value = "RawAnalogInputValuemA";
                    sheet[0, 59].Value = "RTDInputValue";
                    sheet[0, 60].Value = "RTDInputValue(ohms)";
                    sheet[0, 61].Value = "RawRTDInputValue(ohms)";
                    sheet[0, 62].Value = "AnalogOutputValueEngineeringUnits";
                    sheet[0, 63].Value = "ScaledAnalogOutputValuemA";
                    sheet[0, 64].Value = "RawAnalogOutputValuemA";
                    sheet[0, 65].Value = "GCData";
                    sheet[0, 67].Value = "AnalogInputValueEUCali";

                    // Data items are numbered from 1, so item i goes to sheet row i, just below
                    // the header row 0.
                    for (int i = 1; i <= recordModel.RecordCount; i++)
                    {
                        var item = DataFactory.GetRecordDataItem(recordModel.ID, i);
                        LiveDataModel liveData = new LiveDataModel();
                        try
                        {
                            // Each item stores its sample as JSON in LiveData. An item that fails
                            // to parse is logged and skipped, which leaves its row empty.
                            liveData = JObject.Parse(item.LiveData)?.ToObject<LiveDataModel>();
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Warning($"Export Excel RecordDataItem JObject Parse Failed，{ex}", ex);
                            continue;
                        }
                        sheet[i, 0].Value = i;
                        sheet[i, 1].Value = liveData.Time.ToString("G");
                        // Enum states are written as their integer values so the cells hold
                        // numbers.
                        sheet[i, 2].Value = (int)liveData.MeterState;
                        sheet[i, 3].Value = (int)liveData.MCUState;
                        sheet[i, 4].Value = (int)liveData.APUState;
                        sheet[i, 5].Value = (int)liveData.FPGAState;
                        sheet[i, 6].Value = (int)liveData.CloudComState;
                        sheet[i, 7].Value = liveData.Cksum;
                        // Arrays of states are cast to int and joined into one cell with
                        // ToArrayString; the array-valued columns below follow the same pattern.
                        sheet[i, 8].Value = liveData.InputStates.Select(state => (int)state).ToArray().ToArrayString();
                        sheet[i, 9].Value = (int)liveData.InputStateRTD;
                        sheet[i, 10].Value = liveData.OutputStates.Select(state => (int)state).ToArray().ToArrayString();
                        sheet[i, 11].Value = liveData.NumSamp;
                        sheet[i, 12].Value = liveData.PathState.ToArrayString();
                        sheet[i, 13].Value = liveData.Events.ToArrayString();
                        sheet[i, 14].Value = liveData.PercentGood.ToArrayString();
                        sheet[i, 15].Value = liveData.SNRDn.ToArrayString();
                        sheet[i, 16].Value = liveData.SNRUp.ToArrayString();
                        sheet[i, 17].Value = liveData.SNRAvg.ToArrayString();
                        sheet[i, 18].Value = liveData.TDOWN.ToArrayString();
                        sheet[i, 19].Value = liveData.TUP.ToArrayString();
                        sheet[i, 20].Value = liveData.DELTAT.ToArrayString();
                        sheet[i, 21].Value = liveData.StdDev.ToArrayString();
                        sheet[i, 22].Value = liveData.StdDevPercent.ToArrayString();
                        sheet[i, 23].Value = liveData.DTDevLim.ToArrayString();
                        sheet[i, 24].Value = liveData.AGCDn.ToArrayString();
                        sheet[i, 25].Value = liveData.AGCUp.ToArrayString();
                        sheet[i, 26].Value = liveData.GainAvg.ToArrayString();
                        sheet[i, 27].Value = liveData.Velocity.ToArrayString();
                        sheet[i, 28].Value = liveData.Vnorm.ToArrayString();
                        sheet[i, 29].Value = liveData.SOS.ToArrayString();
                        sheet[i, 30].Value = liveData.Vnorm0.ToArrayString();
                        sheet[i, 31].Value = liveData.Vnorm1.ToArrayString();
                        sheet[i, 32].Value = liveData.Vnorm2.ToArrayString();
                        sheet[i, 33].Value = liveData.Vnorm3.ToArrayString();
                        sheet[i, 34].Value = liveData.Vnorm4.ToArrayString();
                        sheet[i, 35].Value = liveData.Vnorm5.ToArrayString();
                        sheet[i, 36].Value = liveData.Vnorm6.ToArrayString();
                        sheet[i, 37].Value = liveData.Vnorm7.ToArrayString();
                        sheet[i, 38].Value = liveData.Vnorm8.ToArrayString();
                        sheet[i, 39].Value = liveData.Vnorm9.ToArrayString();
                        sheet[i, 40].Value = liveData.Flow.ToArrayString();
                        sheet[i, 41].Value = liveData.VOG;
                        sheet[i, 42].Value = liveData.Totalizers.ToArrayString();
                        sheet[i, 43].Value = liveData.TempMB;
                        sheet[i, 44].Value = liveData.Temperature;
                        sheet[i, 45].Value = liveData.Pressure;
                        sheet[i, 46].Value = liveData.Density;
                        sheet[i, 47].Value = liveData.Viscosity;
                        sheet[i, 48].Value = liveData.Reyn;
                        sheet[i, 49].Value = liveData.MeterSOS;
                        sheet[i, 50].Value = liveData.AGASOS;
                        sheet[i, 51].Value = liveData.MeterFactor;
                        sheet[i, 52].Value = liveData.PF;
                        sheet[i, 53].Value = liveData.Swirl;
                        sheet[i, 54].Value = liveData.AR;
                        sheet[i, 55].Value = liveData.PB;
                        sheet[i, 56].Value = liveData.AnalogInputValueEngineeringUnits.ToArrayString();
                        sheet[i, 57].Value = liveData.ScaledAnalogInputValuemA.ToArrayString();
                        sheet[i, 58].Value = liveData.RawAnalogInputValuemA.ToArrayString();
                        sheet[i, 59].Value = liveData.RTDInputValue;
                        sheet[i, 60].Value = liveData.RTDInputValueohms;
                        sheet[i, 61].Value = liveData.RawRTDInputValueohms;
                        sheet[i, 62].Value = liveData.AnalogOutputValueEngineeringUnits.ToArrayString();
                        sheet[i, 63].Value = liveData.ScaledAnalogOutputValuemA.ToArrayString();
                        sheet[i, 64].Value = liveData.RawAnalogOutputValuemA.ToArrayString();
                        sheet[i, 65].Value = liveData.GCData.ToArrayString();
                        sheet[i, 66].Value = liveData.CSQ;
                        sheet[i, 67].Value = liveData.AnalogInputValueEUCali.ToArrayString();

                        // A new style for each row formats the Time cell with the current
                        // culture's short date and short time patterns.
                        XLStyle style = new XLStyle(book);
                        DateTimeFormatInfo dt = CultureInfo.CurrentCulture.DateTimeFormat;
                        style.Format = XLStyle.FormatDotNetToXL(dt.ShortDatePattern + " " + dt.ShortTimePattern);
                        sheet[i, 1].Style = style;
                        // Progress is the share of rows done with one decimal, for example row 1
                        // of 8 gives 0.125, shown as 12.5% in the current culture's format.
                        LoadString = $"{(i / (recordModel.RecordCount * 1.00)):P1}";
                    }
                });
                var fileName = sfd.FileName;
                //更新本地导出路径（ExportPath参数赋值）
                var filePath = Path.GetDirectoryName(sfd.FileName);
                GlobalDataParameter.SystemSetting.ExportPath = filePath;
                AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);
                Task.Run(() =>
                {
                    IsLoading = true;
                    // The result of SaveBook alone decides which message is shown, and the message
                    // is posted to the UI thread.
                    var ret = ExcelUtil.SaveBook(workbookAction, fileName);
                    IsLoading = false;
                    RunOnUIThreadAsync(() =>
                    {
                        if (!ret)
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully, WinMessageBoxButtons.OK);
                        }

                    });
                });
            }
        }

        /// <summary>
        /// Builds the columns by reflection over LiveDataModel instead of a fixed list, so the
        /// header and each row are produced from the same ordered property array.
        /// </summary>
        private void ExportExcelByAlphabetical(RecordModel recordModel = null)
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            // Only .xlsx is offered here.
            sfd.Filter = "Excel|*.xlsx";
            sfd.FileName = recordModel.Name + TimeExtension.GetTimeID(DateTime.Now);
            sfd.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            if (sfd.ShowDialog().Value)
            {
                var fileName = sfd.FileName;
                //更新本地导出路径（ExportPath参数赋值）
                var filePath = Path.GetDirectoryName(sfd.FileName);
                // The folder is remembered before the workbook is built, as in the other exports.
                GlobalDataParameter.SystemSetting.ExportPath = filePath;
                AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);

                var workbookAction = new Action<C1XLBook>((book) =>
                {
                    var sheet = book.Sheets[0];
                    var index = 0;
                    // index moves one column per cell written; Index and Time always take columns
                    // 0 and 1.
                    sheet[0, index++].Value = Strings.Txt_Function_Log_Header_Index;
                    sheet[0, index++].Value = Strings.Txt_Function_Log_Header_Time;
                    // Data item 1 is used only to size the array columns: each array property gets
                    // as many header columns as item 1 has elements. If it fails to parse, the
                    // default LiveDataModel created here is used instead.
                    var item = DataFactory.GetRecordDataItem(recordModel.ID, 1);
                    LiveDataModel liveData = new LiveDataModel();
                    try
                    {
                        liveData = JObject.Parse(item.LiveData)?.ToObject<LiveDataModel>();
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Warning($"Export Excel RecordDataItem JObject Parse Failed，{ex}", ex);
                    }

                    // Takes the public instance properties declared on LiveDataModel itself, skips
                    // those marked JsonIgnore, and sorts them by their JsonProperty name if
                    // present, otherwise by C# name. The same array drives both the header and the
                    // rows, so their column order matches.
                    var properties = typeof(LiveDataModel).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(i => i.GetCustomAttribute<JsonIgnoreAttribute>().IsNull()).OrderBy(i => i.GetCustomAttribute<JsonPropertyAttribute>().IsNull() ? i.Name : i.GetCustomAttribute<JsonPropertyAttribute>().PropertyName).ToArray();
                    foreach (var p in properties)
                    {
                        // Properties listed in maskproperties are dropped from the sheet unless
                        // the device identification is Manufacturer. The same test is repeated in the
                        // row loop so that header and data columns stay aligned.
                        if (DeviceInfo.Identification != IdentificationEnum.Manufacturer && maskproperties.Contains(p.Name))
                        {
                            continue;
                        }
                        // The BaseType test is true for one-dimensional arrays such as double[],
                        // which are spread over one column per element; every other type takes a
                        // single column.
                        if (p.PropertyType.BaseType == typeof(Array))
                        {
                            var ar = p.GetValue(liveData, null) as Array;
                            // A null array in item 1 adds no header columns for that property.
                            if (ar.IsNull())
                            {
                                continue;
                            }
                            for (int i = 0; i < ar.Length; i++)
                            {
                                // Each element header is the translated Description text plus
                                // "[i]", or the JSON or C# name plus "[i]" when there is no
                                // Description. For example, a three-element array named X yields
                                // X[0], X[1] and X[2].
                                var title = p.GetCustomAttribute<DescriptionAttribute>().IsNull() ? "" : Strings.GetString(p.GetCustomAttribute<DescriptionAttribute>().Description);
                                var name = p.GetCustomAttribute<DescriptionAttribute>().IsNull() ? $"{(p.GetCustomAttribute<JsonPropertyAttribute>().IsNull() ? p.Name : p.GetCustomAttribute<JsonPropertyAttribute>().PropertyName)}[{i}]" : $"{title}[{i}]";
                            sheet[0, index++].Value = name;
                            }
                        }
                        else
                        {
                            // A scalar header uses the same order of choice: translated
                            // Description, then JsonProperty name, then C# name.
                            var title = p.GetCustomAttribute<DescriptionAttribute>().IsNull() ? (p.GetCustomAttribute<JsonPropertyAttribute>().IsNull() ? p.Name : p.GetCustomAttribute<JsonPropertyAttribute>().PropertyName) : Strings.GetString(p.GetCustomAttribute<DescriptionAttribute>().Description);
                            sheet[0, index++].Value = title;
                        }
                    }

                    // The row loop starts again from column 0.
                    index = 0;
                    for (int i = 1; i <= recordModel.RecordCount; i++)
                    {
                        // Each row re-reads its own item. Columns line up with the header only
                        // while every item's arrays have the same length and null state as item
                        // 1's.
                        item = DataFactory.GetRecordDataItem(recordModel.ID, i);
                        liveData = new LiveDataModel();
                        try
                        {
                            liveData = JObject.Parse(item.LiveData)?.ToObject<LiveDataModel>();
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Warning($"Export Excel RecordDataItem JObject Parse Failed，{ex}", ex);
                            // An unparsable row is skipped. index is still 0 here, so the next row
                            // starts at column 0 as it should.
                            continue;
                        }
                        // Index and Time fill columns 0 and 1, matching the first two headers.
                        sheet[i, index++].Value = i;
                        sheet[i, index++].Value = liveData.Time.ToString("G");
                        foreach (var p in properties)
                        {
                            // The same mask test as in the header loop, so masked properties are
                            // absent from both.
                            if (DeviceInfo.Identification != IdentificationEnum.Manufacturer && maskproperties.Contains(p.Name))
                            {
                                continue;
                            }
                            try
                            {
                                if (p.PropertyType.BaseType == typeof(Array))
                                {
                                    var array = p.GetValue(liveData, null) as Array;
                                    // A null array writes no cells, which matches the header only
                                    // if item 1's array was also null.
                                    if (array.IsNull())
                                    {
                                        continue;
                                    }
                                    foreach (var item1 in array)
                                    {
                                        //无乘数-数值
                                        sheet[i, index++].Value = item1;
                                    }
                                }
                                else
                                {
                                    //无乘数-数值
                                    sheet[i, index++].Value = p.GetValue(liveData, null);
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                        var style = new XLStyle(book);
                        DateTimeFormatInfo dt = CultureInfo.CurrentCulture.DateTimeFormat;
                        style.Format = XLStyle.FormatDotNetToXL(dt.ShortDatePattern + " " + dt.ShortTimePattern);
                        // Column 1 holds the Time text, and the culture's short date and time
                        // format is applied to it.
                        sheet[i, 1].Style = style;
                        // Same progress formula as the fixed-layout export, for example row 3 of 4
                        // gives 75.0%.
                        LoadString = $"{(i / (recordModel.RecordCount * 1.00)):P1}";
                        // Resets the column counter for the next row; a skipped row never moves it
                        // away from 0.
                        index = 0;
                    }
                });
                Task.Run(() =>
                {
                    IsLoading = true;
                    // The save runs on a pool thread. Its result picks the message, which is
                    // posted to the UI thread through RunOnUIThreadAsync.
                    var ret = ExcelUtil.SaveBook(workbookAction, fileName);
                    IsLoading = false;
                    RunOnUIThreadAsync(() =>
                    {
                        if (!ret)
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully, WinMessageBoxButtons.OK);
                        }

                    });
                });
            }
        }
    }
}
