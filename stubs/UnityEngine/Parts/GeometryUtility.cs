// Stand-in for Unity's GeometryUtility: the view box of the (orthographic) camera stand-in and the box test against it.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far, each facing into the view.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            return new[]
            {
                new Plane(t.right, camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, Camera.nearClipPlane))),
                new Plane(t.right * -1f, camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, Camera.nearClipPlane))),
                new Plane(t.up, camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, Camera.nearClipPlane))),
                new Plane(t.up * -1f, camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, Camera.nearClipPlane))),
                new Plane(t.forward, camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, Camera.nearClipPlane))),
                new Plane(t.forward * -1f, camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, Camera.farClipPlane))),
            };
        }

        /// <summary>True unless the box lies wholly behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (var p in planes)
            {
                Vector3 n = p.normal;
                float reach = e.x * System.Math.Abs(n.x) + e.y * System.Math.Abs(n.y) + e.z * System.Math.Abs(n.z);
                if (p.GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }
    }
}
