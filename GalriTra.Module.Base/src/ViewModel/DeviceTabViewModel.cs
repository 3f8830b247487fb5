/*
 * Keeps the list of open device tabs and the app's current device. On login, a tab is reused by
 * serial number or built and added, then the device's open time is saved and the recent group is
 * refreshed. Closing a tab marks the device offline, saves it, removes and disposes the tab, then
 * logs the device out in the background. GlobalDataParameter.SN and DeviceInfo are shared state,
 * written on login and on tab selection.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// NonShared makes MEF build a new instance for each import instead of sharing one.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceTabViewModel : RegionViewModel
    {
        /// <summary>
        /// Filled in by MEF when this instance is composed.
        /// </summary>
        [Import]
        ShowJsonViewModel showJson;

        ObservableCollection<DeviceTabItemViewModel> items = new ObservableCollection<DeviceTabItemViewModel>();

        public DeviceTabViewModel()
        {

        }

        public override void OnLoad()
        {
            base.OnLoad();
            // Login handling is delivered on the UI thread, while ChangeSN runs on whatever thread
            // publishes the event.
            Subscribe<LoginDeviceParameter>(AddDeviceItem, ThreadOption.UIThread);
            Subscribe<ChangeSNParameter>(ChangeSN, ThreadOption.PublisherThread);
        }

        public override void Unload()
        {
            base.Unload();
            // The same method groups as in OnLoad are passed, so these calls remove the
            // subscriptions OnLoad made.
            Unsubscribe<LoginDeviceParameter>(AddDeviceItem);
            Unsubscribe<ChangeSNParameter>(ChangeSN);
        }

        #region 字段

        public ObservableCollection<DeviceTabItemViewModel> Items
        {
            // The setter assigns directly and raises no property change, unlike ShowJson.
            set { items = value; }
            get { return items; }
        }

        public ShowJsonViewModel ShowJson
        {
            // SetProperty stores the value and raises a property change so bindings update.
            set { SetProperty(ref showJson, value); }
            get { return showJson; }
        }

        #endregion

        #region 命令
        public ICommand RemoveTabItemCommand
        {
            get
            {
                // Each read of the property builds a new command, and CanExecute always returns
                // true.
                return new GenericCommand()
                {
                    CanExecuteCallback = new Func<object, bool>((obj) =>
                    {
                        return true;
                    }),
                    ExecuteCallback = new Action<object>((obj) =>
                    {
                        // A null parameter is ignored; any other value is cast directly, so it
                        // must be a DeviceTabItemViewModel.
                        if (!obj.IsNull())
                        {
                            CloseTabItem((DeviceTabItemViewModel)obj);
                        }
                    })
                };
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = new Func<object, bool>((obj) =>
                    {
                        return true;
                    }),
                    ExecuteCallback = new Action<object>((obj) =>
                    {
                        // The as cast gives null for any other type, and that case is ignored.
                        DeviceTabItemViewModel newTabItem = obj as DeviceTabItemViewModel;
                        if (!newTabItem.IsNull())
                        {
                            // The selected tab becomes the current device, the same globals
                            // AddDeviceItem writes on login.
                            GlobalDataParameter.SN = newTabItem.DeviceInfo.SN;
                            GlobalDataParameter.DeviceInfo = newTabItem.DeviceInfo;
                        }
                    })
                };
            }
        }

        #endregion

        #region 方法

        private void AddDeviceItem(LoginDeviceParameter loginDeviceParameter)
        {
            // The globals are set before the lookup, so a repeat login also makes that device
            // current.
            GlobalDataParameter.SN = loginDeviceParameter.DeviceInfo.SN;
            GlobalDataParameter.DeviceInfo = loginDeviceParameter.DeviceInfo;
            // Tabs are matched by SN; a second login for an SN that is already open selects its
            // tab and adds none.
            DeviceTabItemViewModel deviceTabItemViewModel = Items.Where(item => item.DeviceInfo.SN == loginDeviceParameter.DeviceInfo.SN).FirstOrDefault();
            if (deviceTabItemViewModel.IsNull())
            {
                // LogionTime is stamped only when a new tab is built, while OpenTime below is
                // stamped on every login.
                loginDeviceParameter.DeviceInfo.LogionTime = DateTime.Now;
                DeviceTabItemViewModel deviceView = GetDevice(loginDeviceParameter.DeviceInfo);
                RunOnUIThread(() =>
                {
                    Items.Add(deviceView);
                });

                // Every tab is deselected, then the new one is selected last. In the existing-tab
                // branch, the other tabs' flags are not cleared.
                foreach (DeviceTabItemViewModel item in items)
                {
                    item.IsTabSelected = false;
                }
                deviceView.IsTabSelected = true;

            }
            else
            {
                deviceTabItemViewModel.IsTabSelected = true;
            }
            loginDeviceParameter.DeviceInfo.OpenTime = DateTime.Now;
            // The device is saved before the recent group is rebuilt, so the group sees the new
            // OpenTime.
            NodeFactory.UpdateDevice(loginDeviceParameter.DeviceInfo);
            NodeFactory.UpdateRecentlyGroup();
        }

        private void ChangeSN(ChangeSNParameter changeSNParameter)
        {
            // Closes the tab whose SN matches the old serial number.
            CloseTabItem(Items.Where(i => i.DeviceInfo.SN == changeSNParameter.OldSN).FirstOrDefault());
        }

        private void CloseTabItem(DeviceTabItemViewModel deviceTabItemViewModel)
        {
            // The Offline state and timestamp are saved before the recent group is refreshed, so
            // the list shows the device as logged out.
            deviceTabItemViewModel.DeviceInfo.OpenTime = DateTime.Now;
            deviceTabItemViewModel.DeviceInfo.State = Module.DAL.Enum.StateEnum.Offline;
            NodeFactory.UpdateDevice(deviceTabItemViewModel.DeviceInfo);
            NodeFactory.UpdateRecentlyGroup();
            // Removal happens after the save and before OnClose and Dispose.
            Items.Remove(deviceTabItemViewModel);
            
            deviceTabItemViewModel.OnClose();
            deviceTabItemViewModel.Dispose();
            // A cloud logout is sent only if the SN was still in the alive set. AddAliveDevice
            // runs only for Online logins, so other devices end up on the error log instead.
            if (DeviceMqttDataFactory.RemoveAliveDevice(deviceTabItemViewModel.DeviceInfo.SN))
            {
                // The logout is not awaited, so its DeviceConfig reset runs after this method has
                // returned.
                Task.Run(async () =>
                {
                    await DeviceMqttDataFactory.Logout(deviceTabItemViewModel.DeviceInfo);
                    deviceTabItemViewModel.DeviceInfo.DeviceConfig = new Module.DAL.Model.DeviceConfigModel();
                });
            }
            else
            {
                Logger.Instance.Error("RemoveAliveDevice--Error>>");
            }
            // This runs right away, usually before the background logout finishes.
            deviceTabItemViewModel.DeviceInfo.CloudDeviceConfig = null;
        }

        private DeviceTabItemViewModel GetDevice(Module.DAL.Model.DeviceInfoModel deviceInfo)
        {
            // Get resolves a fresh tab view model.
            DeviceTabItemViewModel deviceTabItemViewModel = Get<DeviceTabItemViewModel>();
            deviceInfo.DataFromCloud = false;
            // The task is started and not awaited. The lambda captures the deviceInfo parameter
            // itself, so when ReadAllFixedData returns first, the lines below read the replaced
            // object.
            Task.Run(async () =>
            {
                deviceTabItemViewModel.CurrentRecordViewModel = Get<RecordViewModel>();
                // This branch tests State, while the module and status choices below test
                // LoginWay.
                if (deviceInfo.State == Module.DAL.Enum.StateEnum.Online)
                {
                    deviceInfo = await DeviceMqttDataFactory.ReadAllFixedData(deviceInfo);
                    // The configuration pages read the meter only for a config without a BaudRate, and
                    // the new config a device starts with has one.
                    deviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(deviceInfo);
                }
            });

            // When a fingerprint exists for the SN, its LiveData JSON is deserialized into the
            // device's Fingerprint.
            DAL.Model.FingerprintModel fingerprint = DAL.Model.DataFactory.GetFingerprintItem(deviceInfo.SN);
            if (!fingerprint.IsNull())
            {
                deviceInfo.Fingerprint = Newtonsoft.Json.JsonConvert.DeserializeObject<DAL.Model.LiveDataModel>(fingerprint.LiveData);
            }
            deviceTabItemViewModel.DeviceInfo = deviceInfo;
            // Any LoginWay other than Offline loads module lists for the device's Identification;
            // Offline loads the cloud lists, which take no device argument.
            if (deviceInfo.LoginWay != Module.DAL.Enum.StateEnum.Offline)
            {
                deviceTabItemViewModel.DiagnositicItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetModuleItem(deviceTabItemViewModel.DeviceInfo.Identification, DAL.DAO.ModuleKind.Diagnositic));
                deviceTabItemViewModel.LogbookItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetModuleItem(deviceTabItemViewModel.DeviceInfo.Identification, DAL.DAO.ModuleKind.Logbook));
                deviceTabItemViewModel.ConfigItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetModuleItem(deviceTabItemViewModel.DeviceInfo.Identification, DAL.DAO.ModuleKind.Config));
            }
            else
            {
                deviceTabItemViewModel.DiagnositicItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetCloudModuleItem(Module.DAL.DAO.ModuleKind.Diagnositic));
                deviceTabItemViewModel.LogbookItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetCloudModuleItem(Module.DAL.DAO.ModuleKind.Logbook));
                deviceTabItemViewModel.ConfigItems = new ObservableCollection<DAL.Model.ModuleItemModel>(DAL.Model.DataFactory.GetCloudModuleItem(Module.DAL.DAO.ModuleKind.Config));
            }
            // Status is true only for an Online login and null otherwise, so the view can tell a
            // live device from one that is not live.
            if (deviceInfo.LoginWay == Module.DAL.Enum.StateEnum.Online)
            {
                deviceTabItemViewModel.Status = true;
                // Pairs with RemoveAliveDevice in CloseTabItem, which decides whether a logout is
                // sent.
                DeviceMqttDataFactory.AddAliveDevice(deviceInfo.SN);
                // Live data publishing starts only for Online logins.
                deviceTabItemViewModel.PublicLiveData();
            }
            else
            {
                deviceTabItemViewModel.Status = null;
            }
            // Prism setup is done before OnLoad starts the tab's subscriptions.
            deviceTabItemViewModel.IniPrismControl();
            // The tab hears playback, language changes and manual refreshes until CloseTabItem
            // calls its OnClose.
            deviceTabItemViewModel.OnLoad();
            return deviceTabItemViewModel;
        }

        #endregion
    }
}
