using UnityEngine;
using System.Collections;

/// <summary>
/// Attach this script as a parent to some game objects. The script will then combine the meshes at startup.
/// This is useful as a performance optimization since it reduces the number of objects in the scene,
/// thus speeding up rendering.
/// </summary>

[AddComponentMenu ("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
    public bool generateTriangleStrips = false;

    /// <summary>
    /// The actual combine logic.
    /// </summary>

    public void Combine()
    {
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        // Brings each child into this object's local space, since combined meshes are attached
        // under this transform.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        Hashtable materialToMesh = new Hashtable();

        for (int i = 0; i < filters.Length; i++)
        {
            MeshFilter filter = filters[i];
            Renderer curRenderer = filters[i].GetComponent<MeshRenderer> ();
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
            instance.mesh = filter.sharedMesh;

            if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
            {
                instance.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++)
                {
                    // Materials beyond the submesh count reuse the last submesh.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

                    ArrayList combineList = (ArrayList)materialToMesh[materials[m]];
                    if (combineList != null)
                    {
                        combineList.Add(instance);
                    }
                    else
                    {
                        combineList = new ArrayList ();
                        combineList.Add(instance);
                        materialToMesh.Add(materials[m], combineList);
                    }
                }

                // Only renderers that were combined are disabled; disabled or mesh-less children
                // are left untouched.
                curRenderer.enabled = false;
            }
        }

        foreach (DictionaryEntry de in materialToMesh)
        {
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

            // We have a maximum of one material, so just attach the mesh to our own game object
            if (materialToMesh.Count == 1)
            {
                // Make sure we have a mesh filter & renderer
                if (GetComponent(typeof(MeshFilter)) == null)
                    gameObject.AddComponent(typeof(MeshFilter));

                if (!GetComponent<MeshRenderer>())
                    gameObject.AddComponent<MeshRenderer>();

                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                GetComponent<MeshRenderer>().material = (Material)de.Key;
                (GetComponent<MeshRenderer>() as Renderer).enabled = true;
            }
                // We have multiple materials to take care of, build one mesh / gameobject for each material
                // and parent it to this object
            else
            {
                // Child at identity local transform, so vertices already in local space are placed
                // correctly.
                GameObject go = new GameObject("Combined mesh");
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<MeshFilter>();
                go.AddComponent<MeshRenderer>();
                go.GetComponent<MeshRenderer>().material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
