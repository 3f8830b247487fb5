using Prism.Modularity;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench
{
    /// <summary>
    /// The module of this assembly: the diagnostic, log and configuration pages that a device tab
    /// opens by their region contracts, and the charts they dock. It brings no resource
    /// dictionaries of its own.
    /// </summary>
    [Export(typeof(IModule))]
    public class WorkbenchModule : GalriTra.Module.Base.BaseModule
    {
        public override string GetModuleName()
        {
            return "GalriTra.Module.Workbench";
        }
    }
}
