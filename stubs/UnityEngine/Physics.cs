// Stand-in for UnityEngine's 3D physics (engine not available): collider state, and rigidbodies moved by velocity and gravity; no 3D contacts.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal override bool IsEnabled { get { return enabled; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        // A force over one physics step; radius 0 gives the full force whatever the distance, as Unity does,
        // otherwise it falls off linearly to 0 at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            velocity += (dist > 1e-6f ? d / dist : Vector3.up) * (f / (mass > 0f ? mass : 1f) * Time.fixedDeltaTime);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static void Step(float dt)
        {
            foreach (Component c in EngineHost.live.ToArray())
            {
                if (!(c is Rigidbody rb) || rb.isKinematic || rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
        }
    }
}
