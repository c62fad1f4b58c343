/*
 * Checks CombineChildren.Combine on a parent that has been moved and turned. The two child meshes
 * are merged into a single mesh on the parent, with vertices in the parent's local space. The
 * children's renderers are switched off and the parent's renderer is on.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EngineMathTests
    {
        [Fact]
        public void CombineChildrenJoinsChildMeshesIntoTheParentsLocalSpace()
        {
            EngineLoop.Reset();
            Material mat = new Material(Shader.Find("Diffuse"));
            Mesh tri = new Mesh();
            tri.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
            tri.triangles = new[] { 0, 1, 2 };

            // A moved and turned parent; the second part is turned a quarter about Y.
            GameObject root = new GameObject("root");
            root.transform.position = new Vector3(5f, 0f, 3f);
            root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Vector3[] offsets = { new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 2f) };
            MeshRenderer[] parts = new MeshRenderer[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject child = new GameObject("part" + i);
                child.transform.parent = root.transform;
                child.transform.localPosition = offsets[i];
                child.transform.localRotation = Quaternion.Euler(0f, 90f * i, 0f);
                child.AddComponent<MeshFilter>().sharedMesh = tri;
                parts[i] = child.AddComponent<MeshRenderer>();
                parts[i].sharedMaterial = mat;
            }

            root.AddComponent<CombineChildren>().Combine();

            Mesh combined = root.GetComponent<MeshFilter>().sharedMesh;
            // Part 0 at (1,0,0) is not turned, so its triangle is only shifted. Part 1 at (0,0,2)
            // is turned 90° about Y, which maps (1,0,0) to (0,0,-1), so that vertex lands at
            // (0,0,1) and the up vertex lands at (0,1,2). The parent's own position and rotation
            // do not appear in the result.
            Vector3[] expected =
            {
                new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(1f, 1f, 0f),
                new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 2f),
            };
            Assert.Equal(expected.Length, combined.vertices.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.True(expected[i] == combined.vertices[i], "vertex " + i + ": " + combined.vertices[i]);
            // The second part's indices follow on from the first part's, offset by its three
            // vertices.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
            Assert.False(parts[0].enabled || parts[1].enabled);
            Assert.True(root.GetComponent<MeshRenderer>().enabled);
        }
    }
}
