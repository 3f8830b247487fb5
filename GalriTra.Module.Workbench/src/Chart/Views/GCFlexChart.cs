/*
 * Wraps the chart in bindable dependency properties so a view model can supply its series, the X
 * and Y axis ranges and the two axis titles through data binding. Each property's change callback
 * copies the new value straight onto the matching part of the base chart: the series list is
 * cleared and refilled, and each axis value is written to AxisX or AxisY. The properties are
 * independent of one another, so they may be set in any order, and nothing flows back from the
 * chart into them.
 */
using System.Collections;
using System.Collections.Generic;
using C1.WPF.Chart;
using System.Windows;

namespace GalriTra.Module.Workbench.Chart.Views
{
    public class GCFlexChart : C1.WPF.Chart.C1FlexChart
    {
        /// <summary>
        /// The bound value must be null or an IEnumerable&lt;Series&gt;, because the callback casts
        /// it to that type. Only replacing the whole value runs the callback, so adding to or
        /// removing from the same collection instance is not mirrored onto the chart.
        /// </summary>
        public static readonly DependencyProperty SeriesDataProperty =
        DependencyProperty.Register("SeriesData", typeof(IEnumerable), typeof(GCFlexChart),
            new PropertyMetadata(SeriesListChangedCallback));

        public IEnumerable SeriesData
        {
            get { return (IEnumerable)GetValue(SeriesDataProperty); }
            set { SetValue(SeriesDataProperty, value); }
        }

        private static void SeriesListChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var newValue = (IEnumerable<Series>)e.NewValue;
            // Clearing before the null check means setting SeriesData to null empties the chart,
            // and any new list replaces the old series instead of being appended to them.
            flexChart.Series.Clear();
            if (newValue == null)
            {
                return;
            }
            foreach (Series series in newValue)
            {
                flexChart.Series.Add(series);
            }
        }


        //-------------------------------坐标轴-------------------------------
        //y 轴最大值
        public static readonly DependencyProperty MaxAxisProperty =
           DependencyProperty.Register("MaxAxis", typeof(float), typeof(GCFlexChart),
               new PropertyMetadata(MaxAxisChangedCallback));

        /// <summary>
        /// Registered as float with no explicit default, so WPF gives it 0; assigning 0 to a new
        /// control raises no callback, leaving AxisY.Max at the chart's own value until a different
        /// number is set.
        /// </summary>
        public float MaxAxis
        {
            get { return (float)GetValue(MaxAxisProperty); }
            set { SetValue(MaxAxisProperty, value); }
        }

        private static void MaxAxisChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (float)e.OldValue;
            var newValue = (float)e.NewValue;
            // WPF already skips the callback when the value is unchanged, so this comparison only
            // repeats that check before the value reaches the axis.
            if (newValue != oldValue)
            {
                flexChart.AxisY.Max = newValue;
            }
        }

        //y 轴最小值
        public static readonly DependencyProperty MinAxisProperty =
           DependencyProperty.Register("MinAxis", typeof(float), typeof(GCFlexChart),
               new PropertyMetadata(MinAxisChangedCallback));

        /// <summary>
        /// Same pattern as MaxAxis, feeding AxisY.Min; nothing here checks that MinAxis stays below
        /// MaxAxis, so the binding source has to keep the pair consistent.
        /// </summary>
        public float MinAxis
        {
            get { return (float)GetValue(MinAxisProperty); }
            set { SetValue(MinAxisProperty, value); }
        }

        private static void MinAxisChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (float)e.OldValue;
            var newValue = (float)e.NewValue;
            if (newValue != oldValue)
            {
                flexChart.AxisY.Min = newValue;
            }
        }

        //X 轴最大值
        public static readonly DependencyProperty MaxAxisXProperty =
           DependencyProperty.Register("MaxAxisX", typeof(float), typeof(GCFlexChart),
               new PropertyMetadata(MaxAxisXChangedCallback));

        /// <summary>
        /// The X-axis pair mirrors the Y-axis pair: MaxAxisX goes to AxisX.Max and MinAxisX to
        /// AxisX.Min, each starting from a default of 0.
        /// </summary>
        public float MaxAxisX
        {
            get { return (float)GetValue(MaxAxisXProperty); }
            set { SetValue(MaxAxisXProperty, value); }
        }

        private static void MaxAxisXChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (float)e.OldValue;
            var newValue = (float)e.NewValue;
            if (newValue != oldValue)
            {
                flexChart.AxisX.Max = newValue;
            }
        }

        //X 轴最小值
        public static readonly DependencyProperty MinAxisXProperty =
           DependencyProperty.Register("MinAxisX", typeof(float), typeof(GCFlexChart),
               new PropertyMetadata(MinAxisXChangedCallback));

        public float MinAxisX
        {
            get { return (float)GetValue(MinAxisXProperty); }
            set { SetValue(MinAxisXProperty, value); }
        }

        private static void MinAxisXChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (float)e.OldValue;
            var newValue = (float)e.NewValue;
            if (newValue != oldValue)
            {
                flexChart.AxisX.Min = newValue;
            }
        }

        //x轴标题
        public static readonly DependencyProperty TitleXProperty =
         DependencyProperty.Register("TitleX", typeof(string), typeof(GCFlexChart),
             new PropertyMetadata(TitleXChangedCallback));

        public string TitleX
        {
            get { return (string)GetValue(TitleXProperty); }
            set { SetValue(TitleXProperty, value); }
        }

        private static void TitleXChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (string)e.OldValue;
            var newValue = (string)e.NewValue;
            // String != compares contents, so setting an equal title again is ignored, and setting
            // null passes null through to the axis title.
            if (newValue != oldValue)
            {
                flexChart.AxisX.Title = newValue;
            }
        }

        //y轴标题
        public static readonly DependencyProperty TitleYProperty =
         DependencyProperty.Register("TitleY", typeof(string), typeof(GCFlexChart),
             new PropertyMetadata(TitleYChangedCallback));

        /// <summary>
        /// TitleY follows TitleX exactly, writing to AxisY.Title instead.
        /// </summary>
        public string TitleY
        {
            get { return (string)GetValue(TitleYProperty); }
            set { SetValue(TitleYProperty, value); }
        }

        private static void TitleYChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            GCFlexChart flexChart = sender as GCFlexChart;
            var oldValue = (string)e.OldValue;
            var newValue = (string)e.NewValue;
            if (newValue != oldValue)
            {
                flexChart.AxisY.Title = newValue;
            }
        }
    }
}
