/*
 * Docking tab view that hands its lifecycle to a MEF-imported DeviceShowViewModel, which it keeps
 * as its DataContext: Loaded calls OnLoad and Unloaded calls Unload, and each call is skipped
 * while no such view model is set.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.CloudShow.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.CloudShow.Views
{
    /// <summary>
    /// UCDeviceShow.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCDeviceShow : C1.WPF.Docking.C1DockTabControl
    {
        public UCDeviceShow()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => {
                if (ViewModel != null)
                    ViewModel.OnLoad();
            };
            this.Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                    ViewModel.Unload();
            };

        }
        /// <summary>
        /// The getter reads through 'as', so a DataContext of any other type counts as null and the
        /// lifecycle handlers do nothing.
        /// </summary>
        [Import]
        public DeviceShowViewModel ViewModel { get => DataContext as DeviceShowViewModel; set => DataContext = value; }
    }
}
