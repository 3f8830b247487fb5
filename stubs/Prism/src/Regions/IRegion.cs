// Stand-in for Prism.Regions.IRegion (Prism is not served here).
using System.Collections.Generic;

namespace Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }

        IEnumerable<object> Views { get; }

        void Add(object view);

        void Remove(object view);

        void RemoveAll();
    }
}
