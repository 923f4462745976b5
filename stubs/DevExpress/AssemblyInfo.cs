// Stand-in for the DevExpress WPF suite: its XAML schema URIs, and the namespaces that callers only import.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]

namespace DevExpress.Data
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.Filtering
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Bars
{
    internal static class NamespaceMarker { }
}
