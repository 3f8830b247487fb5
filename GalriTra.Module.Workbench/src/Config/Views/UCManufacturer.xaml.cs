/*
 * A MEF part for the manufacturer screen, exported under a string contract and created anew per
 * import, with its imported view model stored as the DataContext. Loaded runs OnLoad and then
 * gives the view model this control, and Unloaded runs Unload.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Config.ViewModels;

namespace GalriTra.Module.Workbench.Config.Views
{
    /// <summary>
    /// UCManufacturer.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_manufacturer_contract")]
    public partial class UCManufacturer : UserControl
    {
        public UCManufacturer()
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
                {
                    this.ViewModel.Unload();
                }
            };
        }

        [Import]
        public ManufacturerViewModel ViewModel
        {
            // The as cast yields null when no view model is set or the DataContext holds another
            // type, so both handlers check for null first.
            get { return this.DataContext as ManufacturerViewModel; }
            set { this.DataContext = value; }
        }
    }
}
