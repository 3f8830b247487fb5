/*
 * Holds one chart entry for a dock panel: the chart's view model, its type, a unique name used to
 * find the chart instance, a display name for the UI, a tag category and a checked flag; every
 * setter stores its value through the base class SetProperty.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.Workbench.Chart.Models;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// 停靠控件数据项类
    /// </summary>
    public class DockControlItemModel : ViewModelBase
    {
        private ChartViewModelBase chartViewModel;
        private ChartsEnum chartType;
        private string chartName;
        private string chartDisplayName;
        private string tag;
        private bool isChecked;

        /// <summary>
        /// 图表视图模型
        /// </summary>
        public ChartViewModelBase ChartViewModel { get => chartViewModel; set => SetProperty(ref chartViewModel, value); }

        /// <summary>
        /// 图表类型
        /// </summary>
        public ChartsEnum ChartType { get => chartType; set => SetProperty(ref chartType, value); }

        /// <summary>
        /// 图表名称，一个唯一的标识，用于获取具体的图表实例
        /// </summary>
        public string ChartName { get => chartName; set => SetProperty(ref chartName, value); }

        /// <summary>
        /// 图表显示名称，用于绑定到UI进行显示
        /// </summary>
        public string ChartDisplayName { get => chartDisplayName; set => SetProperty(ref chartDisplayName, value); }

        /// <summary>
        /// 图表类型的Tag分类
        /// </summary>
        public string Tag { get => tag; set => SetProperty(ref tag, value); }
        /// <summary>
        /// Checked state of the entry, stored like the other properties.
        /// </summary>
        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }

        /// <summary>
        /// Leaves every field at its default: references and strings are null, ChartType is the
        /// enum's zero value and IsChecked is false, so callers set the properties afterwards.
        /// </summary>
        public DockControlItemModel()
        {

        }
    }
}
