/*
 * Code-behind for the waveform page, an MEF export created anew for each import. It stores the
 * imported WaveFormViewModel as its DataContext. The view model's OnLoad and Unload hooks run on
 * the control's Loaded and Unloaded events, so they can run more than once if the control is added
 * to the visual tree again.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalriTra.BaseModule.Global;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCWaveform.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(GlobalUIConfig.Workbench_Waveform)]
    public partial class UCWaveform : UserControl
    {
        private bool zooming = false;
        private Point ptStart = new Point();
        public UCWaveform()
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
        /// Reads back DataContext, so the getter returns null when another object has replaced the
        /// DataContext, and the lifecycle handlers then do nothing.
        /// </summary>
        [Import]
        public WaveFormViewModel ViewModel
        {
            get
            {
                return DataContext as WaveFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
