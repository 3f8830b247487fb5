/*
 * WPF user control whose content is defined in XAML; MEF exports it and creates a separate
 * instance for each import.
 */
namespace GalriTra.Module.Workbench.Chart.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UCLivaDataSummary.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCLivaDataSummary : UserControl
    {
        public UCLivaDataSummary()
        {
            // Builds the XAML content, so this must run before any named element is used.
            this.InitializeComponent();
        }
    }
}
