/*
 * Code-behind for the SOS calculator page. It runs the view model's load and unload hooks and
 * hands the view model a reference to this control. btnReport_Click briefly attaches an SOS trend
 * chart, encodes the rendered control as PNG and writes it to a file. GetTrendScreenshot refreshes
 * the layout of seven trend charts, then captures their bordering elements. Changing the test
 * point may preset SosPfTextBox and always reruns the calculate command.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GalriTra.BaseModule.Global;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using GalriTra.Util.Extension;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCSOSCalculator.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(GlobalUIConfig.Workbench_SOSCalculator)]
    public partial class UCSOSCalculator : UserControl
    {
        public UCSOSCalculator()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                    // Gives the view model this control; the reference is set again on each load.
                    ViewModel.CurrentDependencyObject = this;
                }
            };
            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
            };
        }


        [Import]
        public SOSCalculatorViewModel ViewModel
        {
            get
            {
                return DataContext as SOSCalculatorViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            // The chart reads the device configuration from the view model, so ViewModel must be
            // set before a report is made.
            TrendChartViewModel trendChartViewModel = new TrendChartViewModel() 
            {
                DeviceConfig=this.ViewModel.DeviceConfig,
                TrendType=TrendTypeEnum.SOS,
                ChartType=ChartsEnum.Trend
            };
            Chart.Views.UCTrendChart trendChart = new Chart.Views.UCTrendChart();
            trendChart.DataContext = trendChartViewModel;
            // The chart is part of the visual tree only during the capture and is removed right
            // after it.
            this.GridContent.Children.Add(trendChart);

            var bitmapDrawing = this.ToRenderTargetBitmap();
            this.GridContent.Children.Remove(trendChart);

            PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapDrawing));
            // Output path is test.png on the current user's desktop and File.Create overwrites an existing file.
            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "test.png");
            using (Stream stream = File.Create(path))
            {
                pngBitmapEncoder.Save(stream);

            }
        }

        public List<RenderTargetBitmap> GetTrendScreenshot()
        {
            // Layout is updated on all seven charts first so the captures below reflect their
            // current size and data.
            this.TrendGOOD.FlexChart.UpdateLayout();
            this.TrendSOS.FlexChart.UpdateLayout();
            this.TrendVOG.FlexChart.UpdateLayout();
            this.TrendAGC.FlexChart.UpdateLayout();
            this.TrendSNR.FlexChart.UpdateLayout();
            this.TrendSF.FlexChart.UpdateLayout();
            this.TrendPA.FlexChart.UpdateLayout();

            // The list order is fixed (GOOD, SOS, VOG, AGC, SNR, SF, PA), and callers depend on
            // that order to identify each bitmap.
            List<RenderTargetBitmap> renderTargets = new List<RenderTargetBitmap>();
            renderTargets.Add(this.BTrendGOOD.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendSOS.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendVOG.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendAGC.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendSNR.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendSF.ToRenderTargetBitmap());
            renderTargets.Add(this.BTrendPA.ToRenderTargetBitmap());
            return renderTargets;
        }

        private void TestPointComBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indexes 1 to 3 preset the text, for example index 2 puts "1600" in SosPfTextBox;
            // index 0 or any other index leaves the text unchanged.
            if (((ComboBox)sender).SelectedIndex == 1)
            {
                SosPfTextBox.Text = "1000";
            }
            else if (((ComboBox)sender).SelectedIndex == 2)
            {
                SosPfTextBox.Text = "1600";
            }
            else if (((ComboBox)sender).SelectedIndex == 3)
            {
                SosPfTextBox.Text = "500";
            }
            // The command runs synchronously on every selection change, after any preset text is
            // written, with this control as its parameter.
            this.CalculateCommandButton.Dispatcher.Invoke(() =>
            {
                this.CalculateCommandButton.Command.Execute(this);
              
            });
        }
    }
}
