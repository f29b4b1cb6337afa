// Stand-in for the Android native plug-in's SA.Common.Animation namespace: the game imports it (BonusCellView) but uses none of its types, so it only has to exist.
namespace SA.Common.Animation
{
    public static class SANamespace
    {
    }
}
