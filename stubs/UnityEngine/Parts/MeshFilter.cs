// Stand-in for Unity's MeshFilter: the component that holds an object's mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        Mesh held;

        public Mesh mesh { get { return held ?? (held = new Mesh()); } set { held = value; } }
    }
}
