// Stand-in for Unity's NavMeshAgent: no navigation mesh, so the agent walks straight to its destination at its
// speed on each frame (Engine.Step) while it is enabled, and stands once there.
using System;

namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        bool walking;
        Vector3 target;

        /// <summary>Where the agent walks; its own position until one is set.</summary>
        public Vector3 destination
        {
            get { return walking ? target : transform.position; }
            set { SetDestination(value); }
        }
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            walking = true;
            return true;
        }

        internal void Walk(float deltaTime)
        {
            if (!walking || !enabled) return;
            Vector3 to = target - transform.position;
            float step = speed * deltaTime;
            transform.position = to.magnitude <= step ? target : transform.position + to.normalized * step;
        }
    }
}
