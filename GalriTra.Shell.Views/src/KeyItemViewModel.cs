/*
 * Wraps a ShortcutItem as a bindable list entry. The second constructor copies the item's function
 * name, modifiers and key into Title, CtrlKeys and Key, and the user can then change them without
 * touching the item. KeyText, IsArrow and ArrowIcon are computed on every read from CtrlKeys and
 * Key, so the setters of those two pass these names to SetProperty as well. Save copies the edited
 * keys back to the item, and Reset reloads the item's defaults.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.DAO;
using GalriTra.Resource;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace GalriTra.Shell.Views {
    public class KeyItemViewModel : ViewModelBase {
        public string Title {
            get { return title; }
            set {
                SetProperty(ref title, value, "Title");
            }
        }

        public string KeyText {
            get { return LoadKeyText(); }
        }

        /// <summary>
        /// Only the second constructor sets this. Save and Reset dereference it, so an instance
        /// built with the one-argument constructor must not call them.
        /// </summary>
        private ShortcutItem ShortcutItem { get; set; }

        public ModifierKeys CtrlKeys {
            get { return ctrlKeys; }
            set {
                SetProperty(ref ctrlKeys, value, "CtrlKeys",
                    "IsArrow", "ArrowIcon", "KeyText");
            }
        }

        public System.Windows.Forms.Keys Key {
            get { return key; }
            set {
                SetProperty(ref key, value, "Key",
                    "IsArrow", "ArrowIcon", "KeyText");
            }
        }

        public bool IsArrow {
            get {
                return Key == System.Windows.Forms.Keys.Left ||
                    Key == System.Windows.Forms.Keys.Up ||
                    Key == System.Windows.Forms.Keys.Right ||
                    Key == System.Windows.Forms.Keys.Down;
            }
        }

        /// <summary>
        /// Returns the image for each of the four keys that IsArrow accepts, and null for any other
        /// key.
        /// </summary>
        public ImageSource ArrowIcon {
            get {
                switch (Key) {
                    case System.Windows.Forms.Keys.Left:
                        return GalriTra.Resource.Images.Arrow_Left;
                    case System.Windows.Forms.Keys.Up:
                        return GalriTra.Resource.Images.Arrow_Up;
                    case System.Windows.Forms.Keys.Right:
                        return GalriTra.Resource.Images.Arrow_Right;
                    case System.Windows.Forms.Keys.Down:
                        return GalriTra.Resource.Images.Arrow_Down;
                    default:
                        return null;
                }
            }
        }

        public IList<KeyItemViewModel> ParentList {
            get { return parentList; }
        }
        
        private string title;
        private ModifierKeys ctrlKeys = ModifierKeys.None;
        private System.Windows.Forms.Keys key = System.Windows.Forms.Keys.None;
        private IList<KeyItemViewModel> parentList;

        public KeyItemViewModel(IList<KeyItemViewModel> parent)
            : base() {
            // A null list is rejected up front, so ParentList is never null.
            if (parent == null) { throw new InvalidOperationException(); }
            parentList = parent;
        }

        public KeyItemViewModel(IList<KeyItemViewModel> parent, ShortcutItem item)
            : this(parent) {
            ShortcutItem = item;

            Title = item.FuncName;
            CtrlKeys = item.CtrlKeys;
            Key = item.Key;

            LoadKeyText();
        }

        /// <summary>
        /// With both parts None it returns the localized none-string. For example, CtrlKeys
        /// Control|Shift prints as "Control, Shift", which becomes "Ctrl+ Shift". Key D5 matches
        /// D\d+ and becomes "5", giving "Ctrl+ Shift + 5".
        /// </summary>
        private string LoadKeyText() {
            if (CtrlKeys == ModifierKeys.None && Key == System.Windows.Forms.Keys.None) {
                return Strings.Setting_Quick_Setting_Hot_Key_None;
            }

            string modifiers = CtrlKeys == ModifierKeys.None ? string.Empty :
                                     CtrlKeys.ToString()
                                             .Replace(",", "+")
                                             .Replace("Control", "Ctrl")
                                             .Replace("Windows", "Win");
            string keyName = Key.ToString();
            // Digit-row keys are named D0 to D9 and keypad digits NumPad0 to NumPad9, so removing
            // the prefix leaves only the digit.
            if (Regex.IsMatch(keyName, @"D\d+")) {
                keyName = keyName.Replace("D", "");
            } else if (Regex.IsMatch(keyName, @"NumPad\d+")) {
                keyName = keyName.Replace("NumPad", "");
            }
            // Without modifiers the key name stands alone, for example "F5".
            if (string.IsNullOrEmpty(modifiers)) { return keyName; }
            return string.Format("{0} + {1}", modifiers, keyName);
        }

        /// <summary>
        /// Writes only the two key values back to the wrapped item; Title is not written back.
        /// </summary>
        public void Save() {
            ShortcutItem.CtrlKeys = CtrlKeys;
            ShortcutItem.Key = Key;
        }

        public void Reset() {
            CtrlKeys = ShortcutItem.DefaultCtrlKeys;
            Key = ShortcutItem.DefaultKey;
        }
    }
}
