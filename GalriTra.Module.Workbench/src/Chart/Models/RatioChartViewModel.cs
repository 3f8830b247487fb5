/*
 * Keeps the points of a scatter chart of two ratios: one live point, a trail of history points
 * each paired with a timestamp, and one fingerprint point. ChartType selects the axes: PF against
 * Swirl for SwirlFlatnessRatio, and AR against PB for PBAsymmetryRatio; for any other chart type
 * no points are added. UpdateHistoricalData replaces the trail from stored records. Each
 * UpdateLiveData call drops history stamped at or after the new time, moves the previous live
 * point into the trail and then shows the new reading as the live point. Axis ranges come from the
 * configured limits, not from the plotted data.
 */
using C1.WPF.C1Chart;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace GalriTra.Module.Workbench.Chart.Models
{
    [Export]
    public class RatioChartViewModel : ChartViewModelBase
    {
        /// <summary>
        /// The update methods change this collection in place; the setter itself raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<Point> HistoricalPoints
        {
            get { return historicalPoints; }
            set
            {
                historicalPoints = value;
            }
        }
        public ObservableCollection<Point> LivePoints
        {
            get { return livePoints; }
            set
            {
                livePoints = value;
            }
        }
        public ObservableCollection<Point> FingerPrintPoints
        {
            get { return fingerPrintPoints; }
            set
            {
                fingerPrintPoints = value;
            }
        }

        public DoubleCollection ValuesY
        {
            get { return valuesY; }
            set { SetProperty(ref valuesY, value); }
        }
        public DoubleCollection ValuesX
        {
            get { return valuesX; }
            set { SetProperty(ref valuesX, value); }
        }
        public Point PointLimit
        {
            get { return pointLimit; }
            set { SetProperty(ref pointLimit, value); }
        }

        public double WidthLimit
        {
            get { return widthLimit; }
            set { SetProperty(ref widthLimit, value); }
        }
        public double HeightLimit
        {
            get { return heightLimit; }
            set { SetProperty(ref heightLimit, value); }
        }

        private ObservableCollection<Point> historicalPoints = new ObservableCollection<Point>();
        /// <summary>
        /// This list is filled, added to and trimmed together with HistoricalPoints, one entry for
        /// each point at the same index.
        /// </summary>
        private List<DateTime> HistoricalDateTimes = new List<DateTime>();
        private ObservableCollection<Point> livePoints = new ObservableCollection<Point>();
        private ObservableCollection<Point> fingerPrintPoints = new ObservableCollection<Point>();
        private DoubleCollection valuesY = new DoubleCollection();
        private DoubleCollection valuesX = new DoubleCollection();
        private Point pointLimit = new Point();
        private double widthLimit;
        private double heightLimit;

        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            // The lock on the collection keeps concurrent UpdateLiveData calls from interleaving
            // the removals, appends and clear below.
            lock (HistoricalPoints)
            {
                // Indexes of the points stamped at or after the incoming time, highest first, so
                // each RemoveAt leaves the indexes still to be removed in place.
                var list = HistoricalDateTimes.Select((time, index) => new { time, index }).Where(i => i.time >= liveDataModel.Time).Select(i => i.index).Reverse().ToList();
                // Example: for times t1, t2, t3 and an incoming t2, the list is [2, 1], so the t3
                // and t2 entries go and t1 stays; a repeated time therefore replaces its entry
                // instead of adding one.
                foreach (var i in list)
                {
                    HistoricalDateTimes.RemoveAt(i);
                    HistoricalPoints.RemoveAt(i);
                }
                if (LivePoints.Count > 0)
                {
                    // The point moved into history is the previous live reading, but it is stamped
                    // with the incoming time. On the first call, or when the chart type adds no
                    // live points, nothing is appended.
                    HistoricalDateTimes.Add(liveDataModel.Time);
                    HistoricalPoints.Add(new Point(LivePoints[0].X, LivePoints[0].Y));
                    // The check runs after adding, so the history holds at most 99 points, and a
                    // longer history that was loaded does not grow.
                    if (HistoricalPoints.Count >= 100)
                    {
                        HistoricalDateTimes.RemoveAt(0);
                        HistoricalPoints.RemoveAt(0);
                    }
                    if (HistoricalPoints.Count > 0) SetMaxMin();
                }
                // The live list is emptied on every call, so for a chart type other than the two
                // below it stays empty afterwards.
                LivePoints.Clear();
                if (ChartType == ChartsEnum.SwirlFlatnessRatio)//圆安定℅ 比 流量剖面优良比
                {
                    LivePoints.Add(new Point(liveDataModel.PF, liveDataModel.Swirl));
                }
                else if (ChartType == ChartsEnum.PBAsymmetryRatio)//PB/RMS比率 比 不对称比 图表
                {
                    LivePoints.Add(new Point(liveDataModel.AR, liveDataModel.PB));
                }
            }
        }

        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list) { }

        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {
            // Both lists are cleared and filled together so that each index keeps its point and
            // its time. Records are taken in the order given, with no sorting or length cap.
            HistoricalPoints.Clear();
            HistoricalDateTimes.Clear();
            if (ChartType == ChartsEnum.SwirlFlatnessRatio)//圆安定℅ 比 流量剖面优良比
            {
                foreach (var liveDataModel in HistoricalDatas)
                {
                    HistoricalPoints.Add(new Point(liveDataModel.PF, liveDataModel.Swirl));
                    HistoricalDateTimes.Add(liveDataModel.Time);
                }
            }
            else if (ChartType == ChartsEnum.PBAsymmetryRatio)//PB/RMS比率 比 不对称比 图表
            {
                foreach (var liveDataModel in HistoricalDatas)
                {
                    HistoricalPoints.Add(new Point(liveDataModel.AR, liveDataModel.PB));
                    HistoricalDateTimes.Add(liveDataModel.Time);
                }
            }
            // This runs even when no records were given, so the axis ranges are set from the
            // limits straight after a history load.
            SetMaxMin();
        }
        public override void UpdateFingerprint(LiveDataModel fingerprint)
        {
            // Holds at most one point, mapped to the same axes as the live point.
            FingerPrintPoints.Clear();
            if (ChartType == ChartsEnum.SwirlFlatnessRatio)//圆安定℅ 比 流量剖面优良比
            {
                FingerPrintPoints.Add(new Point(fingerprint.PF, fingerprint.Swirl));

            }
            else if (ChartType == ChartsEnum.PBAsymmetryRatio)//PB/RMS比率 比 不对称比 图表
            {
                FingerPrintPoints.Add(new Point(fingerprint.AR, fingerprint.PB));
            }
        }
        /// <summary>
        /// Each axis spans the configured minimum to maximum, widened by half that span on both
        /// sides. Example: SwirlMin 0 and SwirlMax 10 give a span of 10, so the Y axis runs from -5
        /// to 15. Other chart types leave the ranges unchanged.
        /// </summary>
        private void SetMaxMin()
        {
            if (ChartType == ChartsEnum.SwirlFlatnessRatio)//圆安定℅ 比 流量剖面优良比
            {
                MinValueY = DeviceConfig.SwirlMin - ((DeviceConfig.SwirlMax - DeviceConfig.SwirlMin) / 2f);
                MaxValueY = DeviceConfig.SwirlMax + ((DeviceConfig.SwirlMax - DeviceConfig.SwirlMin) / 2f);
                MinValueX = DeviceConfig.PFMin - ((DeviceConfig.PFMax - DeviceConfig.PFMin) / 2f);
                MaxValueX = DeviceConfig.PFMax + ((DeviceConfig.PFMax - DeviceConfig.PFMin) / 2f);
            }
            else if (ChartType == ChartsEnum.PBAsymmetryRatio)//PB/RMS比率 比 不对称比 图表
            {
                MinValueY = DeviceConfig.PBMin - ((DeviceConfig.PBMax - DeviceConfig.PBMin) / 2f);
                MaxValueY = DeviceConfig.PBMax + ((DeviceConfig.PBMax - DeviceConfig.PBMin) / 2f);
                MinValueX = DeviceConfig.ARMin - ((DeviceConfig.ARMax - DeviceConfig.ARMin) / 2f);
                MaxValueX = DeviceConfig.ARMax + ((DeviceConfig.ARMax - DeviceConfig.ARMin) / 2f);
            }
        }
    }
}
