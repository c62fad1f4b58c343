/*
 * Builds a character's look from numbered part codes and attaches effect prefabs to it. Bone-type
 * part prefabs are merged into one SkinnedMeshRenderer bound to the skeleton under BoneRoot, while
 * appendent and effect parts are instantiated and hung on bones or parent transforms. Create
 * starts DelayCreate, which waits out any running load batch before CreateAvatar compares the new
 * codes with m_Parts and m_EffectParts and loads only the changed slots. The shared counter
 * m_nCurLoadCount tracks outstanding asset loads, and RefreshAvatar runs once it drops to zero.
 * RefreshAvatar then starts membership, VIP, special and suit effect loads that raise the counter
 * again, and Update moves the VIP and foot effects with the skeleton every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarCombine : MonoBehaviour {

    #region SetParts

    /// <summary>
    /// Folder for special and suit effect loads; membership, foot, hand and VIP loads set their
    /// folder inline instead.
    /// </summary>
    private static string CONST_EffectPath = "EffectPrefab/composite";
    private static string CONST_FootBoneName = "Bip01 Footsteps";    
    public const string ResourcePath = "AvatarPart/Prefabs";
    /// <summary>
    /// Invoked at the end of RefreshAvatar, after the mesh and parts are placed but while the
    /// effect loads it has just started may still be pending.
    /// </summary>
    public delegate void CombineFinish();
    private CombineFinish m_CombineFinish;
    public Transform BoneRoot;    
    private Transform m_VIPTran = null;
    private Transform m_FootHaloTran = null;
    private SkinnedMeshRenderer m_SkinnedMeshRenderer;
    /// <summary>
    /// Number of asset loads still waiting for their callback; every load callback in this class
    /// decrements it, and AddCurLoadCount or CreateAvatar raises it.
    /// </summary>
    private int m_nCurLoadCount;
    private int m_nMemberShip;
    private int m_nVIP;
    private bool m_bIsShowDefaultMemberShip = false;
    private bool m_bShouldRotate = false;
    private Transform m_MainParent;
    private Transform m_PlayerParent;
    //主角部件名字
    private String[] m_EftNames;
    private String[] m_SuitEftNames;
    private Transform[] m_Bones;

    //脚下光环
    private Transform m_FootTrans;
    private Transform m_FootParent;
    //是否需要加载资源
    private bool m_bIsNeedLoadRes = false;
    private bool m_IsVisible = false;

    private bool m_bIsForceUpdateEffects = false;

    /// <summary>
    /// Current part code per slot, indexed by part type; FootHalo and HandBand slots are never
    /// written by ParsePart.
    /// </summary>
    private int[] m_Parts = new int[30];
    /// <summary>
    /// Prefab loaded for each slot in m_Parts; it is nulled when the slot's code changes and filled
    /// again by OnResLoadFinished.
    /// </summary>
    private GameObject[] m_PartPrefabs = new GameObject[30];
    private int[] m_EffectParts = new int[30];
    private GameObject[] m_EffectPartPrefabs = new GameObject[30];

    private String m_FootAssetName = String.Empty;
    private String m_HandAssetName = String.Empty;
    private String m_VipAssetName = String.Empty;
    private bool m_UpdateWhenOffscreen = true;
    //头衔缩放
    private float m_BackScale = 1.0f;
    //单位图层
    private int m_Layer = 31;
    //显示特效开关
    private bool m_bIsShowEffects = true;
    private List<GameObject> m_BoneEftObjs = new List<GameObject>();
    private List<GameObject> m_PartAppendentObjs = new List<GameObject>();
    private List<Transform> m_HandBandTrans = new List<Transform>();
    /// <summary>
    /// Keyed by part code: entry 0 is an empty holder object named after the code, entry 1 is the
    /// instantiated prefab, and later entries are bone-bound effect children or extra per-bone
    /// instances.
    /// </summary>
    private Dictionary<int, List<Transform>> m_AppendTrans = new Dictionary<int, List<Transform>>();
    //需要实例化多个单位:天羽的羽毛，玛格丽特的翅膀，背饰
    private List<Transform> m_InstanceEx = new List<Transform>();

    private List<String> m_LoadSuitEftNames = new List<String>();
    private List<String> m_SpecialEftNames = new List<String>();
    private List<GameObject> m_SuitEftGo = new List<GameObject>();

    /// <summary>
    /// Asset names of parts replaced during the current build; they are unloaded at the end of
    /// RefreshAvatar once the new parts are placed.
    /// </summary>
    private List<String> m_RemoveResList = new List<String>();
    private bool m_bFollowFootAura = false;

    /// <summary>
    /// Remembered so suit effects that finish loading later start in the last requested play or
    /// hide state.
    /// </summary>
    private bool m_SuitEftPlay = false;

    #endregion

    void Awake()
    {        
        // Caches every transform under BoneRoot, including inactive ones; GetBoneByName searches
        // only this cache, so bones added later are not found.
        m_Bones = BoneRoot.GetComponentsInChildren<Transform>(true);

        m_SkinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (m_SkinnedMeshRenderer == null)
        {
            m_SkinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();

            // Only a freshly added renderer gets the off-screen setting here; CombineBones applies
            // it again after each build.
            RefresRendererProprety();
        }

        //隐藏人物模型
        SetVisible(false);
    }

    void RefresRendererProprety()
    {
        m_SkinnedMeshRenderer.updateWhenOffscreen = m_UpdateWhenOffscreen;
    }

    /// <summary>
    /// Applies the layer to this object, to instances parented elsewhere (m_InstanceEx), and to
    /// each appendent holder, then stores it so objects created later take the same layer through
    /// SetObjVisible and CombineBones.
    /// </summary>
    public void SetLayer(int value)
    {
        CommonUtil.ChangeLayer(transform, value);

        for (int i = 0; i < m_InstanceEx.Count; i++)
        {
            if (m_InstanceEx[i] != null)
            {
                CommonUtil.ChangeLayer(m_InstanceEx[i], value);
            }
        }
        foreach (KeyValuePair<int, List<Transform>> pair in m_AppendTrans)
        {
            List<Transform> list = pair.Value;
            // Only the holder is changed, which covers instances and effects still parented under
            // it.
            if(list.Count > 1)
            {
                CommonUtil.ChangeLayer(list[0], value);
            }
        }

        m_Layer = value;
    }

    /// <summary>
    /// Stores the flag so objects instantiated later by load callbacks match it, then toggles
    /// renderers here, in the detached instances and under the main parent.
    /// </summary>
    public void SetVisible(bool value)
    {
        m_IsVisible = value;
        m_SkinnedMeshRenderer.enabled = value;
        SkinnedMeshRenderer[] allSMRList = this.GetComponentsInChildren<SkinnedMeshRenderer>();        
        for (int i = 0; i < allSMRList.Length; i++)
        {
            allSMRList[i].enabled = value;
        }

        SkinnedMeshRenderer[] list = this.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < list.Length; i++)
        {
            list[i].enabled = value;
        }

        for (int i = 0; i < m_InstanceEx.Count; i++)
        {
            if (m_InstanceEx[i] != null)
            {
                SkinnedMeshRenderer[] exlist = m_InstanceEx[i].GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int j = 0; j < exlist.Length; j++)
                {
                    exlist[j].enabled = value;
                }
            }
        }

        // Foot halo and VIP effects are parented to m_MainParent rather than this object, so they
        // are reached only through this branch.
        if (m_MainParent != null)
        {
            SkinnedMeshRenderer[] mainList = m_MainParent.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < mainList.Length; i++)
            {
                mainList[i].enabled = value;
            }
        }

    }

    /// <summary>
    /// Gives a newly instantiated object the avatar's current visibility and layer; a null object
    /// is ignored.
    /// </summary>
    private void SetObjVisible(GameObject obj, bool isVisible)
    {
        if(obj == null)
        {
            return;
        }

        SkinnedMeshRenderer[] allSMRList = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < allSMRList.Length; i++)
        {
            allSMRList[i].enabled = isVisible;
        }

        CommonUtil.ChangeLayer(obj.transform, m_Layer);
    }

    /// <summary>
    /// Reads the combined renderer rather than m_IsVisible; CombineBones sets this renderer's
    /// enabled state to m_IsVisible.
    /// </summary>
    public bool IsVisible()
    {
        return m_SkinnedMeshRenderer.enabled;
    }

    public void MotifyRendererProprety(bool value)
    {
        m_UpdateWhenOffscreen = value;
        RefresRendererProprety();
    }

    public bool IsFollowFootAura()
    {
        return m_bFollowFootAura;
    }

    /// <summary>
    /// Short form that reuses the display settings stored by the last full Create:
    /// default-membership flag, main parent, rotation, back scale and player parent. Before any
    /// full call these are false, null, false, 1.0 and null.
    /// </summary>
    public void Create(int[] parts, 
                        int[] effectParts,
                        String[] eftNames, 
                        String[] suitEft, 
                        int memberShip, 
                        int vip, 
                        CombineFinish cFinish,
                        bool followFootAura)
    {
        Create(parts, 
                effectParts,
                eftNames, 
                suitEft, 
                memberShip, 
                vip, 
                m_bIsShowDefaultMemberShip, 
                m_MainParent, 
                m_bShouldRotate, 
                cFinish, 
                m_BackScale, 
                m_PlayerParent, 
                followFootAura);
    }

    public void Create(int[] parts, 
                        int[] effectParts,
                        String[] eftNames, 
                        String[] suitEft, 
                        int memberShip, 
                        int vip,
                        bool showDefaultMemberShip, 
                        Transform mainparent, 
                        bool shouldRotate, 
                        CombineFinish cFinish, 
                        float backFactor, 
                        Transform players,
                        bool followFootAura)
    {
        StartCoroutine(DelayCreate(parts,
                                    effectParts,
                                    eftNames,
                                    suitEft,
                                    memberShip,
                                    vip,
                                    showDefaultMemberShip,
                                    mainparent,
                                    shouldRotate,
                                    cFinish,
                                    backFactor,
                                    players,
                                    followFootAura));
    }

    /// <summary>
    /// Defers the build so a new request never runs while a previous batch is still loading.
    /// </summary>
    private IEnumerator DelayCreate(int[] parts,
                                    int[] effectParts,
                                    String[] eftNames,
                                    String[] suitEft,
                                    int memberShip,
                                    int vip,
                                    bool showDefaultMemberShip,
                                    Transform mainparent,
                                    bool shouldRotate,
                                    CombineFinish cFinish,
                                    float backFactor,
                                    Transform players,
                                    bool followFootAura)
    {
        // Yielding a non-special value resumes on the next frame, so this checks once per frame
        // until the previous batch's loads have all called back.
        while (m_bIsNeedLoadRes && m_nCurLoadCount > 0)
        {
            yield return 1;
        }
        CreateAvatar(parts,
                    effectParts,
                    eftNames,
                    suitEft,
                    memberShip,
                    vip,
                    showDefaultMemberShip,
                    mainparent,
                    shouldRotate,
                    cFinish,
                    backFactor,
                    players,
                    followFootAura);       
    }
    
    #region LoadAsset
    /// <summary>
    /// Stores the request, works out which slots changed, and loads only those. When nothing
    /// changed it refreshes at once, so effects, membership and VIP are still rebuilt.
    /// </summary>
    private void CreateAvatar(int[] parts, 
                                int[] effectParts,
                                String[] eftNames, 
                                String[] suitEft, 
                                int memberShip,
                                int vip,
                                bool showDefaultMemberShip, 
                                Transform mainparent, 
                                bool shouldRotate, 
                                CombineFinish cFinish,
                                float backFactor,
                                Transform players,
                                bool followFootAura)
    {
        // Puts every appendent instance back under its holder first, so destroying a holder in
        // ParsePart also removes its instance and effects.
        ResetAppends();
        // ClearEffects empties m_RemoveResList, so it must run before the parse loops below add
        // the replaced names.
        ClearEffects();
        ClearSuitEft();
        m_BackScale = backFactor;
        m_MainParent = mainparent;
        m_PlayerParent = players;
        m_nMemberShip = memberShip;
        m_bIsShowDefaultMemberShip = showDefaultMemberShip;
        m_nVIP = vip;
        m_bShouldRotate = shouldRotate;

        m_CombineFinish = cFinish;
        m_EftNames = eftNames;
        m_SuitEftNames = suitEft;
        m_bFollowFootAura = followFootAura;

        // parts and effectParts are indexed straight into 30-slot arrays, so neither may be longer
        // than that.
        List<int> changedParts = new List<int>();
        for (int i = 0; i < parts.Length; i++)
        {
            int changedPart = ParsePart(i, parts[i]);
            if (changedPart != -1)
            {
                changedParts.Add(changedPart);
            }
        }
        List<int> changedEffectParts = new List<int>();
        for (int i = 0; i < effectParts.Length; i++)
        {
            int changedEffectPart = ParseEffectPart(i, effectParts[i]);
            if(changedEffectPart != -1)
            {
                changedEffectParts.Add(changedEffectPart);
            }
        }

        // The counter is set to the full total before any load starts, so a callback that fires at
        // once cannot bring it to zero early. For example, 2 changed parts and 1 effect part gives
        // 3, and RefreshAvatar runs on the third callback.
        if (changedParts.Count > 0 || changedEffectParts.Count > 0)
        {
            m_bIsNeedLoadRes = true;
            m_nCurLoadCount = changedParts.Count + changedEffectParts.Count;

            if (changedParts.Count > 0)
            {
                StartCoroutine(DelayLoadAsset(changedParts, false));
            }
            if (changedEffectParts.Count > 0)
            {
                StartCoroutine(DelayLoadAsset(changedEffectParts, true));
            }
        }
        else
        {
            RefreshAvatar();
        }
    }

    /// <summary>
    /// Issues every load in the same frame and passes the slot index and effect flag as callback
    /// arguments.
    /// </summary>
    private IEnumerator DelayLoadAsset(List<int> changedParts, bool isEffectPart)
    {
        for (int i = 0; i < changedParts.Count; i++)
        {
            // The folder is set on the shared manager before each call because other loaders in
            // this class switch it to other folders.
            Singleton<AssetManager<GameObject>>.instance.folder = ResourcePath;
            int part = changedParts[i];
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, 
                                                                    isEffectPart ? m_EffectParts[part].ToString() : m_Parts[part].ToString(),
                                                                    OnResLoadFinished, 
                                                                    part,
                                                                    isEffectPart);
        }
        yield return 1;
    }

    /// <summary>
    /// Same comparison as ParsePart for effect slots. It returns the slot index when a new code
    /// must be loaded, otherwise -1.
    /// </summary>
    private int ParseEffectPart(int type, int itemcode)
    {
        if (m_EffectParts[type] != itemcode && type != (int)PlayerPart.FootHalo && type != (int)PlayerPart.HandBand)//光环和手环单独处理
        {
            int curEffectPartCode = m_EffectParts[type];

            if (curEffectPartCode != (int)PartareCode.NoPart)
            {
                m_RemoveResList.Add(curEffectPartCode.ToString());
                m_EffectPartPrefabs[type] = null;
                m_EffectParts[type] = (int)PartareCode.NoPart;
            }

            // The holder lookup uses the previous code even when that code was NoPart.
            if (m_AppendTrans.ContainsKey(curEffectPartCode))
            {
                Transform mainTrans = m_AppendTrans[curEffectPartCode][0];
                DestroyImmediate(mainTrans.gameObject);
                m_AppendTrans.Remove(curEffectPartCode);
            }

            if (itemcode != (int) PartareCode.NoPart)
            {
                m_EffectParts[type] = itemcode;
                return type;
            }
        }

        return -1;
    }


    /// <summary>
    /// Compares the requested code with the slot. For slot 3 holding 1001 and a request for 1002,
    /// it queues "1001" for unload, clears the prefab, destroys the 1001 holder, stores 1002 and
    /// returns 3. The same code, or a request for NoPart, returns -1, so nothing is loaded.
    /// </summary>
    private int ParsePart(int type, int itemcode)
    {
        if (m_Parts[type] != itemcode && type != (int)PlayerPart.FootHalo && type != (int)PlayerPart.HandBand)//光环和手环单独处理
        {
            int curPartCode = m_Parts[type];

            if (curPartCode != (int)PartareCode.NoPart)
            {                
                m_RemoveResList.Add(curPartCode.ToString());
                m_PartPrefabs[type] = null;
                m_Parts[type] = (int)PartareCode.NoPart;

                // Destroying the holder also removes its children, which ResetAppends has just
                // moved back under it.
                if(m_AppendTrans.ContainsKey(curPartCode))
                {
                    Transform mainTrans = m_AppendTrans[curPartCode][0];
                    DestroyImmediate(mainTrans.gameObject);
                    m_AppendTrans.Remove(curPartCode);
                }
            }

            if (itemcode != (int)PartareCode.NoPart)
            {
                m_Parts[type] = itemcode;
                return type;
            }
        }

        return -1;
    }

    /// <summary>
    /// Stores the prefab in the slot named by the arguments; a null asset leaves the slot empty,
    /// and later loops skip it.
    /// </summary>
    private void OnResLoadFinished(GameObject asset, params object[] args)
    {
        int type = (int)args[0];
        bool isEffectPart = (bool)args[1];

        if (isEffectPart)
        {
            m_EffectPartPrefabs[type] = asset;
        }
        else
        {
            m_PartPrefabs[type] = asset;
        }

        // Only the last outstanding callback of the batch triggers the rebuild.
        if (--m_nCurLoadCount == 0)
        {
            RefreshAvatar();
        }        
    }

    /// <summary>
    /// Also sets the loading flag, so a Create issued while these later effect loads run waits for
    /// them too.
    /// </summary>
    private void AddCurLoadCount()
    {
        m_bIsNeedLoadRes = true;
        m_nCurLoadCount++;
    }

    //加载特殊特效
    private void LoadSpecialEffects(String[] eftNames) 
    {
        // Entries that are null or empty are skipped; the array itself must not be null, unlike in
        // LoadSuitEffects.
        for (int i = 0; i < eftNames.Length; i++)
        {
            if (!String.IsNullOrEmpty(eftNames[i]))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = CONST_EffectPath;
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(
                    this,
                    eftNames[i],
                    OnSpecialEftLoadFinish,
                    eftNames[i]);
            }
        }
    }

    /// <summary>
    /// The prefab is treated as a wrapper: its first child is the actual effect. The child is
    /// detached and the wrapper destroyed, and LoadEffect then hangs the child on a bone.
    /// </summary>
    private void OnSpecialEftLoadFinish(GameObject asset, params object[] args)
    {
        m_nCurLoadCount--;
        if (asset == null)
        {
            Singleton<LogManager>.instance.DebugLogError("effName:" + args[0]);
            return;
        }

        GameObject instance = Instantiate(asset) as GameObject;
        SetObjVisible(instance , m_IsVisible);
        // The child is detached before the wrapper is destroyed; DestroyImmediate on the wrapper
        // would otherwise remove it too.
        Transform instanceTrans = instance.transform.GetChild(0);
        instanceTrans.parent = null;
        DestroyImmediate(instance);

		m_SpecialEftNames.Add((String)args[0]);
        LoadEffect(instanceTrans);
    }

    //加载装备特效
    private void LoadSuitEffects(String[] eftNames)
    {
        // A null list means no suit effects; the short Create passes the stored list from the last
        // request.
        if (eftNames == null)
            return;

        for (int i = 0; i < eftNames.Length; i++)
        {
            if (!String.IsNullOrEmpty(eftNames[i]))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = CONST_EffectPath;
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(
                    this,
                    eftNames[i],
                    OnSuitEftLoadFinish,
                    eftNames[i]);
            }
        }
    }
    
    /// <summary>
    /// Same wrapper handling as special effects, but the child is first parented to this object
    /// with a reset transform, so it stays here when its name matches no bone.
    /// </summary>
    private void OnSuitEftLoadFinish(GameObject asset, params object[] args)
    {
        Debug.LogError("load suit eft:" + args[0]);
        m_nCurLoadCount--;
        if (asset == null)
        {
            Singleton<LogManager>.instance.DebugLogError("suit effName:" + args[0]);
            return;
        }

        GameObject instance = Instantiate(asset) as GameObject;
        SetObjVisible(instance, m_IsVisible);
        Transform instanceTrans = instance.transform.GetChild(0);
        instanceTrans.parent = this.transform;
        instanceTrans.localScale = Vector3.one;
        instanceTrans.localPosition = Vector3.zero;
        instanceTrans.localEulerAngles = Vector3.zero;
        DestroyImmediate(instance);
        // New suit effects follow the last PlaySuitEft or HideSuitEft call.
        instanceTrans.gameObject.SetActive(m_SuitEftPlay);
        m_SuitEftGo.Add(instanceTrans.gameObject);
        m_LoadSuitEftNames.Add((String)args[0]);
        LoadEffect(instanceTrans);
    }

    /// <summary>
    /// Activates every loaded suit effect and records the state for ones that load later.
    /// </summary>
    public void PlaySuitEft()
    {
        m_SuitEftPlay = true;

        for (int i = 0; i < m_SuitEftGo.Count; i++)
        {
            m_SuitEftGo[i].SetActive(true);
        }
    }

    public void HideSuitEft()
    {
        m_SuitEftPlay = false;
        for (int i = 0; i < m_SuitEftGo.Count; i++)
        {
            m_SuitEftGo[i].SetActive(false);
        }        
    }
    #endregion

    /// <summary>
    /// Reparents entries 1 and up of every appendent list back under holder entry 0, undoing the
    /// placement on bones or parents from the previous build.
    /// </summary>
    private void ResetAppends()
    {
        foreach (KeyValuePair<int, List<Transform>> pair in m_AppendTrans)
        {
            List<Transform> list = pair.Value;
            for(int i = 1; i < list.Count; i++)
            {
                if(list[i] != null)
                {
                    list[i].parent = list[0];
                }
            }
        }
    }

    /// <summary>
    /// Destroys the bone effects and the effects attached by LoadEffect from the previous build,
    /// then empties the pending unload list.
    /// </summary>
    private void ClearEffects()
    {
        for (int i = 0; i < m_PartAppendentObjs.Count; i++)
        {
            if (m_PartAppendentObjs[i] != null)
            {
                DestroyImmediate(m_PartAppendentObjs[i]);
                m_PartAppendentObjs[i] = null;
            }
        }
        m_PartAppendentObjs.Clear();

        for (int i = 0; i < m_BoneEftObjs.Count; i++)
        {
            if (m_BoneEftObjs[i] != null)
            {
                DestroyImmediate(m_BoneEftObjs[i]);
                m_BoneEftObjs[i] = null;
            }
        }
        m_BoneEftObjs.Clear();
        m_RemoveResList.Clear();
    }

    /// <summary>
    /// Destroys suit effect instances and unloads their assets by name, together with the callback
    /// they were loaded with.
    /// </summary>
    private void ClearSuitEft()
    {
        for(int i = 0; i < m_SuitEftGo.Count; i++)
        {
            if(m_SuitEftGo[i] != null)
            {
                DestroyImmediate(m_SuitEftGo[i]);
                m_SuitEftGo[i] = null;
            }
        }

        for(int i = 0; i < m_LoadSuitEftNames.Count; i++)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_LoadSuitEftNames[i], OnSuitEftLoadFinish);
            Debug.LogError("unload suit eft:" + m_LoadSuitEftNames[i]);
        }     
        m_LoadSuitEftNames.Clear();
        m_SuitEftGo.Clear();
    }

    private void ClearMainParentObj()
    {
        m_PartAppendentObjs.Clear();
    }

    /// <summary>
    /// Each name is unloaded together with the callback used when the part was loaded.
    /// </summary>
    private void UnloadRemoveRes()
    {
        for (int i = 0; i < m_RemoveResList.Count; i++)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_RemoveResList[i], OnResLoadFinished);
        }
        m_RemoveResList.Clear();
    }
    /// <summary>
    /// Linear search of the cached bones; the first transform with the exact name wins, and null is
    /// returned when there is no cache or no match.
    /// </summary>
    public Transform GetBoneByName(String boneName)
    {
        if (m_Bones == null)
        {
            return null;
        }
        for (int i = 0; i < m_Bones.Length; i++)
        {
            Transform trans = m_Bones[i];
            if (trans != null && trans.name == boneName)
            {
                return trans;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the bone name from the second '_'-separated token of the object name; for example
    /// "Eft_Head_01" goes to bone "Head". If no bone matches, the object is left where it is.
    /// </summary>
    private void LoadEffect(Transform trans, bool isAddToPartAppendentObjs = true)
    {
        //根据trans名字找到需要挂载到哪个骨骼的目标
        String[] arr = trans.name.Split(new char[] { '_' });
        if (arr.Length > 1)
        {
            // The flag is false for appendent entries, which are tracked through m_AppendTrans
            // rather than destroyed by ClearEffects.
            String boneName = trans.name.Split(new char[] { '_' })[1];
            Transform EftBone = GetBoneByName(boneName);
            if (EftBone != null)
            {
                trans.parent = EftBone;
                trans.localScale = Vector3.one;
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
    /// 解析骨骼部件的特效部件
    /// </summary>
    /// <param name="value"></param>
    private void ParseBonePartEffect(Transform value)
    {
        // Children are collected first and detached afterwards, because detaching inside the
        // GetChild loop would shift indices and skip siblings.
        int originCnt = m_BoneEftObjs.Count;
        for (int i = 0, imax = value.GetChildCount(); i < imax; i++)
        {
            Transform trans = value.GetChild(i);
            int pos = trans.name.LastIndexOf("_");
            if (pos != -1)
            {
                m_BoneEftObjs.Add(trans.gameObject);
            }
        }

        // Only the objects added in this call are detached, so the bone part instance can be
        // destroyed without taking them along.
        for(int i = originCnt; i < m_BoneEftObjs.Count; i++)
        {
            m_BoneEftObjs[i].transform.parent = null;
        }
    }

    /// <summary>
    /// 解析附属部件中特效部件
    /// </summary>
    /// <param name="value"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    private int ParseAppendPartEffect(Transform value, List<Transform> list)
    {
        // Keeps children whose name after the last '_' names a known bone; for example
        // "wing_L_Spine" checks "Spine". It returns how many were added to the list.
        int cnt = 0;

        for (int i = 0, imax = value.GetChildCount(); i < imax; i++)
        {
            Transform trans = value.GetChild(i);
            int pos = trans.name.LastIndexOf("_");
            if (pos != -1)
            {
                string boneName = trans.name.Substring(pos + 1);
                Transform ef = GetBoneByName(boneName);
                if (ef != null)
                {
                    list.Add(trans);
                    cnt++;
                }
            }
        }

        return cnt;
    }

    /// <summary>
    /// Runs the same clears as a rebuild, and restores children to their holders so destroying each
    /// holder removes the whole appendent.
    /// </summary>
    void OnDestroy()
    {
        ClearEffects();
        ClearSuitEft();
        ClearMainParentObj();
        ResetAppends();
        
        foreach (KeyValuePair<int, List<Transform>> pair in m_AppendTrans)
        {
            List<Transform> list = pair.Value;
            if (list != null && list.Count > 0)
            {
                if (list[0] != null)
                {
                    DestroyImmediate(list[0].gameObject);
                }
            }
        }
        // Unloads the asset of every occupied part slot. The setters below, given empty names,
        // destroy and unload the current foot, VIP and hand effects.
        foreach (int i in m_Parts)
        {
            if (i != (int)PartareCode.NoPart)
            {
                Singleton<AssetManager<GameObject>>.instance.Unload(i.ToString(),
                                                                        OnResLoadFinished);
            }
        }
		
        for (int i = 0; i < m_SpecialEftNames.Count; i++)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_SpecialEftNames[i], OnSpecialEftLoadFinish);
        }

        SetVIPAsset(string.Empty);
        SetFootAsset(string.Empty, false);
        SetHandAsset(string.Empty);
    }

    //换装完成
    private void RefreshAvatar()
    {
        // Resets the batch state; the effect setters below can raise the counter again.
        m_bIsNeedLoadRes = false;
        m_nCurLoadCount = 0;

        // Mesh first, then appendents and effect parts, then membership and VIP effects, then the
        // async special and suit loads, and unloading of replaced assets last, after the new ones
        // are placed.
        CombineBones();
        
        AddAppendent();        

        AddEffectParts();

        AddMemberShipEffect();

        AddVIPEffect();

        LoadSpecialEffects(m_EftNames);

        LoadSuitEffects(m_SuitEftNames);

        UnloadRemoveRes();

        if (m_CombineFinish != null)
        {
            m_CombineFinish.Invoke();
        }
    }

    /// <summary>
    /// Effect visibility is applied only when no load is pending, so objects still loading are not
    /// missed; the VIP and foot effects are moved every frame.
    /// </summary>
    private void Update()
    {
        if (m_bIsForceUpdateEffects && m_nCurLoadCount == 0)
        {
            m_bIsForceUpdateEffects = false;
            UpdateEffects();
        }
        UpdateVipEffectPostion();
        UpdateFootPos();
    }

    /// <summary>
    /// Toggles every descendant, including inactive ones, whose name contains "Eft_". Objects
    /// parented outside this object are not reached. Suit effects are then reset to their own play
    /// state.
    /// </summary>
    private void UpdateEffects()
    {
        Transform[] transList = this.gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in transList)
        {
            if (trans.name.Contains("Eft_"))
            {
                trans.gameObject.SetActive(m_bIsShowEffects);
            }
        }
        for (int i = 0; i < m_SuitEftGo.Count; i++)
        {
            if (null != m_SuitEftGo[i])
            {
                m_SuitEftGo[i].SetActive(m_SuitEftPlay);
            }
        }
    }
    /// <summary>
    /// Only records the request; Update applies it once all loads have finished.
    /// </summary>
    public void SetEffectsState(bool value)
    {
        m_bIsShowEffects = value;
        m_bIsForceUpdateEffects = true;
    }
    #region AddParts
    /// <summary>
    /// Hangs the effects detached by ParseBonePartEffect on their bones and tracks them for
    /// ClearEffects.
    /// </summary>
    private void LoadBoneEffects()
    {
        for (int i = 0; i < m_BoneEftObjs.Count; i++)
        {
            LoadEffect(m_BoneEftObjs[i].transform);
        }
    }

    /// <summary>
    /// Picks foot and hand effects only when the matching part slot holds NoPart: one pair of
    /// assets when membership is above zero, another when default membership is shown, otherwise
    /// none. An empty name removes the current effect.
    /// </summary>
    private void AddMemberShipEffect()
    {
        string curFoot = string.Empty;
        bool showDefaultEffect = false;
        if (m_Parts[(int)PlayerPart.FootHalo] == (int)PartareCode.NoPart)
        {
            if (m_nMemberShip > 0)
            {
                curFoot = "jiaoxia_yinfu_p3";
            }
            else if(m_bIsShowDefaultMemberShip)
            {
                curFoot = "jiaodiguanghuan002";
                showDefaultEffect = true;
            }
        }
        SetFootAsset(curFoot, showDefaultEffect);

        string curHand = string.Empty;
        if (m_Parts[(int)PlayerPart.HandBand] == (int)PartareCode.NoPart)
        {
            if (m_nMemberShip > 0)
            {
                curHand = "tuoweiyangpin2";
            }
            else if (m_bIsShowDefaultMemberShip)
            {
                curHand = "Guangdai001";
            }
        }
        SetHandAsset(curHand);
    }

    /// <summary>
    /// Acts only when the name changes, so the same name keeps the current instance. The old
    /// instance is destroyed and its asset unloaded before the new one loads.
    /// </summary>
    private void SetFootAsset(string curFoot, bool isDefaultEffect)
    {
        if (m_FootAssetName != curFoot)
        {
            if (!string.IsNullOrEmpty(m_FootAssetName))
            {
                if (m_FootTrans != null)
                {
                    DestroyImmediate(m_FootTrans.gameObject);
                }                
                Singleton<AssetManager<GameObject>>.instance.Unload(m_FootAssetName,
                                                                        OnMemberShipResLoadFinished);
            }
            m_FootAssetName = curFoot;
            if (!string.IsNullOrEmpty(m_FootAssetName))
            {
                // The callback arguments are part type, asset name (used in the failure log) and
                // default flag, in that order.
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,
                                                                        m_FootAssetName,
                    OnMemberShipResLoadFinished, PlayerPart.FootHalo, curFoot, isDefaultEffect);
            }
        }
    }

    /// <summary>
    /// Same swap as SetFootAsset, but the old effect can have one instance per hand bone, and all
    /// of them are destroyed.
    /// </summary>
    private void SetHandAsset(string curHand)
    {
        if (m_HandAssetName != curHand)
        {
            if (!string.IsNullOrEmpty(m_HandAssetName))
            {
                for (int i = 0; i < m_HandBandTrans.Count; i++)
                {
                    if (m_HandBandTrans[i] != null)
                    {
                        DestroyImmediate(m_HandBandTrans[i].gameObject);
                    }
                }

                m_HandBandTrans.Clear();

                Singleton<AssetManager<GameObject>>.instance.Unload(m_HandAssetName,
                                                                        OnMemberShipResLoadFinished);
            }
            m_HandAssetName = curHand;
            if (!string.IsNullOrEmpty(m_HandAssetName))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,
                                                                        m_HandAssetName,
                    OnMemberShipResLoadFinished, PlayerPart.HandBand, curHand, false);
            }
        }
    }

    public void SetFootFollow()
    {
    }

    /// <summary>
    /// Keeps the halo's height and moves it to the foot bone on x; z follows the bone only when
    /// m_bFollowFootAura is set.
    /// </summary>
    private void UpdateFootPos()
    {
        if (m_FootTrans != null)
        {
            if (m_FootParent == null)
            {
                m_FootParent = GetBoneByName(CONST_FootBoneName);
            }

            if (m_FootParent != null)
            {
                m_FootTrans.position = new Vector3(m_FootParent.position.x, 
                                                    m_FootTrans.position.y,
                                                    m_bFollowFootAura ? m_FootParent.position.z : m_FootTrans.position.z);
            }
        }
    }

    /// <summary>
    /// Decrements the counter even on failure, so a missing asset cannot block later Create calls.
    /// </summary>
    private void OnMemberShipResLoadFinished(GameObject asset, params object[] args)
    {
        m_nCurLoadCount--;
        if (asset == null)
        {
            Singleton<LogManager>.instance.DebugLog("OnMemberShipResLoadFinished:" + (String)args[1]);
            return;
        }
        PlayerPart type = (PlayerPart)args[0];
        bool isDefaultEffect = (bool)args[2];
        if (type == PlayerPart.FootHalo)
        {
            Transform temp = Instantiate(asset).transform;
            SetObjVisible(temp.gameObject, m_IsVisible);
            temp.parent = m_MainParent;
            // The halo sits under m_MainParent, taking x from this object's local x and zero
            // height.
            temp.localPosition = new Vector3(transform.localPosition.x, 0f, 0f);
            // The default halo keeps full prefab scale; the membership halo is halved.
            temp.localScale = isDefaultEffect ? Vector3.one : Vector3.one * 0.5f;
            temp.localEulerAngles = new Vector3(0f, 0f, 0f);
            m_FootTrans = temp;
        }
        else if(type == PlayerPart.HandBand)
        {
            // Makes one band per bone returned for the HandBand part; a null list creates none.
            String[] strs = AvatarUtil.GetDependBoneName((int)type);
            if (strs != null)
            {
                for (int i = 0; i < strs.Length; i++)
                {
                    Transform bandTrans = Instantiate(asset).transform;                    
                    SetObjVisible(bandTrans.gameObject, m_IsVisible);
                    bandTrans.parent = GetBoneByName(strs[i]);
                    bandTrans.localPosition = Vector3.zero;
                    bandTrans.localScale = Vector3.one * 0.01f;

                    m_HandBandTrans.Add(bandTrans);
                }
            }
            
        }
    }
    
    #region VipAndMember
    /// <summary>
    /// Builds the asset name from the level, so level 3 gives "vip_round3"; a level of zero or
    /// below removes the VIP effect.
    /// </summary>
    private void AddVIPEffect()
    {
        string curVIP = string.Empty;
        if (m_nVIP > 0)
        {
            curVIP = "vip_round" + m_nVIP;
        }

        SetVIPAsset(curVIP);
    }    

    /// <summary>
    /// Places the VIP ring under m_MainParent, turned 180 degrees around y and raised 0.1.
    /// </summary>
    private void OnVIPEffectLoadFinish(GameObject asset, object[] args)
    {
        m_nCurLoadCount--;
        if (asset != null)
        {
            Transform temp = Instantiate(asset).transform;
            SetObjVisible(temp.gameObject, m_IsVisible);
            temp.parent = m_MainParent;
            temp.localScale = Vector3.one;
            temp.localEulerAngles = new Vector3(0f, 180f, 0f);
            temp.localPosition = new Vector3(transform.localPosition.x, 0.1f, 0f);
            m_VIPTran = temp;
        }
    }

    /// <summary>
    /// Same swap pattern as the foot effect; an empty old name skips destroy and unload.
    /// </summary>
    private void SetVIPAsset(string curVIP)
    {
        if (m_VipAssetName != curVIP)
        {
            if (!string.IsNullOrEmpty(m_VipAssetName))
            {
                if (m_VIPTran != null)
                {
                    DestroyImmediate(m_VIPTran.gameObject);
                }
                else
                {
                    Singleton<LogManager>.instance.DebugLog("m_VIPTran Error");
                }

                Singleton<AssetManager<GameObject>>.instance.Unload(m_VipAssetName,
                                                                        OnVIPEffectLoadFinish);
            }

            m_VipAssetName = curVIP;

            if (!string.IsNullOrEmpty(m_VipAssetName))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,
                                                                        m_VipAssetName,
                                                                        OnVIPEffectLoadFinish);
            }
        }
    }

    /// <summary>
    /// 让VIP特效跟随Z轴
    /// </summary>
    private void UpdateVipEffectPostion()
    {
        // x follows BoneRoot, y stays 0.1 above the main parent, and z follows BoneRoot only when
        // m_bFollowFootAura is set.
        if (BoneRoot != null && m_MainParent != null && m_VIPTran != null)
        {
            m_VIPTran.position = new Vector3(BoneRoot.position.x, 
                                                m_MainParent.position.y + 0.1f, 
                                                m_bFollowFootAura ? BoneRoot.position.z : m_MainParent.position.z);
        }
    }

    #endregion
    /// <summary>
    /// Instantiates each loaded effect-part prefab once per part code and reuses it on later
    /// builds, then moves its entries onto bones by name.
    /// </summary>
    private void AddEffectParts()
    {
        for (int i = 0; i < m_EffectPartPrefabs.Length; i++)
        {
            GameObject goEffectPart = m_EffectPartPrefabs[i];
            if (goEffectPart == null)
            {
                continue;
            }

            Transform instanceTrans;            
            int partCode = m_EffectParts[i];
            List<Transform> list;
            // An existing entry is reused as is; no new instance or child scan is made.
            if (m_AppendTrans.ContainsKey(partCode))
            {
                list = m_AppendTrans[partCode];
                instanceTrans = list[1];
            }
            else
            {
                list = new List<Transform>();//存放附属单位
                GameObject mainObj = new GameObject(partCode.ToString());
                list.Add(mainObj.transform);
                instanceTrans = Instantiate(goEffectPart).transform;
                SetObjVisible(instanceTrans.gameObject, m_IsVisible);
                list.Add(instanceTrans);

                m_AppendTrans.Add(partCode, list);
                // The instance and its bone-named children are added after the holder, so the
                // LoadEffect loop below covers both.
                ParseAppendPartEffect(instanceTrans, list);
            }

            for (int j = 1; j < list.Count; j++)
            {
                //附属部件比如翅膀是特效
                LoadEffect(list[j], false);
            }            
        }
    }

    //增加附属物
    private void AddAppendent()
    {        
        // Places appendent parts: a prefab slot is used only when its part type is Appendent. Each
        // part code gets one holder and instance list, which is reused across builds.
        for (int i = 0; i < m_PartPrefabs.Length; i++)
        {
            GameObject appendent = m_PartPrefabs[i];
            if (appendent == null)
            {
                continue;
            }

            if (PartProperty.GetPartType(i) == PartType.Appendent)
            {
                int partCode = m_Parts[i];
                Transform instanceTrans;
                List<Transform> list;
                bool shouldCreateMainTrans = false;

                // A reused entry is placed again only when it holds no effect children: exactly
                // one instance per depended bone, or just holder plus instance when there are
                // none.
                if (m_AppendTrans.ContainsKey(partCode))
                {
                    list = m_AppendTrans[partCode];
                    instanceTrans = list[1];

                    String[] dependedBoneNames = AvatarUtil.GetDependBoneName(i);
                    if(dependedBoneNames != null && dependedBoneNames.Length > 0)
                    {
                        shouldCreateMainTrans = list.Count - 1 == dependedBoneNames.Length;
                    }
                    else
                    {
                        shouldCreateMainTrans = list.Count == 2;
                    }
                }
                else
                {
                    // A new entry is placed only when no bone-named children were found; otherwise
                    // it stays under its holder and only LoadEffect moves its entries.
                    list = new List<Transform>();//存放附属单位
                    GameObject mainObj = new GameObject(partCode.ToString());
                    list.Add(mainObj.transform);
                    instanceTrans = Instantiate(appendent).transform;
                    SetObjVisible(instanceTrans.gameObject, m_IsVisible);
                    list.Add(instanceTrans);
                    
                    m_AppendTrans.Add(m_Parts[i], list);
                    int effectCnt = ParseAppendPartEffect(instanceTrans, list);
                    shouldCreateMainTrans = effectCnt == 0;                    

                    //解析带有材质的部件
                    SkinnedMeshRenderer smr = instanceTrans.GetComponentInChildren<SkinnedMeshRenderer>();
                    if (smr != null)
                    {
                        Material[] materials = smr.materials;
                    }
                }
                if (shouldCreateMainTrans)
                {
                    String[] dependedBoneNames = AvatarUtil.GetDependBoneName(i);
                    // With no depended bones, the foot halo goes under the player parent and other
                    // parts go under the main parent, using the prefab's local position and scale.
                    if(dependedBoneNames == null)
                    {
                        if(i == (int)PlayerPart.FootHalo)
                        {
                            //光环依附在player上
                            instanceTrans.parent = m_PlayerParent;
                            m_InstanceEx.Add(instanceTrans);
                        }
                        else
                        {
                            //不依附在骨骼上
                            instanceTrans.parent = m_MainParent;
                        }
                        instanceTrans.localPosition = appendent.transform.localPosition;
                        instanceTrans.localScale = appendent.transform.localScale;
                        // The back part is scaled by m_BackScale; for example, a prefab scale of 1
                        // with a factor of 0.8 gives 0.8. Both foot halo and back are listed in
                        // m_InstanceEx, so layer, visibility and DestoyAvatar reach them outside
                        // this object.
                        if(i == (int)PlayerPart.Back)
                        {
                            m_InstanceEx.Add(instanceTrans);
                            //背饰的缩放需要根据弑神者的比例缩放
                            instanceTrans.localScale *= m_BackScale;
                        }                        
                        instanceTrans.localEulerAngles = AvatarUtil.GetPartAngle(i);
                        // An extra 180-degree turn around y is added on top of the part angle,
                        // except for the foot halo.
                        if (m_bShouldRotate && i != (int)PlayerPart.FootHalo)
                        {
                            instanceTrans.Rotate(new Vector3(0, 180, 0));
                        }
                    }
                    else if(dependedBoneNames.Length > 0)
                    {
                        // Guards a list holding a single entry by putting a new holder in front,
                        // so per-bone instances start at index 1.
                        if (list.Count == 1)
                        {
                            GameObject mainObj = new GameObject(partCode.ToString());
                            list.Insert(0, mainObj.transform);
                        }
                        for (int j = 0; j < dependedBoneNames.Length; j++)
                        {
                            // Instance for bone j lives at list[j + 1]; for two bones and [holder,
                            // inst], j = 0 reuses inst and j = 1 instantiates a second copy,
                            // giving [holder, inst, inst2].
                            if (list.Count - 2 < j)
                            {
                                instanceTrans = Instantiate(appendent).transform;
                                SetObjVisible(instanceTrans.gameObject, m_IsVisible);
                                list.Add(instanceTrans);
                            }
                            else
                            {
                                instanceTrans = list[j + 1];
                            }                            

                            instanceTrans.parent = GetBoneByName(dependedBoneNames[j]);
                            instanceTrans.localPosition = appendent.transform.localPosition;
                            instanceTrans.localScale = appendent.transform.localScale;
                            instanceTrans.localEulerAngles = AvatarUtil.GetPartAngle(i, j);
                        }
                    }
                }

                for (int j = 1; j < list.Count; j++)
                {
                    LoadEffect(list[j], false);
                }
            }
        }        
    }
    #endregion

	/// <summary>
	/// 合并骨骼
	/// </summary>
    private void CombineBones()
    {
        // Bone-type parts are instantiated only long enough to read their mesh, materials and bone
        // names, then destroyed; the result is one mesh on this object's renderer.
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();

        for (int index = 0; index < m_PartPrefabs.Length; index++)
        {
            GameObject goBone = m_PartPrefabs[index];
            if (goBone == null)
            {
                continue;
            }

            if (PartProperty.GetPartType(index) == PartType.Bone)
            {
                Transform instanceTrans = Instantiate(goBone).transform;
                instanceTrans.parent = this.transform;
                instanceTrans.localEulerAngles = instanceTrans.localEulerAngles;
                instanceTrans.localScale = instanceTrans.localScale;

                // A part without a SkinnedMeshRenderer is skipped, and its instance is not
                // destroyed.
                SkinnedMeshRenderer smr = instanceTrans.GetComponentInChildren<SkinnedMeshRenderer>();
                if (smr == null)
                {
                    Singleton<LogManager>.instance.DebugLog("no SkinnedMeshRenderer");
                    continue;
                }
                // Bones are repeated once per submesh to match the one combine instance added per
                // submesh. For 20 bones and 2 submeshes the array holds 40 entries, with indices
                // 0-19 and 20-39 both holding the mapped bones.
                int smCount = smr.sharedMesh.subMeshCount;
                int bonesCnt = smr.bones.Length;
                Transform[] combineBones = new Transform[bonesCnt * smCount];
                for (int i = 0; i < bonesCnt; i++)
                {
                    string boneName = smr.bones[i].name;

                    Transform[] anyTrans = BoneRoot.GetComponentsInChildren<Transform>();
                    // Maps each part bone to the same-named active transform under BoneRoot; an
                    // unmatched bone leaves null entries in its positions.
                    Transform target = Array.Find(anyTrans, x => x.name == boneName);
                    if (target == null)
                    {
                        continue;
                    }

                    for (int subIndex = 0; subIndex < smCount; subIndex++)
                    {
                        combineBones[i + bonesCnt * subIndex] = target;
                    }
                }

                // Each submesh becomes its own combine instance, so the submesh count and the
                // material list stay in step.
                for (int subIndex = 0; subIndex < smCount; subIndex++)
                {
                    CombineInstance ci = new CombineInstance();
                    ci.mesh = smr.sharedMesh;
                    ci.subMeshIndex = subIndex;
                    combineInstances.Add(ci);
                }
                materials.AddRange(smr.materials);
                bones.AddRange(combineBones);

                //骨骼部件可能带有特效部件
                ParseBonePartEffect(instanceTrans);
                // Effect children were detached just before, so only the part's own objects are
                // destroyed here.
                DestroyImmediate(instanceTrans.gameObject);
            }
        }

        m_SkinnedMeshRenderer.sharedMesh = new Mesh();
        // Submeshes are kept separate so each keeps its own material, and matrices are ignored, so
        // vertices stay in mesh space for skinning.
        m_SkinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
        m_SkinnedMeshRenderer.bones = bones.ToArray();
        m_SkinnedMeshRenderer.materials = materials.ToArray();
        m_SkinnedMeshRenderer.enabled = m_IsVisible;
        RefresRendererProprety();
        // Runs after the mesh is built, hanging the effects collected from the bone parts on the
        // skeleton.
        LoadBoneEffects();
        CommonUtil.ChangeLayer(transform, m_Layer);
    }

    /// <summary>
    /// Attaches an object created elsewhere: to the bone named by the second '_' token of its name,
    /// or to this object when no bone matches. It resets local position and rotation but keeps
    /// scale.
    /// </summary>
    public void ProcessEftEx(GameObject instance)
    {
        SetObjVisible(instance, m_IsVisible);
        Transform insTrans = instance.transform;
        
        bool isBoneEffect = false;
        //根据trans名字找到需要挂载到哪个骨骼的目标
        String[] arr = instance.name.Split(new char[] { '_' });
        if (arr.Length > 1)
        {
            String boneName = insTrans.name.Split(new char[] { '_' })[1];
            Transform EftBone = GetBoneByName(boneName);
            if (EftBone != null)
            {
                insTrans.parent = EftBone;
                isBoneEffect = true;
            }
        }

        if (!isBoneEffect)
        {
            insTrans.parent = gameObject.transform;
        }
        insTrans.localPosition = Vector3.zero;
        insTrans.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Objects in m_InstanceEx are parented outside this object, so they are destroyed explicitly
    /// before this object, whose OnDestroy then releases the rest.
    /// </summary>
    public void DestoyAvatar()
    {
        for(int i = 0; i < m_InstanceEx.Count; i++)
        {
            if(m_InstanceEx[i] != null)
            {
                DestroyImmediate(m_InstanceEx[i].gameObject);
            }
        }
        m_InstanceEx.Clear();
        DestroyImmediate(this.gameObject);
    }
}
