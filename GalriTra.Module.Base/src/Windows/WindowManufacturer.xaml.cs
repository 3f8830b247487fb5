/*
 * Dialog that looks up a dynamic password for the device serial number typed into txtDeviceSN.
 * Confirm is enabled for any non-empty serial and calls CloudGetDynamicPassword. On success it
 * shows ResultString as the dynamic password and the result's Code in the second box, and on
 * failure it shows a cloud data warning. The window stays open after either outcome; only Cancel
 * closes it, with DialogResult false.
 */
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Control;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowManufacturer.xaml 的交互逻辑
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowManufacturer : PopupWindow
    {
        public WindowManufacturer()
        {
            InitializeComponent();

            this.btnCancel.Click += (sender, e) =>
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
                        return !string.IsNullOrEmpty(txtDeviceSN.Text);
                    },
                    ExecuteCallback = obj =>
                    {
                        // The call runs synchronously on the UI thread, so the window does not
                        // respond until it returns.
                        var result = DeviceHttpDataFactory.CloudGetDynamicPassword(txtDeviceSN.Text);
                        if (result.ResultBool)
                        {
                            txtError.Visibility = Visibility.Hidden;
                            txtDynamicPassword.Text = result.ResultString;
                            // The result's Code value, not a separate field, fills the second
                            // password box.
                            txtQuerPassword.Text = result.Code;
                        }
                        else
                        {
                            txtError.Visibility = Visibility.Visible;
                            txtError.Text = Resource.Strings.Txt_dlg_CloudData_warnning;
                        }
                    },
                };
            }
        }
    }
}
