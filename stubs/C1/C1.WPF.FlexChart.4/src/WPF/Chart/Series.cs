// Stand-in for C1.WPF.Chart.Series (ComponentOne, not served by any registry here).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using C1.Chart;

namespace C1.WPF.Chart
{
    /// <summary>
    /// One series of a <see cref="C1FlexChart"/>: the property named by Binding (Y) of each item of
    /// its ItemsSource, or of the chart's. A Freezable, so XAML bindings on it see the chart's
    /// DataContext; any change, also to the items, redraws the chart.
    /// </summary>
    public class Series : Freezable
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(Series), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(string), typeof(Series));

        public static readonly DependencyProperty BindingXProperty =
            DependencyProperty.Register("BindingX", typeof(string), typeof(Series));

        public static readonly DependencyProperty SeriesNameProperty =
            DependencyProperty.Register("SeriesName", typeof(string), typeof(Series));

        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(ChartStyle), typeof(Series));

        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(SeriesVisibility), typeof(Series), new PropertyMetadata(SeriesVisibility.Visible));

        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(ChartType?), typeof(Series));

        /// <summary>
        /// The items of this series; when null the chart's ItemsSource is used.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The item property giving Y; when empty the item itself is the value.
        /// </summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// The item property giving X; when empty the chart's BindingX is used.
        /// </summary>
        public string BindingX
        {
            get { return (string)GetValue(BindingXProperty); }
            set { SetValue(BindingXProperty, value); }
        }

        public string SeriesName
        {
            get { return (string)GetValue(SeriesNameProperty); }
            set { SetValue(SeriesNameProperty, value); }
        }

        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public SeriesVisibility Visibility
        {
            get { return (SeriesVisibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// How this series is drawn; when null, as the chart's ChartType says.
        /// </summary>
        public ChartType? ChartType
        {
            get { return (ChartType?)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new Series();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (Series)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
        }

        /// <summary>
        /// Items may change on any thread; the chart hears of it on the series' own.
        /// </summary>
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
