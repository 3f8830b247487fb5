/*
 * A user control exported under the contract name workbench_fingerprint_contracts, so it is found
 * only by that name. Its FingerprintViewModel DataContext gets OnLoad and Unload as the control
 * loads and unloads, unless the model is null.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_fingerprint_contracts")]
    public partial class UCFingerprint : UserControl
    {
        public UCFingerprint()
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
        /// Set by MEF composition. Reading it returns null whenever the DataContext is not a
        /// FingerprintViewModel.
        /// </summary>
        [Import]
        public FingerprintViewModel ViewModel
        {
            get { return DataContext as FingerprintViewModel; }
            set { DataContext = value; }
        }
    }
}
