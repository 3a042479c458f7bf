// Stand-in for Unity's engine (UnityEngine.Rigidbody, ForceMode): a plain working replacement so the game's code runs; not Unity's code.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    // Moved by Physics.EngineStep each fixed step: forces, gravity, drag, then velocity moves the transform.
    public class Rigidbody : Component
    {
        internal Vector3 v, w;
        Vector3 accel, deltaV, angAccel, deltaW;
        Vector3? movePosition;
        bool kinematic;
        internal bool sleeping, touched;
        internal float stillTime;

        public Vector3 velocity { get { return v; } set { v = value; WakeUp(); } }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get { return kinematic; } set { kinematic = value; WakeUp(); } }
        public bool freezeRotation { get; set; }
        public Vector3 centerOfMass { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: accel += force; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: deltaV += force; break;
                case ForceMode.VelocityChange: deltaV += force; break;
            }
            WakeUp();
        }

        // No inertia tensor here: torque acts like a force on a unit-radius body of unit mass.
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: angAccel += torque; break;
                case ForceMode.Acceleration: angAccel += torque; break;
                case ForceMode.Impulse: deltaW += torque; break;
                case ForceMode.VelocityChange: deltaW += torque; break;
            }
            WakeUp();
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }

        public void MovePosition(Vector3 position) { movePosition = position; WakeUp(); }

        public void WakeUp() { sleeping = false; stillTime = 0f; }

        internal bool Dynamic { get { return !kinematic; } }

        internal void Integrate(float dt)
        {
            if (movePosition.HasValue) { transform.position = movePosition.Value; movePosition = null; }
            if (kinematic || sleeping) { accel = deltaV = angAccel = deltaW = Vector3.zero; return; }
            v += accel * dt + deltaV;
            if (useGravity) v += Physics.gravity * dt;
            w += angAccel * dt + deltaW;
            w *= Mathf.Max(0f, 1f - 0.05f * dt);
            if (w.sqrMagnitude > 49f) w = w.normalized * 7f;   // Unity's default max angular velocity
            accel = deltaV = angAccel = deltaW = Vector3.zero;
            transform.position += v * dt;
            if (!freezeRotation && w.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }

        // Called after contacts were resolved: a slow body resting on something for 0.4 s goes to sleep (velocity exactly zero).
        internal void UpdateSleep(float dt)
        {
            if (kinematic) return;
            if (!touched) { if (sleeping) WakeUp(); stillTime = 0f; return; }
            if (sleeping) return;
            if (v.sqrMagnitude < 0.15f * 0.15f) stillTime += dt; else stillTime = 0f;
            if (stillTime >= 0.4f) { sleeping = true; v = w = Vector3.zero; }
        }
    }
}
