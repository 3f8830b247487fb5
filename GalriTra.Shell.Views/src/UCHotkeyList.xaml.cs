/*
 * User control that lists hotkey entries for editing. While the control is loaded, it sets the
 * shared HotkeyUtil.Instance.IsEditMode flag, and it clears the flag on unload. When a different
 * row is selected, editing stops in the UCHotkey inside the previously selected row. Key presses
 * on the list are swallowed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalriTra.Base.Util;
using GalriTra.Util.Extension;
using GalriTra.Resource;

namespace GalriTra.Shell.Views
{
    /// <summary>
    /// UCHotkeyList.xaml 的交互逻辑
    /// </summary>
    public partial class UCHotkeyList : UserControl
    {
        public UCHotkeyList()
        {
            InitializeComponent();

            this.Loaded += (sender, e) =>
            {
                HotkeyUtil.Instance.IsEditMode = true;
            };

            this.Unloaded += (sender, e) =>
            {
                HotkeyUtil.Instance.IsEditMode = false;
            };

        }

        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof(IList<KeyItemViewModel>),
            typeof(UCHotkeyList), new PropertyMetadata(null));

        public IList<KeyItemViewModel> ItemSource
        {
            get { return (IList<KeyItemViewModel>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// Container of the previously selected row, kept so that its UCHotkey can be told to stop
        /// editing when the selection moves.
        /// </summary>
        private ListBoxItem lastListItem = null;
        private void lvKeys_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var curItem = lvKeys.SelectedItem as KeyItemViewModel;
            // Clearing the selection returns before lastListItem is updated, so the earlier row's
            // editor is stopped only when a new row is selected.
            if (curItem == null) return;

            if (lastListItem != null)
            {
                var hotkey = lastListItem.TryFindChild<UCHotkey>();
                if (hotkey != null)
                {
                    hotkey.StopEdit();
                }

            }
            // ContainerFromItem returns null for a row whose container has not been generated; the
            // next selection change then stops no editor.
            lastListItem = lvKeys.ItemContainerGenerator.ContainerFromItem(curItem) as ListBoxItem;
        }

        private void lvKeys_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking every key press handled at the tunnelling stage keeps the ListBox from
            // changing its selection with arrow or letter keys.
            e.Handled = true;
        }

    }
}
