// Stand-in for Unity's Collision: the other object and the contact points; no physics runs, so only a contact that
// a test delivers (Engine.Collide) makes one.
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
