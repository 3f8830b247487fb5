/*
 * WPF chart control whose layout and bindings live in XAML; MEF exports it as a NonShared part, so
 * each import gets a separate control.
 */
namespace GalriTra.Module.Workbench.Chart.Views
{
    using C1.WPF.C1Chart;
    using GalriTra.Module.Workbench.Chart.ViewModels;
    using GalriTra.Util;
    using System.ComponentModel.Composition;
    using System.Reflection;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UCRatioChart.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCRatioChart : UserControl
    {
        #region 构造函数
        /// <summary>
        /// MEF creates the control through this public parameterless constructor.
        /// </summary>
        public UCRatioChart()
        {
            // Instantiates the XAML-declared elements; they exist only after this call.
            this.InitializeComponent();
        }
        #endregion
    }
}
