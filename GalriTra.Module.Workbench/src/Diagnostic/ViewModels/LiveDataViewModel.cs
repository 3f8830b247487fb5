using GalriTra.Base.Util;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.ViewModels;
using GalriTra.Module.Workbench.Chart.Views;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using Prism.Events;
using System.ComponentModel.Composition;
using System.Linq;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The live-data page: dockable charts fed by each live sample of this device, or by the
    /// samples of a recording while it plays back, and compared with the applied fingerprint. Its
    /// layouts are kept per device under the live-data template folder.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LiveDataViewModel : DataViewModel
    {
        public override string TemplatePath => AppFolderUtil.GetOrCreateFolder(AppFolderUtil.LiveDataTemplateFodler, SN);

        public override string TemplateExamplePath => AppFolderUtil.LiveDataTemplateFodler;

        public LiveDataViewModel()
        {
            AddChartItem("LiveDataSummary", Strings.Txt_Function_Diagnostic_LiveData_LiveDataSummary, ChartsEnum.LiveDataSummary, new LiveDataSummaryViewModel(), typeof(UCLivaDataSummary));
            AddChartItem("PathState", Strings.GetString("txt_Function_Diagnostic_LiveData_Export_PathState"), ChartsEnum.PathState, new LiveDataSummaryViewModel(), typeof(UCPathState));
            AddChartItem("PathEvent", Strings.GetString("txt_Function_Diagnostic_LiveData_Export_Events"), ChartsEnum.PathEvent, new LiveDataSummaryViewModel(), typeof(UCPathEvent));
            // The ratio charts put PF and AR on X, Swirl and PB on Y; the axis texts follow what
            // each text says rather than its key.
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
            AddChartItem("VelocityProfile", Strings.Txt_Function_Diagnostic_LiveData_VelocityProfileChart, ChartsEnum.VelocityProfile, new VProfileViewModel(), typeof(UCVProfileChart));
            AddChartItem("VnormProfile", Strings.Txt_Function_Diagnostic_LiveData_VnormProfileChart, ChartsEnum.VnormProfile, new VProfileViewModel(), typeof(UCVProfileChart));
            AddChartItem("StdDevPercentProfile", Strings.Txt_Function_Diagnostic_LiveData_TurbulenceProfile, ChartsEnum.StdDevPercentProfile, new VProfileViewModel(), typeof(UCVProfileChart));
            // The swirl profile pairs chord i with chord i+4, which only an 8-path meter has.
            if (DeviceConfig?.PathCount == 8)
            {
                AddChartItem("SwirlProfile", Strings.Txt_Function_Diagnostic_LiveData_SwirlProfileChart, ChartsEnum.SwirlProfile, new SwirlProfileViewModel(), typeof(UCSwirlProfileChart));
            }
            AddChartItem("Velocity", Strings.Txt_Function_Diagnostic_LiveData_Velocity, ChartsEnum.Velocity, new BarChartViewModel(), typeof(UCBarChart));
            AddChartItem("Vnorm", Strings.Txt_Function_Diagnostic_LiveData_Vnorm, ChartsEnum.Vnorm, new BarChartViewModel(), typeof(UCBarChart));
            AddChartItem("SNR", Strings.Txt_Function_Diagnostic_LiveData_SNR, ChartsEnum.Snr, new BarChartUpAndDnViewModel(), typeof(UCBarChartUpAndDn));
            AddChartItem("AGC", Strings.Txt_Function_Diagnostic_LiveData_AGC, ChartsEnum.Gain, new BarChartUpAndDnViewModel(), typeof(UCBarChartUpAndDn));
            AddTrendItems();
            // The gas composition pane brings its own view model.
            AddChartItem("GCData", Strings.Txt_Function_Diagnostic_LiveData_Export_GCData, ChartsEnum.GCData, null, typeof(UCGCData));
        }

        public override void OnLoad()
        {
            base.OnLoad();
            Subscribe<LiveDataParameter>(UpdateLiveData, ThreadOption.UIThread);
            // The fingerprint applied to this device (read when its tab opened, or applied since)
            // is drawn from the start.
            if (!DeviceInfo.Fingerprint.IsNull())
            {
                foreach (var item in ChartItems.Where(item => !item.ChartViewModel.IsNull()))
                {
                    item.ChartViewModel.UpdateFingerprint(DeviceInfo.Fingerprint);
                }
            }
        }

        public override void Unload()
        {
            base.Unload();
            Unsubscribe<LiveDataParameter>(UpdateLiveData);
        }

        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            if (SN == liveDataParameter.SN)
            {
                UpdateCharts(liveDataParameter.LiveData);
            }
        }

        private void UpdateCharts(LiveDataModel liveDataModel)
        {
            foreach (var item in ChartItems.Where(item => !item.ChartViewModel.IsNull()))
            {
                item.ChartViewModel.UpdateLiveData(liveDataModel);
            }
        }
    }
}
