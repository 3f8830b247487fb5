/*
 * User control whose code-behind only loads its XAML content through InitializeComponent.
 */
using System.Windows.Controls;
using GalriTra.Shell.ViewModel;

namespace GalriTra.Shell.Views {
    /// <summary>
    /// UCLogo.xaml 的交互逻辑
    /// </summary>
    public partial class UCLogo : UserControl {
        public UCLogo() {
            InitializeComponent();
        }
    }
}
