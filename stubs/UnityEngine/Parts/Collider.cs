// Stand-in for Unity's colliders: the switch and the shapes are kept; no physics runs, so a ray hits nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The shape's box around the object's position (a point for a plain collider).</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * (2f * radius)); } }
    }

    /// <summary>Upright (along y), as Unity's default capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, new Vector3(2f * radius, System.Math.Max(height, 2f * radius), 2f * radius)); }
        }
    }
}
