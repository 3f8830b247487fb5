using GalriTra.Module.DAL;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.ViewModels;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The chart view models of the live and historical data pages of GalriTra.Module.Workbench, fed live samples as the
    /// pages feed them. Only the charts without WPF-typed members can be created here: the
    /// trend (WPF chart series), ratio (Point), swirl (DoubleCollection) and profile (Point)
    /// charts cannot, nor can any page view model (ModuleBaseViewModel holds a DependencyObject),
    /// so the alarm list's sync and the record export are not reached here (the record file round
    /// trip is DataFactoryTests'), and FingerprintPageTests takes the fingerprint page's steps.
    /// </summary>
    public class WorkbenchDiagnosticTests
    {
        public WorkbenchDiagnosticTests()
        {
            // Samples give their values in the display units of the system setting, which would
            // otherwise be read from the program database (m/s and m3/h by default).
            GlobalDataParameter.SystemSetting = new SystemSettingModel();
        }

        private static LiveDataModel Sample(int paths, float offset, float flow = 10)
        {
            float[] Values(float start) => Enumerable.Range(0, paths).Select(i => start + i + offset).ToArray();
            return new LiveDataModel()
            {
                PathState = new int[paths],
                Events = new int[paths],
                PercentGood = Values(90),
                Velocity = Values(1),
                Vnorm = Values(0.5f),
                SOS = Values(340),
                SNRUp = Values(30),
                SNRDn = Values(40),
                AGCUp = Values(20),
                AGCDn = Values(25),
                TUP = Values(1),
                TDOWN = Values(2),
                DELTAT = Values(3),
                StdDevPercent = Values(0),
                Flow = new float[] { flow, flow }
            };
        }

        private static T Chart<T>(int paths, ChartsEnum chartType) where T : ChartViewModelBase, new()
        {
            return new T() { DeviceConfig = new DeviceConfigModel() { PathCount = paths }, ChartType = chartType };
        }

        [Fact]
        public void AnEightPathVelocityBarPairsThePlanesWithEmptySlotsAndKeepsAnEnvelope()
        {
            var chart = Chart<BarChartViewModel>(8, ChartsEnum.Velocity);

            chart.UpdateLiveData(Sample(8, 0));
            chart.UpdateLiveData(Sample(8, 2));
            chart.UpdateLiveData(Sample(8, -1));

            Assert.Equal(new[] { "P8", "P4", "", "P7", "P3", "", "P6", "P2", "", "P5", "P1" }, chart.PathNames);
            // The last sample, path 8 then path 4 and so on, with 0 in the slots between pairs.
            Assert.Equal(new double[] { 7, 3, 0, 6, 2, 0, 5, 1, 0, 4, 0 }, chart.NormalItems);
            Assert.Equal(new double[] { 10, 6, 0, 9, 5, 0, 8, 4, 0, 7, 3 }, chart.MaxItems);
            Assert.Equal(new double[] { 7, 3, 0, 6, 2, 0, 5, 1, 0, 4, 0 }, chart.MinItems);

            // A configuration with another path count starts the envelope afresh.
            chart.DeviceConfig = new DeviceConfigModel() { PathCount = 4 };
            chart.UpdateLiveData(Sample(4, 0));
            Assert.Equal(chart.NormalItems, chart.MaxItems);
        }

        [Fact]
        public void AHistoricalVelocityBarWeighsEachSampleByItsFlowUnlessTheFlowsSumToZero()
        {
            var chart = Chart<BarChartViewModel>(4, ChartsEnum.Velocity);

            chart.UpdateHistoricalData(new List<LiveDataModel>() { Sample(4, 0, 1), Sample(4, 2, 3) });

            // Path 4: 4 at flow 1 and 6 at flow 3 give (4 + 18) / 4 = 5.5; max and min unweighted.
            Assert.Equal(new double[] { 5.5, 4.5, 3.5, 2.5 }, chart.NormalItems);
            Assert.Equal(new double[] { 6, 5, 4, 3 }, chart.MaxItems);
            Assert.Equal(new double[] { 4, 3, 2, 1 }, chart.MinItems);

            chart.UpdateHistoricalData(new List<LiveDataModel>() { Sample(4, 0, 2), Sample(4, 2, -2) });

            Assert.Equal(new double[] { 5, 4, 3, 2 }, chart.NormalItems);
        }

        [Fact]
        public void TheSnrBarListsUpAndDownPerPathFromTheLastPath()
        {
            var chart = Chart<BarChartUpAndDnViewModel>(4, ChartsEnum.Snr);

            chart.UpdateLiveData(Sample(4, 0));

            Assert.Equal(new[] { "P4", "P3", "P2", "P1" }, chart.UpAndDnData.Select(item => item.Path));
            Assert.Equal(new float[] { 33, 32, 31, 30 }, chart.UpAndDnData.Select(item => item.Up));
            Assert.Equal(new float[] { 43, 42, 41, 40 }, chart.UpAndDnData.Select(item => item.Dn));
        }

        [Fact]
        public void TheSummaryHasOneRowPerPathWithItsStateAndEventBitsSplitOut()
        {
            var chart = Chart<LiveDataSummaryViewModel>(4, ChartsEnum.LiveDataSummary);
            var sample = Sample(4, 0);
            sample.PathState = new[] { 0, 0x1 | 0x8, 0, 0 };
            sample.Events = new[] { 0, 0, 0x100 | 0x4, 0 };

            chart.UpdateLiveData(sample);
            chart.UpdateLiveData(sample);

            Assert.Equal(4, chart.PathDataItems.Count);
            var path2 = chart.PathDataItems[1];
            Assert.Equal("P2", path2.PathName);
            Assert.Equal(2, path2.Velocity);
            Assert.Equal(2000000, path2.TUPus);
            Assert.True(path2.PathStateEnumLowPercentGood && path2.PathStateEnumGainHigh);
            Assert.False(path2.PathStateEnumSOSError || path2.PathStateEnumGainSplit);
            var path3 = chart.PathDataItems[2];
            Assert.True(path3.PathEventEnumDeltaDev && path3.PathEventEnumLowSNRUp);
            Assert.False(path3.PathEventEnumNoSignalUp || path3.PathEventEnumTimimgLimit);
        }

        [Fact]
        public void TheConfigurationListDropsEntriesWithoutAConfigurationAndEmptiesOnAnEmptyAnswer()
        {
            var chart = new HistoryConfigParameterListViewModel();
            var config = new DeviceConfigModel() { DeviceName = "Station A" };

            chart.UpdateHistoryConfigParameterListData(new List<ConfigParaListModel>() { new ConfigParaListModel() { DeviceConfig = config }, new ConfigParaListModel() });

            Assert.Same(config, Assert.Single(chart.HistoryConfigParameterItems).DeviceConfig);
            chart.UpdateHistoryConfigParameterListData(new List<ConfigParaListModel>());
            Assert.Empty(chart.HistoryConfigParameterItems);
        }
    }

    /// <summary>
    /// The fingerprint page (FingerprintViewModel) against the meter stand-in, on a temporary
    /// program database, taking its steps: the live samples the device tab publishes
    /// (ReadAllLiveData), then CreateCommand merging them (LiveDataModel.GetLivedata) into a
    /// fingerprint that DataFactory saves and lists for the device. The broker and the
    /// program database are process-wide, so it runs in the collection of DataFactoryTests.
    /// </summary>
    [Collection(nameof(DataFactoryTests))]
    public class FingerprintPageTests : IClassFixture<MeterFixture>, IDisposable
    {
        private readonly MeterFixture fixture;

        private readonly string folder = Path.Combine(Path.GetTempPath(), "GalriTra.Tests." + Guid.NewGuid().ToString("N"));

        public FingerprintPageTests(MeterFixture fixture)
        {
            this.fixture = fixture;
            Directory.CreateDirectory(folder);
            SqliteDBContext.DataBaseFile = Path.Combine(folder, "DB.db");
            GlobalDataParameter.SystemSetting = new SystemSettingModel();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task AFingerprintIsCreatedFromTheMetersLiveSamples()
        {
            var liveDatas = new List<LiveDataModel>() { await DeviceMqttDataFactory.ReadAllLiveData(fixture.Device), await DeviceMqttDataFactory.ReadAllLiveData(fixture.Device) };
            var fingerprint = new FingerprintModel()
            {
                ID = Guid.NewGuid().ToString(),
                SN = fixture.Device.SN,
                FlowMin = liveDatas.Min(item => item.FlowWithUnit[0]),
                FlowMax = liveDatas.Max(item => item.FlowWithUnit[0]),
                PressureMin = liveDatas.Min(item => item.PressureWithUnit),
                PressureMax = liveDatas.Max(item => item.PressureWithUnit),
                TempMin = liveDatas.Min(item => item.TemperatureWithUnit),
                TempMax = liveDatas.Max(item => item.TemperatureWithUnit),
                DataPoints = liveDatas.Count,
                LiveData = JsonConvert.SerializeObject(LiveDataModel.GetLivedata(liveDatas)),
            };
            Assert.True(DataFactory.SaveFingerprint(fingerprint));

            var saved = Assert.Single(DataFactory.GetFingerprintItems(fixture.Device.SN));
            var merged = JsonConvert.DeserializeObject<LiveDataModel>(saved.LiveData);
            // The velocity is weighted by each sample's flow, the flow itself averaged.
            var (a, b) = (liveDatas[0], liveDatas[1]);
            Assert.Equal((a.Velocity[0] * a.Flow[0] + b.Velocity[0] * b.Flow[0]) / (a.Flow[0] + b.Flow[0]), merged.Velocity[0], 0.001);
            Assert.Equal((a.Flow[0] + b.Flow[0]) / 2, merged.Flow[0], 0.001);
            // The totals are the last sample's, each value divided once by the last slot + 1.
            b.Totalizers = new double[] { 100, 0, 100, 0, 0, 0, 0, 50, 9 };
            Assert.Equal(new double[] { 10, 0, 10, 0, 0, 0, 0, 5 }, LiveDataModel.GetLivedata(liveDatas).Totalizers);
        }
    }
}
