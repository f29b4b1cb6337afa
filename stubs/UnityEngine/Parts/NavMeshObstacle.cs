// Stand-in for Unity's NavMeshObstacle: only its switch is used.
namespace UnityEngine
{
    public sealed class NavMeshObstacle : Behaviour { }
}
