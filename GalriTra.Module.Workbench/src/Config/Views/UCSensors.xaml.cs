/*
 * A MEF part for the sensors screen, created anew per import, whose imported view model lives as
 * the DataContext. Loaded calls OnLoad and then passes the control to the view model, and Unloaded
 * calls Unload.
 */
using GalriTra.Module.Workbench.Config.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Config.Views
{
    /// <summary>
    /// UCSensors.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_sensors_contract")]
    public partial class UCSensors : UserControl
    {
        [Import]
        public GalriTra.Module.Workbench.Config.ViewModels.SensorsViewModel ViewModel
        {
            get { return this.DataContext as SensorsViewModel; }
            set { this.DataContext = value; }
        }

        public UCSensors()
        {
            this.InitializeComponent();
            // WPF raises Loaded again each time the control re-enters the visual tree, so OnLoad
            // and the assignment can run more than once for one instance.
            this.Loaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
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

    }
}
