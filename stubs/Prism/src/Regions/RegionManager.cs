// Stand-in for Prism.Regions.RegionManager (Prism is not served here).
using CommonServiceLocator;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    /// <summary>
    /// Keeps the regions by name. A ContentControl becomes a region once both attached properties,
    /// RegionName and RegionManager, are set on it; navigation takes the view exported under the
    /// contract from the service locator and makes it the region's one view.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionChanged));

        public IRegionCollection Regions { get; } = new RegionCollection();

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public void RequestNavigate(string regionName, string source)
        {
            var view = ServiceLocator.Current.GetInstance<object>(source);
            var region = Regions[regionName];
            region.RemoveAll();
            region.Add(view);
        }

        private static void OnRegionChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var name = GetRegionName(target);
            var manager = GetRegionManager(target);
            if (name != null && manager != null && target is ContentControl host)
            {
                manager.Regions.Add(new Region(name, host));
            }
        }
    }
}
