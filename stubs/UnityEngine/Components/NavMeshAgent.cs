// Stand-in for Unity's engine (UnityEngine.NavMeshAgent, Unity 4): moves its transform straight toward the destination at its speed; no navigation mesh; a plain working replacement so the game's code runs; not Unity's code.
using System;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; set; }
        public bool pathPending { get; private set; }   // true until the next engine step after a destination is set

        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { target = value; hasTarget = true; pathPending = true; }
        }
        public float remainingDistance { get { return hasTarget ? (target - transform.position).magnitude : 0f; } }
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasTarget || pathPending) return Vector3.zero;
                var to = target - transform.position;
                return to.magnitude <= stoppingDistance || to.magnitude < 1e-4f ? Vector3.zero : to.normalized * speed;
            }
        }

        public void ResetPath() { hasTarget = false; }

        void Awake() { hasTarget = pathPending = false; }   // a clone starts without a path

        internal override void EngineUpdate(float dt)
        {
            pathPending = false;
            var v = desiredVelocity;
            if (v == Vector3.zero || dt <= 0f) { velocity = Vector3.zero; return; }
            var pos = transform.position;
            float dist = (target - pos).magnitude, step = speed * dt;
            var next = step >= dist ? target : pos + v.normalized * step;
            velocity = (next - pos) / dt;
            transform.position = next;
            var flat = new Vector3(v.x, 0f, v.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
