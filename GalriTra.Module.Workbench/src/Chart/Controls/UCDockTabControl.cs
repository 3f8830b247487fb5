/*
 * Tab control for the docking library whose template buttons switch between a maximise and a
 * restore state. Once loaded, it finds the buttons named btnMax and btnRestore in its template and
 * wires them so that one of them is shown at a time. Maximising caps MaxHeight and MaxWidth at the
 * screen work area. The internal ActualDockSizeMode property applies the same work-area cap
 * whenever its value changes.
 */
using C1.WPF.Docking;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Chart.Controls
{
    public class UCDockTabControl : C1DockTabControl
    {
        /// <summary>
        /// No default is given, so the value starts at the enum's default, maximize. The callback
        /// runs only when a new value differs from the current one.
        /// </summary>
        internal static readonly DependencyProperty ActualDockSizeModeProperty =
        DependencyProperty.Register("ActualDockSizeModeProperty", typeof(SizeMode), typeof(UCDockTabControl), new PropertyMetadata(OnActualDockSizeModePropertyChanged));

        public UCDockTabControl()
        {
            this.Loaded += new RoutedEventHandler((sender, e) =>
            {
                InitializeEvent();
            });
        }

        internal SizeMode ActualDockSizeMode
        {
            get { return (SizeMode)GetValue(ActualDockSizeModeProperty); }
            set { SetValue(ActualDockSizeModeProperty, value); }
        }

        private static void OnActualDockSizeModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uCDockTabControl = d as UCDockTabControl;
            uCDockTabControl.ChangeVisualStateDockSizeMode();
        }
        protected void ChangeVisualStateDockSizeMode()
        {
            switch (ActualDockSizeMode)
            {
                case SizeMode.maximize:
                    this.MaxHeight = SystemParameters.WorkArea.Height;
                    this.MaxWidth = SystemParameters.WorkArea.Width;
                    break;
                case SizeMode.restore:
                    this.MaxHeight = SystemParameters.WorkArea.Height;
                    this.MaxWidth = SystemParameters.WorkArea.Width;
                    break;
            }
        }

        /// <summary>
        /// This runs on Loaded because template parts can be found by name only after the template
        /// has been applied. If a button is missing from the template, its handler is not attached.
        /// </summary>
        private void InitializeEvent()
        {
            var ct = this.Template;
            Button maxBtn = ct.FindName("btnMax", this) as Button;//收窄按钮
            Button btnResore = ct.FindName("btnRestore", this) as Button;//还原按钮
            if (maxBtn != null)
            {
                maxBtn.Click += new RoutedEventHandler((sender, e) =>
                {
                    this.MaxHeight = SystemParameters.WorkArea.Height;
                    this.MaxWidth = SystemParameters.WorkArea.Width;
                    maxBtn.Visibility = Visibility.Collapsed;
                    btnResore.Visibility = Visibility.Visible;
                });
            }
            if (btnResore != null)
            {
                btnResore.Click += new RoutedEventHandler((sender, e) =>
                {
                    // Restoring only swaps the buttons back; the MaxHeight and MaxWidth set on
                    // maximising stay in place.
                    maxBtn.Visibility = Visibility.Visible;
                    btnResore.Visibility = Visibility.Collapsed;
                });
            }
        }
    }
    public enum SizeMode
    {
        maximize,
        restore
    }
}
