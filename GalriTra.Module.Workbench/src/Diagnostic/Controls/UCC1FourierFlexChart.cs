/*
 * Two WPF user controls wrap a chart named flexChart and add mouse panning and zooming, plus
 * dependency properties that show or hide groups of its curves. On load each control attaches
 * left-button, move, right-button and wheel handlers. A plain left drag pans the view, a Ctrl+left
 * drag draws a selection box and zooms to it on release, the wheel steps the view in or out by a
 * thirtieth of the plot area, and a right click restores fixed axis bounds. Every pan and zoom
 * first works out new plot corners in pixels and passes them to PerformZoom, which converts them
 * to data values and writes the axis limits. The zooming and dragging flags, with ptStart and
 * ptEnd, carry state from button-down through moves to button-up.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.Controls
{
    /// <summary>
    /// UCC1FourierFlexChart.xaml 的交互逻辑
    /// </summary>
    public partial class UCC1FourierFlexChart : UserControl
    {
        public UCC1FourierFlexChart()
        {
            InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                SetupChart();
            };
        }

        #region 属性定义
        /// <summary>
        /// 上曲线可见性
        /// </summary>
        public static readonly DependencyProperty UpSeriesVisibilityProperty = DependencyProperty.Register(
            "UpSeriesVisibility", typeof(C1.Chart.SeriesVisibility), typeof(UCC1FourierFlexChart), new PropertyMetadata(C1.Chart.SeriesVisibility.Visible, new PropertyChangedCallback(UpSeriesVisibilitytChangedCallback))
        );
        /// <summary>
        /// The change callback pushes each new value straight to UpSeries. Because the default is
        /// Visible, WPF runs the callback only when a different value is set, so until then the
        /// series keeps whatever visibility the XAML gives it.
        /// </summary>
        public C1.Chart.SeriesVisibility UpSeriesVisibility
        {
            get { return (C1.Chart.SeriesVisibility)this.GetValue(UpSeriesVisibilityProperty); }
            set { this.SetValue(UpSeriesVisibilityProperty, value); }
        }
        private static void UpSeriesVisibilitytChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            C1.Chart.SeriesVisibility value = (C1.Chart.SeriesVisibility)e.NewValue;
            UCC1FourierFlexChart ctrl = sender as UCC1FourierFlexChart;
            ctrl.UpSeries.Visibility = value;
        }
        public static readonly DependencyProperty DownSeriesVisibilityProperty = DependencyProperty.Register(
            "DownSeriesVisibility", typeof(C1.Chart.SeriesVisibility), typeof(UCC1FourierFlexChart), new PropertyMetadata(C1.Chart.SeriesVisibility.Visible, new PropertyChangedCallback(DownSeriesVisibilitytChangedCallback))
        );
        /// <summary>
        /// Works like UpSeriesVisibility but targets DownSeries; in this control no other chart
        /// element follows it.
        /// </summary>
        public C1.Chart.SeriesVisibility DownSeriesVisibility
        {
            get { return (C1.Chart.SeriesVisibility)this.GetValue(DownSeriesVisibilityProperty); }
            set { this.SetValue(DownSeriesVisibilityProperty, value); }
        }
        private static void DownSeriesVisibilitytChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            C1.Chart.SeriesVisibility value = (C1.Chart.SeriesVisibility)e.NewValue;
            UCC1FourierFlexChart ctrl = sender as UCC1FourierFlexChart;
            ctrl.DownSeries.Visibility = value;
        }
        /// <summary>
        /// 上曲线路径名称
        /// </summary>
        public static readonly DependencyProperty PathUpNameProperty = DependencyProperty.Register(
            "PathUpName", typeof(string), typeof(UCC1FourierFlexChart), new PropertyMetadata("")
        );
        public string PathUpName
        {
            get { return (string)this.GetValue(PathUpNameProperty); }
            set { this.SetValue(PathUpNameProperty, value); }
        }

        /// <summary>
        /// 下曲线路径名称
        /// </summary>
        public static readonly DependencyProperty PathDownNameProperty = DependencyProperty.Register(
            "PathDownName", typeof(string), typeof(UCC1FourierFlexChart), new PropertyMetadata("")
        );
        public string PathDownName
        {
            get { return (string)this.GetValue(PathDownNameProperty); }
            set { this.SetValue(PathDownNameProperty, value); }
        }

        /// <summary>
        /// 图像缩放模式
        /// </summary>
        public static readonly DependencyProperty ChartZoomProperty = DependencyProperty.Register(
            "ChartZoom", typeof(GalriTra.Module.DAL.Enum.ChartZoomEnum), typeof(UCC1FourierFlexChart), new PropertyMetadata(GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
        );
        /// <summary>
        /// Read on every wheel event, so a change takes effect on the next scroll. Box zoom and
        /// panning ignore it and always change both axes.
        /// </summary>
        public GalriTra.Module.DAL.Enum.ChartZoomEnum ChartZoom
        {
            get { return (GalriTra.Module.DAL.Enum.ChartZoomEnum)this.GetValue(ChartZoomProperty); }
            set { this.SetValue(ChartZoomProperty, value); }
        }
        #endregion
        #region 图表缩放
        /// <summary>
        /// AddHandler with handledEventsToo set to true keeps these handlers running even when the
        /// chart marks the mouse events as handled itself; a plain event subscription would miss
        /// those events.
        /// </summary>
        private void SetupChart()
        {
            flexChart.AddHandler(Grid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(flexChart_MouseLeftButtonDown), true);
            flexChart.AddHandler(Grid.MouseMoveEvent, new MouseEventHandler(flexChart_MouseMove), true);
            flexChart.AddHandler(Grid.MouseLeftButtonUpEvent, new MouseButtonEventHandler(flexChart_MouseLeftButtonUp), true);
            flexChart.AddHandler(Grid.MouseRightButtonUpEvent, new MouseButtonEventHandler(flexChart_MouseRightButtonUp), true);
            flexChart.AddHandler(Grid.MouseWheelEvent, new MouseWheelEventHandler(flexChart_MouseWheel), true);
        }
        // 拖拽和放大:
        private bool zooming = false;
        /// <summary>
        /// Together with zooming, this decides what a mouse move does: zooming redraws the
        /// selection box and dragging pans. A left button-down sets one of the two flags and the
        /// matching button-up clears it.
        /// </summary>
        private bool dragging = false;
        /// <summary>
        /// Pixel position relative to flexChart. While zooming it is the box corner fixed at
        /// button-down; while dragging it is the pointer position last processed by MouseMove.
        /// </summary>
        private Point ptStart = new Point();
        private Point ptEnd = new Point();
        // 鼠标事件处理:
        // 鼠标按下: 判断是鼠标动作是拖拽或是放大：
        private void flexChart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The test is bitwise, so Ctrl still selects box zoom when Shift or Alt is held as
            // well.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                reversibleFrameContainer.Visibility = Visibility.Visible;
                this.zooming = true;
                ptStart = e.GetPosition(this.flexChart);
                // Capturing the mouse keeps move and button-up events arriving at the chart after
                // the pointer leaves it, so the gesture can finish in flexChart_MouseLeftButtonUp.
                this.flexChart.CaptureMouse();
            }
            else
            {
                this.dragging = true;
                this.ptStart = e.GetPosition(this.flexChart);
                this.flexChart.CaptureMouse();
            }
        }
        // 鼠标移动：绘制并移动画图坐标轴;
        private void flexChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.zooming)
            {
                // Only the box is redrawn here; the axes stay as they are until the button is
                // released.
                DrawReversibleRectangle(ptStart, e.GetPosition(this.flexChart));
            }
            else if (this.dragging)
            {
                ptEnd = e.GetPosition(this.flexChart);
                // The offset is measured from the previous move event, not from button-down.
                // Example: the pointer moves 10 px right and 5 px down, so sx = 10 and sy = 5. The
                // plot corners shift 10 px left and 5 px up before conversion, which lowers the X
                // range and raises the Y range by that many pixels of data, so the curves follow
                // the pointer.
                double sx = ptEnd.X - ptStart.X;
                double sy = ptEnd.Y - ptStart.Y;
                // 以像素为单位，计算出新的图表坐标区域的边界：
                Point point1 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y - sy);
                Point point2 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y - sy);
                // 按新的边界设置坐标，移动图表：
                PerformZoom(point1, point2);
                // 更新 ptStart，以备进入下一次鼠标移动的计算
                this.ptStart = this.ptEnd;
            }
        }
        // 鼠标松开
        private void flexChart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.zooming)
            {
                this.zooming = false;
                reversibleFrameContainer.Visibility = Visibility.Hidden;
                reversibleFrame.Rect = new Rect();//隐藏框选显示
                // The release point and ptStart become opposite corners of the new view.
                // PerformZoom sorts them per axis, so the box may be dragged in any direction.
                Point ptLast = e.GetPosition(this.flexChart);
                this.PerformZoom(this.ptStart, ptLast);
                this.ptStart = new Point();
                this.flexChart.ReleaseMouseCapture();
            }
            else if (this.dragging)
            {
                // The axes already moved during MouseMove, so release only ends the pan, clears
                // the stored points and gives up the capture.
                dragging = false;
                this.ptStart = new Point();
                this.ptEnd = new Point();
                this.flexChart.ReleaseMouseCapture();
            }
        }
        // 重置图表坐标轴
        private void flexChart_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any right-button release over the chart discards the current pan and zoom.
            reset();
        }
        // 图表滚轮事件
        /// <summary>
        /// 鼠标滚轮事件，实现鼠标对图表的缩放。
        /// 以绘图区域为基准向内或向外调整坐标范围。
        /// </summary>
        private void flexChart_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point p0 = new Point();
            Point p1 = new Point();
            // 每次缩放为图表实际绘图区域的三十分之一：
            double sx = flexChart.PlotRect.Width / 30;
            // Example: a 600 × 300 px plot gives sx = 20 and sy = 10. Zooming in with XY moves
            // each edge 20 px or 10 px inward, so the new range spans 560 × 280 px of the current
            // view, about 93% per notch; zooming out spans 640 × 320 px.
            double sy = flexChart.PlotRect.Height / 30;
            // This BeginUpdate and the EndUpdate after PerformZoom bracket the whole wheel step,
            // and PerformZoom's own Begin/EndUpdate pair nests inside them.
            flexChart.BeginUpdate();
            // A negative Delta moves the edges outward and zooms out. A zero or positive Delta
            // goes to the else branch and zooms in.
            if (e.Delta < 0)
            {
                // The X and Y modes move only one axis's edges. The other axis keeps its current
                // pixel corners, so converting them back gives that axis its present range.
                if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.X)
                {
                    //  缩小X轴
                    p0 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X + sx, flexChart.PlotRect.BottomRight.Y);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.Y)
                {
                    //  缩小Y轴
                    p0 = new Point(flexChart.PlotRect.X, flexChart.PlotRect.Y - sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X, flexChart.PlotRect.BottomRight.Y + sy);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
                {
                    //  缩小XY轴
                    p0 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y - sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X + sx, flexChart.PlotRect.BottomRight.Y + sy);
                }
                
            }
            else
            {
                if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.X)
                {
                    //  放大X轴
                    p0 = new Point(flexChart.PlotRect.X + sx, flexChart.PlotRect.Y);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.Y)
                {
                    //  放大Y轴
                    p0 = new Point(flexChart.PlotRect.X, flexChart.PlotRect.Y + sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X, flexChart.PlotRect.BottomRight.Y - sy);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
                {
                    //  放大XY轴
                    p0 = new Point(flexChart.PlotRect.X + sx, flexChart.PlotRect.Y + sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y - sy);
                }
                
            }
            PerformZoom(p0, p1);
            flexChart.EndUpdate();
        }
        // 重绘矩形
        private void DrawReversibleRectangle(Point p1, Point p2)
        {
            // Min and Abs order the corners so the box is correct whichever way the pointer moves
            // from ptStart, since a WPF Rect cannot take a negative width or height.
            reversibleFrame.Rect = new Rect(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
        }
        // 设置图表坐标:
        private void PerformZoom(Point ptStart, Point ptLast)
        {
            // Both corners are converted with the current axes, so callers must compute them
            // against the view that exists before this call changes it. Min and Max are taken per
            // axis because screen Y grows downward while data Y grows upward: the top-left pixel
            // gives the lowest X but the highest Y.
            Point ptStartN = flexChart.PointToData(ptStart);
            Point ptLastN = flexChart.PointToData(ptLast);
            flexChart.BeginUpdate();
            // All four limits are set between BeginUpdate and EndUpdate so the chart applies them
            // as one change.
            flexChart.AxisX.Min = Math.Min(ptStartN.X, ptLastN.X);
            flexChart.AxisY.Min = Math.Min(ptStartN.Y, ptLastN.Y);
            flexChart.AxisX.Max = Math.Max(ptStartN.X, ptLastN.X);
            flexChart.AxisY.Max = Math.Max(ptStartN.Y, ptLastN.Y);
            flexChart.EndUpdate();
        }

        private void reset()
        {
            flexChart.BeginUpdate();
            // X goes back to the fixed range 50000 to 300000, while both Y bounds are set to NaN
            // instead of a number.
            flexChart.AxisX.Min = 50000;
            flexChart.AxisY.Min = double.NaN;
            flexChart.AxisX.Max = 300000;
            flexChart.AxisY.Max = double.NaN;
            flexChart.EndUpdate();
        }

        #endregion
    }

    /// <summary>
    /// UCC1FlexChart.xaml 的交互逻辑
    /// </summary>
    public partial class UCC1FlexChart : UserControl
    {
        public UCC1FlexChart()
        {
            InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                SetupChart();
            };
        }

        #region 属性定义
        /// <summary>
        /// 上曲线可见性
        /// </summary>
        public static readonly DependencyProperty UpSeriesVisibilityProperty = DependencyProperty.Register(
            "UpSeriesVisibility", typeof(C1.Chart.SeriesVisibility), typeof(UCC1FlexChart), new PropertyMetadata(C1.Chart.SeriesVisibility.Visible, new PropertyChangedCallback(UpSeriesVisibilitytChangedCallback))
        );
        /// <summary>
        /// The change callback copies the value to UpSeries and also to the up peak-percent series,
        /// the three up thresholds and the up crossing point, so the whole up group shows and hides
        /// together.
        /// </summary>
        public C1.Chart.SeriesVisibility UpSeriesVisibility
        {
            get { return (C1.Chart.SeriesVisibility)this.GetValue(UpSeriesVisibilityProperty); }
            set { this.SetValue(UpSeriesVisibilityProperty, value); }
        }
        private static void UpSeriesVisibilitytChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            C1.Chart.SeriesVisibility value = (C1.Chart.SeriesVisibility)e.NewValue;
            UCC1FlexChart ctrl = sender as UCC1FlexChart;
            ctrl.UpSeries.Visibility = value;
            ctrl.UpPeakPercent.Visibility = value;
            ctrl.ThresholdA.Visibility = value;
            ctrl.ThresholdB.Visibility = value;
            ctrl.ThresholdC.Visibility = value;
            ctrl.CrossingPointUp.Visibility = value;
            //上曲线隐藏时，显示下曲线的峰值与交叉点
            if (value == C1.Chart.SeriesVisibility.Hidden)
            {
                // When the up group is hidden, the down peak percent and down crossing point are
                // set visible regardless of DownSeriesVisibility. Other values of this property
                // leave those two as they are.
                ctrl.DownPeakPercent.Visibility = C1.Chart.SeriesVisibility.Visible;
                ctrl.CrossingPointDown.Visibility = C1.Chart.SeriesVisibility.Visible;
            }
        }
        public static readonly DependencyProperty DownSeriesVisibilityProperty = DependencyProperty.Register(
            "DownSeriesVisibility", typeof(C1.Chart.SeriesVisibility), typeof(UCC1FlexChart), new PropertyMetadata(C1.Chart.SeriesVisibility.Visible, new PropertyChangedCallback(DownSeriesVisibilitytChangedCallback))
        );
        /// <summary>
        /// The change callback applies the value to the down group: DownSeries, its peak percent,
        /// the three underscore-suffixed thresholds and the down crossing point.
        /// </summary>
        public C1.Chart.SeriesVisibility DownSeriesVisibility
        {
            get { return (C1.Chart.SeriesVisibility)this.GetValue(DownSeriesVisibilityProperty); }
            set { this.SetValue(DownSeriesVisibilityProperty, value); }
        }
        private static void DownSeriesVisibilitytChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            C1.Chart.SeriesVisibility value = (C1.Chart.SeriesVisibility)e.NewValue;
            UCC1FlexChart ctrl = sender as UCC1FlexChart;
            ctrl.DownSeries.Visibility = value;
            ctrl.DownPeakPercent.Visibility = value;
            ctrl.ThresholdA_.Visibility = value;
            ctrl.ThresholdB_.Visibility = value;
            ctrl.ThresholdC_.Visibility = value;
            ctrl.CrossingPointDown.Visibility = value;
        }

        /// <summary>
        /// 上曲线路径名称
        /// </summary>
        public static readonly DependencyProperty PathUpNameProperty = DependencyProperty.Register(
            "PathUpName", typeof(string), typeof(UCC1FlexChart), new PropertyMetadata("")
        );
        public string PathUpName
        {
            get { return (string)this.GetValue(PathUpNameProperty); }
            set { this.SetValue(PathUpNameProperty, value); }
        }

        /// <summary>
        /// 下曲线路径名称
        /// </summary>
        public static readonly DependencyProperty PathDownNameProperty = DependencyProperty.Register(
            "PathDownName", typeof(string), typeof(UCC1FlexChart), new PropertyMetadata("")
        );
        public string PathDownName
        {
            get { return (string)this.GetValue(PathDownNameProperty); }
            set { this.SetValue(PathDownNameProperty, value); }
        }

        /// <summary>
        /// 图像缩放模式
        /// </summary>
        public static readonly DependencyProperty ChartZoomProperty = DependencyProperty.Register(
            "ChartZoom", typeof(GalriTra.Module.DAL.Enum.ChartZoomEnum), typeof(UCC1FlexChart), new PropertyMetadata(GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
        );
        /// <summary>
        /// As in the Fourier control, this is checked only by the wheel handler; drag panning and
        /// box zoom always change both axes.
        /// </summary>
        public GalriTra.Module.DAL.Enum.ChartZoomEnum ChartZoom
        {
            get { return (GalriTra.Module.DAL.Enum.ChartZoomEnum)this.GetValue(ChartZoomProperty); }
            set { this.SetValue(ChartZoomProperty, value); }
        }
        #endregion
        #region 图表缩放
        /// <summary>
        /// The handler registration and the mouse logic below behave as in UCC1FourierFlexChart.
        /// The two controls differ only in the visibility callbacks above and the bounds that reset
        /// restores.
        /// </summary>
        private void SetupChart()
        {
            flexChart.AddHandler(Grid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(flexChart_MouseLeftButtonDown), true);
            flexChart.AddHandler(Grid.MouseMoveEvent, new MouseEventHandler(flexChart_MouseMove), true);
            flexChart.AddHandler(Grid.MouseLeftButtonUpEvent, new MouseButtonEventHandler(flexChart_MouseLeftButtonUp), true);
            flexChart.AddHandler(Grid.MouseRightButtonUpEvent, new MouseButtonEventHandler(flexChart_MouseRightButtonUp), true);
            flexChart.AddHandler(Grid.MouseWheelEvent, new MouseWheelEventHandler(flexChart_MouseWheel), true);
        }
        // 拖拽和放大:
        private bool zooming = false;
        private bool dragging = false;
        private Point ptStart = new Point();
        private Point ptEnd = new Point();
        // 鼠标事件处理:
        // 鼠标按下: 判断是鼠标动作是拖拽或是放大：
        private void flexChart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Ctrl selects box zoom even when combined with other modifiers; otherwise the press
            // starts a pan.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                reversibleFrameContainer.Visibility = Visibility.Visible;
                this.zooming = true;
                ptStart = e.GetPosition(this.flexChart);
                // The capture is released only in the left-button-up handler, for both zoom and
                // pan.
                this.flexChart.CaptureMouse();
            }
            else
            {
                this.dragging = true;
                this.ptStart = e.GetPosition(this.flexChart);
                this.flexChart.CaptureMouse();
            }
        }
        // 鼠标移动：绘制并移动画图坐标轴;
        private void flexChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.zooming)
            {
                // Only the selection box is redrawn; the axes change once, on release.
                DrawReversibleRectangle(ptStart, e.GetPosition(this.flexChart));
            }
            else if (this.dragging)
            {
                // ptEnd minus ptStart is the pixel movement since the last event. Shifting the
                // plot corners the opposite way makes the data follow the pointer.
                ptEnd = e.GetPosition(this.flexChart);
                double sx = ptEnd.X - ptStart.X;
                double sy = ptEnd.Y - ptStart.Y;
                // 以像素为单位，计算出新的图表坐标区域的边界：
                Point point1 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y - sy);
                Point point2 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y - sy);
                // 按新的边界设置坐标，移动图表：
                PerformZoom(point1, point2);
                // 更新 ptStart，以备进入下一次鼠标移动的计算
                this.ptStart = this.ptEnd;
            }
        }
        // 鼠标松开
        private void flexChart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.zooming)
            {
                this.zooming = false;
                reversibleFrameContainer.Visibility = Visibility.Hidden;
                // The frame is emptied as well as hidden, so the old box does not reappear when
                // the next Ctrl-drag makes the container visible.
                reversibleFrame.Rect = new Rect();//隐藏框选显示
                Point ptLast = e.GetPosition(this.flexChart);
                this.PerformZoom(this.ptStart, ptLast);
                this.ptStart = new Point();
                this.flexChart.ReleaseMouseCapture();
            }
            else if (this.dragging)
            {
                dragging = false;
                this.ptStart = new Point();
                this.ptEnd = new Point();
                this.flexChart.ReleaseMouseCapture();
            }
        }
        // 重置图表坐标轴
        private void flexChart_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            reset();
        }
        // 图表滚轮事件
        /// <summary>
        /// 鼠标滚轮事件，实现鼠标对图表的缩放。
        /// 以绘图区域为基准向内或向外调整坐标范围。
        /// </summary>
        private void flexChart_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point p0 = new Point();
            Point p1 = new Point();
            // 每次缩放为图表实际绘图区域的三十分之一：
            double sx = flexChart.PlotRect.Width / 30;
            // Steps are a thirtieth of the current plot size in pixels, so each notch changes the
            // data range by the same proportion whatever the zoom level.
            double sy = flexChart.PlotRect.Height / 30;
            flexChart.BeginUpdate();
            // A negative Delta zooms out and any other value zooms in; only the edges of the axes
            // chosen by ChartZoom move.
            if (e.Delta < 0)
            {
                if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.X)
                {
                    //  缩小X轴
                    p0 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X + sx, flexChart.PlotRect.BottomRight.Y);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.Y)
                {
                    //  缩小Y轴
                    p0 = new Point(flexChart.PlotRect.X, flexChart.PlotRect.Y - sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X, flexChart.PlotRect.BottomRight.Y + sy);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
                {
                    //  缩小XY轴
                    p0 = new Point(flexChart.PlotRect.X - sx, flexChart.PlotRect.Y - sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X + sx, flexChart.PlotRect.BottomRight.Y + sy);
                }

            }
            else
            {
                if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.X)
                {
                    //  放大X轴
                    p0 = new Point(flexChart.PlotRect.X + sx, flexChart.PlotRect.Y);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.Y)
                {
                    //  放大Y轴
                    p0 = new Point(flexChart.PlotRect.X, flexChart.PlotRect.Y + sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X, flexChart.PlotRect.BottomRight.Y - sy);
                }
                else if (ChartZoom == GalriTra.Module.DAL.Enum.ChartZoomEnum.XY)
                {
                    //  放大XY轴
                    p0 = new Point(flexChart.PlotRect.X + sx, flexChart.PlotRect.Y + sy);
                    p1 = new Point(flexChart.PlotRect.BottomRight.X - sx, flexChart.PlotRect.BottomRight.Y - sy);
                }

            }
            PerformZoom(p0, p1);
            flexChart.EndUpdate();
        }
        // 重绘矩形
        private void DrawReversibleRectangle(Point p1, Point p2)
        {
            // The corners are normalized so width and height are never negative while the pointer
            // moves left or up of ptStart.
            reversibleFrame.Rect = new Rect(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
        }
        // 设置图表坐标:
        private void PerformZoom(Point ptStart, Point ptLast)
        {
            // The pixel corners are turned into data values with the current axes, and then Min
            // and Max sort them per axis, since a higher screen point means a larger data Y.
            Point ptStartN = flexChart.PointToData(ptStart);
            Point ptLastN = flexChart.PointToData(ptLast);
            flexChart.BeginUpdate();
            flexChart.AxisX.Min = Math.Min(ptStartN.X, ptLastN.X);
            flexChart.AxisY.Min = Math.Min(ptStartN.Y, ptLastN.Y);
            flexChart.AxisX.Max = Math.Max(ptStartN.X, ptLastN.X);
            flexChart.AxisY.Max = Math.Max(ptStartN.Y, ptLastN.Y);
            flexChart.EndUpdate();
        }

        private void reset()
        {
            flexChart.BeginUpdate();
            // Right-click sets both X bounds to NaN instead of a number and fixes Y to the range
            // -3500 to 3500.
            flexChart.AxisX.Min = double.NaN;
            flexChart.AxisY.Min = -3500;
            flexChart.AxisX.Max = double.NaN;
            flexChart.AxisY.Max = 3500;
            flexChart.EndUpdate();
        }
        #endregion
    }
}
