// Stand-in for Prism's single-active-view region (Prism is not served here).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Prism.Regions
{
    /// <summary>
    /// A region hosted by a ContentControl: the control shows the view added last.
    /// </summary>
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();
        private readonly ContentControl host;

        public Region(string name, ContentControl host)
        {
            Name = name;
            this.host = host;
        }

        public string Name { get; }

        public IEnumerable<object> Views => views.ToList();

        public void Add(object view)
        {
            views.Add(view);
            host.Content = view;
        }

        public void Remove(object view)
        {
            views.Remove(view);
            host.Content = views.LastOrDefault();
        }

        public void RemoveAll()
        {
            views.Clear();
            host.Content = null;
        }
    }
}
