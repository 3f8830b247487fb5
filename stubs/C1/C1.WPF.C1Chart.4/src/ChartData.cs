// Stand-in for C1.WPF.C1Chart.ChartData (ComponentOne, not served by any registry here).
using System.Collections;
using System.Windows;
using System.Windows.Markup;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The data of a <see cref="C1Chart"/>: its series and the names of the points (the
    /// categories under the bars).
    /// </summary>
    [ContentProperty("Children")]
    public class ChartData : Freezable
    {
        private static readonly DependencyPropertyKey ChildrenPropertyKey =
            DependencyProperty.RegisterReadOnly("Children", typeof(FreezableCollection<DataSeries>), typeof(ChartData), new PropertyMetadata(null));

        public static readonly DependencyProperty ChildrenProperty = ChildrenPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ItemNamesProperty =
            DependencyProperty.Register("ItemNames", typeof(IEnumerable), typeof(ChartData), new PropertyMetadata(new string[0]));

        public ChartData()
        {
            SetValue(ChildrenPropertyKey, new FreezableCollection<DataSeries>());
        }

        public FreezableCollection<DataSeries> Children
        {
            get { return (FreezableCollection<DataSeries>)GetValue(ChildrenProperty); }
        }

        public IEnumerable ItemNames
        {
            get { return (IEnumerable)GetValue(ItemNamesProperty); }
            set { SetValue(ItemNamesProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ChartData();
        }
    }
}
