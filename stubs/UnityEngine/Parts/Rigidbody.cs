// Stand-in for Unity's Rigidbody: its settings and velocities are kept; no physics step runs, so only instant
// velocity changes (impulses) take effect and nothing moves the body.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float mass = 1f; // Unity's default mass

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>Impulse and VelocityChange change the velocity at once; a force would act over physics steps, which don't run.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
        }

        /// <summary>A continuous force: it would act over physics steps, which don't run.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
    }

    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeAll = 126
    }
}
