// Stand-in for C1.WPF.C1Chart.PlotElement (ComponentOne, not served by any registry here).
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The shape drawn for one data point: a bar, or a marker on a line.
    /// </summary>
    public class PlotElement : Shape
    {
        internal PlotElement(Geometry geometry, DataPoint dataPoint)
        {
            Geometry = geometry;
            DataPoint = dataPoint;
        }

        public DataPoint DataPoint { get; }

        internal Geometry Geometry { get; }

        protected override Geometry DefiningGeometry
        {
            get { return Geometry; }
        }
    }
}
