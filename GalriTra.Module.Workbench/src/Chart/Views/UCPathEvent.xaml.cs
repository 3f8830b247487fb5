/*
 * WPF user control with XAML-defined content, exported through MEF; the NonShared policy gives
 * every importer its own instance.
 */
namespace GalriTra.Module.Workbench.Chart.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UCPathEvent.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCPathEvent : UserControl
    {
        public UCPathEvent()
        {
            // Loads the markup-defined visual tree; named elements are null until this returns.
            this.InitializeComponent();
        }
    }
}
