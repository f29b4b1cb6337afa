// The engine stand-in's side of a physics contact (not a Unity API): no physics runs, so nothing meets by itself. A
// test that follows a flight to where it meets something delivers the contact here, as Unity's physics step does: to
// each of the two objects, OnTriggerEnter with the other's collider, or OnCollisionEnter with the other and the point.
namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>The two objects' colliders meet, one of them a trigger.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The two objects' colliders collide at the point.</summary>
        public static void Collide(GameObject a, GameObject b, Vector3 point)
        {
            var contacts = new[] { new ContactPoint { point = point } };
            a.SendMessage("OnCollisionEnter", new Collision { gameObject = b, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnCollisionEnter", new Collision { gameObject = a, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
        }
    }
}
