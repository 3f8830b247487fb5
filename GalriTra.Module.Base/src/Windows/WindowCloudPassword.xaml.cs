/*
 * Dialog that asks for the cloud password of the device in DeviceInfo, which the caller must set
 * before Confirm runs. Confirm sends the device's cloud user, the typed password and its serial
 * number to CloudUserLogin. On success it stores the password, saves the device with
 * NodeFactory.UpdateDevice, copies the returned authorization and device ID into DeviceInfo, and
 * closes with DialogResult true. Otherwise it shows a warning and stays open.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Control;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Base.Windows
{
    public partial class WindowCloudPassword : PopupWindow
    {
        public DeviceInfoModel DeviceInfo { get; set; }
        public WindowCloudPassword()
        {
            InitializeComponent();

            btnCancel.Click += (sender, e) =>
            {
                this.DialogResult = false;
                this.Close();
            };
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = obj =>
                    {
                        return !string.IsNullOrWhiteSpace(txtPassword.Text);
                    },
                    ExecuteCallback = obj =>
                    {
                        var value = DeviceHttpDataFactory.CloudUserLogin(DeviceInfo.CloudUser, txtPassword.Text, DeviceInfo.SN);
                        if (value.ResultBool)
                        {
                            DeviceInfo.CloudPassword = txtPassword.Text;
                            NodeFactory.UpdateDevice(DeviceInfo);
                            // ResultObject is cast directly, so a successful result must carry a
                            // LoginRespond, or this throws InvalidCastException.
                            var result = (LoginRespond)value.ResultObject;

                            DeviceInfo.XAuthorization = result.XAuthorization;
                            DeviceInfo.DeviceID = result.deviceId;
                            this.DialogResult = true;
                            this.Close();
                        }
                        else
                        {
                            txtWarning.Text = Strings.Txt_dlg_CloudPassword_error_warnning;
                        }
                    },
                };
            }
        }
    }
}
