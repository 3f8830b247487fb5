/*
 * Hosts the unit-selection view. The MEF-imported view model is stored as the DataContext; Loaded
 * calls its OnLoad and then passes it this control as CurrentDependencyObject, and Unloaded calls
 * Unload.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.Workbench.Config.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_chooseunit_contract")]
    public partial class UCChooseUnit : UserControl
    {
        public UCChooseUnit()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                // Both lifecycle calls depend on the DataContext still being a
                // ChooseUnitViewModel. Any other DataContext makes the getter return null and
                // skips them.
                if (this.ViewModel != null)
                { this.ViewModel.OnLoad();
                    this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (s, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        [System.ComponentModel.Composition.Import]
        public ChooseUnitViewModel ViewModel
        {
            get
            {
                return this.DataContext as ChooseUnitViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
