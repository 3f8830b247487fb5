/*
 * Hosts a view model imported through MEF and drives its lifecycle: on load it calls OnLoad and
 * then hands the view to CurrentDependencyObject, and on unload it calls Unload.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Base.ViewModel;

namespace GalriTra.Module.Workbench.Chart.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCGCData : UserControl
    {
        public UCGCData()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
                    this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        /// <summary>
        /// Backed by DataContext, so it returns null whenever DataContext holds anything else,
        /// which the load handlers check for.
        /// </summary>
        [Import]
        public UCGCDataViewModel ViewModel
        {
            get { return this.DataContext as UCGCDataViewModel; }
            set { this.DataContext = value; }
        }

    }
}
