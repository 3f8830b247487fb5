// Stand-in for C1.WPF.Docking.C1DockTabControl (ComponentOne, not served by any registry here).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Docking
{
    /// <summary>
    /// A tab control that docks in a <see cref="C1DockControl"/>. Hiding it (DockMode Hidden) sets
    /// its Visibility to Hidden and raises ItemDockModeChanged on the dock control holding it.
    /// </summary>
    public class C1DockTabControl : TabControl
    {
        public static readonly DependencyProperty CanUserFloatProperty =
            DependencyProperty.Register("CanUserFloat", typeof(bool), typeof(C1DockTabControl), new PropertyMetadata(true));

        public static readonly DependencyProperty DockModeProperty =
            DependencyProperty.Register("DockMode", typeof(DockMode), typeof(C1DockTabControl), new PropertyMetadata(DockMode.Docked, OnDockModeChanged));

        /// <summary>
        /// Kept with the layout; this stand-in never floats a pane.
        /// </summary>
        public bool CanUserFloat
        {
            get { return (bool)GetValue(CanUserFloatProperty); }
            set { SetValue(CanUserFloatProperty, value); }
        }

        public DockMode DockMode
        {
            get { return (DockMode)GetValue(DockModeProperty); }
            set { SetValue(DockModeProperty, value); }
        }

        private static void OnDockModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (C1DockTabControl)d;
            tabControl.Visibility = tabControl.DockMode == DockMode.Hidden ? Visibility.Hidden : Visibility.Visible;
            DependencyObject parent = tabControl;
            while (parent != null && !(parent is C1DockControl))
            {
                parent = LogicalTreeHelper.GetParent(parent) ?? (parent is Visual ? VisualTreeHelper.GetParent(parent) : null);
            }
            (parent as C1DockControl)?.OnItemDockModeChanged();
        }
    }
}
