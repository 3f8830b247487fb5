/*
 * Turns a live reading into one or two profile lines, one per plane of chords, where each point
 * has a per-chord value as X and the chord position as Y. ChartType picks the value: Velocity,
 * Vnorm or StdDevPercent. UpdateLiveData chooses array sizes from the path count and device model,
 * pins both ends of each line at X 0 and fills the interior from the reading. It then passes the
 * arrays to IniValue, which republishes them as the four bound collections and sets the X range.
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
using System.Windows;

namespace GalriTra.Module.Workbench.Chart.Models
{
    [Export]
    public class VProfileViewModel : ChartViewModelBase
    {

        /// <summary>
        /// Y values of plane 1 in the same order as ValuesXPlane1, running from 1 through the chord
        /// positions to -1.
        /// </summary>
        public ObservableCollection<double> ValuesYPlane1
        {
            get { return valuesYPlane1; }
            set { SetProperty(ref valuesYPlane1, value); }
        }

        /// <summary>
        /// 路径的横坐标位置
        /// </summary>
        public ObservableCollection<double> ValuesXPlane1
        {
            get { return valuesXPlane1; }
            set { SetProperty(ref valuesXPlane1, value); }
        }

        public ObservableCollection<double> ValuesYPlane2
        {
            get { return valuesYPlane2; }
            set { SetProperty(ref valuesYPlane2, value); }
        }

        /// <summary>
        /// 路径的横坐标位置
        /// </summary>
        public ObservableCollection<double> ValuesXPlane2
        {
            get { return valuesXPlane2; }
            set { SetProperty(ref valuesXPlane2, value); }
        }
        /// <summary>
        /// 初始化数值
        /// </summary>
        private void IniValue(Point[] points1, Point[] points2)
        {
            ValuesXPlane1 = new ObservableCollection<double>();
            ValuesYPlane1 = new ObservableCollection<double>();

            foreach (var p in points1)
            {
                ValuesXPlane1.Add(p.X);
                ValuesYPlane1.Add(p.Y);
            }

            ValuesXPlane2 = new ObservableCollection<double>();
            ValuesYPlane2 = new ObservableCollection<double>();

            foreach (var p in points2)
            {
                ValuesXPlane2.Add(p.X);
                ValuesYPlane2.Add(p.Y);
            }

            // Plane 2 is empty for 4-path meters, hence the 0 fallback. Because every line's end
            // points have X 0, the range always contains 0, so the fallback never widens it; plane
            // 1 is never empty here.
            var min2 = ValuesXPlane2.Count > 0 ? ValuesXPlane2.Min() : 0;
            var max2 = ValuesXPlane2.Count > 0 ? ValuesXPlane2.Max() : 0;

            MinValueX = Math.Min(ValuesXPlane1.Min(), min2);
            MaxValueX = Math.Max(ValuesXPlane1.Max(), max2);

            // The maximum is widened using the already widened minimum, so the upper padding is
            // larger. Example: X from 0 to 3 gives a minimum of 0 - 3 × 0.2 = -0.6, then a maximum
            // of 3 + 3.6 × 0.2 = 3.72.
            MinValueX = MinValueX - (MaxValueX - MinValueX) * 0.2;
            MaxValueX = MaxValueX + (MaxValueX - MinValueX) * 0.2;
        }

        private ObservableCollection<double> valuesYPlane1 = new ObservableCollection<double>();
        private ObservableCollection<double> valuesXPlane1 = new ObservableCollection<double>();
        private ObservableCollection<double> valuesYPlane2 = new ObservableCollection<double>();
        private ObservableCollection<double> valuesXPlane2 = new ObservableCollection<double>();

        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            // Array sizes are the chord counts plus two end points. 8 paths: chords 0-3 and 4-7.
            // TUS with 6 paths: chords 0-2 and 3-5. Other 6-path meters: chords 0-3 and 4-5. 4
            // paths: chords 0-3 only.
            Point[] points1 = new Point[0];
            Point[] points2 = new Point[0];

            // Any other path count returns before IniValue, so the previously shown profile stays
            // in place.
            if (DeviceConfig.PathCount == 8)//8路
            {
                points1 = new Point[6];
                points2 = new Point[6];
            }
            else if (DeviceConfig.PathCount == 6 && DeviceConfig.DeviceModel == DeviceModelEnum.TUS)//6路TUS
            {
                points1 = new Point[5];
                points2 = new Point[5];
            }
            else if (DeviceConfig.PathCount == 6)
            {
                points1 = new Point[6];
                points2 = new Point[4];
            }
            else if (DeviceConfig.PathCount == 4)
            {
                points1 = new Point[6];
                points2 = new Point[0];
            }
            else
            {
                return;
            }

            // Plane 1 starts at (0, 1) and ends at (0, -1); only the slots between these take
            // chord data.
            points1[0] = new Point(0, 1);
            points1[points1.Length - 1] = new Point(0, -1);

            // A 4-path meter has an empty plane 2, so its end points are skipped.
            if (points2.Length != 0)
            {
                points2[0] = new Point(0, 1);
                points2[points2.Length - 1] = new Point(0, -1);
            }

            // For a chart type other than the three below, the interior slots keep the default
            // Point (0, 0), so each line runs along X 0.
            if (ChartType == ChartsEnum.VelocityProfile)//流速分布图
            {
                // Slot i + 1 takes chord i. The reading and ChordPosition must hold an entry for
                // every chord index used, up to 7 for 8 paths.
                for (int i = 0; i < points1.Length - 2; i++)
                {
                    points1[i + 1] = new Point(liveDataModel.Velocity[i], DeviceConfig.ChordPosition[i]);
                }

                // TUS 6-path meters split their chords 3/3, so plane 2 starts at chord 3. All
                // other layouts start plane 2 at chord 4.
                if (DeviceConfig.PathCount == 6 && DeviceConfig.DeviceModel == DeviceModelEnum.TUS)
                {
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.Velocity[i + 3], DeviceConfig.ChordPosition[i + 3]);
                    }
                }
                else
                {
                    // For a 4-path meter points2 has length 0, so the loop bound is -2 and the
                    // loop does not run.
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.Velocity[i + 4], DeviceConfig.ChordPosition[i + 4]);
                    }
                }
            }
            else if (ChartType == ChartsEnum.VnormProfile)
            {
                // Same layout as the velocity branch, with Vnorm values as X.
                for (int i = 0; i < points1.Length - 2; i++)
                {
                    points1[i + 1] = new Point(liveDataModel.Vnorm[i], DeviceConfig.ChordPosition[i]);
                }

                if (DeviceConfig.PathCount == 6 && DeviceConfig.DeviceModel == DeviceModelEnum.TUS)
                {
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.Vnorm[i + 3], DeviceConfig.ChordPosition[i + 3]);
                    }
                }
                else
                {
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.Vnorm[i + 4], DeviceConfig.ChordPosition[i + 4]);
                    }
                }
            }
            else if (ChartType == ChartsEnum.StdDevPercentProfile)//Std Dev Percent Profile 标准偏差百分比分布图
            {
                // Same layout again, with StdDevPercent values as X.
                for (int i = 0; i < points1.Length - 2; i++)
                {
                    points1[i + 1] = new Point(liveDataModel.StdDevPercent[i], DeviceConfig.ChordPosition[i]);
                }

                if (DeviceConfig.PathCount == 6 && DeviceConfig.DeviceModel == DeviceModelEnum.TUS)
                {
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.StdDevPercent[i + 3], DeviceConfig.ChordPosition[i + 3]);
                    }
                }
                else
                {
                    for (int i = 0; i < points2.Length - 2; i++)
                    {
                        points2[i + 1] = new Point(liveDataModel.StdDevPercent[i + 4], DeviceConfig.ChordPosition[i + 4]);
                    }
                }
            }

            // This runs for every supported path count, including when the chart type filled no
            // interior slots.
            IniValue(points1, points2);
        }

        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {

        }

        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list)
        {
        }
    }
}
