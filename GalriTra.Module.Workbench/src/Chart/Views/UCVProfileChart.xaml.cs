/*
 * WPF chart control defined in XAML and exported through MEF; because creation is NonShared, each
 * place that imports it receives its own instance.
 */
namespace GalriTra.Module.Workbench.Chart.Views
{
    using C1.WPF.C1Chart;
    using GalriTra.Module.Workbench.Chart.ViewModels;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UCVProfileChart.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCVProfileChart : UserControl
    {
        #region 构造函数
        /// <summary>
        /// Public parameterless constructor that MEF calls to build each instance.
        /// </summary>
        public UCVProfileChart()
        {
            // Builds the XAML content, so this must run before any named element is read.
            this.InitializeComponent();
        }
        #endregion

    }
}
