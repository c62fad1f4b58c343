// Stand-in for the Unity engine (UnityEngine.Mesh, MeshFilter, CombineInstance): plain mesh data, drawn by nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        /// <summary>
        /// Unlike Unity, whose array properties hand out and take in copies, these getters return
        /// the stored array itself, so writing to its elements changes the mesh without assigning
        /// it back.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
            }
        }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] t in m_SubMeshes) all.AddRange(t);
                return all.ToArray();
            }
            set { m_SubMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() }; }
        }

        public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }

        /// <summary>
        /// Private here, while Unity's Mesh.Clear is public.
        /// </summary>
        void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0];
            boneWeights = new BoneWeight[0]; bindposes = new Matrix4x4[0];
            m_SubMeshes = new List<int[]> { new int[0] };
        }

        // Joins the instances' submeshes into this mesh: one submesh of all, or one each; with
        // useMatrices each vertex is moved by its instance's matrix. Bone weights follow their
        // mesh's bind poses, which are appended in order.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            List<Vector2> t = new List<Vector2>();
            List<BoneWeight> w = new List<BoneWeight>();
            List<Matrix4x4> poses = new List<Matrix4x4>();
            List<int[]> subs = new List<int[]>();
            List<int> merged = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                Mesh m = ci.mesh;
                Matrix4x4 mx = useMatrices ? ci.transform : Matrix4x4.identity;
                int offset = v.Count, boneOffset = poses.Count;
                Vector3[] mv = m.vertices, mn = m.normals;
                Vector2[] mt = m.uv;
                BoneWeight[] mw = m.boneWeights;
                for (int i = 0; i < mv.Length; i++)
                {
                    v.Add(mx.MultiplyPoint(mv[i]));
                    n.Add(i < mn.Length ? mx.MultiplyVector(mn[i]).normalized : Vector3.zero);
                    t.Add(i < mt.Length ? mt[i] : Vector2.zero);
                    BoneWeight b = i < mw.Length ? mw[i] : new BoneWeight();
                    b.boneIndex0 += boneOffset; b.boneIndex1 += boneOffset; b.boneIndex2 += boneOffset; b.boneIndex3 += boneOffset;
                    w.Add(b);
                }
                poses.AddRange(m.bindposes);
                int[] tri = m.GetTriangles(ci.subMeshIndex);
                for (int i = 0; i < tri.Length; i++) tri[i] += offset;
                if (mergeSubMeshes) merged.AddRange(tri);
                else subs.Add(tri);
            }
            Clear();
            vertices = v.ToArray();
            normals = n.ToArray();
            uv = t.ToArray();
            boneWeights = poses.Count > 0 ? w.ToArray() : new BoneWeight[0];
            bindposes = poses.ToArray();
            m_SubMeshes = mergeSubMeshes || subs.Count == 0 ? new List<int[]> { merged.ToArray() } : subs;
        }

        internal override Object CloneAsset()
        {
            Mesh m = (Mesh)MemberwiseClone();
            m.m_SubMeshes = new List<int[]>(m_SubMeshes);
            return m;
        }
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }

        // As in Unity, reading mesh gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced && m_Mesh != null) m_Mesh = (Mesh)m_Mesh.CloneAsset();
                m_Instanced = true;
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
