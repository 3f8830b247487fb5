/*
 * A MEF part for the user management screen, created anew per import, with its imported view model
 * stored as the DataContext. Loaded calls only OnLoad and never hands this control to the view
 * model, unlike the other config views, and Unloaded calls Unload.
 */
using GalriTra.Module.Workbench.Config.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Workbench.Config.Views
{
    /// <summary>
    /// UCUserManagement.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_usermanagement_contract")]
    public partial class UCUserManagement : UserControl
    {
        public UCUserManagement()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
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
        public UserManagementViewModel ViewModel
        {
            get { return this.DataContext as UserManagementViewModel; }
            // Whatever MEF injects here becomes the binding source for the XAML, and the getter
            // reads it back through a cast that yields null for any other type.
            set { this.DataContext = value; }
        }
    }
}
