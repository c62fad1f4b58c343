// Stand-in for the Unity engine (UnityEngine.Collider and its kinds, Rigidbody, Collision): hold their values; nothing simulates or collides.
namespace UnityEngine
{
    /// <summary>
    /// Sphere and capsule colliders get bounds of zero size at the transform position, and box
    /// bounds ignore rotation, unlike Unity, whose world bounds enclose the turned shape.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        // Nothing simulates, so a force moves nothing.
        public void AddForce(Vector3 force) { }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }
}
