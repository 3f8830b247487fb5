/*
 * A MEF part for the I/O configuration screen, exported under a string contract and created anew
 * per import, whose imported view model is kept as the DataContext. Loaded and Unloaded pass the
 * control's arrival in and departure from the visual tree on to the view model's OnLoad and
 * Unload.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Config.ViewModels;

namespace GalriTra.Module.Workbench.Config.Views
{
    /// <summary>
    /// UCIOConfiguration.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_ioconfiguration_contract")]
    public partial class UCIOConfiguration : UserControl
    {
        public UCIOConfiguration()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
                    // Set after OnLoad, so OnLoad runs before the view model holds a reference to
                    // this control.
                    this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.Unload();
                }
            };
        }

        [Import]
        public IOConfigurationViewModel ViewModel
        {
            get { return this.DataContext as IOConfigurationViewModel; }
            set { this.DataContext = value; }
        }
    }
}
