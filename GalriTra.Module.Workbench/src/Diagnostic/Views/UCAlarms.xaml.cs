/*
 * Alarms view, exported to MEF as a non-shared part. The imported view model is stored as the
 * DataContext and told when the control loads and unloads.
 */
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCAlarms.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_alarms_contract")]
    public partial class UCAlarms : UserControl
    {
        public UCAlarms()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                    ViewModel.OnLoad();
            };
            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                    ViewModel.Unload();
            };
        }

        [Import]
        public AlarmsViewModel ViewModel
        {
            // Reads back through DataContext, so this returns null once the DataContext holds
            // anything that is not an AlarmsViewModel.
            get { return this.DataContext as AlarmsViewModel; }
            set { this.DataContext = value; }
        }
    }
}
