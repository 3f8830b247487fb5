// Stand-in for C1.WPF.C1Chart.XYDataSeries (ComponentOne, not served by any registry here).
using System.Collections;
using System.Windows;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// A series of points: X from XValuesSource, Y from ValuesSource, drawn as a line with markers.
    /// </summary>
    public class XYDataSeries : DataSeries
    {
        public static readonly DependencyProperty XValuesSourceProperty =
            DependencyProperty.Register("XValuesSource", typeof(IEnumerable), typeof(XYDataSeries), new PropertyMetadata(null, OnSourceChanged));

        public IEnumerable XValuesSource
        {
            get { return (IEnumerable)GetValue(XValuesSourceProperty); }
            set { SetValue(XValuesSourceProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new XYDataSeries();
        }
    }
}
