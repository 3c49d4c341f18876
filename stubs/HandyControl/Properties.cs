// Stand-in for the HandyControl WPF control library, which no registry here serves.
// It maps the same XAML namespace so the program's views load with these plain controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]
[assembly: XmlnsPrefix("https://handyorg.github.io/handycontrol", "hc")]
