// Stand-in for Unity's Physics: the gravity that the engine's physics step (Engine.PhysicsStep) applies; a ray hits
// only the collider of the object under the finger while the start delivers a touch there (Engine.Touched).
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var touched = Engine.Touched;
            var collider = touched != null && touched.activeInHierarchy ? touched.GetComponent<Collider>() : null;
            hitInfo = collider != null && collider.enabled ? new RaycastHit(collider) : new RaycastHit();
            return hitInfo.collider != null;
        }
    }
}
