/*
 * Holds three parallel series per display slot for Velocity and Vnorm bar charts: the current or
 * averaged value, plus a maximum and a minimum envelope. Slots follow PathNums from
 * ChartViewModelBase, with 0 wherever PathNums has -1, so the three collections line up with
 * PathNames. Live samples replace NormalItems and then call GetMinMax, which widens the envelopes
 * over time; UpdateHistoricalData instead rebuilds all three from a list of samples in one pass,
 * using a flow-weighted mean. SNR and gain chart types leave the series untouched on live updates
 * and empty after a history load.
 */
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using System.Linq;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.Chart.Models
{
    [Export]
    public class BarChartViewModel : ChartViewModelBase
    {
        public ObservableCollection<double> NormalItems
        {
            get
            {
                return normalItems;
            }
            set
            {
                SetProperty(ref normalItems, value);
            }
        }
        public ObservableCollection<double> MaxItems
        {
            get
            {
                return maxItems;
            }
            set
            {
                SetProperty(ref maxItems, value);
            }
        }
        public ObservableCollection<double> MinItems
        {
            get
            {
                return minItems;
            }
            set
            {
                SetProperty(ref minItems, value);
            }
        }
        /// <summary>
        /// A fixed label template with the series name on one line and the y value with four
        /// decimals on the next; it has no setter and raises no change.
        /// </summary>
        public string MyString1
        {
            get
            {
                return "{seriesName}\r\n{y:f4}";
            }
        }

        /// <summary>
        /// All three start empty rather than null, so GetMinMax can compare their counts on the
        /// first live sample.
        /// </summary>
        ObservableCollection<double> normalItems = new ObservableCollection<double> { };
        ObservableCollection<double> maxItems = new ObservableCollection<double> { };
        ObservableCollection<double> minItems = new ObservableCollection<double> { };

        /// <summary>
        /// Live updates keep MaxItems and MinItems as a running envelope over every sample since
        /// they were last emptied, which happens in UpdateHistoricalData or when the slot count changes.
        /// </summary>
        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            if (!liveDataModel.IsNull())
            {
                if (DeviceConfig.PathCount > 0)
                {
                    // A fresh collection is assigned rather than editing NormalItems in place, so
                    // the property change fires and GetMinMax sees the new values.
                    var items = new ObservableCollection<double>();
                    if (ChartType == ChartsEnum.Velocity)
                    {
                        // When the velocity array is missing, nothing is replaced and the
                        // envelopes are not widened.
                        if (liveDataModel.VelocityWithUnit != null)
                        {
                            foreach (var item in PathNums)
                            {
                                if (item != -1)
                                {
                                    items.Add(liveDataModel.VelocityWithUnit[item]);
                                }
                                else
                                {
                                    items.Add(0);
                                }
                            }
                            NormalItems = items;
                            // Must run after NormalItems is assigned, since it reads the new
                            // values to seed or widen the envelopes.
                            GetMinMax();
                        }
                    }
                    if (ChartType == ChartsEnum.Vnorm)
                    {
                        if (liveDataModel.Vnorm != null)
                        {
                            foreach (var item in PathNums)
                            {
                                if (item != -1)
                                {

                                    items.Add(liveDataModel.Vnorm[item]);
                                }
                                else
                                {
                                    items.Add(0);
                                }

                            }
                            NormalItems = items;
                            GetMinMax();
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
            // All three are replaced before filling; because the rebuilt envelopes end with one
            // entry per slot, a following live sample widens this historical envelope instead of
            // reseeding it.
            NormalItems = new ObservableCollection<double>();
            MaxItems = new ObservableCollection<double> { };
            MinItems = new ObservableCollection<double> { };
            // Total of the first flow value across all samples, used as the weight divisor below
            // and 0 for an empty list; it reads FlowWithUnit[0] from every sample whatever
            // ChartType is.
            float sumFlow = HistoricalDatas.Select(item => item.FlowWithUnit[0]).Sum();
            if (ChartType == ChartsEnum.Velocity)
            {
                foreach (var item in PathNums)
                {
                    if (item != -1)
                    {
                        var average = 0f;
                        // A nonzero total flow selects a flow-weighted mean, the sum of value
                        // times flow over total flow: samples 2 with flow 1 and 4 with flow 3 give
                        // (2 + 12) / 4 = 3.5. A zero total falls back to a plain mean.
                        if (sumFlow != 0)
                        {
                            average = HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.VelocityWithUnit[item] * item2.FlowWithUnit[0]).Sum() / sumFlow;
                        }
                        else
                        {
                            // The Count checks matter because Average, Max and Min on an empty
                            // float sequence throw; with no samples every slot gets 0.
                            average = HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.VelocityWithUnit[item]).Average();
                        }

                        NormalItems.Add(average);
                        // Max and min are plain, unweighted extremes over all samples.
                        MaxItems.Add(HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.VelocityWithUnit[item]).Max());
                        MinItems.Add(HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.VelocityWithUnit[item]).Min());
                    }
                    else
                    {
                        // Gap slots still get an entry in all three series so positions stay
                        // aligned.
                        NormalItems.Add(0);
                        MaxItems.Add(0);
                        MinItems.Add(0);
                    }
                }
            }
            if (ChartType == ChartsEnum.Vnorm)
            {
                foreach (var item in PathNums)
                {
                    if (item != -1)
                    {
                        float average = 0;
                        if (sumFlow != 0)
                        {
                            // Same weighting as for velocity, applied to the Vnorm values of this
                            // path.
                            average = HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.Vnorm[item] * item2.FlowWithUnit[0]).Sum() / sumFlow;
                        }
                        else
                        {
                            average = HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.Vnorm[item]).Average();
                        }
                        NormalItems.Add(average);
                        MaxItems.Add(HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.Vnorm[item]).Max());
                        MinItems.Add(HistoricalDatas.Count == 0 ? 0 : HistoricalDatas.Select(item2 => item2.Vnorm[item]).Min());
                    }
                    else
                    {
                        NormalItems.Add(0);
                        MaxItems.Add(0);
                        MinItems.Add(0);
                    }
                }
            }
            // For SNR and gain the three series stay empty after the reset above.
            if (ChartType == ChartsEnum.Snr)
            {
            }
            if (ChartType == ChartsEnum.Gain)
            {
            }
        }
        /// <summary>
        /// The first call, or any call after the slot count changes, seeds both envelopes with the
        /// current values; later calls widen them element by element.
        /// </summary>
        private void GetMinMax()
        {
            if (MaxItems.Count != NormalItems.Count || MinItems.Count != NormalItems.Count)
            {
                MaxItems.Clear();
                MinItems.Clear();
                // AddRange comes from the GalriTra.Util.Extension namespace in use here, not from
                // ObservableCollection itself.
                MaxItems.AddRange(NormalItems);
                MinItems.AddRange(NormalItems);
            }
            else
            {
                // The envelopes have the same length as NormalItems here.
                for (int i = 0; i < NormalItems.Count; i++)
                {
                    // With MaxItems [3, 5], MinItems [1, 4] and new values [4, 2], the envelopes
                    // become [4, 5] and [1, 2]; each indexer write raises a replace notification
                    // on the collection.
                    if (MaxItems[i] < NormalItems[i])
                    {
                        MaxItems[i] = NormalItems[i];
                    }
                    if (MinItems[i] > NormalItems[i])
                    {
                        MinItems[i] = NormalItems[i];
                    }
                }
            }
        }
    }
}
