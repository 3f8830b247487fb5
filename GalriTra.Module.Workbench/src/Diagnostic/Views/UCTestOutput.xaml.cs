/*
 * Code-behind for the test output page, which is an MEF export created anew for each import. Its
 * view model, injected as the DataContext, gets OnLoad when the control is loaded and Unload when
 * it is unloaded. Each time the control is loaded again, OnLoad runs again.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.BaseModule.Global;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCTestOutput.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(GlobalUIConfig.Workbench_TestOutput)]
    public partial class UCTestOutput : UserControl
    {
        public UCTestOutput()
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
        /// Import and DataContext share the same value; the getter returns null if DataContext
        /// holds another type, and the lifecycle hooks are then skipped.
        /// </summary>
        [Import]
        public TestOutputViewModel ViewModel
        {
            get
            {
                return DataContext as TestOutputViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
