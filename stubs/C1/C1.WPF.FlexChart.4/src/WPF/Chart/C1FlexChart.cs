// Stand-in for C1.WPF.Chart.C1FlexChart (ComponentOne, not served by any registry here): a plain
// chart that draws its series as columns, lines or markers over two axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using C1.Chart;

namespace C1.WPF.Chart
{
    /// <summary>
    /// Draws each visible series over AxisX and AxisY. X comes from BindingX (numbers and dates
    /// as they are, other values as categories at 0, 1, 2, ...; the item's index when unset), Y
    /// from the series' Binding. An axis whose Min or Max is NaN takes that end from the data.
    /// </summary>
    [ContentProperty("Series")]
    public class C1FlexChart : Control
    {
        private static readonly DependencyPropertyKey SeriesPropertyKey =
            DependencyProperty.RegisterReadOnly("Series", typeof(FreezableCollection<Series>), typeof(C1FlexChart), new PropertyMetadata(null));

        public static readonly DependencyProperty SeriesProperty = SeriesPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(C1FlexChart), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty BindingXProperty =
            DependencyProperty.Register("BindingX", typeof(string), typeof(C1FlexChart), new PropertyMetadata(null, OnChartChanged));

        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(ChartType), typeof(C1FlexChart), new PropertyMetadata(ChartType.Column, OnChartChanged));

        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyProperty.Register("ToolTipContent", typeof(object), typeof(C1FlexChart));

        private static readonly Brush[] Palette =
        {
            Brushes.SteelBlue, Brushes.OrangeRed, Brushes.SeaGreen, Brushes.Goldenrod,
            Brushes.MediumPurple, Brushes.Crimson, Brushes.Teal, Brushes.SaddleBrown,
        };

        private static readonly Regex ToolTipField = new Regex(@"\{(seriesName|x|y)(?::([^}]*))?\}");

        private Axis axisX;
        private Axis axisY;
        private int updateCount;
        private bool changedDuringUpdate;

        public C1FlexChart()
        {
            var series = new FreezableCollection<Series>();
            SetValue(SeriesPropertyKey, series);
            // Adding, removing or changing a series (or its items) raises Changed on the collection.
            series.Changed += (sender, e) => Invalidate();
            AxisX = new Axis();
            AxisY = new Axis();
            Focusable = false;
        }

        public FreezableCollection<Series> Series
        {
            get { return (FreezableCollection<Series>)GetValue(SeriesProperty); }
        }

        /// <summary>
        /// The items every series without its own ItemsSource draws.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The item property giving X.
        /// </summary>
        public string BindingX
        {
            get { return (string)GetValue(BindingXProperty); }
            set { SetValue(BindingXProperty, value); }
        }

        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// The tooltip over a point; in a text, {seriesName}, {x} and {y} (with an optional
        /// format, as {y:f2}) stand for the nearest point's values.
        /// </summary>
        public object ToolTipContent
        {
            get { return GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }

        public Axis AxisX
        {
            get { return axisX; }
            set { axisX = value; axisX.Owner = this; Invalidate(); }
        }

        public Axis AxisY
        {
            get { return axisY; }
            set { axisY = value; axisY.Owner = this; Invalidate(); }
        }

        /// <summary>
        /// The area the data is drawn in, in pixels relative to the chart.
        /// </summary>
        public Rect PlotRect
        {
            // In this stub the plot area keeps fixed margins of 60 pixels left, 20 top, 10 right
            // and 40 bottom, whatever the labels, titles or legend need. The ComponentOne chart
            // sizes its plot area from its axes, their labels and titles, and its legend.
            get { return new Rect(60, 20, Math.Max(0, ActualWidth - 70), Math.Max(0, ActualHeight - 60)); }
        }

        /// <summary>
        /// Holds off redrawing until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && changedDuringUpdate)
            {
                changedDuringUpdate = false;
                Invalidate();
            }
        }

        /// <summary>
        /// The data values (X, Y) at a pixel position relative to the chart.
        /// </summary>
        public Point PointToData(Point point)
        {
            Rect plot = PlotRect;
            Rect range = GetRange(GetPlots(out _, out _));
            return new Point(
                range.Left + (point.X - plot.Left) / Math.Max(plot.Width, 1) * range.Width,
                range.Bottom - (point.Y - plot.Top) / Math.Max(plot.Height, 1) * range.Height);
        }

        internal void Invalidate()
        {
            if (updateCount > 0)
            {
                changedDuringUpdate = true;
            }
            else if (Dispatcher.CheckAccess())
            {
                InvalidateVisual();
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(InvalidateVisual));
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            Rect plot = PlotRect;
            List<Plot> plots = GetPlots(out List<string> categories, out bool dateX);
            Rect range = GetRange(plots);
            Brush textBrush = Foreground ?? Brushes.Black;
            var axisPen = new Pen(Brushes.Gray, 1);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);

