/*
 * Hosts a record playback view whose view model comes from an MEF import and is kept as the
 * control's DataContext. When the control loads, it calls the view model's OnLoad and subscribes
 * to PlayEvent; when it unloads, it calls Unload and unsubscribes. Toggling the checkbox animates
 * the MaxWidth of two column definitions between 0 and 277 over one second. A play event unchecks
 * the box and widens both columns again. Releasing the slider runs a view model command.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GalriTra.Module.Base.Controls
{
    /// <summary>
    /// UCRecord.xaml 的交互逻辑
    /// </summary>
    public partial class UCRecord : UserControl
    {
        public UCRecord()
        {
            InitializeComponent();
            // Pairs with the Unloaded handler below, which calls Unload and removes the same
            // PlayEvent handler added here.
            Loaded += (s, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                    ViewModel.PlayEvent += ViewModel_PlayEvent;
                }
            };
            Unloaded += (s, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                    ViewModel.PlayEvent -= ViewModel_PlayEvent;
                }
            };
        }

        /// <summary>
        /// 标记为导入项
        /// </summary>
        [Import]
        public RecordViewModel ViewModel
        {
            // Yields null when DataContext is unset or of another type, which is why every use of
            // ViewModel here checks for null first.
            get { return this.DataContext as RecordViewModel; }
            set { this.DataContext = value; }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            // When checked, the columns collapse from 277 to 0; when unchecked, they expand from 0
            // to 277.
            myDoubleAnimation.From = checkBox.IsChecked == true ? 277 : 0;
            myDoubleAnimation.To = checkBox.IsChecked == true ? 0 : 277;

            myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));

            Storyboard sb = new Storyboard();
            sb.Children.Add(myDoubleAnimation);
            // The one animation is retargeted and begun on each column in turn, with the element
            // passed to Begin serving as the scope for resolving the target name.
            Storyboard.SetTargetName(myDoubleAnimation, this.content.Name);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(ColumnDefinition.MaxWidth)"));
            sb.Begin(this.content);
            Storyboard.SetTargetName(myDoubleAnimation, this.palycontent.Name);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(ColumnDefinition.MaxWidth)"));
            sb.Begin(this.palycontent);
        }

        /// <summary>
        /// Seeks to the slider's position once it is released.
        /// </summary>
        private void RecordPlaySlider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel?.SliderPreviewMouseLeftButtonUp.Execute(null);
        }

        private void ViewModel_PlayEvent()
        {
            // Acts only while the panel is collapsed; setting IsChecked in code does not raise
            // Click, so the 0 to 277 animation is started here by hand.
            if (CheckRecord.IsChecked==true)
            {
                CheckRecord.IsChecked = false;
                System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
                myDoubleAnimation.From = 0;
                myDoubleAnimation.To = 277;

                myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));

                Storyboard sb = new Storyboard();
                sb.Children.Add(myDoubleAnimation);
                Storyboard.SetTargetName(myDoubleAnimation, this.content.Name);
                Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(ColumnDefinition.MaxWidth)"));
                sb.Begin(this.content);
                Storyboard.SetTargetName(myDoubleAnimation, this.palycontent.Name);
                Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(ColumnDefinition.MaxWidth)"));
                sb.Begin(this.palycontent);
            }


        }
    }
}
