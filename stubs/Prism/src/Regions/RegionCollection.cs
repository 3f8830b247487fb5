// Stand-in for Prism's region collection (Prism is not served here).
using System.Collections.Generic;

namespace Prism.Regions
{
    public class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        public IRegion this[string regionName] => regions[regionName];

        public bool ContainsRegionWithName(string regionName) => regions.ContainsKey(regionName);

        public bool Remove(string regionName) => regions.Remove(regionName);

        /// <summary>
        /// A second region with a name replaces the first, whereas Prism throws.
        /// </summary>
        public void Add(IRegion region) => regions[region.Name] = region;
    }
}
