/*
 * Exports this WPF user control through MEF, and the NonShared policy gives each import its own
 * new instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Chart.Views
{
    /// <summary>
    /// UCBarChartLiveData.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCBarChartLiveData : UserControl
    {
        public UCBarChartLiveData()
        {
            // Loads the layout defined in the XAML markup.
            InitializeComponent();
        }
    }
}
