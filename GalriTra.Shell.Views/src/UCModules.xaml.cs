/*
 * MEF-exported user control, created anew for each import under the NonShared policy; the imported
 * MainViewModel is stored directly as its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using GalriTra.Shell.ViewModel;

namespace GalriTra.Shell.Views {
    /// <summary>
    /// UCModules.xaml 的交互逻辑
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCModules : UserControl {
        [Import]
        public MainViewModel ViewModel {
            get { return this.DataContext as MainViewModel; }
            set { this.DataContext = value; }
        }


        public UCModules() {
            InitializeComponent();
        }
    }
}
