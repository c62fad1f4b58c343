// Stand-in for the Unity engine (UnityEngine.Renderer and its kinds): holds its values, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_SharedMaterials = new Material[0];
        bool m_InstancedMaterials;

        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public int realtimeLightmapIndex { get; set; } = -1;
        public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set { m_SharedMaterials = new Material[] { value }; m_InstancedMaterials = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); m_InstancedMaterials = false; }
        }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get { InstanceMaterials(); return sharedMaterial; }
            set { sharedMaterial = value; m_InstancedMaterials = true; }
        }

        public Material[] materials
        {
            get { InstanceMaterials(); return sharedMaterials; }
            set { sharedMaterials = value; m_InstancedMaterials = true; }
        }

        void InstanceMaterials()
        {
            if (m_InstancedMaterials) return;
            for (int i = 0; i < m_SharedMaterials.Length; i++)
                if (m_SharedMaterials[i] != null) m_SharedMaterials[i] = new Material(m_SharedMaterials[i]);
            m_InstancedMaterials = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }
}
