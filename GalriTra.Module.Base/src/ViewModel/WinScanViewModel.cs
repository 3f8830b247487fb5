using GalriTra.Base.ViewModel;
using GalriTra.Module.Base.Windows;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Extension;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// The scan dialog: finds meters over UDP, by broadcast or at one given address, and lists
    /// them; a listed meter is logged in (or opened offline) through the login dialog. Each
    /// window gets its own instance.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WinScanViewModel : RegionViewModel
    {
        private bool isIP;
        private bool isPort;
        private string ip = "";
        private int port = GlobalDataParameter.UDPServerPort;
        /// <summary>
        /// The broadcast reply handler stays attached to the UDP server once added, so it is added
        /// once per instance and repeated scans do not report each meter twice.
        /// </summary>
        private bool isListening;

        /// <summary>
        /// Asks the window to close: raised once a meter of the list has been opened.
        /// </summary>
        public event Action CloseEvent;

        /// <summary>
        /// The meters that answered the last scan, one per SN, in the order they answered.
        /// </summary>
        public ObservableCollection<DeviceInfoModel> Devices { get; } = new ObservableCollection<DeviceInfoModel>();

        /// <summary>
        /// Scan the one address in IP instead of broadcasting.
        /// </summary>
        public bool IsIP { get => isIP; set => SetProperty(ref isIP, value); }

        /// <summary>
        /// Send to the UDP port in Port instead of the meters' default port.
        /// </summary>
        public bool IsPort { get => isPort; set => SetProperty(ref isPort, value); }

        public string IP { get => ip; set => SetProperty(ref ip, value); }

        public int Port { get => port; set => SetProperty(ref port, value); }

        /// <summary>
        /// Replies reach the list from the UDP thread, so the view reads it under its lock. The
        /// first scan starts when the window is shown.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            BindingOperations.EnableCollectionSynchronization(Devices, Devices);
            Subscribe<LoginDeviceParameter>(DeviceOpened);
            ScanCommand.Execute(null);
        }

        public override void OnClose()
        {
            base.OnClose();
            Unsubscribe<LoginDeviceParameter>(DeviceOpened);
            DeviceUDPDataFactory.StopUDP();
        }

        public ICommand ScanCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => !IsIP || IPAddress.TryParse(IP, out _),
            ExecuteCallback = async obj => await Scan()
        };

        /// <summary>
        /// Opens the login dialog for the meter given as parameter. Scanning stops first, so the
        /// login reply reaches the login alone.
        /// </summary>
        public ICommand LoginCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => obj is DeviceInfoModel,
            ExecuteCallback = obj =>
            {
                DeviceUDPDataFactory.StopUDP();
                WindowLogin windowLogin = Get<WindowLogin>();
                windowLogin.ViewModel.DeviceInfo = (DeviceInfoModel)obj;
                windowLogin.ShowDialog();
            }
        };

        /// <summary>
        /// Clears the list and sends a discover: to IP alone when IsIP is set (one reply, or none
        /// after the UDP timeout), else as a broadcast answered by every meter on the network.
        /// </summary>
        public async Task Scan()
        {
            lock (Devices)
            {
                Devices.Clear();
            }
            int toPort = IsPort ? Port : -1;
            if (IsIP)
            {
                await DeviceUDPDataFactory.StartScan(string.Empty, AddDevice, IP, toPort);
            }
            else
            {
                DeviceUDPDataFactory.StartUDPForScan();
                await DeviceUDPDataFactory.StartBroadcastScan(string.Empty, AddDevice, port: toPort, isBegin: !isListening);
                isListening = true;
            }
        }

        /// <summary>
        /// Null stands for a failed or timed-out query and adds nothing; a meter already listed is
        /// not added again.
        /// </summary>
        private void AddDevice(DeviceInfoModel deviceInfo)
        {
            lock (Devices)
            {
                if (!deviceInfo.IsNull() && !Devices.Any(device => device.SN == deviceInfo.SN))
                {
                    Devices.Add(deviceInfo);
                }
            }
        }

        private void DeviceOpened(LoginDeviceParameter loginDeviceParameter)
        {
            CloseEvent?.Invoke();
        }
    }
}
