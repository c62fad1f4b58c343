/*
 * Drives one avatar. It holds the current AvatarInfo and rebuilds the combined mesh through
 * AvatarCombine whenever equipment changes. It plays fixed motions through a FixedMotionControl
 * that it adds on Awake. When combining finishes, OnCombineFinish sets up face motion, the
 * head-bone UI marker and effect play flags. When a motion finishes loading, CommonMotionLoadEnd
 * shows the avatar. Extra effects queued by PlayEffect wait as EffectTask objects until one of
 * those two events, chosen by m_ShouldMotionDelay, lets them appear.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class PlayerController : MonoBehaviour
{
    private const string VIP_BONE_NAME = "Bip01 Footsteps";

    private AvatarInfo m_CurAvatarInfo;

    private string m_DefaultMotion;

    private AvatarCombine m_AvatarCombine;

    /// <summary>
    /// Effect tasks created by PlayEffect. The list is emptied on each rebuild, so later flag
    /// updates reach only effects added after that rebuild.
    /// </summary>
    private List<EffectTask> m_EftExs = new List<EffectTask>();

    /// <summary>
    /// Last value given to SetEffectsState. Without an AvatarCombine, it lets a repeated call with
    /// the same value skip the walk over the children.
    /// </summary>
    private bool m_bIsShowEffects = true;

    /// <summary>
    /// Finds the first child SkinnedMeshRenderer on first use and caches it. A null result is
    /// looked up again on the next access.
    /// </summary>
    SkinnedMeshRenderer M_SkinnedMeshRenderer
    {
        get
        {
            if (m_SkinnedMeshRenderer == null)
            {
                m_SkinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return m_SkinnedMeshRenderer;
        }
    }
    private SkinnedMeshRenderer m_SkinnedMeshRenderer;

    private int m_nCurVipLevel;
    private Transform m_VipEffect;
    private Transform m_VipPart;

    private RoleUI m_PlayerUIDisplay;

    private bool m_bIsBaby;

    public string GetPlayerName()
    {
        return m_CurAvatarInfo.M_Name;
    }

    private FixedMotionControl m_FixedMotionControl;

    private bool m_IsHide;
    /// <summary>
    /// Normal layer from SetLayer. SetHideState switches between this layer and m_HideLayer.
    /// </summary>
    private int m_Layer;
    private int m_HideLayer;

    void Awake()
    {
        // The AvatarCombine is optional; when it is null, visibility, layer and effect changes
        // fall back to working on child renderers and transforms.
        m_AvatarCombine = gameObject.GetComponent<AvatarCombine>();
        m_FixedMotionControl = gameObject.AddComponent<FixedMotionControl>();

        // The avatar starts hidden; CommonMotionLoadEnd, HostMotionEnd or a dance motion load
        // shows it.
        SetAvatarInvisible();
    }

    void Start()
    {

    }
    /// <summary>
    /// 显示IR的头顶UI
    /// </summary>
    public void RefreshPlayerUIDisplay(Transform parent, Vector3 pos)
    {
        // Creates the head UI only once, from the RoleFactory prefab, and starts it with the same
        // visibility as the avatar.
        if (m_PlayerUIDisplay == null)
        {
            GameObject prefabObj = RoleFactory.instance.UIInfoPrefab;
            Transform uiTf = ((GameObject)Instantiate(prefabObj)).transform;
            m_PlayerUIDisplay = uiTf.GetComponent<RoleUI>();
            if (m_PlayerUIDisplay != null && m_AvatarCombine!=null)
            {
                m_PlayerUIDisplay.SetVisible(m_AvatarCombine.IsVisible());
            }
        }
        if (m_PlayerUIDisplay != null)
        {
            Transform displayTf = m_PlayerUIDisplay.transform;
            displayTf.parent = parent.transform;
            // The UI sits under the given parent at the avatar's local x, with y and z at zero.
            // pos becomes the follow-marker offset.
            displayTf.localPosition = new Vector3(transform.localPosition.x, 0f, 0f);
            displayTf.localScale = Vector3.one;
            displayTf.localEulerAngles = Vector3.zero;
            m_PlayerUIDisplay.SetFollowMarkerOffset(pos);
            UpdateUIMaker();
        }
    }

    public void SetFollowState(bool value)
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.SetFollowState(value);
        }
    }

    public void InitBadge(List<int> badges)
    {
        if (badges != null)
        {
            m_PlayerUIDisplay.InitBadges(badges);
        }
    }

    public void InitPlayerName(int parentMemberShip ,bool isShowServerName)
    {
        string playerName = isShowServerName ? m_CurAvatarInfo.M_Name : m_CurAvatarInfo.M_Name + m_CurAvatarInfo.M_ExtraName;
        // A baby shows the membership passed in by the caller instead of its own. The server name
        // is filled in only when isShowServerName is true; otherwise the extra name is appended to
        // the player name.
        m_PlayerUIDisplay.InitPlayerName((m_bIsBaby ? parentMemberShip : m_CurAvatarInfo.Membership), playerName, isShowServerName ? ServerManager.instance.GetServerNameByGSCode(m_CurAvatarInfo.M_GSCode) : string.Empty);
    }

    public void InitChatBubbleData(UserDetail userDetail)
    {
        m_PlayerUIDisplay.InitChatBubbleData(userDetail);
    }

    public AvatarInfo GetCurAvatarInfo()
    {
        return m_CurAvatarInfo;
    }

    /// <summary>
    /// Changes the stored info and then rebuilds the whole combined avatar. Nothing happens while
    /// no info is set.
    /// </summary>
    public void Equip(int itemCode, int quality = 0, int effectItemCode = 0)
    {
        if (m_CurAvatarInfo != null)
        {
            m_CurAvatarInfo.EquipItem(itemCode, quality, effectItemCode);
            UpdateAvatarCombine();
        }
    }

    public void UnEquip(int itemCode, Dictionary<int, ItemProperty> backItemcodes = null)
    {
        if (m_CurAvatarInfo != null)
        {
            m_CurAvatarInfo.UnEquipItem(itemCode, backItemcodes);
            UpdateAvatarCombine();
        }
    }

    public bool IsEquip(int itemcode)
    {
        if (m_CurAvatarInfo != null)
        {
            return m_CurAvatarInfo.IsEquip(itemcode);
        }
        return false;
    }

    /// <summary>
    /// A null aInfo clears the info, and UpdateAvatarCombine then skips the rebuild.
    /// </summary>
    public void ChangeCurAvatarInfo(AvatarInfo aInfo)
    {
        m_CurAvatarInfo = aInfo;
        UpdateAvatarCombine();
    }

    private void UpdateAvatarCombine()
    {
        if (m_CurAvatarInfo != null && m_AvatarCombine != null)
        {
            // The motion-load gate and the effect list are reset before Create, because
            // OnCombineFinish recalculates the effect flags afterwards. The current foot-aura
            // setting is passed back so a rebuild keeps it.
            m_bIsCommonMotionLoadEnd = false;
            m_EftExs.Clear();
            m_AvatarCombine.Create(m_CurAvatarInfo.GetCurParts(), m_CurAvatarInfo.GetCurEffectParts(), m_CurAvatarInfo.GetEftNames(), m_CurAvatarInfo.GetSuitEft(), m_CurAvatarInfo.Membership, m_CurAvatarInfo.VIPLevel, OnCombineFinish, m_AvatarCombine.IsFollowFootAura());
        }
    }

    /// <summary>
    /// Only stores the data and applies the layer; RefreshAvatar or UpdateAvatarCombine builds the
    /// mesh.
    /// </summary>
    public void Init(AvatarInfo aInfo, bool isbaby,int layer)
    {
        m_CurAvatarInfo = aInfo;
        m_bIsBaby = isbaby;
        SetLayer(layer);
    }

    /// <summary>
    /// Does the same reset and Create as UpdateAvatarCombine, with placement arguments. It needs an
    /// AvatarCombine on the object.
    /// </summary>
    public void RefreshAvatar(bool showDefaultMembership, Transform mainParent, bool shouldRotate, float backFactor, Transform players, bool followFootAura)
    {
        if (m_CurAvatarInfo != null)
        {
            m_bIsCommonMotionLoadEnd = false;
            m_EftExs.Clear();
            m_AvatarCombine.Create(m_CurAvatarInfo.GetCurParts(), m_CurAvatarInfo.GetCurEffectParts(), m_CurAvatarInfo.GetEftNames(), m_CurAvatarInfo.GetSuitEft(), m_CurAvatarInfo.Membership, m_CurAvatarInfo.VIPLevel, showDefaultMembership, mainParent, shouldRotate, OnCombineFinish, backFactor, players, followFootAura);
        }
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Face motion needs the gender from the info. The UI marker needs the head bone that exists
    /// after combining. The combine flag must be set before UpdateEftsFlag so that effects gated on
    /// combining can play. Colour is then reapplied to the new materials.
    /// </summary>
    public void OnCombineFinish()
    {
        InitFaceMotion();
        UpdateUIMaker();
        ActiveMotionPlayFlag();
        m_bAvatarCombineFinished = true;
        UpdateEftsFlag();
        UpdateAvatarColor();
    }

    public void ActiveMotionPlayFlag()
    {
        if (m_FixedMotionControl == null)
        {
            return;
        }
        m_FixedMotionControl.SetPlayFlag(true);
    }

    private void UpdateUIMaker()
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.SetFollowMarker(GetBoneByName("Bip01 Head"));
        }
    }

    public void InitFaceMotion()
    {
        FaceMotionControl faceControl = GetComponent<FaceMotionControl>();
        if (faceControl == null)
        {
            faceControl = gameObject.AddComponent<FaceMotionControl>();
        }
        faceControl.Init(AvatarUtil.GetMaterialNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby), AvatarUtil.GetHappyTexNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby), AvatarUtil.GetNormalTexNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby));
    }

    /// <summary>
    /// With no AvatarCombine, the avatar counts as visible.
    /// </summary>
    public bool IsAvatarVisible()
    {
        if (m_AvatarCombine != null)
        {
            return m_AvatarCombine.IsVisible();
        }
        return true;
    }

    public void SetAvatarVisible()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetVisible(true);
        }
        else if (M_SkinnedMeshRenderer != null)
        {
            M_SkinnedMeshRenderer.enabled = true;
        }
        if(m_PlayerUIDisplay!=null)
        {
            m_PlayerUIDisplay.SetVisible(true);
        }
    }

    public void SetAvatarInvisible()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetVisible(false);
        }
        else if (M_SkinnedMeshRenderer != null)
        {
            M_SkinnedMeshRenderer.enabled = false;
        }
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.SetVisible(false);
        }
    }

    private Color m_avatarColor = Color.white;
    public void SetAvatarColor(Color _color)
    {
        m_avatarColor = _color;
        UpdateAvatarColor();
    }
    /// <summary>
    /// Tints _Color on every material of every child skinned renderer, except materials whose name
    /// contains "body" or "face". sharedMaterials are changed in place, so other objects using the
    /// same material asset get the same tint.
    /// </summary>
    public void UpdateAvatarColor()
    {
        if (M_SkinnedMeshRenderer != null)
        {
            SkinnedMeshRenderer[] tmpSkins = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer tmpSkin in tmpSkins)
			{
                foreach (Material mat in tmpSkin.sharedMaterials)
                {
                    if (mat != null)
                    {
                        if (!mat.name.Contains("body") && !mat.name.Contains("face"))
                        {
                            mat.SetColor("_Color", m_avatarColor);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 强制播放的motion，EventHost使用
    /// </summary>
    /// <param name="value"></param>
    public void PlayMotionOnHost(string value)
    {
        // An empty value or "0" means there is no forced motion; the motion chosen by parts plays
        // instead.
        if (string.IsNullOrEmpty(value) || value == "0")
        {
            PlayMotionByParts();
            return;
        }

        // The avatar stays hidden until HostMotionEnd runs.
        SetAvatarInvisible();
        // Two names separated by ';' are picked by gender, so "a;b" gives "b" for a female. A
        // single name plays for both genders. Any other count plays nothing.
        string[] fixedMotion = value.Split(';');
        if (fixedMotion.Length == 2)
        {
            string playMotion = (m_CurAvatarInfo.M_Gender == Gender.Male) ? fixedMotion[0] : fixedMotion[1];
            PlayFixedMotion("Motion/Item", playMotion, 1, HostMotionEnd, null);
        }
        else if (fixedMotion.Length == 1)
        {
            PlayFixedMotion("Motion/Item", fixedMotion[0], 1, HostMotionEnd, null);
        }
    }

    private void ForceUpdateUI()
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.ForceUpdate();
        }
    }

    private void HostMotionEnd()
    {
        // Offsets this transform by the negative bone-root position, so that the root bone lands
        // at the parent origin. For example, a bone root at (0, 0.1, 0.5) puts the transform at
        // (0, -0.1, -0.5).
        transform.localPosition = Vector3.zero - m_AvatarCombine.BoneRoot.localPosition;
        SetFollowState(false);
        SetAvatarVisible();
    }

    /// <summary>
    /// Set by CommonMotionLoadEnd and reset on each rebuild. It is one of the two gates for effect
    /// tasks.
    /// </summary>
    private bool m_bIsCommonMotionLoadEnd = false;
    /// <summary>
    /// Chooses the gate: true waits for combining to finish, false waits for a motion to load.
    /// </summary>
    private bool m_ShouldMotionDelay = false;
    private bool m_bAvatarCombineFinished = false;

    private void CommonMotionLoadEnd()
    {
        SetFollowState(false);
        SetAvatarVisible();
        m_bIsCommonMotionLoadEnd = true;
        UpdateEftsFlag();
        // This is set only after UpdateEftsFlag has run, so this call still uses the earlier gate
        // choice.
        m_ShouldMotionDelay = true;
    }

    private void UpdateEftsFlag()
    {
        // For example, if delay is false and a motion has loaded, every task may play even though
        // combining has not yet finished.
        bool tmpFlag = m_ShouldMotionDelay ? m_bAvatarCombineFinished : m_bIsCommonMotionLoadEnd;
        for (int i = 0; i < m_EftExs.Count; i++)
        {
            if (m_EftExs[i] != null)
            {
                m_EftExs[i].SetPlayFlag(tmpFlag);
            }
        }
    }

    public void MotifyUpadteAnimProperty(bool value)
    {
        if (m_AvatarCombine != null)
            m_AvatarCombine.MotifyRendererProprety(value);
    }

    /// <summary>
    /// Both wrappers differ only in the loop value that they pass to PlayFixedMotion.
    /// </summary>
    public void PlaySingleMotionByName(string path,string value,Action func,Action func2)
    {
        PlayFixedMotion(path, value, 254, func, func2);
    }

    public void PlayMotionByName(string path, string value,  Action func, Action func2)
    {
        PlayFixedMotion(path, value, 0, func, func2);
    }

    /// <summary>
    /// A suit's motions take precedence. Otherwise, part slots are checked in GetMotionPrior order,
    /// and the first item with a DefaultMotion direct id supplies its param split on ';'. Returns
    /// null when nothing is found.
    /// </summary>
    public string[] GetPartMotion()
    {
        string[] motions=null;
        if (m_CurAvatarInfo.GetSuitId() != 0)
        {
            motions=m_CurAvatarInfo.GetSuitMotion();
        }
        else
        {
            int[] motionPriors = AvatarUtil.GetMotionPrior();
            int tmpPartsDirectId = 0;
            for (int i = 0; i < motionPriors.Length; i++)
            {
                // Values from GetMotionPrior are indices into the current parts array.
                int tmpItemcode = m_CurAvatarInfo.GetCurParts()[motionPriors[i]];
                int tmpDirectId = GetDirectIDByItemcode(tmpItemcode);
                if (tmpDirectId != 0)
                {
                    tmpPartsDirectId = tmpDirectId;
                    break;
                }
            }

            if ((tmpPartsDirectId != 0)&&(DirectModel.instance[tmpPartsDirectId]!=null))
            {
                motions = DirectModel.instance[tmpPartsDirectId].param.Split(';');
            }
        }
        return motions;
    }

    /// <summary>
    /// Returns true only when both name lists have the same length and the same names in the same
    /// order.
    /// </summary>
    public bool IsPlayingPartsMotion(string[] motions)
    {
        if (motions == null)
        {
            return false;
        }
        if (m_FixedMotionControl.GetMotionsName() == null || motions.Length != m_FixedMotionControl.GetMotionsName().Length)
        {
            return false;
        }
        for (int i = 0; i < motions.Length; i++)
        {
            if (motions[i] != m_FixedMotionControl.GetMotionsName()[i])
            {
                return false;
            }
        }
        return true;
    }
    //suit
    public void StopSuitEft()
    {
        m_AvatarCombine.HideSuitEft();
    }
    public void PlaySuitEft()
    {
        m_AvatarCombine.PlaySuitEft();
    }

    /// <summary>
    /// Uses the same selection as GetPartMotion, but plays the result. A suit loops once per suit
    /// motion and shows its suit effect after loading. Without a matching part, the gender idle
    /// clips under "Motion/" play.
    /// </summary>
    public void PlayMotionByParts()
    {
        if (m_CurAvatarInfo.GetSuitId() != 0)
        {
            ResetMotion();
            PlayFixedMotion("Motion/Item", m_CurAvatarInfo.GetSuitMotion(), (byte)m_CurAvatarInfo.GetSuitMotion().Length, () =>{ PlaySuitEft(); });
        }
        else
        {
            int[] motionPriors = AvatarUtil.GetMotionPrior();
            string tmpMotionName = string.Empty;
            int tmpPartsDirectId = 0;

            for (int i = 0; i < motionPriors.Length; i++)
            {
                int tmpItemcode = m_CurAvatarInfo.GetCurParts()[motionPriors[i]];
                int tmpDirectId = GetDirectIDByItemcode(tmpItemcode);
                if (tmpDirectId != 0)
                {
                    tmpPartsDirectId = tmpDirectId;
                    break;
                }
            }

            if (tmpPartsDirectId != 0)
            {
                PlayDirectIDMotion(tmpPartsDirectId);
            }
            else
            {
                PlayFixedMotion("Motion/", MotionConfig.GetIdleAnimNames(m_CurAvatarInfo.M_Gender, m_bIsBaby), 255, null);
            }
        }
    }

    public void PlayFixedMotion(string path, string motion, byte loop, Action func = null, Action func2 = null, float animNormalizedTime = 0f, float animFrameZoom = 1f)
    {
        string[] motionList = motion.Split(';');
        PlayFixedMotion(path, motionList, loop, func, func2, animNormalizedTime, animFrameZoom);
    }

    public void PlayFixedMotion(string path, string[] motionList, byte loop, Action func = null, Action func2 = null, float animNormalizedTime = 0f, float animFrameZoom = 1f)
    {
        if (m_FixedMotionControl == null)
        {
            return;
        }
        // Wraps the caller's finish callback so that CommonMotionLoadEnd runs first; func2 is
        // passed through unchanged.
        m_FixedMotionControl.Init(path, motionList, loop, () =>
        {
            CommonMotionLoadEnd();
            if (func != null)
            {
                func();
            }
        }, func2, animNormalizedTime, animFrameZoom, true);
    }

    public void PlayDirectIDMotion(int directId, Action fucn1 = null, Action fucn2 = null)
    {
        // An unknown id is logged and still calls CommonMotionLoadEnd, so the avatar is shown and
        // gated effects are released even though no motion plays.
        if (directId == 0 || DirectModel.instance[directId] == null)
        {
            LogManager.instance.DebugLogError("PlayDirectIDMotion directId Error:" + directId);
            CommonMotionLoadEnd();
            return;
        }
        string tmpMotionName = DirectModel.instance[directId].param;
        string tmpMotionLoopTime = DirectModel.instance[directId].param2;

        // An empty param2 gives a loop value of 0. byte.Parse throws on text that is not a number
        // or on values above 255.
        byte loopTime = 0;
        if (!string.IsNullOrEmpty(tmpMotionLoopTime))
        {
            loopTime = byte.Parse(tmpMotionLoopTime);
        }

        PlayFixedMotion("Motion/Item",tmpMotionName, loopTime, fucn1, fucn2);
    }

    public void PlayDirectIDMotionByItemcode(int itemcode, Action fucn1 = null, Action fucn2 = null)
    {
        int directId = GetDirectIDByItemcode(itemcode);
        PlayDirectIDMotion(directId, fucn1, fucn2);
    }

    private int GetDirectIDByItemcode(int itemcode)
    {
        return DirectModel.instance.GetDirectIdByType(itemcode, DirectModel.DirectType.DefaultMotion);
    }

    public Transform GetBoneByName(string boneName)
    {
        return m_AvatarCombine.GetBoneByName(boneName);
    }

    public void SetFootFollow()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetFootFollow();
        }
    }

    public void AddRingPic(Transform ring)
    {
        m_PlayerUIDisplay.AddRingPic(ring);
    }

    public void CommunityAddRingPic(Transform ring)
    {
        m_PlayerUIDisplay.CommunityAddRingPic(ring);
    }

    public void AddExTrans(Transform ring)
    {
        m_PlayerUIDisplay.AddExTrans(ring);
    }

    public DanceMotionControl AddDanceMotionControl()
    {
        DanceMotionControl newCtrl = null;
        newCtrl = gameObject.GetComponent<DanceMotionControl>();
        if (newCtrl == null)
        {
            newCtrl = gameObject.AddComponent<DanceMotionControl>();
        }

        // Shows the avatar once the dance motion has loaded.
        newCtrl.InitMotionLoadFinished(SetAvatarVisible);

        return newCtrl;
    }

    /// <summary>
    /// The hide layer comes from SetHideLayer. The UI moves only when ui is true, and showing it
    /// again sends it to the layer named "2D".
    /// </summary>
    public void SetHideState(bool value,bool ui = false)  
    {
        m_IsHide = value;
		if(m_IsHide)
		{
			UpdateLayer(m_HideLayer);
            if (ui)
            {
                SetUILayer(m_HideLayer);
            }
		}
		else
		{
			UpdateLayer(m_Layer);
            if (ui)
            {
                SetUILayer(LayerMask.NameToLayer("2D"));
            }
		}
    }

	public void SetHideLayer(int value)
	{
		m_HideLayer=value;
	}

	public void SetLayer(int layer)
	{
		m_Layer = layer;
		UpdateLayer(m_Layer);
	}

	/// <summary>
	/// The combined avatar sets its own layer; otherwise the whole transform tree is changed.
	/// </summary>
	private void UpdateLayer(int value)
	{
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetLayer(value);
        }
        else
        {
            CommonUtil.ChangeLayer(transform,value);
        }
	}

    public void SetUILayer(int layer)
    {
        if (m_PlayerUIDisplay != null)
        {
            CommonUtil.ChangeLayer(m_PlayerUIDisplay.transform, layer);
        }
    }

    public void ResetMotion()
    {
        if (m_FixedMotionControl != null)
        {
            m_FixedMotionControl.Reset();
        }
    }

    public void ChangeUITo2D(int layer,bool isFollow)
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.ChangeTo2D(layer, isFollow);
        }
    }

    public void SetUIMarkerInfo(int layer,Vector3 pos)
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.SetMarkerInfo(layer, pos);
        }
    }

    public void SetEffectsState(bool value)
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetEffectsState(value);
        }
        else if (m_bIsShowEffects != value)
        {
            // Includes inactive children, so effects hidden earlier can be shown again. Only
            // objects whose name contains "Eft_" are toggled.
            Transform[] effectRoot = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in effectRoot)
            {
                if (child.name.Contains("Eft_"))
                {
                    child.gameObject.SetActive(value);
                }
            }
        }
        m_bIsShowEffects = value;
    }

    public void PlayEffect(string path, string effectName, float dur,float eventTime)
    {
        if (m_AvatarCombine != null)
        {
            // A zero eventTime gates the effect on motion loading; any other value gates it on
            // combining. The flag is shared, so it also changes the gate that later UpdateEftsFlag
            // calls use for existing tasks.
            m_ShouldMotionDelay = eventTime == 0 ?  false : true;

            EffectTask newEffect = new EffectTask();
            newEffect.Init(effectName,path, dur, PrecessEftsEx);
            newEffect.SetPlayFlag(m_ShouldMotionDelay ? m_bAvatarCombineFinished : m_bIsCommonMotionLoadEnd);
            m_EftExs.Add(newEffect);
        }
    }


    private void PrecessEftsEx(GameObject obj)
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.ProcessEftEx(obj);
        }
    }

    /// <summary>
    /// Destroys each live instance before the list is emptied.
    /// </summary>
    public void ClearEffects()
    {
        for (int i = 0; i < m_EftExs.Count; i++)
        {
            if (m_EftExs[i] != null)
            {
                m_EftExs[i].Clear();
            }
        }
        m_EftExs.Clear();
    }

    /// <summary>
    /// The AvatarCombine handles destruction when present; otherwise this object is destroyed at
    /// once.
    /// </summary>
    public void DestoyAvatar()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.DestoyAvatar();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    
    private string[] m_EftNames = null;
    /// <summary>
    /// One extra effect. Its asset loads in the background, and an instance is made only once the
    /// asset has loaded and the play flag is set, whichever happens last. The instance is destroyed
    /// m_Duration seconds after it is created.
    /// </summary>
    private class EffectTask
    {
        private GameObject m_Asset;
        private GameObject m_Instance;
        private float m_Duration;

        private bool m_CanPlay;

        public delegate void OnCreate(GameObject go);

        private OnCreate m_OnCreateCallback;

        private ObjectCreateControl m_effectControl;

        public EffectTask()
        {
        }

        public void Init(string assetName,string path, float duration, OnCreate callBack)
        {
            this.m_Duration = duration;
            m_OnCreateCallback = callBack;
            m_effectControl = ObjectCreateSystem.instance.PlayNoInstance(assetName, path,m_Duration + 10f, OnEftExLoadFinish);
        }

        private void OnEftExLoadFinish(GameObject asset, params object[] objs)
        {
            m_Asset = asset;
            // If the flag was already set, the instance is made now; otherwise SetPlayFlag makes
            // it later.
            if (m_CanPlay)
            {
                CreateInstance();
            }
        }

        public void Clear()
        {
            // Does nothing while no instance exists; the asset is released only together with the
            // instance.
            if (m_Instance != null)
            {
                DestroyImmediate(m_Instance);
                m_Asset = null;
                m_effectControl.UnLoad();
            }
        }

        public void SetPlayFlag(bool value)
        {
            m_CanPlay = value;
            // The m_Instance check stops a second instance from being made when the flag is set
            // again.
            if (m_CanPlay && m_Asset != null && m_Instance == null)
            {
                CreateInstance();
            }
        }

        private void CreateInstance()
        {
            m_Instance = (GameObject)GameObject.Instantiate(m_Asset);
            m_Instance.name = m_Asset.name;
            if (m_OnCreateCallback != null && m_Instance != null)
            {
                m_OnCreateCallback(m_Instance);
            }

            // EffectTask is not a MonoBehaviour, so the lifetime timer runs as a coroutine on the
            // AssetUpdate singleton.
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(DestroyInstance());
        }

        private IEnumerator DestroyInstance()
        {
            yield return new WaitForSeconds(m_Duration);
            Clear();
        }
    }
}
