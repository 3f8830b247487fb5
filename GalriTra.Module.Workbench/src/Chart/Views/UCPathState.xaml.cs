/*
 * WPF user control built from its XAML markup and exported via MEF, so each import receives a
 * fresh, unshared instance.
 */
namespace GalriTra.Module.Workbench.Chart.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UCPathState.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UCPathState : UserControl
    {
        public UCPathState()
        {
            // Creates the elements declared in XAML; accessing them earlier would fail.
            this.InitializeComponent();
        }
    }
}
