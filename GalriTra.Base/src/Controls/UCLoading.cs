using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalriTra.Base.Controls
{
    /// <summary>
    /// A busy overlay: it covers what lies beneath with a shade, blocking input, and shows the
    /// loading text over a running progress bar. Show and hide it through Visibility.
    /// </summary>
    public class UCLoading : UserControl
    {
        public UCLoading()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 160, Height = 8 });
            panel.Children.Add(new TextBlock { Text = GalriTra.Resource.Strings.Txt_Loading_Msg, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 8, 0, 0) });
            Content = panel;
        }
    }
}
