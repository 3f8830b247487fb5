/*
 * Shows a list of saved device configuration snapshots and exports a chosen one to a JSON file.
 * UpdateHistoryConfigParameterListData replaces the list contents and drops entries without a
 * DeviceConfig, while the live and historical chart updates leave the list alone. ExportCommand
 * takes the row model as its parameter and passes its DeviceConfig through Export to ExportConfig.
 * ExportConfig asks for a file path, remembers the chosen folder and writes the serialized config.
 */
using GalriTra.Base.Util;
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Util;
using GalriTra.Util.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using static GalriTra.Module.DAL.Factory.GlobalDataParameter;
using Forms = System.Windows.Forms;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// 历史配置参数列表的ViewModel
    /// </summary>
    [Export]

    public class HistoryConfigParameterListViewModel : ChartViewModelBase
    {
        /// <summary>
        /// 历史配置参数
        /// </summary>
        private ObservableCollection<ConfigParaListModel> historyConfigParameterItems = new ObservableCollection<ConfigParaListModel>();

        /// <summary> 
        /// 历史的单位配置
        /// </summary>
        public ObservableCollection<ConfigParaListModel> HistoryConfigParameterItems
        {
            get
            {
                return this.historyConfigParameterItems;
            }
            set { this.historyConfigParameterItems = value; }
        }
        /// <summary>
        /// 导出命令
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                // A new command is created each time the property is read.
                var command = new GenericCommand
                {
                    CanExecuteCallback = x => true,
                    ExecuteCallback = obj =>
                    {
                        // Only a ConfigParaListModel parameter triggers an export; other values
                        // are ignored.
                        if (obj is ConfigParaListModel)
                        {
                            this.Export(obj as ConfigParaListModel);
                        }
                    },
                };
                return command;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="configParaListModel"></param>
        private void Export(ConfigParaListModel configParaListModel = null)
        {
            this.ExportConfig(configParaListModel.DeviceConfig);
        }

        /// <summary>
        /// 导出配置
        /// </summary>
        /// <param name="deviceConfig"></param>
        private void ExportConfig(DeviceConfigModel deviceConfig)
        {
            // The dialog opens in the last folder chosen here, because ExportPath is updated on
            // each confirmed save; ConfigDefaultExt comes from the static GlobalDataParameter
            // import.
            Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog()
            {
                FileName = "APU_Configuration",
                DefaultExt = ConfigDefaultExt,
                InitialDirectory = SystemSetting.ExportPath
            };
            // Cancelling the dialog writes nothing and shows no message.
            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                try
                {
                    string path = Path.GetDirectoryName(saveFileDialog.FileName);
                    // The folder is stored in memory and in the app config before writing, so it
                    // is kept even if the write then fails.
                    SystemSetting.ExportPath = path;
                    AppConfigUtil.UpdateAppConfig("exportPath", SystemSetting.ExportPath);
                    using (var stream = saveFileDialog.OpenFile())
                    {
                        var writer = new StreamWriter(stream);
                        writer.Write(JsonConvert.SerializeObject(deviceConfig));
                        // Closing the writer flushes the buffered JSON into the stream before the
                        // using block disposes it.
                        writer.Close();
                    }
                    WinMessageBox.Info(GalriTra.Resource.Strings.Txt_dlg_Export_Successfully);
                }
                catch (System.Exception ex)
                {
                    // Any failure in saving the path, opening the file or writing it lands here
                    // and is both reported and logged.
                    WinMessageBox.Info(GalriTra.Resource.Strings.Txt_dlg_Export_Failed);
                    Logger.Instance.Error("Export APU_Configuration Failed", ex);
                }
            }
        }
        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list)
        {
            // An empty or null update leaves the list empty.
            HistoryConfigParameterItems.Clear();
            if (list == null || list.Count == 0)
            {
                return;
            }
            else
            {
                foreach (var item in list)
                {
                    // Entries without a DeviceConfig are skipped, so every row added here has a
                    // config for ExportConfig to serialize.
                    if (item.DeviceConfig != null)
                        HistoryConfigParameterItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Historical samples do not affect this list.
        /// </summary>
        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {
        }

        /// <summary>
        /// Live samples do not affect this list either.
        /// </summary>
        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
        }
    }
}
