// Stand-in for C1.WPF.Docking.C1DockSettings (ComponentOne, not served by any registry here).
using System.Xml.Linq;

namespace C1.WPF.Docking
{
    /// <summary>
    /// A saved dock layout; see <see cref="C1DockControl.Save(bool)"/> for its elements.
    /// </summary>
    public class C1DockSettings
    {
        public C1DockSettings(XElement root)
        {
            Root = root;
        }

        public XElement Root { get; }
    }
}
