// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit): no physics world, so a raycast hits nothing.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Gives only the collider's transform, while Unity gives the hit rigidbody's transform
        /// where there is one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }

        // Nothing collides in the stand-in, so there is nothing to ignore.
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }
}
