/*
 * Builds the trend lines for a C1 WPF chart showing one measured quantity, chosen by TrendType.
 * Setting TrendType rebuilds SeriesCollection, whose Binding strings must match SeriesModel
 * property names. UpdateLiveData and UpdateHistoricalData pass each LiveDataModel record through
 * UpdateData, which uses the same trendType to fill the matching SeriesModel properties and append
 * a row to DataItems. After each update the Y-axis range (MinValueY/MaxValueY) is taken from the
 * rows' Min and Max and widened by a 10% margin. TrendType should be set before data arrives,
 * since rows only carry the values the current series bind to.
 */
using C1.WPF.Chart;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GalriTra.Module.Workbench.Chart.Models
{
    /// <summary>
    /// Chart view model for one kind of trend at a time; the chart binds its series to
    /// SeriesCollection and its points to DataItems, and reads the axis limits and tooltip from
    /// this class.
    /// </summary>
    public class TrendChartViewModel : ChartViewModelBase
    {

        /// <summary>
        /// Series definitions the chart draws. The collection is replaced as a whole by the
        /// TrendType setter rather than edited in place.
        /// </summary>
        private ObservableCollection<Series> seriesCollection = new ObservableCollection<Series>();
        public ObservableCollection<Series> SeriesCollection
        {
            get => seriesCollection;
            set => SetProperty(ref seriesCollection, value);
        }
        /// <summary>
        /// Time-ordered rows, one per sample; each row carries values for every series of the
        /// current trend plus its own Min and Max for axis scaling.
        /// </summary>
        private ObservableCollection<SeriesModel> dataItems = new ObservableCollection<SeriesModel>();
        public ObservableCollection<SeriesModel> DataItems
        {
            get => dataItems;
            set => SetProperty(ref dataItems, value);
        }
        /// <summary>
        /// Serializes UpdateData so that removing, building and adding rows for one sample is not
        /// interleaved with another sample's update.
        /// </summary>
        private readonly object dataLock = new object();
        /// <summary>
        /// Backing field that UpdateData switches on; the setter below rebuilds the series every
        /// time it is assigned, even if the value is unchanged.
        /// </summary>
        private TrendTypeEnum trendType;
        public TrendTypeEnum TrendType { get => trendType; set
            {
                SetProperty(ref trendType, value);

                // A new local collection is filled and then assigned through the property at the
                // end, so the chart gets one change notification for the full set instead of one
                // per added series.
                var seriesCollection = new ObservableCollection<Series>();
                // One style object is shared by every series that sets Style; a change to it
                // affects all of those lines at once.
                var style = new ChartStyle()
                {
                    StrokeThickness = 2
                };
                switch (trendType)
                {
                    // Per-path lines P1..Pn plus an averaged line; for example a PathCount of 4
                    // gives five series: P1, P2, P3, P4 and Avg. The Avg series is left without
                    // the shared style.
                    case TrendTypeEnum.VOG:
                        for (int i = 0; i < DeviceConfig.PathCount; i++)
                        {
                            Series mySeries = new Series();
                            mySeries.Binding = $"P{i + 1}";
                            mySeries.SeriesName = $"P{i + 1}";
                            mySeries.Style = style;
                            seriesCollection.Add(mySeries);
                        }
                        Series seriesVog = new Series();
                        seriesVog.Binding = "Avg";
                        seriesVog.SeriesName = "Avg";
                        seriesCollection.Add(seriesVog);
                        break;
                    // Same layout as VOG: one line per path plus Avg, read by UpdateData from the
                    // per-path SOS values and the meter SOS value.
                    case TrendTypeEnum.SOS:
                        for (int i = 0; i < DeviceConfig.PathCount; i++)
                        {
                            Series mySeries = new Series();
                            mySeries.Binding = $"P{i + 1}";
                            mySeries.SeriesName = $"P{i + 1}";
                            mySeries.Style = style;
                            seriesCollection.Add(mySeries);
                        }
                        Series seriesSos = new Series();
                        seriesSos.Binding = "Avg";
                        seriesSos.SeriesName = "Avg";
                        seriesCollection.Add(seriesSos);
                        break;
                    // One line per path with no average line, so PathCount 4 gives exactly four
                    // series.
                    case TrendTypeEnum.Performance:
                        for (int i = 0; i < DeviceConfig.PathCount; i++)
                        {
                            Series series = new Series();
                            series.Binding = $"P{i + 1}";
                            series.SeriesName = $"P{i + 1}";
                            series.Style = style;
                            seriesCollection.Add(series);
                        }
                        break;
                    // SNR and AGC share this layout: each path gets an Up and a Down line, so
                    // PathCount 4 gives eight series in the order P1Up, P1Down, P2Up, P2Down and
                    // so on.
                    case TrendTypeEnum.SNR:
                    case TrendTypeEnum.AGC:
                        for (int i = 0; i < DeviceConfig.PathCount; i++)
                        {
                            Series series1 = new Series();
                            series1.Binding = $"P{i + 1}Up";
                            series1.SeriesName = $"P{i + 1}Up";
                            series1.Style = style;
                            seriesCollection.Add(series1);

                            Series series2 = new Series();
                            series2.Binding = $"P{i + 1}Down";
                            series2.SeriesName = $"P{i + 1}Down";
                            series2.Style = style;
                            seriesCollection.Add(series2);
                        }
                        break;
                    // The single-line cases below each bind one SeriesModel property. The display
                    // name can differ from the binding; here the line named Qm reads meterValue.
                    case TrendTypeEnum.Qm:
                        Series seriesQm = new Series();
                        seriesQm.Binding = "meterValue";
                        seriesQm.SeriesName = "Qm";
                        seriesQm.Style = style;
                        seriesCollection.Add(seriesQm);
                        break;
                    // Binding is Total but the legend shows Totalizer.
                    case TrendTypeEnum.Total:
                        Series seriesTotal = new Series();
                        seriesTotal.Binding = "Total";
                        seriesTotal.SeriesName = "Totalizer";
                        seriesTotal.Style = style;
                        seriesCollection.Add(seriesTotal);
                        break;
                    case TrendTypeEnum.Temperature:
                        Series seriesT = new Series();
                        seriesT.Binding = "Temperature";
                        seriesT.SeriesName = "Temperature";
                        seriesT.Style = style;
                        seriesCollection.Add(seriesT);
                        break;
                    case TrendTypeEnum.Pressure:
                        Series seriesP = new Series();
                        seriesP.Binding = "Pressure";
                        seriesP.SeriesName = "Pressure";
                        seriesP.Style = style;
                        seriesCollection.Add(seriesP);
                        break;
                    case TrendTypeEnum.Density:
                        Series seriesD = new Series();
                        seriesD.Binding = "Density";
                        seriesD.SeriesName = "Density";
                        seriesD.Style = style;
                        seriesCollection.Add(seriesD);
                        break;
                    case TrendTypeEnum.ZFactor:
                        Series seriesZ = new Series();
                        seriesZ.Binding = "ZFactor";
                        seriesZ.SeriesName = "ZFactor";
                        seriesZ.Style = style;
                        seriesCollection.Add(seriesZ);
                        break;
                    // Binding is CalorificValues while the series is named HeatValues.
                    case TrendTypeEnum.HeatValues:
                        Series seriesH = new Series();
                        seriesH.Binding = "CalorificValues";
                        seriesH.SeriesName = "HeatValues";
                        seriesH.Style = style;
                        seriesCollection.Add(seriesH);
                        break;
                    // Displayed as Qb, bound to baseValue, which UpdateData fills from the second
                    // flow value.
                    case TrendTypeEnum.Qb:
                        Series seriesQb = new Series();
                        seriesQb.Binding = "baseValue";
                        seriesQb.SeriesName = "Qb";
                        seriesQb.Style = style;
                        seriesCollection.Add(seriesQb);
                        break;
                    // Binding is BaseTotal, shown in the legend as BaseTotalizer.
                    case TrendTypeEnum.BaseTotal:
                        Series seriesBT = new Series();
                        seriesBT.Binding = "BaseTotal";
                        seriesBT.SeriesName = "BaseTotalizer";
                        seriesBT.Style = style;
                        seriesCollection.Add(seriesBT);
                        break;
                    case TrendTypeEnum.Energy:
                        Series seriesE = new Series();
                        seriesE.Binding = "Energy";
                        seriesE.SeriesName = "Energy";
                        seriesE.Style = style;
                        seriesCollection.Add(seriesE);
                        break;
                    case TrendTypeEnum.Mass:
                        Series seriesM = new Series();
                        seriesM.Binding = "Mass";
                        seriesM.SeriesName = "Mass";
                        seriesM.Style = style;
                        seriesCollection.Add(seriesM);
                        break;
                }
                // Publishing through the property raises change notification so the chart swaps in
                // the new series set.
                SeriesCollection = seriesCollection;
            }
        }


        /// <summary>
        /// Tooltip template for the chart: {seriesName} and {y:fN} are placeholders filled per
        /// point, with N decimals chosen per trend, followed by the unit text from the global
        /// system settings. A trend with no case here gives an empty string.
        /// </summary>
        public string ToolTipString
        {
            get
            {
                var toolTip = "";
                switch (TrendType)
                {
                    case TrendTypeEnum.VOG:
                        // Velocity is shown with four decimals and the configured velocity unit,
                        // for example a point of 3.2 on series P1 shows the name, a line break,
                        // 3.2000 and the unit.
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.VelosityUnit.GetDescription();
                        break;
                    case TrendTypeEnum.SOS:
                        // SOS shares the velocity unit but is shown with two decimals.
                        toolTip = "{seriesName}\r\n{y:f2}" + GlobalDataParameter.SystemSetting.VelosityUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Performance:
                        // Performance values are percentages, so a literal percent sign is
                        // appended instead of a unit.
                        toolTip = "{seriesName}\r\n{y:f2}%";
                        break;
                    case TrendTypeEnum.SNR:
                        // SNR and AGC have no unit; SNR uses one decimal and AGC two.
                        toolTip = "{seriesName}\r\n{y:f1}";
                        break;
                    case TrendTypeEnum.AGC:
                        toolTip = "{seriesName}\r\n{y:f2}";
                        break;
                    case TrendTypeEnum.Qm:
                        // Qm and Qb both take the flow unit, and Total and BaseTotal both take the
                        // volume unit.
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.FlowUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Total:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.VolumeUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Temperature:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.TemperatureUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Density:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.DensityUnit.GetDescription();
                        break;
                    case TrendTypeEnum.ZFactor:
                        // ZFactor is dimensionless, so no unit is appended.
                        toolTip = "{seriesName}\r\n{y:f4}";
                        break;
                    case TrendTypeEnum.HeatValues:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.CalorificValuesUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Pressure:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.PressureUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Qb:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.FlowUnit.GetDescription();
                        break;
                    case TrendTypeEnum.BaseTotal:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.VolumeUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Energy:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.EnergyUnit.GetDescription();
                        break;
                    case TrendTypeEnum.Mass:
                        toolTip = "{seriesName}\r\n{y:f4}" + GlobalDataParameter.SystemSetting.MassUnit.GetDescription();
                        break;
                }
                return toolTip;
            }
        }

        /// <summary>
        /// Adds one live sample, keeps the row count bounded and recomputes the Y-axis range.
        /// </summary>
        public override void UpdateLiveData(LiveDataModel liveDataModel)
        {
            UpdateData(liveDataModel);

            // The check runs after the add, so when the count reaches exactly 100 the oldest row
            // is dropped and streaming settles at 99 rows; a count already above 100 is not
            // reduced here.
            if (DataItems.Count == 100)
            {
                DataItems.RemoveAt(0);
            }

            // There is no empty check on this path; it relies on UpdateData having added a row for
            // the current trend type.
            MinValueY = DataItems.Min(item => item.Min);
            MaxValueY = DataItems.Max(item => item.Max);

            // Adds a 10% margin on each side. MinValueY is lowered first, so the upper margin uses
            // the widened span: for Min 10 and Max 20, MinValueY becomes 9 and MaxValueY becomes
            // 20 + 11 × 0.1 = 21.1.
            MinValueY = MinValueY - (MaxValueY - MinValueY) * 0.1;
            MaxValueY = MaxValueY + (MaxValueY - MinValueY) * 0.1;
        }

        /// <summary>
        /// No configuration-list data is used by this chart, so the override does nothing.
        /// </summary>
        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list)
        {

        }

        /// <summary>
        /// Replaces the whole chart content with a loaded history, appending rows in the order
        /// given.
        /// </summary>
        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {
            // Clearing first is what lets UpdateData skip its duplicate-time removal for
            // historical rows.
            DataItems.Clear();
            foreach (LiveDataModel item in HistoricalDatas)
            {
                UpdateData(item, true);
            }
            // An empty history gives a range of 0 to 0; the margin step then leaves both at 0
            // because the span is zero.
            MinValueY = DataItems.Count() == 0 ? 0 : DataItems.Min(item => item.Min);
            MaxValueY = DataItems.Count() == 0 ? 0 : DataItems.Max(item => item.Max);
            // Same 10% widening as the live path, with the upper margin computed from the already
            // lowered minimum.
            MinValueY = MinValueY - (MaxValueY - MinValueY) * 0.1;
            MaxValueY = MaxValueY + (MaxValueY - MinValueY) * 0.1;
        }
        /// <summary>
        /// Turns one LiveDataModel into a SeriesModel row for the current trendType and appends it
        /// to DataItems. The isHistorical flag only controls whether existing rows at or after the
        /// sample time are removed first.
        /// </summary>
        private void UpdateData(LiveDataModel liveDataModel, bool isHistorical = false)
        {
            lock (dataLock)
            {
                if (!isHistorical)
                {
                    // For live data, any row at or after the incoming timestamp is removed before
                    // the new row is added. A sample that repeats or goes back in time replaces
                    // the later rows, so dates keep rising along the chart.
                    var list = DataItems.Where(i => i.Date >= liveDataModel.Time).ToList();
                    foreach (var item in list)
                    {
                        DataItems.Remove(item);
                    }
                }
                // Collects the per-path values of this sample so the row's Max and Min can be
                // taken from them; multi-path cases fill it, single-value cases ignore it.
                var data = new List<float>();
                switch (trendType)
                {
                    case TrendTypeEnum.VOG:
                        data.Clear();
                        var vogSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        // The null-conditional lifts the bound to a nullable int; when
                        // DeviceConfig is null the comparison is false and the loop does not run.
                        for (int i = 0; i < DeviceConfig?.PathCount; i++)
                        {
                            // Property names are built at run time (P1, P2, ...) and set by
                            // reflection, so they must match SeriesModel exactly. SeriesModel only
                            // has P1 to P8, so PathCount must not exceed 8 or GetProperty returns
                            // null and SetValue throws.
                            vogSeriesModel.GetType().GetProperty($"P{i + 1}").SetValue(vogSeriesModel, liveDataModel.VelocityWithUnit[i]);
                            data.Add(liveDataModel.VelocityWithUnit[i]);
                        }
                        // Avg is set on the row but is not added to data, so the axis range comes
                        // from the per-path values only.
                        vogSeriesModel.Avg = liveDataModel.VOGWithUnit;
                        vogSeriesModel.Max = data.Max();
                        vogSeriesModel.Min = data.Min();
                        DataItems.Add(vogSeriesModel);
                        break;
                    case TrendTypeEnum.SOS:
                        data.Clear();
                        var sosSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        for (int i = 0; i < DeviceConfig?.PathCount; i++)
                        {
                            sosSeriesModel.GetType().GetProperty($"P{i + 1}").SetValue(sosSeriesModel, liveDataModel.SOSWithUnit[i]);
                            data.Add(liveDataModel.SOSWithUnit[i]);
                        }
                        // The meter-wide SOS goes to Avg and, as for VOG, is left out of the range
                        // calculation.
                        sosSeriesModel.Avg = liveDataModel.MeterSOSWithUnit;
                        sosSeriesModel.Max = data.Max();
                        sosSeriesModel.Min = data.Min();
                        DataItems.Add(sosSeriesModel);
                        break;
                    case TrendTypeEnum.Performance:
                        data.Clear();
                        var performanceSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        for (int i = 0; i < DeviceConfig?.PathCount; i++)
                        {
                            // The plotted value is PercentGood, while the range uses
                            // PercentGoodRound, so the axis limits follow the rounded figures.
                            performanceSeriesModel.GetType().GetProperty($"P{i + 1}").SetValue(performanceSeriesModel, liveDataModel.PercentGood[i]);
                            data.Add(liveDataModel.PercentGoodRound[i]);
                        }
                        performanceSeriesModel.Max = data.Max();
                        performanceSeriesModel.Min = data.Min();
                        DataItems.Add(performanceSeriesModel);
                        break;
                    case TrendTypeEnum.SNR:
                        data.Clear();
                        var snrSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        for (int i = 0; i < DeviceConfig?.PathCount; i++)
                        {
                            // Up and Down values are written to separate properties and both go
                            // into data, so the row's range spans both directions of every path.
                            // As with Performance, the plotted values are SNRUp and SNRDn while
                            // the range uses their rounded forms.
                            snrSeriesModel.GetType().GetProperty($"P{i + 1}Up").SetValue(snrSeriesModel, liveDataModel.SNRUp[i]);
                            data.Add(liveDataModel.SNRUpRound[i]);
                            snrSeriesModel.GetType().GetProperty($"P{i + 1}Down").SetValue(snrSeriesModel, liveDataModel.SNRDn[i]);
                            data.Add(liveDataModel.SNRDnRound[i]);

                        }
                        snrSeriesModel.Max = data.Max();
                        snrSeriesModel.Min = data.Min();
                        DataItems.Add(snrSeriesModel);
                        break;
                    case TrendTypeEnum.AGC:
                        data.Clear();
                        var agcSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        for (int i = 0; i < DeviceConfig?.PathCount; i++)
                        {
                            // Unlike SNR, AGC uses the same raw values for the plot and for the
                            // range.
                            agcSeriesModel.GetType().GetProperty($"P{i + 1}Up").SetValue(agcSeriesModel, liveDataModel.AGCUp[i]);
                            data.Add(liveDataModel.AGCUp[i]);
                            agcSeriesModel.GetType().GetProperty($"P{i + 1}Down").SetValue(agcSeriesModel, liveDataModel.AGCDn[i]);
                            data.Add(liveDataModel.AGCDn[i]);

                        }
                        agcSeriesModel.Max = data.Max();
                        agcSeriesModel.Min = data.Min();
                        DataItems.Add(agcSeriesModel);
                        break;
                    case TrendTypeEnum.Qm:
                        data.Clear();
                        var qmSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        // Qm reads the first flow value; Qb below reads the second from the same
                        // array.
                        qmSeriesModel.meterValue = liveDataModel.FlowWithUnit[0];
                        // With a single value, Max and Min are both that value, so the axis range
                        // spans the lowest and highest readings over all rows.
                        qmSeriesModel.Max = qmSeriesModel.meterValue;
                        qmSeriesModel.Min = qmSeriesModel.meterValue;
                        DataItems.Add(qmSeriesModel);
                        break;
                    case TrendTypeEnum.Total:
                        data.Clear();
                        var totalSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        // Only the first totalizer entry is charted; BaseTotal, Energy and Mass
                        // likewise take index 0 of their arrays.
                        totalSeriesModel.Total = liveDataModel.Totalizers[0];
                        totalSeriesModel.Max = totalSeriesModel.Total;
                        totalSeriesModel.Min = totalSeriesModel.Total;
                        DataItems.Add(totalSeriesModel);
                        break;
                    case TrendTypeEnum.Temperature:
                        data.Clear();
                        var tSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        // Temperature, pressure and density use the values already converted to
                        // the configured unit, matching the unit text the tooltip appends.
                        tSeriesModel.Temperature = liveDataModel.TemperatureWithUnit;
                        tSeriesModel.Max = tSeriesModel.Temperature;
                        tSeriesModel.Min = tSeriesModel.Temperature;
                        DataItems.Add(tSeriesModel);
                        break;
                    case TrendTypeEnum.Pressure:
                        data.Clear();
                        var pSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        pSeriesModel.Pressure = liveDataModel.PressureWithUnit;
                        pSeriesModel.Max = pSeriesModel.Pressure;
                        pSeriesModel.Min = pSeriesModel.Pressure;
                        DataItems.Add(pSeriesModel);
                        break;
                    case TrendTypeEnum.Density:
                        data.Clear();
                        var dSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        dSeriesModel.Density = liveDataModel.DensityWithUnit;
                        dSeriesModel.Max = dSeriesModel.Density;
                        dSeriesModel.Min = dSeriesModel.Density;
                        DataItems.Add(dSeriesModel);
                        break;
                    case TrendTypeEnum.ZFactor:
                        data.Clear();
                        var zSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        // ZFactor and calorific values are taken as read, with no unit conversion
                        // in this class.
                        zSeriesModel.ZFactor = liveDataModel.ZFactor;
                        zSeriesModel.Max = zSeriesModel.ZFactor;
                        zSeriesModel.Min = zSeriesModel.ZFactor;
                        DataItems.Add(zSeriesModel);
                        break;
                    case TrendTypeEnum.HeatValues:
                        data.Clear();
                        var hSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        hSeriesModel.CalorificValues = liveDataModel.CalorificValues;
                        hSeriesModel.Max = hSeriesModel.CalorificValues;
                        hSeriesModel.Min = hSeriesModel.CalorificValues;
                        DataItems.Add(hSeriesModel);
                        break;
                    case TrendTypeEnum.Qb:
                        data.Clear();
                        var qbSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        qbSeriesModel.baseValue = liveDataModel.FlowWithUnit[1];
                        qbSeriesModel.Max = qbSeriesModel.baseValue;
                        qbSeriesModel.Min = qbSeriesModel.baseValue;
                        DataItems.Add(qbSeriesModel);
                        break;
                    case TrendTypeEnum.BaseTotal:
                        data.Clear();
                        var baseTSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        baseTSeriesModel.BaseTotal = liveDataModel.BaseTotalizers[0];
                        baseTSeriesModel.Max = baseTSeriesModel.BaseTotal;
                        baseTSeriesModel.Min = baseTSeriesModel.BaseTotal;
                        DataItems.Add(baseTSeriesModel);
                        break;
                    case TrendTypeEnum.Energy:
                        data.Clear();
                        var eSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        eSeriesModel.Energy = liveDataModel.Energys[0];
                        eSeriesModel.Max = eSeriesModel.Energy;
                        eSeriesModel.Min = eSeriesModel.Energy;
                        DataItems.Add(eSeriesModel);
                        break;
                    case TrendTypeEnum.Mass:
                        data.Clear();
                        var mSeriesModel = new SeriesModel() { Date = liveDataModel.Time };
                        mSeriesModel.Mass = liveDataModel.Mass[0];
                        mSeriesModel.Max = mSeriesModel.Mass;
                        mSeriesModel.Min = mSeriesModel.Mass;
                        DataItems.Add(mSeriesModel);
                        break;
                }

            }
        }

    }


    /// <summary>
    /// One chart point: a timestamp plus a slot for every value any trend type can bind, of which
    /// only the ones for the current trend are filled. Property names are the binding targets for
    /// the series built in TrendChartViewModel, including the lower-case meterValue and baseValue.
    /// </summary>
    public class SeriesModel : ViewModelBase
    {
        public SeriesModel()
        {
            // The chained assignment sets every listed property to zero in one statement, starting
            // from the rightmost.
            meterValue = baseValue = P5 = P6 = P7 = P8 = P3 = P4 = P2 = P1 = 0f;
            Total= BaseTotal = Energy = Mass = 0;
        }
        public DateTime Date { get; set; }
        public float Temperature { get; set; }
        public float Pressure { get; set; }
        public float Density { get; set; }
        public float ZFactor { get; set; }
        public float CalorificValues { get; set; }
        /// <summary>
        /// The totalizer-type values are double while instantaneous readings are float, and Max/Min
        /// are double so both can be stored.
        /// </summary>
        public double Total { get; set; }
        public double BaseTotal { get; set; }
        public double Energy { get; set; }
        public double Mass { get; set; }
        public float meterValue { get; set; }
        public float baseValue { get; set; }
        public float Avg { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float P3 { get; set; }
        public float P4 { get; set; }
        public float P5 { get; set; }
        public float P6 { get; set; }
        public float P7 { get; set; }
        public float P8 { get; set; }
        /// <summary>
        /// Up and Down slots for eight paths, filled by the SNR and AGC cases through
        /// reflection-built names.
        /// </summary>
        public float P1Up { get; set; }
        public float P2Up { get; set; }
        public float P3Up { get; set; }
        public float P4Up { get; set; }
        public float P5Up { get; set; }
        public float P6Up { get; set; }
        public float P7Up { get; set; }
        public float P8Up { get; set; }
        public float P1Down { get; set; }
        public float P2Down { get; set; }
        public float P3Down { get; set; }
        public float P4Down { get; set; }
        public float P5Down { get; set; }
        public float P6Down { get; set; }
        public float P7Down { get; set; }
        public float P8Down { get; set; }
        /// <summary>
        /// Per-row extremes over the values that UpdateData counts for the range; the view model
        /// takes the minimum and maximum of these over all rows to set the Y axis.
        /// </summary>
        public double Max { get; set; }
        public double Min { get; set; }
        public float[] Data { get; set; }
    }
}
