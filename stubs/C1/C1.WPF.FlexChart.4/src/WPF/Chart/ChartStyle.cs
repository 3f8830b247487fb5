// Stand-in for C1.WPF.Chart.ChartStyle (ComponentOne, not served by any registry here).
using System.Windows.Media;

namespace C1.WPF.Chart
{
    /// <summary>
    /// How a series is drawn; unset brushes fall back to the chart's palette.
    /// </summary>
    public class ChartStyle
    {
        public Brush Stroke { get; set; }

        public Brush Fill { get; set; }

        public double StrokeThickness { get; set; } = 1;
    }
}
