using GalriTra.Base.ViewModel;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.Workbench.Config.ViewModels;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_devicesiteinfo_contract")]
    public partial class UCDeviceSiteInfo : UserControl
    {
        public UCDeviceSiteInfo()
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
        public DeviceSiteInfoViewModel ViewModel
        {
            get { return this.DataContext as DeviceSiteInfoViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Time zone enter the combobox drop-down menu contains the input appropriate data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbTimezone_KeyUp(object sender, KeyEventArgs e)
        {
            // Filters the full list held by the view model, not the currently shown subset, so
            // deleting characters widens the results again. Matching is case sensitive.
            var _list = ViewModel.TimeZoneInfoItems.Where(
               item => item.DisplayName.Contains(this.cmbTimezone.Text.Trim())).ToList();
            // Replacing ItemsSource replaces the XAML binding with a plain list until the mouse
            // capture handler restores it.
            this.cmbTimezone.ItemsSource = _list;
            // The drop-down is opened after each key so the filtered matches are visible while
            // typing.
            this.cmbTimezone.IsDropDownOpen = true;
        }

        /// <summary>
        /// Time zone Combox lost focus event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbTimezone_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Time zone Combobox gets the mouse event after the focus is lost
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbTimezone_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Restores the full time zone list once the drop-down releases the mouse, so the next
            // open shows every zone.
            this.cmbTimezone.ItemsSource = ViewModel.TimeZoneInfoItems;
        }
    }
}
