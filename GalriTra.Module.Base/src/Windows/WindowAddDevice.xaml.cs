/*
 * Modal dialog that collects a device name, serial number and model and returns them as a
 * DeviceInfoModel. Cancel sets DialogResult false. Confirm is enabled only when all three fields
 * have non-blank text; it then fills ReturnValue, stamps OpenTime with the current time and sets
 * DialogResult true. The model choices are built from the comma-separated descriptions of
 * DeviceModelEnum.
 */
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util;
using GalriTra.Util.Control;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowAddDevice.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAddDevice : PopupWindow
    {
        /// <summary>
        /// Null until Confirm runs, so callers should read it only after ShowDialog returned true.
        /// </summary>
        public DeviceInfoModel ReturnValue { get; private set; }

        public WindowAddDevice()
        {
            InitializeComponent();

            btnCancel.Click += (sender, e) =>
            {
                this.DialogResult = false;
                this.Close();
            };
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Rebuilt on every read. Each enum value maps to one field of its comma-separated
        /// description, field 7 when GlobalDataParameter.IsAmerican is set and field 0 otherwise;
        /// in the American case, a description with fewer than eight fields throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Dictionary<DeviceModelEnum, string> DeviceModelItems
        {
            get
            {
                var items = new Dictionary<DeviceModelEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DeviceModelEnum)))
                {
                    var name = "";
                    if (GlobalDataParameter.IsAmerican)
                        name = ((DeviceModelEnum)item).GetEnumMyDescription().Split(',')[7];
                    else
                        name = ((DeviceModelEnum)item).GetEnumMyDescription().Split(',')[0];

                    items.Add((DeviceModelEnum)item, name);
                }
                return items;
            }
        }

        /// <summary>
        /// A new command object is created on each property read.
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = obj =>
                    {
                        return !string.IsNullOrWhiteSpace(txtDeviceName.Text) && !string.IsNullOrWhiteSpace(txtSN.Text) && !string.IsNullOrWhiteSpace(cmbDeviceModel.Text);
                    },
                    ExecuteCallback = obj =>
                    {
                        ReturnValue = new DeviceInfoModel();
                        ReturnValue.Name = txtDeviceName.Text;
                        ReturnValue.SN = txtSN.Text;
                        // Unboxing throws if SelectedValue is null or is not a DeviceModelEnum.
                        ReturnValue.Model = (DeviceModelEnum)cmbDeviceModel.SelectedValue;
                        ReturnValue.OpenTime = DateTime.Now;
                        this.DialogResult = true;
                        this.Close();
                    },
                };
            }
        }
    }
}
