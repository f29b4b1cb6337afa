// Stand-in for 2D Toolkit's tk2dRuntime namespace: the game imports it and uses nothing from it; a namespace
// reaches another assembly only through a type, hence the internal marker.
namespace tk2dRuntime
{
    internal static class NamespaceMarker
    {
    }
}
