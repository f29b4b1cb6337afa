// Stand-in for Unity's colliders: the switch, the trigger setting and the shapes, whose boxes (bounds) the engine's
// physics step (Engine.PhysicsStep) meets. A collider's own Raycast meets the box of its shape (the map's ground turns a
// screen point into a map point).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>A trigger is met (OnTriggerEnter) but holds nothing back (a scene's setting).</summary>
        public bool isTrigger { get; set; }

        /// <summary>The shape's box in world space, scaled with the object (rotation aside); a point for a plain collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Where the ray first enters the shape's box (its bounds), within the distance; nothing while disabled.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float near = 0f, far = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], min = b.min[axis], max = b.max[axis];
                if (Math.Abs(d) < 1e-8f) { if (o < min || o > max) return false; continue; }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            if (!enabled) return false;
            hitInfo = new RaycastHit(this, ray.origin + ray.direction * near, near);
            return true;
        }

        internal Vector3 Scale { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, Scale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Scale;
                float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    /// <summary>Upright (along y), as Unity's default capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Scale;
                float r = Math.Abs(radius) * Math.Max(s.x, s.z);
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, Math.Max(Math.Abs(height) * s.y, 2f * r), 2f * r));
            }
        }
    }
}
