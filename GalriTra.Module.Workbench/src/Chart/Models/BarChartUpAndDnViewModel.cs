/*
 * Turns one live sample into a list of labelled up/down bar pairs for the chart type in ChartType,
 * replacing UpAndDnData as a whole so that a bound view is told through OnPropertyChanged.
 * UpdateLiveData reads DeviceConfig and PathNums from ChartViewModelBase, so a configuration must
 * be assigned first; with no paths nothing changes. SNR and gain pairs come from separate up and
 * down arrays, while velocity and Vnorm use one value for both halves and follow the slot layout
 * in PathNums. The history hooks do nothing.
 */
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using System.Collections.Generic;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.Chart.Models
{
    [Export]
    public class BarChartUpAndDnViewModel : ChartViewModelBase
    {
        private List<UpAndDnDataItem> upAndDnData;
        /// <summary>
        /// Until a live sample replaces it, the getter creates and keeps eight zeroed pairs named
        /// P8 down to P1, so a bound chart has rows before the first update.
        /// </summary>
        public List<UpAndDnDataItem> UpAndDnData
        {
            get
            {
                if (upAndDnData
          == null)
                {
                    List<UpAndDnDataItem> items = new List<UpAndDnDataItem>();
                    items.Add(new UpAndDnDataItem("P8", 0, 0));
                    items.Add(new UpAndDnDataItem("P7", 0, 0));
                    items.Add(new UpAndDnDataItem("P6", 0, 0));
                    items.Add(new UpAndDnDataItem("P5", 0, 0));
                    items.Add(new UpAndDnDataItem("P4", 0, 0));
                    items.Add(new UpAndDnDataItem("P3", 0, 0));
                    items.Add(new UpAndDnDataItem("P2", 0, 0));
                    items.Add(new UpAndDnDataItem("P1", 0, 0));
                    upAndDnData = items;
                }
                return upAndDnData;
            }
            set
            {
                upAndDnData = value;
                // Each set raises a change notification, which is why updates build a new list and
                // assign it rather than editing the old one.
                OnPropertyChanged();
            }
        }
        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            if (!liveDataModel.IsNull())
            {
                if (DeviceConfig.PathCount > 0)
                {
                    // Only one ChartType branch below runs per call, so this list is filled at
                    // most once; for any other chart type UpAndDnData keeps its old value.
                    var items = new List<UpAndDnDataItem>();
                    if (ChartType == ChartsEnum.Snr)
                    {
                        // Walks indexes from the last path down, so with PathCount 4 the pairs
                        // come out for indexes 3, 2, 1, 0, highest path first.
                        for (var i = DeviceConfig.PathCount; i > 0; i--)
                        {
                            items.Add(new UpAndDnDataItem(liveDataModel.PathName[i - 1], liveDataModel.SNRUp[i - 1], liveDataModel.SNRDn[i - 1]));
                        }
                        UpAndDnData = items;
                    }
                    if (ChartType == ChartsEnum.Gain)
                    {
                        for (var i = DeviceConfig.PathCount; i > 0; i--)
                        {
                            items.Add(new UpAndDnDataItem(liveDataModel.PathName[i - 1], liveDataModel.AGCUp[i - 1], liveDataModel.AGCDn[i - 1]));
                        }
                        UpAndDnData = items;
                    }
                    if (ChartType == ChartsEnum.Velocity)
                    {
                        if (liveDataModel.VelocityWithUnit != null)
                        {
                            // PathNums holds zero-based path indexes in display order, with -1
                            // marking a gap slot; for four paths it is 3, 2, 1, 0.
                            foreach (var item in PathNums)
                            {
                                if (item != -1)
                                {
                                    // Velocity has no up/down split, so the same value fills both
                                    // halves of the pair.
                                    items.Add(new UpAndDnDataItem(liveDataModel.PathName[item], liveDataModel.VelocityWithUnit[item], liveDataModel.VelocityWithUnit[item]));
                                }
                                else
                                {
                                    // A gap slot gets an empty name and zeros so the bar positions
                                    // line up with PathNames.
                                    items.Add(new UpAndDnDataItem("", 0, 0));
                                }
                            }
                            UpAndDnData = items;
                        }
                    }
                    if (ChartType == ChartsEnum.Vnorm)
                    {
                        // If Vnorm is missing the method returns without touching UpAndDnData, so
                        // the previous bars stay.
                        if (liveDataModel.Vnorm != null)
                        {
                            foreach (var item in PathNums)
                            {
                                if (item != -1)
                                {
                                    items.Add(new UpAndDnDataItem(liveDataModel.PathName[item], liveDataModel.Vnorm[item], liveDataModel.Vnorm[item]));
                                }
                                else
                                {
                                    items.Add(new UpAndDnDataItem("", 0, 0));
                                }
                            }
                            UpAndDnData = items;
                        }
                    }

                }
            }
        }
        public override void UpdateHistoryConfigParameterListData(List<DAL.Model.ConfigParaListModel> list)
        {
        }

        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {
        }

        /// <summary>
        /// One bar pair: a path label with its upstream and downstream values.
        /// </summary>
        public class UpAndDnDataItem
        {
            public UpAndDnDataItem(string path, float up, float dn)
            {
                Path = path;
                Up = up;
                Dn = dn;
            }
            public string Path { get; set; }
            public float Up { get; set; }
            public float Dn { get; set; } 
        }
    }
}
