/*
 * Progress window that shows a bar and a percentage text through two dependency properties bound
 * from XAML. Callers set Progress as a fraction, and both the bar width and the text follow it.
 * The user can drag the window by its border.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowProgress.xaml 的交互逻辑
    /// </summary>
    public partial class WindowProgress : Window
    {
        public readonly static DependencyProperty ProgressWidthProperty = DependencyProperty.Register(nameof(ProgressWidth), typeof(double), typeof(WindowProgress), new PropertyMetadata(default( double)));
        /// <summary>
        /// Starts as 0% so the text agrees with the empty bar before Progress is first set.
        /// </summary>
        public readonly static DependencyProperty ProgressStrProperty = DependencyProperty.Register(nameof(ProgressStr), typeof(string), typeof(WindowProgress), new PropertyMetadata("0%"));
        public double ProgressWidth
        {
            get { return (double)GetValue(ProgressWidthProperty); }
            set { SetValue(ProgressWidthProperty, value); }
        }
        public string ProgressStr
        {
            get { return (string)GetValue(ProgressStrProperty); }
            set { SetValue(ProgressStrProperty, value); }
        }

        double progress = 0;
        public double Progress
        {
            get { return progress; }
            set
            {
                // Values outside 0 to 1 are ignored and the previous progress stays shown.
                // Example: 0.456 gives width 256 × 0.456 = 116.736 and text 45%, because the cast
                // to int truncates rather than rounds.
                if (value >= 0 && value <= 1)
                {
                    progress = value;
                    ProgressWidth = 256 * value;
                    ProgressStr = ((int)(value * 100)).ToString() + "%";
                }
            }
        }

        public WindowProgress()
        {
            InitializeComponent();
        }

        private void Border_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse and is valid only while the left button is
            // held down, which this handler ensures.
            DragMove();
        }
    }
}
