/*
 * Keeps one gas composition, runs AGA 10 on it on demand and sets the result beside the meter's
 * latest measured SOS, optionally filing it into an ordered list of test points. Live data arrive
 * through a subscription opened in OnLoad and closed in Unload. Each message for this page's SN
 * replaces CurrentLiveDataModel and feeds every chart. Calculate reads CurrentLiveDataModel when
 * it runs, so the measured SOS is whatever the last message held, or the initial
 * default-constructed model if none has come. Report asks for a file name, writes the chart
 * screenshots as PNGs beside it, then builds the workbook through FillReport from TestPoints and
 * the current live data.
 */
using C1.WPF.Excel;
using GalriTra.Base.Util;
using GalriTra.Base.Util.ExcelReport;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Helper;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Diagnostic.Views;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The SOS calculator: the speed of sound of the entered gas (composition, pressure,
    /// temperature) after AGA 10, compared at the test points with the meter's measured SOS; the
    /// meter's live trends (performance, SOS, velocity, AGC, SNR) and ratio charts (swirl against
    /// flatness, plane balance against asymmetry); and a report of both.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SOSCalculatorViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Created once and never replaced, so bindings to its fields hold for the page's whole
        /// life; only its contents change.
        /// </summary>
        private readonly SOSCompositionModel sosComposition = new SOSCompositionModel();
        private CalculationResultModel calculationResult = new CalculationResultModel();
        private LiveDataModel currentLiveDataModel = new LiveDataModel();
        private SOSTestPointModel currentTestPoint;
        /// <summary>
        /// Starts at -1, so a calculation made before any choice is not filed at a test point.
        /// </summary>
        private int testPointIndex = -1;

        public SOSCalculatorViewModel()
        {
            // Each chart gets the DeviceConfig reference that exists when the constructor runs,
            // through the object initializer.
            GoodTrendChart = NewTrendChart(TrendTypeEnum.Performance);
            SOSTrendChart = NewTrendChart(TrendTypeEnum.SOS);
            VOGTrendChart = NewTrendChart(TrendTypeEnum.VOG);
            AGCTrendChart = NewTrendChart(TrendTypeEnum.AGC);
            SNRTrendChart = NewTrendChart(TrendTypeEnum.SNR);
            SwirlFlatnessRatioChart = new RatioChartViewModel { DeviceConfig = DeviceConfig, ChartType = ChartsEnum.SwirlFlatnessRatio };
            PBAsymmetryRatioChart = new RatioChartViewModel { DeviceConfig = DeviceConfig, ChartType = ChartsEnum.PBAsymmetryRatio };
            // Both commands ignore their parameter.
            CalculateCommand = new GenericCommand { ExecuteCallback = obj => Calculate() };
            ReportCommand = new GenericCommand { ExecuteCallback = obj => Report() };
        }

        public override void OnLoad()
        {
            base.OnLoad();
            // The handler runs on the UI thread, so UpdateLiveData can set bound properties and
            // touch the charts directly.
            Subscribe<LiveDataParameter>(UpdateLiveData, ThreadOption.UIThread);
        }

        public override void Unload()
        {
            // Pairs with the Subscribe in OnLoad. Without it, the page would keep handling live
            // data after it leaves.
            Unsubscribe<LiveDataParameter>(UpdateLiveData);
            base.Unload();
        }

        #region 属性
        /// <summary>
        /// The gas the calculator works on; its units start as the system setting's.
        /// </summary>
        public SOSCompositionModel SOSComposition => sosComposition;

        /// <summary>
        /// The AGA 10 result of the last calculation.
        /// </summary>
        public CalculationResultModel CalculationResult
        {
            get { return calculationResult; }
            set { SetProperty(ref calculationResult, value); }
        }

        /// <summary>
        /// The meter's latest live data.
        /// </summary>
        public LiveDataModel CurrentLiveDataModel
        {
            get { return currentLiveDataModel; }
            set { SetProperty(ref currentLiveDataModel, value); }
        }

        /// <summary>
        /// The comparison of the last calculation.
        /// </summary>
        public SOSTestPointModel CurrentTestPoint
        {
            get { return currentTestPoint; }
            set { SetProperty(ref currentTestPoint, value); }
        }

        /// <summary>
        /// The choices of the test point box: first a free calculation that is kept at no test
        /// point, then the test points by their number.
        /// </summary>
        public List<string> TestPointItems { get; } = new[] { "" }.Concat(System.Enum.GetValues(typeof(TestPointEnum)).Cast<TestPointEnum>().Select(item => item.GetEnumDescription())).ToList();

        /// <summary>
        /// The index in TestPointItems: -1 (nothing chosen) and 0 calculate freely, 1 and on keep the
        /// result at test point index - 1.
        /// </summary>
        public int TestPointIndex
        {
            get { return testPointIndex; }
            set { SetProperty(ref testPointIndex, value); }
        }

        /// <summary>
        /// The latest comparison at each test point calculated so far, in test point order.
        /// </summary>
        public ObservableCollection<SOSTestPointModel> TestPoints { get; } = new ObservableCollection<SOSTestPointModel>();

        public TrendChartViewModel GoodTrendChart { get; }
        public TrendChartViewModel SOSTrendChart { get; }
        public TrendChartViewModel VOGTrendChart { get; }
        public TrendChartViewModel AGCTrendChart { get; }
        public TrendChartViewModel SNRTrendChart { get; }
        public RatioChartViewModel SwirlFlatnessRatioChart { get; }
        public RatioChartViewModel PBAsymmetryRatioChart { get; }

        public ICommand CalculateCommand { get; }

        /// <summary>
        /// Writes the report workbook and, beside it, one image per chart.
        /// </summary>
        public ICommand ReportCommand { get; }
        #endregion

        private TrendChartViewModel NewTrendChart(TrendTypeEnum trendType)
        {
            return new TrendChartViewModel { DeviceConfig = DeviceConfig, TrendType = trendType, ChartType = ChartsEnum.Trend };
        }

        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            // Live data for other meters go out on the same event. They are dropped here by serial
            // number.
            if (SN != liveDataParameter.SN)
            {
                return;
            }
            // Set before the charts are updated. Calculate and FillReport read this property, not
            // the message.
            CurrentLiveDataModel = liveDataParameter.LiveData;
            // Holds all seven charts. A chart property left out of this array never receives live
            // data.
            foreach (ChartViewModelBase chart in new ChartViewModelBase[] { GoodTrendChart, SOSTrendChart, VOGTrendChart, AGCTrendChart, SNRTrendChart, SwirlFlatnessRatioChart, PBAsymmetryRatioChart })
            {
                chart.UpdateLiveData(liveDataParameter.LiveData);
            }
        }

        /// <summary>
        /// Calculates the gas after AGA 10 and compares the result with the meter's SOS against the
        /// meter's own limit; with a test point chosen, the comparison replaces that point's.
        /// </summary>
        private void Calculate()
        {
            // An empty or all-zero composition is refused with a warning. The previous result,
            // CurrentTestPoint and TestPoints stay as they were.
            if (SOSComposition.Total <= 0)
            {
                WinMessageBox.Warnning(Strings.Txt_dlg_DataNull, WinMessageBoxButtons.OK);
                return;
            }
            CalculationResult = AGA10Helper.AGA10Execute(SOSComposition);
            // Takes a snapshot of pressure, temperature, measured SOS and limit at this moment.
            // Later edits to the composition or new live data don't change it, and Deviation,
            // DeviationPercent and IsOK are computed from these stored values.
            var testPoint = new SOSTestPointModel
            {
                Time = DateTime.Now,
                Pressure = SOSComposition.Pf,
                Temperature = SOSComposition.Tf,
                MeasuredSOS = CurrentLiveDataModel.MeterSOS,
                CalculatedSOS = CalculationResult.DSOS,
                Limit = DeviceConfig.MeterVsAgaSosDiff
            };
            // Set for a free calculation too, so the page always shows the latest comparison.
            CurrentTestPoint = testPoint;
            // Indices -1 and 0 stop here: the comparison is shown but kept in no list and left out
            // of the report.
            if (TestPointIndex > 0)
            {
                // For example, index 3 becomes (TestPointEnum)2. This matches TestPointItems only
                // while the enum values run 0, 1, 2… in the order GetValues returns them.
                testPoint.TestPoint = (TestPointEnum)(TestPointIndex - 1);
                // Drops the earlier comparison at the same test point. When there is none,
                // FirstOrDefault gives null and Remove returns false without changing the list.
                TestPoints.Remove(TestPoints.FirstOrDefault(item => item.TestPoint == testPoint.TestPoint));
                // The insert position is the number of points ordered before this one, which keeps
                // the list sorted. For example, with points 0 and 2 present, point 1 counts one
                // smaller point and goes in at index 1, between them.
                TestPoints.Insert(TestPoints.Count(item => item.TestPoint < testPoint.TestPoint), testPoint);
            }
        }

        private void Report()
        {
            var view = CurrentDependencyObject as UCSOSCalculator;
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "Excel|*.xlsx",
                FileName = "SOS" + SN + DateTime.Now.GetTimeID(),
                InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath
            };
            // The view check comes first, so without a UCSOSCalculator the dialog is never shown.
            if (view == null || saveFileDialog.ShowDialog() != true)
            {
                return;
            }
            string fileName = saveFileDialog.FileName;
            // The chosen folder becomes the next default export folder and is written to the app
            // config right away, before anything is saved.
            GlobalDataParameter.SystemSetting.ExportPath = Path.GetDirectoryName(fileName);
            AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);

            // The images are named after the chart borders of the view, in its order.
            string[] chartNames = { "GOOD", "SOS", "VOG", "AGC", "SNR", "SF", "PA" };
            // Stays true only if both the images and the workbook are written.
            bool isSaved = true;
            try
            {
                // Screenshot i is named after chartNames[i], so chartNames needs an entry for each
                // screenshot the view returns.
                List<RenderTargetBitmap> images = view.GetTrendScreenshot();
                for (int i = 0; i < images.Count; i++)
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(images[i]));
                    // For example, "D:\out\SOS1.xlsx" gives "D:\out\SOS1_1_GOOD.png".
                    // ChangeExtension with null removes the extension.
                    using (Stream stream = File.Create($"{Path.ChangeExtension(fileName, null)}_{i + 1}_{chartNames[i]}.png"))
                    {
                        encoder.Save(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first failure stops the remaining images. It is logged, and the workbook is
                // still written.
                Logger.Instance.Error("Save SOS report images failed: " + fileName, ex);
                isSaved = false;
            }
            // SaveBook is called before the && so the workbook is written even when the images
            // failed.
            isSaved = ExcelUtil.SaveBook(FillReport, fileName) && isSaved;
            WinMessageBox.Info(isSaved ? Strings.Txt_dlg_Export_Successfully : Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
        }

        /// <summary>
        /// The report sheet: title, time and meter; the test points (pressure, temperature, meter
        /// and AGA 10 SOS, deviation in m/s and %, state); then the meter's latest live data.
        /// </summary>
        private void FillReport(C1XLBook book)
        {
            // Writes to the first sheet of the book ExcelUtil passes in.
            XLSheet sheet = book.Sheets[0];
            // One reference serves every live-data row below.
            LiveDataModel live = CurrentLiveDataModel;
            string ok = Strings.Txt_Function_Diagnostic_SOSCalculator_Report_OK;
            string alarm = Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Alarm;
            sheet[0, 0].Value = Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Name;
            sheet[1, 0].Value = Strings.Txt_Function_Diagnostic_SOSCalculator_Report_DateTime;
            sheet[1, 1].Value = DateTime.Now;
            sheet[2, 0].Value = "SN";
            sheet[2, 1].Value = SN;

            // The first column is left empty above the test-point names. Pressure and temperature
            // are labelled with the composition's units as they are when the report is made.
            object[] header = { "", Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Pressure + " " + SOSComposition.PfPressureUnit.GetEnumDescription(),
                Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Temperature + " " + SOSComposition.TfTemperatureUnit.GetEnumDescription(),
                Strings.Txt_Function_Diagnostic_SOSCalculator_Report_SOS + " m/s", Strings.GetString("txt_Function_Diagnostic_LiveData_Export_AGASOS") + " m/s",
                "Δ m/s", "Δ %", Strings.Txt_Function_Diagnostic_SOSCalculator_Report_State };
            // Rows 0 to 2 hold title, time and SN. Row 3 stays blank, and the table starts at row
            // 4.
            int row = 4;
            WriteRow(sheet, row++, header);
            foreach (SOSTestPointModel testPoint in TestPoints)
            {
                // One row for each filed test point, in TestPoints order. Deviation columns come
                // from the stored snapshot values.
                WriteRow(sheet, row++, testPoint.TestPoint.GetEnumDescription(), testPoint.Pressure, testPoint.Temperature, testPoint.MeasuredSOS,
                    testPoint.CalculatedSOS, testPoint.Deviation, testPoint.DeviationPercent, testPoint.IsOK ? ok : alarm);
            }

            // Leaves one blank row between the test points and the live data.
            row++;
            // A MeterState of 0 is written as OK, any other value as alarm.
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_State, live.MeterState == 0 ? ok : alarm);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_StatePath, live.PathState.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Pressure, live.PressureWithUnit, live.PressureUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Temperature, live.TemperatureWithUnit, live.TemperatureUnit);
            // Only the first flow value is written. When FlowWithUnit is null, the cell gets null.
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Flow, live.FlowWithUnit?.FirstOrDefault(), live.FlowUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_GoodPath, live.PercentGood.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_SOS, live.MeterSOSWithUnit, live.VelocityUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_SOSPath, live.SOSWithUnit.ToArrayString(), live.VelocityUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Velocity, live.VOGWithUnit, live.VelocityUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_VelPath, live.VelocityWithUnit.ToArrayString(), live.VelocityUnit);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_AGCPathUp, live.AGCUp.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_AGCPathDn, live.AGCDn.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_SNRPathUp, live.SNRUp.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_SNRPathDn, live.SNRDn.ToArrayString());
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_TPathUp, live.TUPus.ToArrayString(), "us");
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_TPathDn, live.TDOWNus.ToArrayString(), "us");
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_ProfileFactor, live.PF);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Swirl, live.Swirl);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_PlaneBalance, live.PB);
            WriteRow(sheet, row++, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Asymmetry, live.AR);
            // Row + 1 leaves one blank row before the footer.
            WriteRow(sheet, row + 1, Strings.Txt_Function_Diagnostic_SOSCalculator_Report_Footer);
        }

        /// <summary>
        /// Values go into columns 0, 1, 2… of the row in order. Cells past the last value are left
        /// as they are.
        /// </summary>
        private static void WriteRow(XLSheet sheet, int row, params object[] values)
        {
            for (int column = 0; column < values.Length; column++)
            {
                sheet[row, column].Value = values[column];
            }
        }
    }
}
