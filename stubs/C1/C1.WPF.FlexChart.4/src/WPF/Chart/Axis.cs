// Stand-in for C1.WPF.Chart.Axis (ComponentOne, not served by any registry here).
namespace C1.WPF.Chart
{
    /// <summary>
    /// A chart axis: its range (NaN scales that end to the data) and its title.
    /// </summary>
    public class Axis
    {
        private double min = double.NaN;
        private double max = double.NaN;
        private string title;

        public double Min
        {
            get { return min; }
            set { min = value; Owner?.Invalidate(); }
        }

        public double Max
        {
            get { return max; }
            set { max = value; Owner?.Invalidate(); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; Owner?.Invalidate(); }
        }

        internal C1FlexChart Owner { get; set; }
    }
}
