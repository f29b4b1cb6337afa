// Stand-in for the HOTween plug-in: straight or curved (Catmull-Rom) path segments.
namespace Holoville.HOTween
{
    public enum PathType { Linear, Curved }
}
