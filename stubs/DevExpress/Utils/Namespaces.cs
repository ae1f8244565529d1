// Stand-in for the DevExpress UI suite: marker types so that namespaces imported by the callers exist.
namespace DevExpress.LookAndFeel
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Data.Filtering
{
    internal static class NamespaceMarker
    {
    }
}
