// Stand-in for C1.WPF.C1Chart.DataPoint (ComponentOne, not served by any registry here).
namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The point a plot element shows: its series and index, value, and item name.
    /// </summary>
    public class DataPoint
    {
        public string Name { get; internal set; }

        public int SeriesIndex { get; internal set; }

        public int PointIndex { get; internal set; }

        public double Value { get; internal set; }
    }
}
