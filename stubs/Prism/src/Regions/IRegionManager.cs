// Stand-in for Prism.Regions.IRegionManager (Prism is not served here).
namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Shows, in the named region, the view exported under the contract.
        /// </summary>
        void RequestNavigate(string regionName, string source);
    }
}