            // Axis ends, categories and titles.
            DrawText(drawingContext, FormatY(range.Bottom), new Point(plot.Left - 4, plot.Top), textBrush, 1, 0.5);
            DrawText(drawingContext, FormatY(range.Top), new Point(plot.Left - 4, plot.Bottom), textBrush, 1, 0.5);
            if (categories.Count > 0)
            {
                for (int i = 0; i < categories.Count; i++)
                {
                    DrawText(drawingContext, categories[i], new Point(ToPixel(new Point(i, range.Top), plot, range).X, plot.Bottom + 2), textBrush, 0.5, 0);
                }
            }
            else
            {
                DrawText(drawingContext, FormatX(range.Left, dateX, null), new Point(plot.Left, plot.Bottom + 2), textBrush, 0, 0);
                DrawText(drawingContext, FormatX(range.Right, dateX, null), new Point(plot.Right, plot.Bottom + 2), textBrush, 1, 0);
            }
            DrawText(drawingContext, AxisX.Title, new Point(plot.Left + plot.Width / 2, plot.Bottom + 20), textBrush, 0.5, 0);
            DrawText(drawingContext, AxisY.Title, new Point(4, 2), textBrush, 0, 0);

            // Legend along the top.
            double legendX = plot.Right;
            // This stub always draws the legend as a row along the top, right-aligned, with no way
            // to move it. The ComponentOne chart has a configurable legend position, which
            // defaults to the right side of the chart.
            foreach (var item in plots.Where(p => !string.IsNullOrEmpty(p.Series.SeriesName)).Reverse())
            {
                var text = CreateText(item.Series.SeriesName, textBrush);
                legendX -= text.Width + 16;
                drawingContext.DrawRectangle(item.Brush, null, new Rect(legendX, 6, 8, 8));
                drawingContext.DrawText(text, new Point(legendX + 11, 2));
            }

