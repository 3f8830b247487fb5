// Stand-in for C1.WPF.C1Chart.C1Chart (ComponentOne, not served by any registry here): a plain
// chart that draws its data as bars, or as lines with markers for XY series.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// Draws the series of its Data. Plain series are bars side by side in one slot per point,
    /// named by ItemNames; when any series is an XYDataSeries all are drawn as lines with markers
    /// (plain ones against the point index). Each point is a <see cref="PlotElement"/>, and its
    /// series' PlotElementLoaded is raised once it is shown.
    /// </summary>
    public class C1Chart : Canvas
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(ChartData), typeof(C1Chart), new PropertyMetadata(null, OnDataChanged));

        private static readonly Brush[] Palette =
        {
            Brushes.SteelBlue, Brushes.OrangeRed, Brushes.SeaGreen, Brushes.Goldenrod,
            Brushes.MediumPurple, Brushes.Crimson, Brushes.Teal, Brushes.SaddleBrown,
        };

        private bool rebuildPending;

        public C1Chart()
        {
            Data = new ChartData();
            Background = Brushes.Transparent;
            ClipToBounds = true;
            SizeChanged += (sender, e) => ScheduleRebuild();
        }

        public ChartData Data
        {
            get { return (ChartData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (C1Chart)d;
            if (e.OldValue is ChartData oldData)
            {
                oldData.Changed -= chart.OnDataContentChanged;
            }
            if (e.NewValue is ChartData newData)
            {
                newData.Changed += chart.OnDataContentChanged;
            }
            chart.ScheduleRebuild();
        }

        private void OnDataContentChanged(object sender, EventArgs e)
        {
            ScheduleRebuild();
        }

        /// <summary>
        /// Redraws once for any number of changes made together.
        /// </summary>
        private void ScheduleRebuild()
        {
            if (rebuildPending) return;
            rebuildPending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                rebuildPending = false;
                Rebuild();
            }));
        }

        private void Rebuild()
        {
            Children.Clear();
            if (Data == null) return;
            var plot = new Rect(45, 10, Math.Max(0, ActualWidth - 55), Math.Max(0, ActualHeight - 35));
            List<DataSeries> series = Data.Children.ToList();
            List<double[]> values = series.Select(s => ToValues(s.ValuesSource)).ToList();
            string[] names = (Data.ItemNames ?? new string[0]).Cast<object>().Select(n => Convert.ToString(n, CultureInfo.CurrentCulture)).ToArray();
            // Here, any XYDataSeries in Data turns every series into lines with markers, and there
            // is no chart-type setting; ComponentOne's chart chooses its drawing from its
            // ChartType instead.
            bool xy = series.Any(s => s is XYDataSeries);
            List<double[]> xValues = series.Select((s, i) => s is XYDataSeries xySeries ? ToValues(xySeries.XValuesSource) : Enumerable.Range(0, values[i].Length).Select(n => (double)n).ToArray()).ToList();

            double yMin = values.SelectMany(v => v).DefaultIfEmpty(0).Min();
            double yMax = values.SelectMany(v => v).DefaultIfEmpty(1).Max();
            int slots = Math.Max(names.Length, values.Select(v => v.Length).DefaultIfEmpty(0).Max());
            double xMin = -0.5, xMax = slots - 0.5;
            if (xy)
            {
                xMin = xValues.SelectMany(v => v).DefaultIfEmpty(0).Min();
                xMax = xValues.SelectMany(v => v).DefaultIfEmpty(1).Max();
            }
            else
            {
                // Bars stand on zero.
                yMin = Math.Min(yMin, 0);
                yMax = Math.Max(yMax, 0);
            }
            if (!(yMax > yMin)) yMax = yMin + 1;
            if (!(xMax > xMin)) xMax = xMin + 1;
            Func<double, double> toX = x => plot.Left + (x - xMin) / (xMax - xMin) * plot.Width;
            Func<double, double> toY = y => plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height;

            Children.Add(new Line { X1 = plot.Left, Y1 = plot.Bottom, X2 = plot.Right, Y2 = plot.Bottom, Stroke = Brushes.Gray });
            Children.Add(new Line { X1 = plot.Left, Y1 = plot.Top, X2 = plot.Left, Y2 = plot.Bottom, Stroke = Brushes.Gray });
            // The value axis gets only two labels here, its minimum and its maximum, with no ticks
            // or gridlines between them; ComponentOne's chart annotates its axes at regular
            // intervals. In the same way, the plot area keeps fixed margins of 45 pixels at the
            // left and 35 below, however wide the labels are.
            AddLabel(yMax.ToString("G4", CultureInfo.CurrentCulture), 0, plot.Top - 7);
            AddLabel(yMin.ToString("G4", CultureInfo.CurrentCulture), 0, plot.Bottom - 7);
            if (xy)
            {
                AddLabel(xMin.ToString("G4", CultureInfo.CurrentCulture), plot.Left, plot.Bottom + 2);
                AddLabel(xMax.ToString("G4", CultureInfo.CurrentCulture), plot.Right - 30, plot.Bottom + 2);
            }
            else
            {
                for (int i = 0; i < names.Length; i++)
                {
                    AddLabel(names[i], toX(i) - 8, plot.Bottom + 2);
                }
            }

            double barWidth = slots == 0 ? 0 : plot.Width / slots * 0.8 / Math.Max(1, series.Count);
            for (int s = 0; s < series.Count; s++)
            {
                Brush brush = Palette[s % Palette.Length];
                int count = Math.Min(values[s].Length, xValues[s].Length);
                if (xy && count > 1)
                {
                    var line = new Polyline { Stroke = brush, StrokeThickness = 2 };
                    for (int i = 0; i < count; i++)
                    {
                        line.Points.Add(new Point(toX(xValues[s][i]), toY(values[s][i])));
                    }
                    Children.Add(line);
                }
                for (int i = 0; i < count; i++)
                {
                    var dataPoint = new DataPoint { Name = i < names.Length ? names[i] : "", SeriesIndex = s, PointIndex = i, Value = values[s][i] };
                    PlotElement element;
                    if (xy)
                    {
                        element = new PlotElement(new EllipseGeometry(new Point(3, 3), 3, 3), dataPoint) { Fill = brush };
                        SetLeft(element, toX(xValues[s][i]) - 3);
                        SetTop(element, toY(values[s][i]) - 3);
                    }
                    else
                    {
                        double top = toY(Math.Max(values[s][i], 0));
                        double height = Math.Abs(toY(values[s][i]) - toY(0));
                        element = new PlotElement(new RectangleGeometry(new Rect(0, 0, barWidth, height)), dataPoint) { Fill = brush };
                        SetLeft(element, toX(i) - barWidth * series.Count / 2 + barWidth * s);
                        SetTop(element, top);
                    }
                    DataSeries owner = series[s];
                    element.Loaded += (sender, e) => owner.OnPlotElementLoaded((PlotElement)sender);
                    Children.Add(element);
                }
            }
        }

        private void AddLabel(string text, double left, double top)
        {
            var label = new TextBlock { Text = text, FontSize = 10 };
            SetLeft(label, left);
            SetTop(label, top);
            Children.Add(label);
        }

        /// <summary>
        /// The numbers of a source; null gives none. Anything else in it counts as 0.
        /// </summary>
        private static double[] ToValues(IEnumerable source)
        {
            if (source == null) return new double[0];
            try
            {
                return source.Cast<object>().Select(v => v is IConvertible c ? c.ToDouble(CultureInfo.InvariantCulture) : 0).ToArray();
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException)
            {
                return new double[0];
            }
        }
    }
}
