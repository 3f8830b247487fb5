/*
 * Hosts the calibration view. MEF supplies the view model, which is stored as the DataContext;
 * Loaded runs its OnLoad and then hands it this control, and Unloaded calls Unload. Wheel input
 * over a DataGrid is re-raised as a MouseWheel event from the grid.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.Workbench.Config.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_calibration_contracts")]
    public partial class UCCalibration : UserControl
    {
        public UCCalibration()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                // OnLoad runs before CurrentDependencyObject is set here, and neither happens
                // without an imported view model.
                if (this.ViewModel != null)
                { this.ViewModel.OnLoad(); this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (s, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        [System.ComponentModel.Composition.Import]
        public CalibrationViewModel ViewModel
        {
            get
            {
                return this.DataContext as CalibrationViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        /// <summary>
        /// Enable scrolling with mouse wheel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var sndr = sender as DataGrid;
            // A new MouseWheel event with the same device, timestamp and delta is raised from the
            // grid itself. The original preview event is not marked handled and keeps routing.
            var eventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArgs.RoutedEvent = MouseWheelEvent;
            eventArgs.Source = sender;
            sndr.RaiseEvent(eventArgs);
        }
    }
}
