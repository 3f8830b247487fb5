/*
 * Data-record view, exported to MEF as a non-shared part, whose imported view model is stored as
 * the DataContext and notified on load and unload. Each comment box in the records gets a fill
 * while the pointer is over it. When the box loses focus, it passes its own bound item to the view
 * model.
 */
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using GalriTra.Resource;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCDataRecord.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_datarecorder_contract")]
    public partial class UCDataRecord : UserControl
    {
        public UCDataRecord()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                    ViewModel.OnLoad();
            };
            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                    ViewModel.Unload();
            };
        }

        [Import]
        public DataRecordViewModel ViewModel
        {
            get { return this.DataContext as DataRecordViewModel; }
            set { this.DataContext = value; }
        }
        private void commentTextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            // The sender is taken to be a TextBox; any other sender makes the cast null and the
            // next line throws.
            TextBox textBox = sender as TextBox;
            textBox.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void commentTextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // The hover fill comes from the shared resource brush, and MouseLeave sets Transparent
            // again, so the box has no fill except while pointed at.
            textBox.Background = GalriTra.Resource.Brushes.Brush_window_bg_white;
        }

        /// <summary>
        /// Saves the comment once its box loses focus, for the row the box belongs to.
        /// </summary>
        private void commentTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The record passed on is the TextBox's own DataContext, not this view's view model.
            object record = (sender as TextBox).DataContext;
            ViewModel.ReviseCommentCommand(record);
        }

    }
}
