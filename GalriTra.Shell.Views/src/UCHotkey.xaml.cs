/*
 * Code-behind for one hotkey row, where an edit button toggles between a read-only label and a
 * text box with a hint. While editing, the control listens to HotkeyUtil.Instance.OnKeysPressed
 * and stores each captured combination in its own CtrlKeys and Key dependency properties. Leaving
 * edit mode unsubscribes again. The delete button also toggles edit mode and clears the keys on
 * the KeyItemViewModel found in DataContext.
 */
using GalriTra.Base.Util;
using GalriTra.Module.DAL.DAO;
using GalriTra.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace GalriTra.Shell.Views {
    /// <summary>
    /// UCHotkey.xaml 的交互逻辑
    /// </summary>
    public partial class UCHotkey : UserControl {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(UCHotkey), new PropertyMetadata(""));

        public string Title {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty KeyTextProperty = DependencyProperty.Register("KeyText", typeof(string), typeof(UCHotkey), new PropertyMetadata(""));
        public string KeyText {
            get { return (string)this.GetValue(KeyTextProperty); }
            set { this.SetValue(KeyTextProperty, value); }
        }

        public static readonly DependencyProperty CtrlKeysProperty = DependencyProperty.Register("CtrlKeys", typeof(ModifierKeys), typeof(UCHotkey), new PropertyMetadata(ModifierKeys.None));
        public ModifierKeys CtrlKeys {
            get { return (ModifierKeys)this.GetValue(CtrlKeysProperty); }
            set { this.SetValue(CtrlKeysProperty, value); }
        }

        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(System.Windows.Forms.Keys), typeof(UCHotkey), new PropertyMetadata(System.Windows.Forms.Keys.None));
        public System.Windows.Forms.Keys Key {
            get { return (System.Windows.Forms.Keys)this.GetValue(KeyProperty); }
            set { this.SetValue(KeyProperty, value); }
        }

        /// <summary>
        /// This is null when DataContext holds anything other than a KeyItemViewModel.
        /// </summary>
        private KeyItemViewModel ViewModel {
            get { return this.DataContext as KeyItemViewModel; }
        }

        /// <summary>
        /// Only StartKeysEdit flips this flag; it decides whether captured keys are stored.
        /// </summary>
        private bool isEditable = false;

        public UCHotkey() {
            InitializeComponent();
        }

        void hotkeyHelper_OnKeysPressed(object sender, HotkeyEventArgs e) {
            if (isEditable) {
                // The test reduces to Key being None, so pressing modifiers alone never overwrites
                // the stored combination.
                if ((e.CtrlKeys != ModifierKeys.None && e.Key == System.Windows.Forms.Keys.None) || e.Key == System.Windows.Forms.Keys.None) {
                    return;
                }
                CtrlKeys = e.CtrlKeys;
                Key = e.Key;
            }
        }

        private void StartKeysEdit() {
            // Each call toggles the mode, so the edit button both starts and ends editing.
            isEditable = !isEditable;
            if (isEditable) {
                lblKeys.Visibility = Visibility.Collapsed;
                txtKeys.Visibility = Visibility.Visible;

                txtHint.Visibility = txtKeys.Visibility;

                txtKeys.Focus();
                // Places the caret after the current text.
                txtKeys.CaretIndex = KeyText.Length;

                HotkeyUtil.Instance.OnKeysPressed += new EventHandler<HotkeyEventArgs>(hotkeyHelper_OnKeysPressed);
            } else {
                StopEdit();
            }
        }

        public void StopEdit() {
            lblKeys.Visibility = Visibility.Visible;
            txtKeys.Visibility = Visibility.Collapsed;

            txtHint.Visibility = txtKeys.Visibility;

            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so it matches the one added in StartKeysEdit.
            HotkeyUtil.Instance.OnKeysPressed -= new EventHandler<HotkeyEventArgs>(hotkeyHelper_OnKeysPressed);
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e) {
            StartKeysEdit();
            // Marks the routed click as handled so it does not bubble up to parent elements.
            e.Handled = true;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e) {
            // Toggles edit mode like the edit button, then clears both keys on the view model,
            // whose KeyText then reads as the none-string.
            StartKeysEdit();
            this.ViewModel.CtrlKeys = ModifierKeys.None;
            this.ViewModel.Key = System.Windows.Forms.Keys.None;
            e.Handled = true;
        }
    }
}
