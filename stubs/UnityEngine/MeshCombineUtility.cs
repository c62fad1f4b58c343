// Stand-in for Unity's Standard Assets (MeshCombineUtility): joins meshes into one, for real.
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // One mesh of the instances' submeshes, each vertex moved by its instance's matrix. The
    // stand-in writes plain triangle lists: generateStrips asks for strips, which draw the same.
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        CombineInstance[] instances = new CombineInstance[combines.Length];
        for (int i = 0; i < combines.Length; i++)
        {
            instances[i].mesh = combines[i].mesh;
            instances[i].subMeshIndex = combines[i].subMeshIndex;
            instances[i].transform = combines[i].transform;
        }
        Mesh mesh = new Mesh();
        mesh.name = "Combined Mesh";
        mesh.CombineMeshes(instances, true, true);
        return mesh;
    }
}
