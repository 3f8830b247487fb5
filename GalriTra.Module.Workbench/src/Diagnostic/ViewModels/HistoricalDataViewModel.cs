using GalriTra.Base.Util;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.Views;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The historical-data page: the same dockable charts as the live page, filled by one query
    /// over a time span. The meter answers when it is connected and the cloud when the device's
    /// data come from there; what the meter returned is kept in the local database, which answers
    /// when neither can.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HistoricalDataViewModel : DataViewModel
    {
        private DateTime startTime = DateTime.Now.AddDays(-1);
        private DateTime endTime = DateTime.Now;
        private HistoricalQueryTypeEnum queryType = HistoricalQueryTypeEnum.Minute;

        public override string TemplatePath => AppFolderUtil.GetOrCreateFolder(AppFolderUtil.HistoricalDataTemplateFodler, SN);

        public override string TemplateExamplePath => AppFolderUtil.HistoricalDataTemplateFodler;

        public HistoricalDataViewModel()
        {
            AddChartItem("DeviceConfigurationParmeters", Strings.Txt_Function_Diagnostic_HistoricalData_DeviceConfigurationParmeters, ChartsEnum.HistoryConfigParameterList, new HistoryConfigParameterListViewModel(), typeof(UCHistoryConfigParameterList));
            AddChartItem("SwirlFlatnessRatio", Strings.Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart, ChartsEnum.SwirlFlatnessRatio, new RatioChartViewModel()
            {
                XTitle = Strings.Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Ytitle,
                YTitle = Strings.Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Xtitle
            }, typeof(UCRatioChart));
            AddChartItem("PBAsymmetryRatio", Strings.Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart, ChartsEnum.PBAsymmetryRatio, new RatioChartViewModel()
            {
                XTitle = Strings.Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Xtitle,
                YTitle = Strings.Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Ytitle
            }, typeof(UCRatioChart));
            AddChartItem("Velocity", Strings.Txt_Function_Diagnostic_LiveData_Velocity, ChartsEnum.Velocity, new BarChartViewModel(), typeof(UCBarChart));
            AddChartItem("Vnorm", Strings.Txt_Function_Diagnostic_LiveData_Vnorm, ChartsEnum.Vnorm, new BarChartViewModel(), typeof(UCBarChart));
            AddTrendItems();
        }

        /// <summary>
        /// Start of the span asked for.
        /// </summary>
        public DateTime StartTime { get => startTime; set => SetProperty(ref startTime, value); }

        /// <summary>
        /// End of the span asked for.
        /// </summary>
        public DateTime EndTime { get => endTime; set => SetProperty(ref endTime, value); }

        /// <summary>
        /// Spacing of the records asked for (minute, hour or day).
        /// </summary>
        public HistoricalQueryTypeEnum QueryType { get => queryType; set => SetProperty(ref queryType, value); }

        public Dictionary<HistoricalQueryTypeEnum, string> QueryTypeItems
        {
            get
            {
                var items = new Dictionary<HistoricalQueryTypeEnum, string>();
                foreach (HistoricalQueryTypeEnum item in Enum.GetValues(typeof(HistoricalQueryTypeEnum)))
                {
                    items.Add(item, Strings.GetString(item.GetEnumDescription()));
                }
                return items;
            }
        }

        /// <summary>
        /// 查询历史数据
        /// </summary>
        public ICommand QueryCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => !IsLoading && StartTime < EndTime,
            ExecuteCallback = obj => Query()
        };

        private async void Query()
        {
            IsLoading = true;
            var historicalDatas = new List<LiveDataModel>();
            var configs = new List<ConfigParaListModel>();
            try
            {
                if (DeviceInfo.DataFromCloud)
                {
                    var recordType = QueryType == HistoricalQueryTypeEnum.Day ? HTTPDataType.Record_Day : QueryType == HistoricalQueryTypeEnum.Hour ? HTTPDataType.Record_Hour : HTTPDataType.Record_Minute;
                    // The cloud answers at most limit records (100 unless told): one per step of the span.
                    var stepMinutes = QueryType == HistoricalQueryTypeEnum.Day ? 1440 : QueryType == HistoricalQueryTypeEnum.Hour ? 60 : 1;
                    var result = await DeviceHttpDataFactory.CloudGetData<LiveDataModel>(DeviceInfo, recordType, StartTime, EndTime, (int)((EndTime - StartTime).TotalMinutes / stepMinutes) + 1);
                    if (result.ResultBool)
                    {
                        historicalDatas = (List<LiveDataModel>)result.ResultObject;
                        // The cloud's times are UTC: shifted by the device's time zone (minutes)
                        // as the cloud show window does.
                        historicalDatas.ForEach(item => item.Time = item.Time.AddMinutes(DeviceInfo.CloudDeviceConfig.TimeZone));
                    }
                    // The cloud also keeps the configurations the device had over the span.
                    var configResult = await DeviceHttpDataFactory.CloudGetData<DeviceConfigModelAddTs>(DeviceInfo, HTTPDataType.Configuration, StartTime, EndTime);
                    if (configResult.ResultBool)
                    {
                        foreach (var item in (List<DeviceConfigModelAddTs>)configResult.ResultObject)
                        {
                            var config = item.value["Configuration"].ToObject<DeviceConfigModel>();
                            config.ts = item.Ts;
                            configs.Add(new ConfigParaListModel() { DeviceConfig = config });
                        }
                    }
                }
                else if (DeviceInfo.IsCanExecute)
                {
                    historicalDatas = (await DeviceMqttDataFactory.HistoricalDataByTime(DeviceInfo, StartTime, EndTime, QueryType.ToString())).Datas;
                    SaveHistoricalItems(historicalDatas);
                }
                else
                {
                    historicalDatas = (DataFactory.GetHistoricalitems(SN, StartTime, EndTime) ?? new List<HistoricalItem>())
                        .Where(item => item.Index % 10 == (int)QueryType).OrderBy(item => item.CreateTime).Select(item => JsonConvert.DeserializeObject<LiveDataModel>(item.Data)).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Query historical data failed", ex);
            }
            // The meter's history records carry only the fields of its history profile, so a
            // chart that needs another field fails alone and the others are still drawn.
            foreach (var item in ChartItems.Where(item => !item.ChartViewModel.IsNull()))
            {
                try
                {
                    item.ChartViewModel.UpdateHistoricalData(historicalDatas);
                    item.ChartViewModel.UpdateHistoryConfigParameterListData(configs);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error("Historical chart " + item.ChartName + " not drawn", ex);
                }
            }
            IsLoading = false;
        }

        /// <summary>
        /// Ticking or unticking cloud data brings the other source's configuration: each chart takes
        /// it as when it was added, and a trend sets its type again to rebuild its per-path series.
        /// </summary>
        public override void AfterGetConfigData()
        {
            foreach (var item in ChartItems.Where(item => !item.ChartViewModel.IsNull()))
            {
                item.ChartViewModel.DeviceConfig = DeviceConfig;
                if (item.ChartViewModel is TrendChartViewModel trendChart)
                {
                    trendChart.TrendType = trendChart.TrendType;
                }
            }
        }

        /// <summary>
        /// Keeps the samples the meter returned, one row each keyed by its time (Unix ms) times 10
        /// plus the record type, so minute, hour and day records of one time are kept apart;
        /// samples already kept are not written again.
        /// </summary>
        private void SaveHistoricalItems(List<LiveDataModel> historicalDatas)
        {
            var kept = (DataFactory.GetHistoricalitems(SN, StartTime.AddSeconds(-1), EndTime.AddSeconds(1)) ?? new List<HistoricalItem>()).Select(item => item.Index).ToList();
            var items = historicalDatas.GroupBy(item => new DateTimeOffset(item.Time).ToUnixTimeMilliseconds() * 10 + (int)QueryType)
                .Where(group => !kept.Contains(group.Key))
                .Select(group => new HistoricalItem() { SN = SN, Index = group.Key, Data = JsonConvert.SerializeObject(group.First()), CreateTime = group.First().Time })
                .ToList();
            if (items.Count > 0)
            {
                DataFactory.SaveHistoricalitems(items);
            }
        }
    }
}
