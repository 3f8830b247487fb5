/*
 * View model for the GC data page that adds no behaviour of its own; NonShared creation gives
 * every MEF import a separate instance.
 */
using System.ComponentModel.Composition;
using GalriTra.Module.Base.ViewModel;

namespace GalriTra.Module.Workbench.Chart.Models
{
    /// <summary>
    /// 色谱仪配置页面
    /// </summary>
    [Export]//导出使之能让CompositionContainer发现并在View加载时自动生成ViewModel
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UCGCDataViewModel : ModuleConfigBaseViewModel
    {
        public UCGCDataViewModel()
        {

        }

        public override void OnLoad()
        {
            base.OnLoad();
        }
    }
}
