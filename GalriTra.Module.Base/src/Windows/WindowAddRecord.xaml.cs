/*
 * Modal dialog that builds a RecordModel for a recording. It gathers a name, comments, a duration
 * in whole numbers, which data to capture (live data, waveform), and either all paths or a single
 * PathID. Callers can preset the name and duration through the second constructor, and can limit
 * the offered paths by setting PathCount before PathItems is read. Confirm fills ReturnValue and
 * sets DialogResult true, while Cancel sets it false.
 */
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Util;
using GalriTra.Util.Control;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowAddRecord.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAddRecord : PopupWindow
    {
        PathID pathID;
        public RecordModel ReturnValue { get; private set; }

        public WindowAddRecord()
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
        /// Chains to the parameterless constructor first, so the controls exist before they are
        /// filled; the duration defaults to 300.
        /// </summary>
        public WindowAddRecord(string recordName, int duration = 300) : this()
        {
            this.txtRecordName.Text = recordName;
            this.txtDuration.Text = duration.ToString();
        }


        public PathID PathID
        {
            get { return pathID; }
            set { pathID = value; }
        }

        /// <summary>
        /// 路径数量
        /// </summary>
        public int PathCount { get; set; }

        /// <summary>
        /// Takes the first PathCount values in the order Enum.GetValues returns them, which is
        /// sorted by underlying value. For example, PathCount 2 yields the two lowest members, and
        /// 0 or less yields an empty dictionary.
        /// </summary>
        public Dictionary<object, string> PathItems
        {
            get
            {
                var items = new Dictionary<object, string>();

                foreach (var item in Enum.GetValues(typeof(PathID)))
                {
                    if (items.Count < this.PathCount)
                    {
                        items.Add(item, item.ToString());
                    }
                }
                return items;
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = obj =>
                    {
                        // An empty duration is accepted and becomes 0 below, while text such as
                        // "12a" keeps Confirm disabled; at least one data kind must be checked.
                        return !string.IsNullOrWhiteSpace(txtRecordName.Text) && (int.TryParse(txtDuration.Text, out int _) || string.IsNullOrEmpty(txtDuration.Text)) && (LiveDataCheckBox.IsChecked == true || WaveformCheckBox.IsChecked == true);
                    },
                    ExecuteCallback = obj =>
                    {
                        ReturnValue = new RecordModel();
                        ReturnValue.Name = txtRecordName.Text;
                        ReturnValue.Comments = txtComments.Text;
                        // This matches the TryParse check above: empty text gives 0, and any other
                        // text allowed here parses.
                        ReturnValue.Duration = string.IsNullOrEmpty(txtDuration.Text) ? 0 : Convert.ToInt32(txtDuration.Text);
                        ReturnValue.CheckLiveData = LiveDataCheckBox.IsChecked == true;
                        ReturnValue.CheckWaveform = WaveformCheckBox.IsChecked == true;
                        ReturnValue.IsAllPath = AllPathCheckBox.IsChecked == true;
                        // When all paths are chosen, PathID is set to the enum default, so any
                        // single path selected is dropped.
                        if (ReturnValue.IsAllPath)
                        {
                            ReturnValue.PathID = default(PathID);
                        }
                        else
                        {
                            ReturnValue.PathID = PathID;
                        }
                        this.DialogResult = true;
                        this.Close();
                    },
                };
            }
        }

        private void txtDuration_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text is rejected if it contains any non-digit, so a minus sign cannot be typed
            // either.
            Regex regex = new Regex("[^0-9]+"); //正则表达式，匹配非数字字符
            e.Handled = regex.IsMatch(e.Text); //如果不是数字，则取消输入
        }
    }
}
