/*
 * Builds a four-point profile that pairs each of chords 0 to 3 with the difference between its
 * Vnorm value and the Vnorm value four indices further on, keeping the X axis symmetric around
 * zero.
 */
using C1.WPF.C1Chart;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Model;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;

namespace GalriTra.Module.Workbench.Chart.Models
{
    [Export]
    public class SwirlProfileViewModel : ChartViewModelBase
    {
        /// <summary>
        /// 漩涡比
        /// </summary>
        public DoubleCollection NormalItems
        {
            get { return normalItems; }
            set
            {
                SetProperty(ref normalItems, value);
                SetMinMax();
            }
        }

        /// <summary>
        /// Sets a zero-centred X axis at 1.2 times the largest magnitude, rounded to two places. It
        /// needs at least one item, since Min() throws on an empty sequence. Example: items 0.2 and
        /// 0.5 give 0.24 and 0.6, and because 0.6 is larger the minimum becomes -0.6.
        /// </summary>
        private void SetMinMax()
        {
            MinValueX = System.Math.Round(NormalItems.Min() * 1.2, 2);
            MaxValueX = System.Math.Round(NormalItems.Max() * 1.2, 2);
            if (System.Math.Abs(MinValueX) > System.Math.Abs(MaxValueX))
            {
                MaxValueX = System.Math.Abs(MinValueX);
            }
            else if (System.Math.Abs(MinValueX) < System.Math.Abs(MaxValueX))
            {
                MinValueX = -System.Math.Abs(MaxValueX);
            }
        }

        private DoubleCollection normalItems = new DoubleCollection();

        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            // Both lists run from chord 3 down to chord 0, so each position lines up with its
            // difference. Vnorm needs at least eight entries and ChordPosition at least four.
            PathPositions = new double[] { DeviceConfig.ChordPosition[3], DeviceConfig.ChordPosition[2], DeviceConfig.ChordPosition[1], DeviceConfig.ChordPosition[0] };
            NormalItems =new DoubleCollection() { liveDataModel.Vnorm[3] - liveDataModel.Vnorm[7] , liveDataModel.Vnorm[2] - liveDataModel.Vnorm[6] , liveDataModel.Vnorm[1] - liveDataModel.Vnorm[5] , liveDataModel.Vnorm[0] - liveDataModel.Vnorm[4] };
        }

        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {

        }

        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list)
        {
        }
    }
}
