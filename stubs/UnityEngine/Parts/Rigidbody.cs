// Stand-in for Unity's Rigidbody: its settings, velocities and the forces added; the engine's physics step
// (Engine.PhysicsStep, after FixedUpdate each frame) moves it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float mass = 1f; // Unity's default mass

        /// <summary>The continuous forces and torques added since the last step; the step applies and clears them.</summary>
        Vector3 force, torque;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>Impulse and VelocityChange change the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
        }

        /// <summary>A continuous force at a world point: over the next step it pushes the body and turns it about its
        /// centre (the body's position).</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            if (isKinematic) return;
            this.force += force;
            torque += Vector3.Cross(position - transform.position, force);
        }

        /// <summary>One step of dt: gravity and the forces added change the velocities (the body's inertia that of a
        /// solid box of its collider's bounds), then the body moves and turns by them; a frozen axis stays put.</summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            Vector3 a = force / mass + (useGravity ? Physics.gravity : Vector3.zero);
            Vector3 size = torque == Vector3.zero ? Vector3.zero : GetComponent<Collider>() is Collider c ? c.bounds.size : Vector3.one;
            float[] inertia = { size.y * size.y + size.z * size.z, size.x * size.x + size.z * size.z, size.x * size.x + size.y * size.y };
            Vector3 v = Vector3.zero, w = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                v[axis] = Frozen(RigidbodyConstraints.FreezePositionX, axis) ? 0f : velocity[axis] + a[axis] * dt;
                w[axis] = Frozen(RigidbodyConstraints.FreezeRotationX, axis) ? 0f : angularVelocity[axis] * Mathf.Clamp01(1f - angularDrag * dt)
                    + (inertia[axis] > 0f ? torque[axis] / (inertia[axis] * mass / 12f) * dt : 0f);
            }
            force = torque = Vector3.zero;
            velocity = v;
            angularVelocity = w;
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * (float)(180.0 / System.Math.PI), angularVelocity) * transform.rotation;
        }

        /// <summary>Whether the constraint of the axis (x 0, y 1, z 2) of the kind whose x flag is given is set.</summary>
        internal bool Frozen(RigidbodyConstraints xFlag, int axis) { return (constraints & (RigidbodyConstraints)((int)xFlag << axis)) != 0; }
    }

    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeAll = 126
    }
}
