// Stand-in for the XAML namespace mapping of the ComponentOne WPF C1Chart library.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.C1Chart")]
