/*
 * A user control exported under the contract name workbench_deviceinformation_contract, so an
 * importer must ask for it by that name. Its DataContext is a DeviceInformationViewModel, which is
 * loaded and unloaded along with the control; both calls are skipped while no model is set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_deviceinformation_contract")]
    public partial class UCDeviceInformation : UserControl
    {
        public UCDeviceInformation()
        {
            InitializeComponent();

            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                }
            };

            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
            };
        }

        /// <summary>
        /// MEF fills this import when it composes the control. The getter returns null if the
        /// DataContext holds another type.
        /// </summary>
        [Import]
        public DeviceInformationViewModel ViewModel
        {
            get { return DataContext as DeviceInformationViewModel; }
            set { DataContext = value; }
        }
    }
}
