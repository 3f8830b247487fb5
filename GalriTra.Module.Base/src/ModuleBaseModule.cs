using Prism.Modularity;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Base
{
    /// <summary>
    /// The module of this assembly: the dialogs, the device tree and tabs, recording and playback,
    /// and the bases of the workbench pages. It brings no resource dictionaries of its own.
    /// </summary>
    [Export(typeof(IModule))]
    public class ModuleBaseModule : BaseModule
    {
        public override string GetModuleName()
        {
            return "GalriTra.Module.Base";
        }
    }
}
