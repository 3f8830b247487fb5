/*
 * Hosts the device self-test view. The MEF-imported view model is stored as the DataContext, gets
 * OnLoad and then this control on each Loaded, and gets Unload on each Unloaded. Two handlers
 * shape input: wheel input over a DataGrid is re-raised from the grid, and releasing the left
 * button on an image toggles its height.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.Workbench.Config.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_deviceselftest_contracts")]
    public partial class UCDeviceSelfTest : UserControl
    {
        public UCDeviceSelfTest()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                if (this.ViewModel != null)
                { this.ViewModel.OnLoad();
                    this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (s, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        [System.ComponentModel.Composition.Import]
        public DeviceSelfTestViewModel ViewModel
        {
            get
            {
                return this.DataContext as DeviceSelfTestViewModel;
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
            // Copies the wheel event's device, timestamp and delta into a fresh MouseWheel event
            // raised on the grid. The preview event itself is not marked handled.
            var eventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArgs.RoutedEvent = MouseWheelEvent;
            eventArgs.Source = sender;
            sndr.RaiseEvent(eventArgs);
        }

        /// <summary>
        /// Double click the event of Image control to switch its height
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            // The comparison is exact: only a height of exactly 150 grows to 500. Any other value,
            // including an unset NaN height, becomes 150, so the first release on an image of
            // another size shrinks it.
            if (image.Height == 150)
            {
                image.Height = 500;
            }
            else
            {
                image.Height = 150;
            }
        }
    }
}
