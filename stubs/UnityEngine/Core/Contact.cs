// The engine stand-in's physics step (not a Unity API), run after FixedUpdate each frame as Unity runs its own: each
// body falls and moves (Rigidbody.Integrate), then the enabled colliders whose boxes (bounds) overlap meet, where one
// of the two is on a body. A trigger's pair gets OnTriggerEnter once as they begin to overlap (OnTriggerExit as they
// part); a solid pair on a moving body gets OnCollisionEnter with the other and a contact point, and the moving body
// is pushed back out along the shallowest axis with its velocity into the other stopped, so bodies rest on floors
// and stack. Each message goes to the collider's object and to its body's, as Unity sends them. Colliders on the GUI
// layer (the GUI camera's buttons) take no part. Engine.Trigger and Engine.Collide deliver one contact by hand.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>An overlap deeper than this begins a contact; one shallower than minus this ends it (a body that
        /// rests stays in contact).</summary>
        const float skin = 0.001f;

        /// <summary>The pairs of colliders in contact after the last step.</summary>
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static void PhysicsStep(float dt)
        {
            if (dt <= 0f) return;
            var moving = FindObjects(typeof(Rigidbody));
            if (moving.Count == 0 && touching.Count == 0) return;
            foreach (Rigidbody body in moving) body.Integrate(dt);

            int gui = LayerMask.NameToLayer("GUI");
            var colliders = FindObjects(typeof(Collider)).ConvertAll(c => (Collider)c).FindAll(c => c.enabled && c.gameObject.layer != gui);
            var bodies = colliders.ConvertAll(Body);
            var boxes = colliders.ConvertAll(c => c.bounds);
            var pairs = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] == null || !bodies[i].detectCollisions) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // each pair once: a bodiless b after a, a bodied b only after a in the list
                    if (ra == rb || (rb != null && (j < i || !rb.detectCollisions))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // a solid pair needs a body that moves; kinematic bodies meet only triggers
                    if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
                    if (Overlap(boxes[i], boxes[j], null, out _, out _) > (touching.Contains((a, b)) ? -skin : skin)) pairs.Add((a, b));
                }
            }
            // the lowest first, so that a stack settles from its floor up in one step
            pairs.Sort((p, q) => Math.Min(Bottom(p.Item1), Bottom(p.Item2)).CompareTo(Math.Min(Bottom(q.Item1), Bottom(q.Item2))));

            var entered = new List<(Collider, Collider, Vector3)>();
            foreach (var (a, b) in pairs)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!trigger) Separate(a, b);
                if (!touching.Contains((a, b))) entered.Add((a, b, Midpoint(a, b)));
            }
            var now = new HashSet<(Collider, Collider)>(pairs);
            var left = new List<(Collider, Collider)>();
            foreach (var pair in touching) if (!now.Contains(pair)) left.Add(pair);
            touching = now;

            foreach (var (a, b, point) in entered)
            {
                if (a.isTrigger || b.isTrigger) { Meet(a, "OnTriggerEnter", b); Meet(b, "OnTriggerEnter", a); }
                else
                {
                    var contacts = new[] { new ContactPoint { point = point } };
                    Meet(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contacts });
                    Meet(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contacts });
                }
            }
            foreach (var (a, b) in left)
                if ((a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed) { Meet(a, "OnTriggerExit", b); Meet(b, "OnTriggerExit", a); }
        }

        /// <summary>The body that a collider is part of: on its object or the nearest of its parents.</summary>
        static Rigidbody Body(Collider c) { return c.GetComponentInParent<Rigidbody>(); }

        static float Bottom(Collider c) { return c.bounds.min.y; }

        /// <summary>How deep the two boxes overlap along their shallowest axis (negative: apart by that much), the axis,
        /// and the side of b that a lies on along it (+1 or -1). An axis that the body holds frozen is left out.</summary>
        static float Overlap(Bounds a, Bounds b, Rigidbody body, out int axis, out float side)
        {
            float depth = float.MaxValue, apart = float.MinValue;
            axis = -1;
            side = 1f;
            for (int k = 0; k < 3; k++)
            {
                float d = Math.Min(a.max[k], b.max[k]) - Math.Max(a.min[k], b.min[k]);
                apart = Math.Max(apart, -d);
                if (d < depth && (body == null || !body.Frozen(RigidbodyConstraints.FreezePositionX, k)))
                {
                    depth = d;
                    axis = k;
                    side = a.center[k] >= b.center[k] ? 1f : -1f;
                }
            }
            return apart > 0f ? -apart : depth;
        }

        /// <summary>Pushes out the one of the two moving bodies that goes into the other the faster (the upper one of two
        /// that fall alike), along the shallowest axis that it may move on; its velocity into the other stops.</summary>
        static void Separate(Collider a, Collider b)
        {
            Rigidbody ra = Body(a), rb = Body(b);
            bool aMoves = ra != null && !ra.isKinematic, bMoves = rb != null && !rb.isKinematic;
            if (aMoves && bMoves)
            {
                Overlap(a.bounds, b.bounds, ra, out int k, out float s);
                if (k >= 0 && s * rb.velocity[k] > -s * ra.velocity[k]) aMoves = false;
            }
            if (!aMoves) { var c = a; a = b; b = c; ra = rb; }
            float depth = Overlap(a.bounds, b.bounds, ra, out int axis, out float side);
            if (axis < 0 || depth <= 0f) return;
            var push = Vector3.zero;
            push[axis] = side * depth;
            ra.transform.position += push;
            if (ra.velocity[axis] * side < 0f)
            {
                var v = ra.velocity;
                v[axis] = 0f;
                ra.velocity = v;
            }
        }

        /// <summary>The middle of where the two boxes meet.</summary>
        static Vector3 Midpoint(Collider a, Collider b)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            var p = Vector3.zero;
            for (int k = 0; k < 3; k++)
                p[k] = (Math.Max(ba.min[k], bb.min[k]) + Math.Min(ba.max[k], bb.max[k])) / 2f;
            return p;
        }

        /// <summary>A contact's message to the collider's object and to its body's, if that is another.</summary>
        static void Meet(Collider c, string message, object other)
        {
            if (c.destroyed || c.gameObject == null) return;
            c.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = Body(c);
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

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
