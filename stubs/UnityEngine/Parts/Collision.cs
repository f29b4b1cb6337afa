// Stand-in for Unity's Collision: the other object and the contact points, as the engine's physics step
// (Engine.PhysicsStep) or a contact delivered by hand (Engine.Collide) makes one.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }
}
