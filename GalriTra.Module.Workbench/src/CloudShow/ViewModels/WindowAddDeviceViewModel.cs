using GalriTra.Base.ViewModel;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using CommonServiceLocator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Events;

namespace GalriTra.Module.Workbench.CloudShow.ViewModels
{
    /// <summary>
    /// The cloud show window's model: the devices that can be shown, and marking one for the show.
    /// A device is marked by logging it in to the cloud (token and cloud config), setting
    /// IsCloudShow and saving it; AddDeviceShowParameter then brings it to the window.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    public class WindowAddDeviceViewModel : RegionViewModel
    {
        private List<DeviceInfoModel> devices = new List<DeviceInfoModel>();
        private DeviceInfoModel selectedDevice;
        private readonly HashSet<string> shown = new HashSet<string>();

        /// <summary>
        /// Takes the devices of the device tree and brings back those already marked for the show,
        /// each logged in to the cloud off the UI thread; one whose login fails is left out.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            Subscribe<RemoveDeviceShowParameter>(RemoveDeviceShow, ThreadOption.UIThread);
            Devices = NodeFactory.Root.Groups[0].Nodes.OfType<DeviceViewModel>().Select(node => node.DeviceInfo).ToList();
            foreach (DeviceInfoModel device in Devices.Where(item => item.IsCloudShow))
            {
                Task.Run(() =>
                {
                    if (DeviceHttpDataFactory.IniCloudConfiData(device))
                    {
                        RunOnUIThread(() =>
                        {
                            shown.Add(device.SN);
                            Publish(new AddDeviceShowParameter { SN = device.SN, DeviceInfo = device.MapTo<DeviceInfoModel, DeviceInfoModel>() });
                        });
                    }
                    else
                    {
                        Logger.Instance.Warning("Cloud show: no cloud data for " + device.SN);
                    }
                });
            }
        }

        public override void Unload()
        {
            base.Unload();
            Unsubscribe<RemoveDeviceShowParameter>(RemoveDeviceShow);
        }

        /// <summary>
        /// The window removes its copy of the device; the tree's instance is unmarked too.
        /// </summary>
        private void RemoveDeviceShow(RemoveDeviceShowParameter removeDeviceShowParameter)
        {
            shown.Remove(removeDeviceShowParameter.SN);
            Devices.Where(device => device.SN == removeDeviceShowParameter.SN).ToList().ForEach(device => device.IsCloudShow = false);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private ObservableCollection<DeviceShowViewModel> items = new ObservableCollection<DeviceShowViewModel>();

        /// <summary>
        /// Assigning Items raises no change notification, so bound views keep the old collection.
        /// Change its contents instead.
        /// </summary>
        public ObservableCollection<DeviceShowViewModel> Items
        {
            get { return items; }
            set
            {
                items = value;
            }

        }

        /// <summary>
        /// All devices of the device tree.
        /// </summary>
        public List<DeviceInfoModel> Devices
        {
            get { return devices; }
            set { SetProperty(ref devices, value); }
        }

        public DeviceInfoModel SelectedDevice
        {
            get { return selectedDevice; }
            set { SetProperty(ref selectedDevice, value); }
        }

        /// <summary>
        /// Marks the selected device for the show; a device already shown cannot be added again,
        /// while a marked one that could not be brought back when the window opened can.
        /// </summary>
        public ICommand AddDeviceCommand => new GenericCommand
        {
            CanExecuteCallback = obj => SelectedDevice != null && !(SelectedDevice.IsCloudShow && shown.Contains(SelectedDevice.SN)),
            ExecuteCallback = obj => AddDevice(SelectedDevice)
        };

        private void AddDevice(DeviceInfoModel device)
        {
            if (!DeviceHttpDataFactory.IniCloudConfiData(device))
            {
                WinMessageBox.Warnning(Strings.Txt_dlg_CloudData_warnning, WinMessageBoxButtons.OK);
                return;
            }
            device.IsCloudShow = true;
            NodeFactory.UpdateDevice(device);
            shown.Add(device.SN);
            // The show polls its own copy: a tab of the same device clears the cloud data of the
            // tree's instance when it closes.
            Publish(new AddDeviceShowParameter { SN = device.SN, DeviceInfo = device.MapTo<DeviceInfoModel, DeviceInfoModel>() });
        }
    }
}
