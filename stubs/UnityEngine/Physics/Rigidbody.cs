// Stand-in for Unity's Rigidbody (no Unity on this machine): keeps the velocities that forces and
// torques give it (force over mass for one physics step; unit inertia). It does not move the
// transform: there is no physics scene, and nothing in the game reads the motion.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private float _mass = 1f;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public float mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        public void AddForce(Vector3 force)
        {
            velocity += force / _mass * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime;
        }
    }
}
