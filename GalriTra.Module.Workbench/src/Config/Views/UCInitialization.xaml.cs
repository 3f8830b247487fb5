/*
 * A MEF part for the initialization screen, created anew per import, with the imported view model
 * kept as the DataContext. Loaded calls OnLoad and then hands the control to the view model, and
 * Unloaded calls Unload. It also re-raises DataGrid wheel input so that enclosing controls can
 * scroll.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalriTra.Module.Workbench.Config.ViewModels;

namespace GalriTra.Module.Workbench.Config.Views
{
    /// <summary>
    ///  UCInitialization.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_initialization_contract")]
    public partial class UCInitialization : UserControl
    {
        public UCInitialization()
        {
            this.InitializeComponent();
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

        [Import]
        public InitializationViewModel ViewModel
        {
            get { return this.DataContext as InitializationViewModel; }
            set { this.DataContext = value; }
        }
        /// <summary>
        /// Raised on the grid, the copy bubbles from the grid up to its ancestors and skips the
        /// grid's own inner scroller, which lies below it. The original preview event is not marked
        /// handled, so it keeps its normal route.
        /// </summary>
        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;   //获取原来的DataGrid
            MouseWheelEventArgs arg2 = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            arg2.RoutedEvent = DataGrid.MouseWheelEvent;
            arg2.Source = sender;
            grid.RaiseEvent(arg2);   //重新引发鼠标滚轮事件，使其冒泡到父控件
        }
    }
}
