// Stand-in for Prism.Regions.IRegionCollection (Prism is not served here).
namespace Prism.Regions
{
    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        bool Remove(string regionName);

        void Add(IRegion region);
    }
}
