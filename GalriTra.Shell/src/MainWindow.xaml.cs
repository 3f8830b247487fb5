using CommonServiceLocator;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.Base.Windows;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.CloudShow.Views;
using GalriTra.Resource;
using GalriTra.Shell.ViewModel;
using GalriTra.Shell.Views;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Shell
{
    /// <summary>
    /// The main window: the device tree, the device tabs, the app tiles, and the menu that opens
    /// the dialogs. Parts come from the service locator the bootstrapper set.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly DeviceTabViewModel deviceTabViewModel = ServiceLocator.Current.GetInstance<DeviceTabViewModel>();

        public MainWindow()
        {
            InitializeComponent();
            treeDevices.ItemsSource = NodeFactory.Root.Nodes;
            modules.Content = ServiceLocator.Current.GetInstance<UCModules>();
            DataContext = deviceTabViewModel;
            // The tabs open on LoginDeviceParameter, which the view model hears from now on.
            deviceTabViewModel.OnLoad();
            Closed += (sender, e) => deviceTabViewModel.Unload();
        }

        private void Workbench_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source == workbench)
            {
                deviceTabViewModel.SelectionChangedCommand.Execute(workbench.SelectedItem);
            }
        }

        private void Scan_Click(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<WindowScan>().ShowDialog();
        }

        /// <summary>
        /// Opens the login dialog for the device selected in the tree.
        /// </summary>
        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (treeDevices.SelectedItem is DeviceViewModel device)
            {
                var windowLogin = ServiceLocator.Current.GetInstance<WindowLogin>();
                windowLogin.ViewModel.DeviceInfo = device.DeviceInfo;
                windowLogin.ShowDialog();
            }
        }

        /// <summary>
        /// The new device goes into the group selected in the tree, if any. A device already listed
        /// goes in as stored, keeping its address, user and cloud settings.
        /// </summary>
        private void AddDevice_Click(object sender, RoutedEventArgs e)
        {
            var windowAddDevice = new WindowAddDevice();
            if (windowAddDevice.ShowDialog() == true)
            {
                NodeFactory.AddDevice(Listed(windowAddDevice.ReturnValue), (treeDevices.SelectedItem as GroupViewModel)?.ID ?? "");
            }
        }

        /// <summary>
        /// The tree's instance of a device with this SN, else the device itself.
        /// </summary>
        private static DeviceInfoModel Listed(DeviceInfoModel device)
        {
            return NodeFactory.Root.Groups[0].Nodes.OfType<DeviceViewModel>().FirstOrDefault(node => node.SN == device.SN)?.DeviceInfo ?? device;
        }

        /// <summary>
        /// Writes the selected device, with its records and fingerprints, to a device file.
        /// </summary>
        private async void ExportDevice_Click(object sender, RoutedEventArgs e)
        {
            if (!(treeDevices.SelectedItem is DeviceViewModel device))
            {
                return;
            }
            var sfd = new Microsoft.Win32.SaveFileDialog { FileName = device.SN, DefaultExt = GlobalDataParameter.DeviceDefaultExt, AddExtension = true, InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath };
            if (sfd.ShowDialog() != true)
            {
                return;
            }
            if (await Task.Run(() => DataMigrationFactory.ExportDevice(sfd.FileName, device.SN, progress => { })))
            {
                WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully);
            }
            else
            {
                WinMessageBox.Warnning(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads a device file into the group selected in the tree, if any; a file that holds no
        /// device, or is no device file, imports nothing.
        /// </summary>
        private async void ImportDevice_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new Microsoft.Win32.OpenFileDialog { DefaultExt = GlobalDataParameter.DeviceDefaultExt, Filter = "Device|*." + GlobalDataParameter.DeviceDefaultExt, InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath };
            if (ofd.ShowDialog() != true)
            {
                return;
            }
            var groupID = (treeDevices.SelectedItem as GroupViewModel)?.ID ?? "";
            var device = DataMigrationFactory.GetImportDeviceSN(ofd.FileName) == "" ? null
                : await Task.Run(() => DataMigrationFactory.ImportDevice(ofd.FileName, groupID, progress => { }));
            if (device == null)
            {
                WinMessageBox.Warnning(Strings.Txt_dlg_Import_Failed, WinMessageBoxButtons.OK);
                return;
            }
            NodeFactory.AddDeviceToGroup(Listed(device));
            WinMessageBox.Info(Strings.Txt_dlg_Import_Successfully);
        }

        /// <summary>
        /// A name already taken by a group, or by a built-in one, is refused as a rename is.
        /// </summary>
        private void AddGroup_Click(object sender, RoutedEventArgs e)
        {
            var windowAddGroup = new WindowAddGroup();
            if (windowAddGroup.ShowDialog() == true)
            {
                if (DataFactory.GetGroup(windowAddGroup.ReturnValue))
                {
                    WinMessageBox.Warnning(Strings.Txt_dlg_Group_Name_Repetitive, WinMessageBoxButtons.OK);
                    return;
                }
                NodeFactory.AddGroup(windowAddGroup.ReturnValue);
            }
        }

        /// <summary>
        /// Removes the selected device from its group (and from the program once it is in none), or
        /// the selected user group; the all-devices and recently-opened groups stay.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (treeDevices.SelectedItem is DeviceViewModel device
                && WinMessageBox.Warnning(Strings.Txt_dlg_DeleteDevice_warning) == true)
            {
                NodeFactory.DeleteGroupDevice(device);
            }
            else if (treeDevices.SelectedItem is GroupViewModel group && group.GroupEnum == GroupEnum.Normal
                && WinMessageBox.Warnning(Strings.Txt_dlg_DeleteGroup_warnning) == true)
            {
                NodeFactory.DeleteGroup(group);
            }
        }

        /// <summary>
        /// Reads the live data of every open device once, while manual refresh is on.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            deviceTabViewModel.Publish(new ManualRefreshParameter());
        }

        /// <summary>
        /// One cloud show window: an open one is brought to the front, since every window takes
        /// the shown devices that any of them publishes.
        /// </summary>
        private void CloudShow_Click(object sender, RoutedEventArgs e)
        {
            var open = Application.Current.Windows.OfType<WindowDevicesShow>().FirstOrDefault();
            if (open != null)
            {
                open.Activate();
                return;
            }
            ServiceLocator.Current.GetInstance<WindowDevicesShow>().Show();
        }

        /// <summary>
        /// Settings, network connection, help or about, by the menu item's Tag. The settings also
        /// hold the shortcut list, saved when the window closes.
        /// </summary>
        private void Custom_Click(object sender, RoutedEventArgs e)
        {
            var windowCustom = ServiceLocator.Current.GetInstance<WindowCustom>();
            var mainViewModel = ServiceLocator.Current.GetInstance<MainViewModel>();
            ((TabControl)windowCustom.Content).Items.Add(new TabItem { Header = "Shortcuts", Content = new UCHotkeyList { ItemSource = mainViewModel.Hotkeys } });
            windowCustom.ShowWithType((string)((MenuItem)sender).Tag);
            mainViewModel.SaveHotkeys();
        }

        /// <summary>
        /// The manufacturer window, after a manufacturer login to the cloud.
        /// </summary>
        private void Manufacturer_Click(object sender, RoutedEventArgs e)
        {
            var windowLoginManufacturer = ServiceLocator.Current.GetInstance<WindowLoginManufacturer>();
            windowLoginManufacturer.ShowDialog();
            if (windowLoginManufacturer.Result == MessageBoxResult.OK)
            {
                ServiceLocator.Current.GetInstance<WindowManufacturer>().ShowDialog();
            }
        }
    }
}
