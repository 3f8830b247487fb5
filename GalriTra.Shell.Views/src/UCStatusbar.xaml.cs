/*
 * User control whose code-behind only loads its XAML content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Shell.Views {
    /// <summary>
    /// UCStatusbar.xaml 的交互逻辑
    /// </summary>
    public partial class UCStatusbar : UserControl {
        public UCStatusbar() {
            InitializeComponent();
        }
    }
}
