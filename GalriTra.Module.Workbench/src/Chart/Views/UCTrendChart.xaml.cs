/*
 * Sets the chart type to Scatter right after InitializeComponent, so the FlexChart element already
 * exists when it is configured.
 */
using C1.Chart;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Chart.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCTrendChart : UserControl
    {
        public UCTrendChart()
        {
            InitializeComponent();

            FlexChart.ChartType = ChartType.Scatter;
        }
    }
}
