/*
 * Modal dialog asking for a group name. Cancel sets DialogResult false. Confirm is enabled only
 * for non-blank text; it stores the text in ReturnValue and sets DialogResult true.
 */
using GalriTra.Util;
using GalriTra.Util.Control;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowAddGroup.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAddGroup : PopupWindow
    {
        /// <summary>
        /// Stays null unless Confirm ran; the text is stored as typed, so surrounding spaces are
        /// kept.
        /// </summary>
        public string ReturnValue { get; private set; }

        public WindowAddGroup()
        {
            InitializeComponent();

            btnCancel.Click += (sender, e) =>
            {
                this.DialogResult = false;
                this.Close();
            };
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// A new command object is created on each property read.
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = obj =>
                    {
                        return !string.IsNullOrWhiteSpace(txtGroupName.Text);
                    },
                    ExecuteCallback = obj =>
                    {
                        ReturnValue = txtGroupName.Text;
                        this.DialogResult = true;
                        this.Close();
                    },
                };
            }
        }
    }
}
