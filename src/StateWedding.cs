/*
 * Acts as the wedding room view. WeddingControl learns of it through WEDDING_VIEW_OPEN and
 * WEDDING_VIEW_START, then drives the labels, buttons, role models, ceremony and effects through
 * the public methods. Role models live in m_RoleGroups by slot and are parented under the matching
 * slot node. Creating a model in a slot first deletes the one already there. The ceremony counts
 * the couple's motion lists and raises WEDDING_END when the last one ends. Wish effects are kept
 * as inactive templates by item code, then spawned from and returned to the wish pool under the
 * effect node.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the wedding room scene (State.StateWedding): the couple and guests' role models by
/// slot, the room info and buttons, the start countdown, the ceremony's motions and music, the
/// wish effects and tips, and the player menu. WeddingControl drives it; its buttons raise the
/// wedding events.
/// </summary>
public class StateWedding : BaseView
{
    /// <summary>
    /// There are four slots. Slots 0 and 1 hold the couple, whose motions StartWedding plays, and
    /// slots 2 and 3 are the guest slots with invite buttons.
    /// </summary>
    const int CONST_SLOT_COUNT = 4;
    /// <summary>
    /// Name of the pool, which is looked up in PoolManager.Pools each time an effect is spawned or
    /// despawned.
    /// </summary>
    const string WishPoolName = "WishPool";

    #region Unity Inspector
    [SerializeField]
    private GameObject m_UIRoot;
    [SerializeField]
    private UILabel m_LabelRoomNum;
    [SerializeField]
    private UILabel m_LabelRoomName;
    [SerializeField]
    private UILabel m_LabelRoomLimit;
    [SerializeField]
    private UILabel m_LabelBuyLimitTip;
    [SerializeField]
    private UILabel m_LabelBlessing;
    [SerializeField]
    private UILabel m_LabelCountDown;
    [SerializeField]
    private UILabel m_LabelTips;
    [SerializeField]
    private UILabel m_LabelWishTips;
    [SerializeField]
    private GameObject m_BtnRename;
    [SerializeField]
    private UIButton m_BtnStart;
    [SerializeField]
    private GameObject m_BtnInvite;
    [SerializeField]
    private GameObject m_BtnShop;
    [SerializeField]
    private GameObject m_BtnRightSlotInvite;
    [SerializeField]
    private GameObject m_BtnLeftSlotInvite;
    [SerializeField]
    private UISprite m_EffectButtonSprite;
    [SerializeField]
    private UISprite m_UIButtonSprite;
    [SerializeField]
    private Transform m_MasterIcon;
    /// <summary>
    /// SetInviteButtonPosition reads entries 2 and 3 without a check, so all four nodes must be
    /// assigned.
    /// </summary>
    [SerializeField]
    private Transform[] m_SlotNodes = new Transform[CONST_SLOT_COUNT];
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    [SerializeField]
    private GameObject m_PlayerInfoMenu;
    [SerializeField]
    private Transform m_EffectNode;
    [SerializeField]
    private Camera m_Camera;
    [SerializeField]
    private AudioSource m_WeddingMusic;
    #endregion

    /// <summary>
    /// One model per slot, null while the slot is empty.
    /// </summary>
    private RoleGroup[] m_RoleGroups = new RoleGroup[CONST_SLOT_COUNT];
    /// <summary>
    /// Template per item code; a later load of the same code replaces the earlier one.
    /// </summary>
    private Dictionary<int, GameObject> m_WishAssets = new Dictionary<int, GameObject>();
    /// <summary>
    /// Camera local position as it was at Start, restored by ResetCamera.
    /// </summary>
    private Vector3 m_CameraPos;
    /// <summary>
    /// Player and GS code that the player menu currently refers to, set by SetMenuUserIndex.
    /// </summary>
    private int m_MenuUserIndex;
    private int m_MenuGSCode;
    private string m_SceneName = string.Empty;
    /// <summary>
    /// Motion lists still running in the ceremony; WEDDING_END fires when it falls to zero.
    /// </summary>
    private int m_PlayingMotions;

    private void OnEnable()
    {
        // OnEnable runs on every activation, while Start runs once after the first one. So
        // WEDDING_VIEW_START follows only the first WEDDING_VIEW_OPEN.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_OPEN, this);
    }

    private void Start()
    {
        if (m_Camera != null)
        {
            // Without a camera no position is saved, and ResetCamera then does nothing.
            m_CameraPos = m_Camera.transform.localPosition;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_START);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_CLOSE);
    }

    #region Buttons
    private void OnClickStart()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_MASTER_START);
    }

    private void OnClickBuyLimit()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUY_HALLLIMIT_CLICK);
    }

    private void OnClickEffect()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_HIDE_EFFECT_BUTTON_CLICKED);
    }

    private void OnClickSwitchUI()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SWITCHUI_BUTTON_CLICKED);
    }

    private void OnClickRightSlotInvite()
    {
        // The right button invites into slot 2 and the left into slot 3, matching the nodes their
        // buttons are placed over.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_INVITE_PLAYER_TO_SLOT, 2);
    }

    private void OnClickLeftSlotInvite()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_INVITE_PLAYER_TO_SLOT, 3);
    }
    #endregion

    #region Room info and buttons
    public void InitWeddingRoomInfo(string roomNum, string roomName, string roomLimit, string buyLimitTip)
    {
        m_LabelRoomNum.text = roomNum;
        m_LabelRoomName.text = roomName;
        m_LabelRoomLimit.text = roomLimit;
        m_LabelBuyLimitTip.text = buyLimitTip;
    }

    public void RefreshRoomLimit(string roomLimit)
    {
        m_LabelRoomLimit.text = roomLimit;
    }

    public void SetTotalBlessing(int blessing)
    {
        // The total is shown as its plain decimal value.
        m_LabelBlessing.text = blessing.ToString();
    }

    public void ShowRoomReNameButton() { m_BtnRename.SetActive(true); }
    public void HIdeRoomNameButton() { m_BtnRename.SetActive(false); }
    public void ShowStartButton() { m_BtnStart.gameObject.SetActive(true); }
    public void HideStartButton() { m_BtnStart.gameObject.SetActive(false); }
    public void SetStartButtonEnabel() { m_BtnStart.isEnabled = true; }
    public void SetStartButtonDisable() { m_BtnStart.isEnabled = false; }
    public void ShowInviteButton() { m_BtnInvite.SetActive(true); }
    public void HideInviteButton() { m_BtnInvite.SetActive(false); }
    public void ShowShopButton() { m_BtnShop.SetActive(true); }
    public void HideShopButton() { m_BtnShop.SetActive(false); }

    /// <summary>
    /// The side slots' invite buttons show while their slot is empty.
    /// </summary>
    public void RefreshIRghtSlotInviteButton(bool occupied)
    {
        m_BtnRightSlotInvite.SetActive(!occupied);
    }

    public void RefreshLeftSlotInviteButton(bool occupied)
    {
        m_BtnLeftSlotInvite.SetActive(!occupied);
    }

    public void HideSlotInviteButton()
    {
        m_BtnRightSlotInvite.SetActive(false);
        m_BtnLeftSlotInvite.SetActive(false);
    }

    /// <summary>
    /// Puts the two slot invite buttons over guest slots 2 and 3.
    /// </summary>
    public void SetInviteButtonPosition()
    {
        m_BtnRightSlotInvite.transform.position = m_SlotNodes[2].position;
        m_BtnLeftSlotInvite.transform.position = m_SlotNodes[3].position;
    }

    public void SetMasterIconPos(int slot)
    {
        // A valid slot moves the icon onto that node, while an index outside 0 to 3, such as -1,
        // hides the icon.
        if (slot >= 0 && slot < m_SlotNodes.Length)
        {
            m_MasterIcon.gameObject.SetActive(true);
            m_MasterIcon.position = m_SlotNodes[slot].position;
        }
        else
        {
            m_MasterIcon.gameObject.SetActive(false);
        }
    }

    public void RefreshEffectButton(bool isHide)
    {
        // Half alpha marks the effects as hidden; full alpha marks them as shown.
        m_EffectButtonSprite.alpha = isHide ? 0.5f : 1f;
    }

    public void RefreshUIButton(bool isHide)
    {
        m_UIButtonSprite.alpha = isHide ? 0.5f : 1f;
    }

    /// <summary>
    /// Shows the room's UI when the flag is on, hides it when off.
    /// </summary>
    public void SetUIShowOrHide(bool show)
    {
        m_UIRoot.SetActive(show);
    }

    public void ShowBuyConfirmPanel()
    {
        // The confirm dialog reuses the tip text set by InitWeddingRoomInfo. Confirming raises
        // WEDDING_BUY_HALLLIMIT, which is separate from the earlier click event.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, m_LabelBuyLimitTip.text, OnBuyLimitConfirm);
    }

    private void OnBuyLimitConfirm()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUY_HALLLIMIT);
    }

    public void ShowTipsInfo(string tips)
    {
        m_LabelTips.text = tips;
        // Null or empty tips hide the label, and any text shows it.
        m_LabelTips.gameObject.SetActive(!string.IsNullOrEmpty(tips));
    }

    public void ShowWishEffectTips(string tips)
    {
        m_LabelWishTips.text = tips;
    }

    public void OnBeginCountDown()
    {
        m_LabelCountDown.gameObject.SetActive(true);
    }

    public void ShowCoutDonw(int seconds)
    {
        m_LabelCountDown.text = seconds.ToString();
    }
    #endregion

    #region Roles
    public void CreateRole(byte slot, RoleInfo roleInfo)
    {
        // The slot is a byte, so only the upper bound needs checking. An out-of-range slot or
        // missing role info is ignored.
        if (slot >= m_RoleGroups.Length || roleInfo == null)
        {
            return;
        }
        // The previous model is deleted first, so a slot never holds two models and the old one is
        // not left orphaned.
        RemoveRole(slot);
        RoleGroup roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, m_RoleShowRule);
        roleGroup.transform.parent = m_SlotNodes[slot];
        // A zero local position puts the model on its slot node.
        roleGroup.transform.localPosition = Vector3.zero;
        // Clicks on the model's avatar raise ONCLICK_PLAYER_MODEL carrying this group.
        roleGroup.SetAvatarClickCallback(OnRoleGroupClick);
        m_RoleGroups[slot] = roleGroup;
    }

    public void RemoveRole(byte slot)
    {
        if (slot < m_RoleGroups.Length && m_RoleGroups[slot] != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[slot]);
            m_RoleGroups[slot] = null;
        }
    }

    private void OnRoleGroupClick(RoleGroup roleGroup)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONCLICK_PLAYER_MODEL, roleGroup);
    }

    public void ShowPlayerInfoMenu()
    {
        m_PlayerInfoMenu.SetActive(true);
    }

    public void SetPlayerInfoMenuPos(int slot)
    {
        // An out-of-range slot leaves the menu where it was.
        if (slot >= 0 && slot < m_SlotNodes.Length)
        {
            m_PlayerInfoMenu.transform.position = m_SlotNodes[slot].position;
        }
    }

    public void SetMenuUserIndex(int userIndex, int gsCode)
    {
        m_MenuUserIndex = userIndex;
        m_MenuGSCode = gsCode;
    }

    public void ShowSelfPlayerInfoPanel(string nickName)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_DETAIL_CLICK, nickName);
    }
    #endregion

    #region Ceremony
    /// <summary>
    /// The couple in slots 0 and 1 play their wedding motions; when the last of them has played,
    /// the ceremony ends (WEDDING_END).
    /// </summary>
    public void StartWedding(string[] maleMotions, string[] femaleMotions)
    {
        m_LabelCountDown.gameObject.SetActive(false);
        HideStartButton();
        // The counter is reset, and each present role adds one before its list starts, so every
        // end callback has a count to take back.
        m_PlayingMotions = 0;
        if (m_RoleGroups[0] != null)
        {
            m_PlayingMotions++;
            m_RoleGroups[0].PlayMotionList(maleMotions, OnWeddingMotionEnd, MotionConfig.CONST_WEDDING_MOTION_RES_PATH);
        }
        if (m_RoleGroups[1] != null)
        {
            m_PlayingMotions++;
            m_RoleGroups[1].PlayMotionList(femaleMotions, OnWeddingMotionEnd, MotionConfig.CONST_WEDDING_MOTION_RES_PATH);
        }
    }

    private void OnWeddingMotionEnd()
    {
        // With both roles present the count starts at 2; the first end leaves 1 and the second
        // reaches 0 and raises WEDDING_END. With neither role present nothing plays, and the event
        // is not raised.
        if (--m_PlayingMotions == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_END);
        }
    }

    public void FinishWedding()
    {
        HideStartButton();
        ResetCamera();
    }

    public void ResetWeddingUI()
    {
        m_LabelCountDown.gameObject.SetActive(false);
        m_LabelTips.gameObject.SetActive(false);
    }

    public void ResetCamera()
    {
        if (m_Camera != null)
        {
            m_Camera.transform.localPosition = m_CameraPos;
        }
    }

    public void PlayWeddingMusic()
    {
        m_WeddingMusic.Play();
    }

    public void PauseWeddingMusic()
    {
        m_WeddingMusic.Pause();
    }

    /// <summary>
    /// A scene item names the room's scene asset; 0 keeps the default night scene.
    /// </summary>
    public void UseNewScene(int itemCode)
    {
        m_SceneName = itemCode == 0 ? "WeddingScene_Night" : itemCode.ToString();
    }
    #endregion

    #region Wish effects
    /// <summary>
    /// A loaded wish effect is kept inactive as the template of its item.
    /// </summary>
    public void OnEffectInitFinished(GameObject asset, params object[] args)
    {
        // The first argument must be a boxed int item code. The asset is deactivated so it serves
        // only as a template to clone from the pool.
        int itemCode = (int)args[0];
        asset.SetActive(false);
        m_WishAssets[itemCode] = asset;
    }

    public void PlayWishEffect(int itemCode, Vector3 pos, EffectAssetInfo info)
    {
        GameObject template;
        // An item code with no loaded template does nothing, and info keeps its previous asset.
        if (!m_WishAssets.TryGetValue(itemCode, out template))
        {
            return;
        }
        // The effect is spawned from the template, placed under the effect node at the given local
        // position, and then activated.
        Transform effect = PoolManager.Pools[WishPoolName].Spawn(template.transform);
        effect.parent = m_EffectNode;
        effect.localPosition = pos;
        effect.gameObject.SetActive(true);
        // Info keeps the spawned instance so DestroyEffect can return it to the pool later.
        info.m_Assets = effect.gameObject;
    }

    public void DespawnWishEffect(GameObject effect)
    {
        if (effect == null)
        {
            return;
        }
        // The instance is deactivated and moved back under the pool's transform before despawning,
        // so it leaves the effect node.
        effect.SetActive(false);
        effect.transform.parent = PoolManager.Pools[WishPoolName].transform;
        PoolManager.Pools[WishPoolName].Despawn(effect.transform);
    }

    public void DestroyEffect(EffectAssetInfo info, System.Action<EffectAssetInfo> onFinished)
    {
        // A null asset is skipped by DespawnWishEffect, but the finished callback still runs.
        DespawnWishEffect(info.m_Assets);
        if (onFinished != null)
        {
            onFinished(info);
        }
    }

    public void OnEffectFinished(EffectAssetInfo info)
    {
        // Clearing the reference makes a later DestroyEffect on the same info despawn nothing.
        info.m_Assets = null;
    }
    #endregion
}
