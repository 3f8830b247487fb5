/*
 * Hosts the event-log page. MEF injects EventsViewModel through the Import property, which stores
 * it as the DataContext. The Loaded and Unloaded handlers call the viewmodel's OnLoad and Unload,
 * so they pair up each time the control enters or leaves the visual tree. The null checks skip
 * both calls when the DataContext isn't an EventsViewModel.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// The event-log page, opened by the "workbench_events_contract" tile.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_events_contract")]
    public partial class UCEvents : UserControl
    {
        public UCEvents()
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

        [Import]
        public EventsViewModel ViewModel
        {
            get { return DataContext as EventsViewModel; }
            set { DataContext = value; }
        }
    }
}
