/*
 * Draws the recharge VIP panel: a progress bar toward the next level, a paged reward list for the
 * browsed level with its claim button, and a role preview for wearable rewards. The view announces
 * itself by raising VIPRECHARGE_VIEW_OPEN in Awake and raises VIPRECHARGE_VIEW_CLOSE on destroy.
 * Button and grid callbacks only raise GameEvents. VipRechargeControl reads VipRechargeData and
 * calls back InitView, RefreshReward, PlayTween and ShowAvatar. VipRewardCell fills each grid cell
 * by reading the browsed level's rewards directly from VipRechargeData, so that data must be in
 * place before the grid refreshes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 当前充值VIP界面
/// </summary>
public class VipRechargeView : BaseView
{
  
    [SerializeField]
    private UILabel m_LblCurVip;
    [SerializeField]
    private UISlider m_SliderRechargeExp;
    [SerializeField]
    private UILabel m_LblRechargeExp;
    [SerializeField]
    private UILabel m_LblNextRecharge;
    [SerializeField]
    private UILabel m_LblNextVip;
    [SerializeField]
    private GameObject m_StarVip;
    [SerializeField]
    private UISprite m_SpriteVip;
    [SerializeField]
    private GameObject m_LeftPage;
    [SerializeField]
    private GameObject m_RightPage;
    [SerializeField]
    private UILabel m_LblSelectVip;
    [SerializeField]
    private UILabel m_LblSelectVipR;    // 相同文字用
    [SerializeField]
    private UILabel m_LlbLevelPrivilege;
    [SerializeField]
    private UILabel m_LblLvPrivilegeStatement;
    [SerializeField]
    private UIChangeButton m_RewardChangeBtn;
    [SerializeField]
    private UISprite m_RewardBtn;
    [SerializeField]
    private BoxCollider m_RewardBtnColl;
    [SerializeField]
    private UILabel m_LblReward;
    [SerializeField]
    private TweenPosition m_LeftTween;
    [SerializeField]
    private TweenPosition m_RightTween;
    [SerializeField]
    private UIResourceGrid m_UIResourceGrid;
    [SerializeField]
    private GameObject m_UIDesLabel;

    [SerializeField]
    private RenderShow m_RenderShow;
    /// <summary>
    /// The current preview role; it is replaced in ShowAvatar and deleted through DeleteRole.
    /// </summary>
    private RoleGroup m_RoleGroup;
    [SerializeField]
    private RoleShowRule m_ShowRule;

    /// <summary>
    /// Starting position and clip range of the two scrolling panels, captured in Awake so that each
    /// RefreshReward can put them back where they started.
    /// </summary>
    private Vector3 m_RewardDataViewPanelPos;
    private Vector4 m_RewardDataViewPanelClip;
    private Vector3 m_UIDesLabelViewPanelPos;
    private Vector4 m_UIDesLabelViewPanelClip;


    #region CSharp接口

    private void Awake()
    {
        // Captured before the view announces itself, so these values reflect the layout before any
        // scrolling.
        m_RewardDataViewPanelPos = m_UIResourceGrid.transform.localPosition;
        m_RewardDataViewPanelClip = m_UIResourceGrid.transform.GetComponent<UIPanel>().clipRange;

        m_UIDesLabelViewPanelPos = m_UIDesLabel.transform.localPosition;
        m_UIDesLabelViewPanelClip = m_UIDesLabel.transform.GetComponent<UIPanel>().clipRange;

        // The view passes itself as the event argument, which is how the controller gets hold of
        // it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_VIEW_CLOSE);
        // Removes the mask handler in case the preview is still open, so the static PopupMask
        // event stops calling back into a destroyed view.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
    }

    public void InitView(int curVip, int maxLevel, int rechargeCurExp, int rechargeCurMaxExp, int nextRechargeExp, int nextVip, bool showStarVip)
    {
        m_LblCurVip.text = curVip.ToString();
        // Fills to the share of the target reached; 30 of 50 gives 0.6.
        m_SliderRechargeExp.sliderValue = (float)rechargeCurExp / (float)rechargeCurMaxExp;
        m_LblRechargeExp.text = rechargeCurExp + "/" + rechargeCurMaxExp;
        // At the top level both next-level labels are left blank.
        m_LblNextRecharge.text = curVip < maxLevel ? nextRechargeExp.ToString() : string.Empty;
        m_LblNextVip.text = curVip < maxLevel ? nextVip.ToString() : string.Empty;
        // The VIP sprite is opaque only while the star VIP element is hidden.
        if (m_SpriteVip != null) m_SpriteVip.opaque = !showStarVip;
        if (m_StarVip != null) m_StarVip.SetActive(showStarVip);
    }

    public void RefreshReward(int selectVip, int maxLevel, string lvPrivilege, string privilegeStatement, List<ItemInfo> items, VipRechargeRewardState rewardBtnState)
    {
        // The paging arrows hide at the ends: left shows only above level 1, and right only below
        // maxLevel.
        m_LeftPage.SetActive(selectVip > 1);
        m_RightPage.SetActive(selectVip < maxLevel);
        m_LblSelectVip.text = selectVip.ToString();
        m_LblSelectVipR.text = m_LblSelectVip.text;
        m_LlbLevelPrivilege.text = lvPrivilege;
        m_LblLvPrivilegeStatement.text = privilegeStatement;
        // The grid is reset only when the item count changes. Then both panels return to their
        // captured layout, and refreshCount redraws the cells.
        if (m_UIResourceGrid.resourceCount != items.Count)
        {
            m_UIResourceGrid.Reset();
        }
        m_UIResourceGrid.transform.localPosition = m_RewardDataViewPanelPos;
        m_UIResourceGrid.transform.GetComponent<UIPanel>().clipRange = m_RewardDataViewPanelClip;

        m_UIDesLabel.transform.localPosition = m_UIDesLabelViewPanelPos;
        m_UIDesLabel.transform.GetComponent<UIPanel>().clipRange = m_UIDesLabelViewPanelClip;

        m_UIResourceGrid.refreshCount = items.Count;
        // The label key is the state's numeric value plus 2, so a state with value 1 reads
        // PANEL_VIP_NEW_INFO_TIP3.
        m_LblReward.text = UserMgr.getInstance.languageReader["PANEL_VIP_NEW_INFO_TIP" + ((int)rewardBtnState + 2)];
        m_LblReward.effectColor = rewardBtnState == VipRechargeRewardState.CanReceive ? UIHelper.BUTTON_COLOR_YELLOW : UIHelper.BUTTON_COLOR_GREY;
        // Only CanReceive leaves the button in its normal look and clickable; every other state
        // greys it out and disables its collider.
        bool isReceive = rewardBtnState == VipRechargeRewardState.CanReceive;
        m_RewardBtn.spriteName = isReceive ? m_RewardChangeBtn.normalSprite : m_RewardChangeBtn.disabledSprite;
        m_RewardBtnColl.enabled = isReceive;
    }

    void OnLeftClick() { Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_LEFT_CLICK); }
    void OnRightClick() { Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_RIGHT_CLICK); }
    void OnStarVipClick()
    {
        ImportExternalDll.PopupBox0(Singleton<GlobalManager>.instance.M_StarVipUrl);
    }

    public void PlayTween(bool isRight)
    {
        if (isRight)
        {
            m_RightTween.Reset();
            m_RightTween.Play(true);
        }
        else
        {
            m_LeftTween.Reset();
            m_LeftTween.Play(true);
        }
    }

    private void RefreshInfo()
    {
        // Moves the left tween's transform back to the origin before asking for the page to
        // redraw.
        m_LeftTween.transform.localPosition = Vector3.zero;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_REFRESH_INFO);
    }

    void OnItemSelected()
    {
        // Sends the grid's selected index; the controller maps it to an item of the browsed level.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_REWARD_TIPS_CLICK, m_UIResourceGrid.selectionIndex);
    }

    public void ShowAvatar(RoleInfo roleInfo)
    {
        SetGameObjectActive(m_RenderShow.gameObject, true, string.Empty);
        // Removed first so repeated previews keep one handler; it goes on the first mask click or
        // on destroy.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        PopupMask.MaskSelected += OnAvatarMaskClick;
        // Any earlier preview role is deleted before a new one is made, so only one exists at a
        // time.
        if (m_RoleGroup != null) SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);

        RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
        m_RoleGroup.AllowScale();
    }

    private void OnAvatarMaskClick()
    {
        // The handler unsubscribes itself, so a single mask click closes the preview.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        SetGameObjectActive(m_RenderShow.gameObject, false, string.Empty);
    }

    private void OnRechargeRewardClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_GET_REWARD_CLICK);
    }

    public void DeleteRole()
    {
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);   
        }
    }
    #endregion
}


/// <summary>
/// 奖励物品
/// </summary>
public class VipRewardCell : ResourceCell
{
    private const string m_CStrQuality = "Quality";

    //图片
    [SerializeField]
    private ResourceLoad m_ResLoad;
    [SerializeField]
    private UISprite m_Qualuty;
    [SerializeField]
    private UILabel m_LblContent;
    [SerializeField]
    private UISprite m_Sign;

    public override void RefreshValue()
    {
        // indexFromOne starts at 1, so the first cell reads list entry 0.
        int receiverIndex = _ResourceGridReadReceiver.indexFromOne;
        // Each cell fetches a new copy of the browsed level's list and picks its own entry.
        ItemInfo itemInfo = DataShortcut.M_VipRechargeData.GetItemInfos(DataShortcut.M_VipRechargeData.GetCurLevel())[receiverIndex - 1];
        ItemInformationManager.ItemInformation itemSelfInfo = Singleton<ItemInformationManager>.instance[itemInfo.M_ItemCode];
        m_ResLoad.resourceName = itemInfo.M_ItemCode.ToString();

        // Quality 0 hides the frame; otherwise the sprite name is built from the quality, so
        // quality 3 gives Quality3.
        if (itemSelfInfo.quality == 0)
        {
            m_Qualuty.alpha = 0;
        }
        else
        {
            m_Qualuty.alpha = 1f;
            m_Qualuty.spriteName = m_CStrQuality + itemSelfInfo.quality;
        }
        m_LblContent.text = itemInfo.M_Content;
        if (m_Sign != null)
        {
            // The sign starts hidden and shows only for two subtypes of bigType 0 items.
            m_Sign.alpha = 0;
            if (itemSelfInfo.bigType == 0)
            {
                // Female item subtypes are offset by 100, so male subtype 6 corresponds to female
                // subtype 106.
                int female = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 0 : 100;
                if (itemSelfInfo.smallType == 6 + female)
                {
                    m_Sign.spriteName = SignType.CanUp.ToString().ToLower();
                    m_Sign.alpha = 1f;
                }
                if (itemSelfInfo.smallType == 20 + female)
                {
                    CharactorHostActionInfo hostActionInfo = Singleton<CharactorHostActionModel>.instance[itemSelfInfo.itemCode];
                    // The host action's Walk value is cast to SignType, and its lowercase name
                    // becomes the sprite name.
                    m_Sign.spriteName = ((SignType)hostActionInfo.Walk).ToString().ToLower();
                    m_Sign.alpha = 1f;
                }
            }
        }

    }
}
