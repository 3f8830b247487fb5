// Stand-in for the XAML namespace mapping of the ComponentOne WPF FlexChart library.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.Chart")]
