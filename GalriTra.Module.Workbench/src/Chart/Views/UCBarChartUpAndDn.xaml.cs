/*
 * Code-behind for a WPF user control exported through MEF; because it is NonShared, each
 * resolution creates a separate instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Chart.Views
{
    /// <summary>
    /// UCBarChartUpAndDn.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCBarChartUpAndDn : UserControl
    {
        public UCBarChartUpAndDn()
        {
            // Builds the visual tree from the paired XAML.
            InitializeComponent();
        }
    }
}
