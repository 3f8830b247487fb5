/*
 * Checks whether a hotkey entry's modifier and key combination is already used by another entry in
 * the same list. The rule walks from the binding to the bound element's DataContext, a
 * KeyItemViewModel, and reports valid whenever any link in that chain is missing. A conflict
 * produces an error that names the other entry's Title.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalriTra.Resource;

namespace GalriTra.Shell.Views
{
    public class DuplicateKeyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = new ValidationResult(true, null);

            // WPF passes a BindingExpression here only when the rule runs at the UpdatedValue or
            // CommittedValue step; at other steps the cast yields null and the rule passes.
            var binding = value as BindingExpression;
            if (binding == null)
            {
                return result;
            }
            FrameworkElement element = binding.DataItem as FrameworkElement;
            if (element == null)
            {
                return result;
            }

            var item = element.DataContext as KeyItemViewModel;
            if (item == null)
            {
                return result;
            }

            // An entry with neither a modifier nor a key is unassigned and conflicts with none.
            if (item.CtrlKeys == ModifierKeys.None && item.Key == System.Windows.Forms.Keys.None)
            {
                return result;
            }
            // The reference check skips the entry itself, and the first match in ParentList order
            // is reported, so if two entries both use Ctrl+S, each one's error names the other.
            var duplicateItem = item.ParentList.FirstOrDefault(itm => itm != item && itm.CtrlKeys == item.CtrlKeys && itm.Key == item.Key);
            if (duplicateItem != null)
            {
                return new ValidationResult(false, string.Format(Strings.Setting_Quick_Setting_Hot_Key_Duplicate_Warnning, duplicateItem.Title));
            }

            return result;
        }
    }
}
