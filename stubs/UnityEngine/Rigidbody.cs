// Stand-in for the Unity engine's Rigidbody: velocity, gravity and damping integrated at each fixed step; no contacts.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2,
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3,
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The angular damping is fixed in this stub, whereas Unity lets each body set its own.
        /// </summary>
        private const float AngularDamping = 0.05f;
        private Vector3 velocity, spin, addedVelocity, addedSpin;
        private bool sleeping;

        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }
        public float linearDamping { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        /// <summary>
        /// Both are only stored and stepping ignores them, unlike Unity.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        // Setting a velocity other than zero wakes the body.
        public Vector3 linearVelocity { get { return velocity; } set { velocity = value; sleeping &= value == Vector3.zero; } }
        public Vector3 angularVelocity { get { return spin; } set { spin = value; sleeping &= value == Vector3.zero; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { addedVelocity += Change(force, mode); }

        // The inertia is taken as the mass about every axis.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { addedSpin += Change(torque, mode); }

        // Sleeping stops the body until something wakes it.
        public void Sleep()
        {
            sleeping = true;
            velocity = spin = addedVelocity = addedSpin = Vector3.zero;
        }

        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }

        private Vector3 Change(Vector3 v, ForceMode mode)
        {
            sleeping = false;
            float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1f / Mathf.Max(mass, 1e-7f) : 1f;
            return v * perMass * (mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f);
        }

        private void OnEnable()
        {
            if (!Physics.Bodies.Contains(this))
            {
                Physics.Bodies.Add(this);
            }
        }

        private void OnDisable() { Physics.Bodies.Remove(this); }

        internal void Step(float dt)
        {
            Vector3 dv = addedVelocity, dw = addedSpin;
            addedVelocity = addedSpin = Vector3.zero;
            if (isKinematic || sleeping)
            {
                return;
            }
            velocity = (velocity + dv + (useGravity ? Physics.gravity * dt : Vector3.zero)) / (1f + dt * linearDamping);
            spin = freezeRotation ? Vector3.zero : Vector3.ClampMagnitude((spin + dw) / (1f + dt * AngularDamping), maxAngularVelocity);
            transform.position += velocity * dt;
            if (spin != Vector3.zero)
            {
                transform.rotation = Quaternion.AngleAxis(spin.magnitude * dt * Mathf.Rad2Deg, spin) * transform.rotation;
            }
        }
    }
}
