/*
 * Builds one skinned mesh for a character from per-slot part items. Each part prefab is loaded
 * asynchronously through AssetManager, and the Bone-type parts are merged onto this object's
 * SkinnedMeshRenderer against the skeleton under BoneRoot. Create works out which slots changed,
 * queues replaced items for unloading and starts loads tagged with a batch version.
 * OnResLoadFinished counts the current batch down, then RefreshAvatar combines the meshes,
 * reattaches bone effects, unloads replaced resources and calls the finish callback. Prefab
 * children whose names contain '_' are moved onto the skeleton bone named after the first '_'.
 * Subclasses choose the slot count and part types by overriding the virtual methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseAvatarCombine : MonoBehaviour
{
    public const string ResourcePath = "AvatarPart/Prefabs";
    /// <summary>
    /// Item code per slot, with 0 meaning an empty slot. It is compared against incoming codes so
    /// that only changed slots reload.
    /// </summary>
    private int[] m_Parts;  //记录身上的所有配件
    /// <summary>
    /// Loaded prefab per slot, parallel to m_Parts. Null means the slot is not loaded yet or was
    /// cleared, and CombineBones skips it.
    /// </summary>
    private GameObject[] m_PartPrefabs;
    public Transform BoneRoot;
    protected SkinnedMeshRenderer m_SkinnedMeshRenderer; //模型的蒙皮网格渲染器
    private Transform[] m_Bones; //骨骼根节点下的所有骨骼节点
    private Transform m_MainParent;
    private bool m_bIsNeedLoadRes = false;
    /// <summary>
    /// Number of loads from the current batch still outstanding. RefreshAvatar runs when it reaches
    /// 0.
    /// </summary>
    private int m_nCurLoadCount = 0;
    /// <summary>
    /// Sent with every load and compared on completion, so callbacks from an earlier Create do not
    /// decrement the current batch's count.
    /// </summary>
    private int m_nLoadVersion = 0; //当前这次Create的加载批次
    private System.Action m_CombineFinish;
    private bool m_IsVisible = false;
    private List<GameObject> m_BoneEftObjs = new List<GameObject>(); //绑在骨骼节点上的特效对象
    private List<GameObject> m_PartAppendentObjs = new List<GameObject>(); //所有绑在骨骼上的部件对象
    /// <summary>
    /// Remembered so CombineBones reapplies the last layer given to SetLayer after rebuilding.
    /// </summary>
    private int m_Layer = 31;
    /// <summary>
    /// Item codes replaced in ParsePart, unloaded only after the rebuild so the old assets stay
    /// loaded until the new mesh is in place.
    /// </summary>
    List<string> m_RemoveResList = new List<string>();

    /// <summary>
    /// Keyed by item code. Entry 0 is a root transform that owns the others; ResetAppends,
    /// ParsePart, SetLayer and OnDestroy rely on that layout.
    /// </summary>
    private Dictionary<int, List<Transform>> m_AppendTrans = new Dictionary<int, List<Transform>>();

    void Awake()
    {
        // Collects every transform under BoneRoot, inactive ones included, as the lookup set for
        // GetBoneByName.
        m_Bones = BoneRoot.GetComponentsInChildren<Transform>(true);
        m_SkinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (m_SkinnedMeshRenderer == null)
        {
            m_SkinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
            // A newly added renderer gets the subclass's renderer settings before first use.
            RefresRendererProprety();
        }
        // Starts hidden; callers reveal the avatar with SetVisible(true) once it is built.
        SetVisible(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnDestroy()
    {
        ClearEffects();
        foreach (KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
        {
            List<Transform> trans = kvp.Value;
            if (trans != null && trans.Count > 0 && trans[0] != null)
            {
                // Destroying the root entry also destroys the transforms parented under it.
                DestroyImmediate(trans[0].gameObject);
            }
        }
        if (m_Parts == null)
        {
            return;
        }
        foreach (int value in m_Parts)
        {
            // Releases every slot's item code so the asset manager can drop the loaded prefabs.
            if (value != 0)
                Singleton<AssetManager<GameObject>>.instance.Unload(value.ToString(), OnResLoadFinished);
        }
    }

    public void SetVisible(bool value)
    {
        // Stored so a later CombineBones keeps the renderer's enabled state in step with the
        // requested visibility.
        m_IsVisible = value;
        m_SkinnedMeshRenderer.enabled = value;

        SkinnedMeshRenderer[] meshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < meshs.Length; i++)
        {
            meshs[i].enabled = value;
        }

        SkinnedMeshRenderer[] meshsChild = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < meshsChild.Length; i++)
        {
            meshsChild[i].enabled = value;
        }

        // The main parent's renderers are switched as well, and only after a Create has set it.
        if (m_MainParent != null)
        {
            SkinnedMeshRenderer[] mainParentMeshsChild = m_MainParent.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < mainParentMeshsChild.Length; i++)
            {
                mainParentMeshsChild[i].enabled = value;
            }
        }
    }
    // Create the avatar by the specified parts
    // used by baby
    public void Create(int[] parts, Transform mainparent, System.Action cFinish)
    {
        // The arrays are allocated once, on the first Create, so the slot count from GetPartCount
        // is fixed from then on. parts may not be longer than that count.
        InitPartsParam();
        ResetAppends();
        ClearEffects();
        m_MainParent = mainparent;
        m_CombineFinish = cFinish;
        // Bumping the version makes any loads still pending from an earlier Create count as stale
        // in OnResLoadFinished.
        m_nLoadVersion++;
        List<int> changedParts = new List<int>();
        for (int i = 0; i < parts.Length; i++)
        {
            // ParsePart returns the slot index when the slot now needs a new item loaded, or -1
            // otherwise. A slot cleared to 0 does not need a load.
            int changedId = ParsePart(i, parts[i]);
            if (changedId != -1)
            {
                changedParts.Add(changedId);
            }
        }
        if (changedParts.Count > 0)
        {
            m_bIsNeedLoadRes = true;
            m_nCurLoadCount = changedParts.Count;
            // With nothing to load, the avatar rebuilds immediately and the finish callback fires
            // synchronously inside Create.
            StartCoroutine(DelayLoadAsset(changedParts));
        }
        else
        {
            RefreshAvatar();
        }
    }

    IEnumerator DelayLoadAsset(List<int> changedParts)
    {
        for (int i = 0; i < changedParts.Count; i++)
        {
            // The folder is set before each request because the AssetManager instance is shared
            // with other callers.
            Singleton<AssetManager<GameObject>>.instance.folder = ResourcePath;
            var part = changedParts[i];
            // The extra arguments come back in OnResLoadFinished as args[0] slot, args[1] batch
            // version and args[2] item code.
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_Parts[part].ToString(), OnResLoadFinished, part, m_nLoadVersion, m_Parts[part]);
        }
        yield return 1;
    }

    void OnResLoadFinished(GameObject asset, params object[] args)
    {
        // Relies on the argument order set in DelayLoadAsset: slot, batch version, item code.
        int partIndex = (int)args[0];
        if ((int)args[1] != m_nLoadVersion)
        {
            // A load from an earlier Create only fills its slot if that slot still wants this item.
            if (m_Parts[partIndex] == (int)args[2] && m_PartPrefabs[partIndex] == null)
            {
                m_PartPrefabs[partIndex] = asset;
                // When the current Create has already rebuilt without this part, it is built again.
                if (!m_bIsNeedLoadRes)
                {
                    RefreshAvatar();
                }
            }
            return;
        }
        m_PartPrefabs[partIndex] = asset;

        // Only the last outstanding load of the batch triggers the rebuild. If 3 parts changed,
        // the third completion calls RefreshAvatar.
        if (--m_nCurLoadCount == 0)
        {
            RefreshAvatar();
        }
    }

    void RefreshAvatar()
    {
        // Clearing the flag before combining lets late stale loads trigger their own rebuild
        // through the branch above.
        m_bIsNeedLoadRes = false;
        m_nCurLoadCount = 0;
        CombineBones();
        AddAppendent();
        // Runs after CombineBones, so replaced items are released only once the new mesh no longer
        // uses them.
        UnloadRemoveRes();
        if (m_CombineFinish != null)
        {
            m_CombineFinish();
        }
    }

    void AddAppendent()
    {
    }

    void UnloadRemoveRes()
    {
        for (int i = 0; i < m_RemoveResList.Count; i++)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_RemoveResList[i], OnResLoadFinished);
        }
        m_RemoveResList.Clear();
    }

    void ResetAppends()
    {
        // Moves every transform after the first back under its root entry, restoring the layout
        // that destroying the root relies on.
        foreach (KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
        {
            List<Transform> trans = kvp.Value;
            for (int i = 1; i < trans.Count; i++)
            {
                trans[i].parent = trans[0];
            }
        }
    }

    void ClearEffects()
    {

        // Destroys the effect objects attached during the last rebuild so a new Create starts
        // without leftovers.
        for (int i = 0; i < m_PartAppendentObjs.Count; i++)
        {
            if (m_PartAppendentObjs[i] != null)
            {
                GameObject.DestroyImmediate(m_PartAppendentObjs[i]);
                m_PartAppendentObjs[i] = null;
            }
        }
        m_PartAppendentObjs.Clear();

        for (int i = 0; i < m_BoneEftObjs.Count; i++)
        {
            if (m_BoneEftObjs[i] != null)
            {
                GameObject.DestroyImmediate(m_BoneEftObjs[i]);
                m_BoneEftObjs[i] = null;
            }
        }

        m_BoneEftObjs.Clear();
        // Pending unloads are dropped here too, so items queued earlier are no longer unloaded by
        // the next rebuild.
        m_RemoveResList.Clear();
    }

    /// <summary>
    /// Number of part slots. Subclasses override it to size m_Parts and m_PartPrefabs.
    /// </summary>
    protected virtual int GetPartCount()
    {
        return 1;
    }

    void InitPartsParam()
    {
        int partCount = GetPartCount();
        if (m_Parts == null)
        {
            m_Parts = new int[partCount];
        }
        if (m_PartPrefabs == null)
        {
            m_PartPrefabs = new GameObject[partCount];
        }
    }

    int ParsePart(int type, int itemcode)
    {
        // When the slot already holds this code, the function returns -1, so an unchanged part is
        // neither unloaded nor reloaded.
        if (m_Parts[type] != itemcode)
        {
            int oldItemCode = m_Parts[type];
            if (oldItemCode != 0)
            {
                // Queued instead of unloaded immediately; UnloadRemoveRes releases it after the
                // next rebuild.
                m_RemoveResList.Add(oldItemCode.ToString());//记录所有部件className
                m_PartPrefabs[type] = null;//配件技能的pefab清空
                m_Parts[type] = 0;//配件对应的编号置空
                if (m_AppendTrans.ContainsKey(oldItemCode))
                {
                    Transform trans = m_AppendTrans[oldItemCode][0];
                    DestroyImmediate(trans.gameObject);
                    m_AppendTrans.Remove(oldItemCode);
                }
            }
            if (itemcode != 0)
            {
                m_Parts[type] = itemcode;
                return type;
            }
        }
        return -1;
    }

    /// <summary>
    /// Only slots reported as Bone are merged into the skinned mesh. The default treats every slot
    /// as Bone.
    /// </summary>
    protected virtual PartType GetPartType(int part)
    {
        return PartType.Bone;
    }



    /// <summary>
    /// Rebuilds the combined mesh from scratch each time, using only the Bone-type prefabs
    /// currently loaded.
    /// </summary>
    void CombineBones()
    {
        //合并模型
        List<CombineInstance> instances = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();
        for (int i = 0; i < m_PartPrefabs.Length; i++)
        {

            GameObject prefab = m_PartPrefabs[i];
            if (prefab == null)
            {
                continue;
            }
            if (GetPartType(i) == PartType.Bone)
            {
                // A temporary instance is needed to read the part's renderer and child effects. It
                // is destroyed once its mesh and materials are collected.
                Transform tmpTransform = Instantiate(prefab).transform;
                tmpTransform.parent = transform;
                tmpTransform.localEulerAngles = tmpTransform.localEulerAngles;
                tmpTransform.localScale = tmpTransform.localScale;
                SkinnedMeshRenderer childPartSkinnedMeshRender = tmpTransform.GetComponentInChildren<SkinnedMeshRenderer>();
                if (childPartSkinnedMeshRender == null)
                {
                    Singleton<LogManager>.instance.DebugLog("no SkinnedMeshRenderer");
                    continue;
                }
                int subMeshCount = childPartSkinnedMeshRender.sharedMesh.subMeshCount;
                int boneLength = childPartSkinnedMeshRender.bones.Length;

                // Each submesh becomes its own CombineInstance, and the combined bone list grows
                // by one copy of the part's bones per instance. With 20 bones and 2 submeshes,
                // bone j is stored at j and at j + 20.
                Transform[] matchBones = new Transform[boneLength * subMeshCount];

                for (int j = 0; j < boneLength; j++)
                {
                    string boneName = childPartSkinnedMeshRender.bones[j].name;
                    // Bones are matched by name against BoneRoot's active children. A bone with no
                    // match leaves a null slot in matchBones.
                    Transform[] boneChilds = BoneRoot.GetComponentsInChildren<Transform>();
                    Transform findBones = Array.Find(boneChilds, x =>
                    {
                        return x.name == boneName;
                    });
                    if (findBones == null)
                    {
                        continue;
                    }
                    for (int k = 0; k < subMeshCount; k++)
                    {
                        matchBones[j + boneLength * k] = findBones;
                    }
                }
                for (int j = 0; j < subMeshCount; j++)
                {
                    CombineInstance instance;
                    instance = new CombineInstance();
                    instance.mesh = childPartSkinnedMeshRender.sharedMesh;
                    instance.subMeshIndex = j;
                    instances.Add(instance);
                }
                // Materials are added in submesh order, so the combined mesh's submeshes and
                // materials line up one to one.
                materials.AddRange(childPartSkinnedMeshRender.materials);
                bones.AddRange(matchBones);
                // Effect children have to be detached before the temporary instance is destroyed
                // on the next line, or they would be destroyed with it.
                ParseBonePartEffect(tmpTransform);
                DestroyImmediate(tmpTransform.gameObject);
            }
        }
        m_SkinnedMeshRenderer.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one submesh per instance to match the material list.
        // useMatrices false ignores the instances' transforms.
        m_SkinnedMeshRenderer.sharedMesh.CombineMeshes(instances.ToArray(), false, false);
        m_SkinnedMeshRenderer.bones = bones.ToArray();
        m_SkinnedMeshRenderer.materials = materials.ToArray();
        m_SkinnedMeshRenderer.enabled = m_IsVisible;
        RefresRendererProprety();
        // Runs after the new renderer is set up, attaching effects gathered from every part to the
        // live skeleton.
        LoadBoneEffects();
        CommonUtil.ChangeLayer(transform, m_Layer);
    }

    void ParseBonePartEffect(Transform value)
    {
        List<Transform> bones = new List<Transform>();
        int startCount = m_BoneEftObjs.Count;
        int length = value.GetChildCount();
        for (int i = 0; i < length; i++)
        {
            Transform trans = value.GetChild(i);
            // Any child whose name contains an underscore counts as a bone effect; the part after
            // the first underscore names its target bone.
            int last = trans.name.LastIndexOf("_");
            if (last != -1)
            {
                m_BoneEftObjs.Add(trans.gameObject);
            }
        }

        // Only the effects added for this part are detached, starting from the list's size before
        // this call.
        for (int i = startCount; i < m_BoneEftObjs.Count; i++)
        {
            m_BoneEftObjs[i].transform.parent = null;
        }
    }

    void LoadBoneEffects()
    {
        for (int i = 0; i < m_BoneEftObjs.Count; i++)
        {
            LoadEffect(m_BoneEftObjs[i].transform);
        }

    }

    void LoadEffect(Transform trans, bool isAddToPartAppendentObjs = true)
    {
        string[] BoenObjNames = trans.name.Split('_');
        if (BoenObjNames.Length > 1)
        {
            // The segment after the first underscore is the bone name. A child named "eff_Bip01
            // Head_01" goes to "Bip01 Head". If no bone has that name, the effect stays detached.
            string boneName = trans.name.Split('_')[1];
            Transform bone = GetBoneByName(boneName);
            if (bone != null)
            {
                trans.parent = bone;

                // Position and rotation are reset, so the effect sits exactly on the bone's pivot.
                trans.localPosition = Vector3.zero;
                trans.localEulerAngles = Vector3.zero;
                if (isAddToPartAppendentObjs)
                {
                    m_PartAppendentObjs.Add(trans.gameObject);
                }

            }

        }
    }

    /// <summary>
    /// Returns the first cached bone with an exact name match, or null before Awake has run or when
    /// nothing matches.
    /// </summary>
    public Transform GetBoneByName(string boneName)
    {
        if (m_Bones == null)
        {
            return null;
        }
        for (int index = 0; index < m_Bones.Length; index++)
        {
            Transform bone = m_Bones[index];
            if (bone != null && bone.name == boneName)
            {
                return bone;
            }
        }
        return null;
    }

    protected virtual void RefresRendererProprety()
    {
    }

    public void SetLayer(int value)
    {
        CommonUtil.ChangeLayer(transform, value);
        // Among the extra attachment groups, only those holding more than one transform are
        // relayered, through their root entry.
        foreach (KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
        {
            List<Transform> trans = kvp.Value;
            if (trans.Count > 1)
            {
                CommonUtil.ChangeLayer(trans[0], value);
            }
        }
        m_Layer = value;
    }
}
