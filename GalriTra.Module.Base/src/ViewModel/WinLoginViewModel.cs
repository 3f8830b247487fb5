using GalriTra.Base.ViewModel;
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// The login dialog for one meter (DeviceInfo, set by the opener): logs in over UDP with a
    /// user and password, or opens the meter offline with a chosen identification. Either way the
    /// meter is saved to the device list when new and LoginDeviceParameter is published, on which
    /// the device tabs open it. Each window gets its own instance.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WinLoginViewModel : RegionViewModel
    {
        private DeviceInfoModel deviceInfo;
        private string user;
        private IdentificationEnum identification;
        private bool isLoading;

        /// <summary>
        /// Asks the window to close: raised once the meter has been opened.
        /// </summary>
        public event Action CloseEvent;

        /// <summary>
        /// The meter to open; an online login needs its IP and port, and its Random, which a meter
        /// from the device list has not yet. Setting it takes its user as the default user.
        /// </summary>
        public DeviceInfoModel DeviceInfo
        {
            get { return deviceInfo; }
            set
            {
                SetProperty(ref deviceInfo, value);
                User = value?.User;
            }
        }

        public string User { get => user; set => SetProperty(ref user, value); }

        /// <summary>
        /// The identification an offline opening takes.
        /// </summary>
        public IdentificationEnum Identification { get => identification; set => SetProperty(ref identification, value); }

        /// <summary>
        /// True while a login waits for the meter's answer.
        /// </summary>
        public bool IsLoading { get => isLoading; set => SetProperty(ref isLoading, value); }

        public Dictionary<IdentificationEnum, string> IdentificationItems
        {
            get
            {
                Dictionary<IdentificationEnum, string> dic = new Dictionary<IdentificationEnum, string>();
                foreach (IdentificationEnum itemEnum in System.Enum.GetValues(typeof(IdentificationEnum)))
                {
                    dic.Add(itemEnum, Strings.GetString(itemEnum.GetEnumDescription()));
                }
                return dic;
            }
        }

        /// <summary>
        /// Logs in with the password of the PasswordBox given as parameter.
        /// </summary>
        public ICommand LoginCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => !IsLoading && !DeviceInfo.IsNull() && !DeviceInfo.IP.IsNullOrEmpty() && !User.IsNullOrEmpty(),
            ExecuteCallback = async obj => await Login((obj as PasswordBox)?.Password)
        };

        public ICommand OfflineCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => !IsLoading && !DeviceInfo.IsNull(),
            ExecuteCallback = obj => OpenOffline()
        };

        /// <summary>
        /// Sends the login, after finding the meter first when it has no Random; the answer arrives
        /// on the UDP thread. A refused, failed or unanswered login leaves the dialog open with a
        /// warning.
        /// </summary>
        public async Task Login(string password)
        {
            IsLoading = true;
            TakeListed();
            DeviceInfo.User = User;
            DeviceInfo.PassWord = password;
            DeviceInfo.LoginWay = StateEnum.Online;
            if (DeviceInfo.Random.IsNullOrEmpty() && !await FindRandom())
            {
                AfterLogin(null);
                return;
            }
            await DeviceUDPDataFactory.Login(DeviceInfo, AfterLogin);
        }

        /// <summary>
        /// Asks the meter at its IP and port for its Random, as the scan dialog finds one; false
        /// when it does not answer.
        /// </summary>
        public async Task<bool> FindRandom()
        {
            var found = new TaskCompletionSource<DeviceInfoModel>();
            await DeviceUDPDataFactory.StartScan(string.Empty, found.SetResult, DeviceInfo.IP, DeviceInfo.Port);
            DeviceInfo.Random = (await found.Task)?.Random;
            return !DeviceInfo.Random.IsNullOrEmpty();
        }

        private void AfterLogin(DeviceInfoModel loginDevice)
        {
            IsLoading = false;
            RunOnUIThread(() =>
            {
                if (loginDevice.IsNull() || loginDevice.State != StateEnum.Online)
                {
                    WinMessageBox.Warnning(Strings.Txt_dlg_Login_Failed, WinMessageBoxButtons.OK);
                    return;
                }
                Open();
            });
        }

        /// <summary>
        /// Opens the meter without a connection: its modules are then those of the cloud.
        /// </summary>
        public void OpenOffline()
        {
            TakeListed();
            DeviceInfo.LoginWay = StateEnum.Offline;
            DeviceInfo.State = StateEnum.Offline;
            DeviceInfo.Identification = Identification;
            Open();
        }

        /// <summary>
        /// A listed meter from the scan is opened as the tree's instance, which keeps its stored name
        /// and cloud settings and orders the recently opened group, with the address and Random the
        /// scan found. The field is set, not DeviceInfo, which would reset the user typed in.
        /// </summary>
        private void TakeListed()
        {
            var listed = NodeFactory.Root.Groups[0].Nodes.OfType<DeviceViewModel>().FirstOrDefault(device => device.SN == DeviceInfo.SN)?.DeviceInfo;
            if (!listed.IsNull() && listed != DeviceInfo)
            {
                listed.IP = DeviceInfo.IP;
                listed.Port = DeviceInfo.Port;
                listed.Random = DeviceInfo.Random;
                deviceInfo = listed;
            }
        }

        private void Open()
        {
            if (DataFactory.GetDeviceItem(DeviceInfo.SN).IsNull())
            {
                NodeFactory.AddDevice(DeviceInfo);
            }
            // The dialog closes before the meter is handed on, so a scan dialog that closes on
            // the same event is no longer covered by it.
            CloseEvent?.Invoke();
            Publish(new LoginDeviceParameter { DeviceInfo = DeviceInfo });
        }
    }
}
