/*
 * A user control exported under the contract name workbench_runningstate_contract, so it is found
 * only by that name. Its DataContext is a RunningStatusViewModel, which receives OnLoad and Unload
 * with the control's Loaded and Unloaded events while it is set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_runningstate_contract")]
    public partial class UCRunningStatus : UserControl
    {
        public UCRunningStatus()
        {
            InitializeComponent();

            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                }
            };

            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
            };
        }

        /// <summary>
        /// MEF supplies the model on composition. The getter yields null if the DataContext holds
        /// another type.
        /// </summary>
        [Import]
        public RunningStatusViewModel ViewModel
        {
            get { return DataContext as RunningStatusViewModel; }
            set { DataContext = value; }
        }
    }
}
