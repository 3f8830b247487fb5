/*
 * Code-behind for a WPF user control that MEF exports as NonShared, so each composition request
 * yields a distinct instance rather than a single shared one.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Chart.Views
{
    /// <summary>
    /// UCHistoryConfigParameterList.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCHistoryConfigParameterList : UserControl
    {
        public UCHistoryConfigParameterList()
        {
            // Without this call, the content defined in the markup would not load.
            InitializeComponent();
        }
    }
}
