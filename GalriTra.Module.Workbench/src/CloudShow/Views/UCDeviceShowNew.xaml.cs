/*
 * A user control whose DataContext is its DeviceShowViewModel. Loading the control starts the
 * model's polling through OnLoad, and unloading stops it through Unload; both are skipped while no
 * model is set.
 */
using GalriTra.Module.Workbench.CloudShow.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;


namespace GalriTra.Module.Workbench.CloudShow.Views
{
    /// <summary>
    /// UCDeviceShowNew.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCDeviceShowNew : UserControl
    {
        public UCDeviceShowNew()
        {
            InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                }
            };

            this.Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
            };
        }

        /// <summary>
        /// Because the model is exported NonShared, each control gets its own instance. The getter
        /// returns null if the DataContext holds another type.
        /// </summary>
        [Import]
        public DeviceShowViewModel ViewModel
        {
            get { return this.DataContext as DeviceShowViewModel; }
            set { this.DataContext = value; }
        }
    }
}
