// Stand-in for C1.WPF.Docking.C1DockGroup (ComponentOne, not served by any registry here).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Docking
{
    /// <summary>
    /// A group of docked items, laid out in equal parts one below the other (Vertical) or side by
    /// side (Horizontal).
    /// </summary>
    public class C1DockGroup : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1DockGroup), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        public C1DockGroup()
        {
            ItemsPanel = CreatePanel(Orientation);
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// A panel template giving each item an equal part of the room in the given direction.
        /// </summary>
        internal static ItemsPanelTemplate CreatePanel(Orientation orientation)
        {
            var panel = new FrameworkElementFactory(typeof(UniformGrid));
            panel.SetValue(orientation == Orientation.Vertical ? UniformGrid.ColumnsProperty : UniformGrid.RowsProperty, 1);
            return new ItemsPanelTemplate(panel);
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1DockGroup)d).ItemsPanel = CreatePanel((Orientation)e.NewValue);
        }
    }
}
