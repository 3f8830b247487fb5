// Stand-in for C1.WPF.C1Chart.DataSeries (ComponentOne, not served by any registry here).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// One series of a <see cref="C1Chart"/>: the numbers in ValuesSource. A Freezable, so XAML
    /// bindings on it see the chart's DataContext; any change, also to the values, redraws the chart.
    /// </summary>
    public class DataSeries : Freezable
    {
        public static readonly DependencyProperty ValuesSourceProperty =
            DependencyProperty.Register("ValuesSource", typeof(IEnumerable), typeof(DataSeries), new PropertyMetadata(null, OnSourceChanged));

        /// <summary>
        /// Raised with the new plot element as sender each time one of this series' points is drawn.
        /// </summary>
        public event EventHandler PlotElementLoaded;

        public IEnumerable ValuesSource
        {
            get { return (IEnumerable)GetValue(ValuesSourceProperty); }
            set { SetValue(ValuesSourceProperty, value); }
        }

        internal void OnPlotElementLoaded(PlotElement plotElement)
        {
            PlotElementLoaded?.Invoke(plotElement, EventArgs.Empty);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataSeries();
        }

        /// <summary>
        /// Follows the changes of a source that reports them, on whatever thread they happen.
        /// </summary>
        protected static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (DataSeries)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                WritePreamble();
                WritePostscript();
            }));
        }
    }
}
