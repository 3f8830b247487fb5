// Stand-in for the XAML namespace mapping of the ComponentOne WPF docking library.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.Docking")]
