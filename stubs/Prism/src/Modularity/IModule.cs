// Stand-in for Prism.Modularity.IModule (Prism is not served here).
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
