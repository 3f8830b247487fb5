/*
 * Hosts the source-selection view, whose view model arrives by MEF import and is kept only as the
 * DataContext. The view model gets OnLoad on each Loaded and Unload on each Unloaded, and unlike
 * the other views here it is never given this control.
 */
using GalriTra.Module.Workbench.Config.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_chosesource_contract")]
    public partial class UCChooseSource : UserControl
    {
        public UCChooseSource()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                // Skipped when nothing was imported, so a missing view model leaves the view
                // inert.
                if (this.ViewModel != null)
                    this.ViewModel.OnLoad();
            };
            this.Unloaded += (s, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        [System.ComponentModel.Composition.Import]
        public ChooseSourceViewModel ViewModel
        {
            get
            {
                return this.DataContext as ChooseSourceViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
