/*
 * Scan popup that MEF creates anew for each request, with its WinScanViewModel as DataContext.
 * Load, unload and close are forwarded to the view model, and the view model closes the window by
 * raising CloseEvent, which is subscribed on load. The file also holds a converter that maps a
 * StateEnum value to a flag for one member given as the binding parameter, and maps the flag back
 * to a state.
 */
using GalriTra.Module.Base.ViewModel;
using Prism.Events;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GalriTra.Util;

namespace GalriTra.Module.Base.Windows
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowScan : GalriTra.Util.Control.PopupWindow
    {
        public WindowScan()
        {
            InitializeComponent();
            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
                    // The subscription exists only when a view model is present; without one, the
                    // view model has no way to close the window.
                    this.ViewModel.CloseEvent += new Action(ViewModel_CloseEvent);
                }
            };
            this.Unloaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.Unload();
                }
            };
            this.Closed += (object sender, EventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    // Runs however the window was closed, including through CloseEvent.
                    this.ViewModel.OnClose();
                }
            };
        }

        void ViewModel_CloseEvent()
        {
            this.Close();
        }

        [Import]
        public WinScanViewModel ViewModel
        {
            get { return this.DataContext as WinScanViewModel; }
            set { this.DataContext = value; }
        }
    }
    /// <summary>
    /// Compares a StateEnum source value with the StateEnum passed as ConverterParameter, so a
    /// control can be bound to one member of the enum.
    /// </summary>
    public class StateEnumToBooleanConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both value and parameter must be StateEnum values. A bound value equal to the
            // parameter gives true, and any other member gives false.
            return (GalriTra.Module.DAL.Enum.StateEnum)value == (GalriTra.Module.DAL.Enum.StateEnum)parameter;
        }

        /// <summary>
        /// Checked maps to the parameter state; unchecked, null or text that does not parse as a
        /// boolean all give Null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = GalriTra.Module.DAL.Enum.StateEnum.Null;
            if (value == null) return result;
            bool state = true;
            // The Null fallback means that unchecking a control sets the bound property to Null
            // instead of keeping its previous state.
            if (Boolean.TryParse(value.ToString(), out state))
                result = state ? (GalriTra.Module.DAL.Enum.StateEnum)parameter : result;
            return result;
        }
    }
}