            drawingContext.PushClip(new RectangleGeometry(plot));
            int columns = plots.Count;
            for (int s = 0; s < plots.Count; s++)
            {
                Plot item = plots[s];
                var pen = new Pen(item.Brush, item.Series.Style?.StrokeThickness ?? 1);
                Point[] points = item.Points.Select(p => ToPixel(p, plot, range)).ToArray();
                ChartType chartType = item.Series.ChartType ?? ChartType;
                if (chartType == ChartType.Column)
                {
                    double width = Math.Max(1, plot.Width / Math.Max(1, Math.Max(range.Width, points.Length)) * 0.8 / Math.Max(1, columns));
                    double zero = ToPixel(new Point(0, Math.Min(Math.Max(0, range.Top), range.Bottom)), plot, range).Y;
                    foreach (var point in points)
                    {
                        double left = point.X - width * columns / 2 + width * s;
                        drawingContext.DrawRectangle(item.Series.Style?.Fill ?? item.Brush, null, new Rect(new Point(left, zero), new Point(left + width, point.Y)));
                    }
                }
                else if (chartType == ChartType.Line)
                {
                    for (int i = 1; i < points.Length; i++)
                    {
                        drawingContext.DrawLine(pen, points[i - 1], points[i]);
                    }
                }
                else
                {
                    foreach (var point in points)
                    {
                        drawingContext.DrawEllipse(item.Series.Style?.Fill ?? item.Brush, null, point, 3, 3);
                    }
                }
            }
            drawingContext.Pop();
        }

        /// <summary>
        /// Shows the tooltip text for the point nearest the mouse, within 10 pixels.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!(ToolTipContent is string template))
            {
                ToolTip = ToolTipContent;
                return;
            }
            Point mouse = e.GetPosition(this);
            Rect plot = PlotRect;
            List<Plot> plots = GetPlots(out List<string> categories, out bool dateX);
            Rect range = GetRange(plots);
            double best = 10;
            string text = null;
            foreach (var item in plots)
            {
                foreach (var point in item.Points)
                {
                    double distance = (ToPixel(point, plot, range) - mouse).Length;
                    if (distance <= best)
                    {
                        best = distance;
                        // Only {seriesName}, {x} and {y} are replaced here, and any other field
                        // stays in the text as written. The ComponentOne chart's tooltip templates
                        // also accept further fields, such as {value} and properties of the data
                        // item.
                        text = ToolTipField.Replace(template, m =>
                            m.Groups[1].Value == "seriesName" ? item.Series.SeriesName
                            : m.Groups[1].Value == "y" ? point.Y.ToString(m.Groups[2].Success ? m.Groups[2].Value : "G", CultureInfo.CurrentCulture)
                            : categories.Count > 0 ? categories[(int)point.X] : FormatX(point.X, dateX, m.Groups[2].Success ? m.Groups[2].Value : null));
                    }
                }
            }
            ToolTip = text;
        }

        private static void OnChartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexChart)d).Invalidate();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (C1FlexChart)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= chart.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += chart.OnItemsChanged;
            }
            chart.Invalidate();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// The points of each visible series; categories holds the X texts when X is not numeric.
        /// </summary>
        private List<Plot> GetPlots(out List<string> categories, out bool dateX)
        {
            categories = new List<string>();
            dateX = false;
            var plots = new List<Plot>();
            for (int s = 0; s < Series.Count; s++)
            {
                Series series = Series[s];
                if (series.Visibility == SeriesVisibility.Hidden) continue;
                string bindingX = string.IsNullOrEmpty(series.BindingX) ? BindingX : series.BindingX;
                var points = new List<Point>();
                object[] items = Snapshot(series.ItemsSource ?? ItemsSource);
                for (int i = 0; i < items.Length; i++)
                {
                    double? y = ToDouble(ReadProperty(items[i], series.Binding), out _);
                    if (y == null) continue;
                    object xValue = string.IsNullOrEmpty(bindingX) ? i : ReadProperty(items[i], bindingX);
                    double? x = ToDouble(xValue, out bool isDate);
                    dateX |= isDate;
                    if (x == null)
                    {
                        string category = Convert.ToString(xValue, CultureInfo.CurrentCulture);
                        if (!categories.Contains(category)) categories.Add(category);
                        x = categories.IndexOf(category);
                    }
                    points.Add(new Point(x.Value, y.Value));
                }
                plots.Add(new Plot { Series = series, Points = points, Brush = series.Style?.Stroke ?? Palette[s % Palette.Length] });
            }
            return plots;
        }

        /// <summary>
        /// The data range shown: the axes' limits, with NaN ends taken from the data; columns
        /// always include zero and get half a step of room at the sides.
        /// </summary>
        private Rect GetRange(List<Plot> plots)
        {
            var points = plots.SelectMany(p => p.Points).ToList();
            bool column = ChartType == ChartType.Column;
            double xMin = AxisX.Min, xMax = AxisX.Max, yMin = AxisY.Min, yMax = AxisY.Max;
            if (double.IsNaN(xMin)) xMin = (points.Count > 0 ? points.Min(p => p.X) : 0) - (column ? 0.5 : 0);
            if (double.IsNaN(xMax)) xMax = (points.Count > 0 ? points.Max(p => p.X) : 1) + (column ? 0.5 : 0);
            if (double.IsNaN(yMin)) yMin = points.Count > 0 ? points.Min(p => p.Y) : 0;
            if (double.IsNaN(yMax)) yMax = points.Count > 0 ? points.Max(p => p.Y) : 1;
            if (column && double.IsNaN(AxisY.Min)) yMin = Math.Min(yMin, 0);
            if (column && double.IsNaN(AxisY.Max)) yMax = Math.Max(yMax, 0);
            // An empty range would divide by zero.
            if (!(xMax > xMin)) xMax = xMin + 1;
            if (!(yMax > yMin)) yMax = yMin + 1;
            return new Rect(new Point(xMin, yMin), new Point(xMax, yMax));
        }

        private static Point ToPixel(Point data, Rect plot, Rect range)
        {
            return new Point(
                plot.Left + (data.X - range.Left) / range.Width * plot.Width,
                plot.Bottom - (data.Y - range.Top) / range.Height * plot.Height);
        }

        /// <summary>
        /// A copy of the items, so a list changed by another thread meanwhile does not break drawing.
        /// </summary>
        private static object[] Snapshot(IEnumerable items)
        {
            for (int attempt = 0; items != null && attempt < 3; attempt++)
            {
                try
                {
                    return items.Cast<object>().ToArray();
                }
                catch (InvalidOperationException)
                {
                }
            }
            return new object[0];
        }

        private static object ReadProperty(object item, string property)
        {
            if (item == null || string.IsNullOrEmpty(property)) return item;
            return item.GetType().GetProperty(property)?.GetValue(item);
        }

        private static double? ToDouble(object value, out bool isDate)
        {
            isDate = value is DateTime;
            if (isDate) return ((DateTime)value).ToOADate();
            if (value is IConvertible convertible && !(value is string) && !(value is Enum) && convertible.GetTypeCode() != TypeCode.Boolean)
            {
                double result = convertible.ToDouble(CultureInfo.InvariantCulture);
                return double.IsNaN(result) ? null : result;
            }
            return null;
        }

        private static string FormatY(double value)
        {
            return value.ToString("G4", CultureInfo.CurrentCulture);
        }

        private static string FormatX(double value, bool dateX, string format)
        {
            return dateX ? DateTime.FromOADate(value).ToString(format ?? "g", CultureInfo.CurrentCulture) : value.ToString(format ?? "G4", CultureInfo.CurrentCulture);
        }

        private FormattedText CreateText(string text, Brush brush)
        {
            return new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        /// <summary>
        /// Draws text with its anchor at the given fractions of its width and height.
        /// </summary>
        private void DrawText(DrawingContext drawingContext, string text, Point anchor, Brush brush, double alignX, double alignY)
        {
            if (string.IsNullOrEmpty(text)) return;
            var formatted = CreateText(text, brush);
            drawingContext.DrawText(formatted, new Point(anchor.X - formatted.Width * alignX, anchor.Y - formatted.Height * alignY));
        }

        private sealed class Plot
        {
            public Series Series;
            public List<Point> Points;
            public Brush Brush;
        }
    }
}
