/*
 * Current-season reward screen. OnEnable wires the buttons, the tween callback and five reward
 * checkboxes, then raises the open event with itself so the controller can fill it. OnDisable
 * raises the close event, unhooks all of them and deletes any preview role. The controller fills
 * parallel per-slot arrays through setters. User actions go back out as events: a checkbox sends
 * its slot index and state, and the exchange button sends a bare event. The rank display switches
 * between a small list and a big list through a tween group.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveCurrentSeasonView : BaseView
{
    [SerializeField]
    private UIBaseDataView m_DataViewRankListSmall;
    [SerializeField]
    private UIBaseDataView m_DataViewRankListBig;
    [SerializeField]
    private UILabel m_LabelMyRankName;
    [SerializeField]
    private UILabel m_LabelMyRankActiveCoin;
    [SerializeField]
    private UIEventListener m_ButtonRank;
    [SerializeField]
    private UIButtonTween m_TweenGroupRank;
    [SerializeField]
    private UIEventListener m_ButtonExchange;
    [SerializeField]
    private UILabel m_LabelMyActiveCoin;
    [SerializeField]
    private GameObject m_PanelActiveCoinNotEnough;
    [SerializeField]
    private UIEventListener m_ButtonCloseNotEnough;
    /// <summary>
    /// The per-slot arrays below are parallel: index i in each one refers to the same reward slot.
    /// </summary>
    [SerializeField]
    private ResourceLoad[] m_IconRewards;
    [SerializeField]
    private UILabel[] m_LabelActiveCoin;
    [SerializeField]
    private UILabel[] m_LabelActiveTime;
    [SerializeField]
    private UILabel[] m_LabelItemName;
    [SerializeField]
    private UICheckbox[] m_CkbRewards;
    [SerializeField]
    private UITweener[] m_TweenRewards;
    [SerializeField]
    private UISprite[] m_SpriteOwns;
    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private RoleShowRule m_ShowRule;

    private RoleGroup m_RoleGroup;

    private List<DailyRewardCell> m_DailyRewardCells = new List<DailyRewardCell>();

    private void OnEnable()
    {
        m_ButtonExchange.onClick += OnButtonExchangeClick;
        m_ButtonCloseNotEnough.onClick += OnClosePanelNotEnough;
        m_ButtonRank.onClick += OnButtonRankClick;
        m_TweenGroupRank.onFinished += OnRankTweenFinish;
        // Exactly five checkboxes are hooked, each through its own handler that adds a fixed slot
        // index, so m_CkbRewards needs at least five entries.
        m_CkbRewards[0].onStateChange += OnCkbReward0Click;
        m_CkbRewards[1].onStateChange += OnCkbReward1Click;
        m_CkbRewards[2].onStateChange += OnCkbReward2Click;
        m_CkbRewards[3].onStateChange += OnCkbReward3Click;
        m_CkbRewards[4].onStateChange += OnCkbReward4Click;
        // If the preview was left visible, the mask is hooked again so a click on it can still
        // hide the preview; removing the handler first avoids a double subscription.
        if (m_RenderShow.gameObject.activeSelf)
        {
            PopupMask.MaskSelected -= OnAvatarMaskClick;
            PopupMask.MaskSelected += OnAvatarMaskClick;
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_VIEW_OPEN, new object[] { this });
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_VIEW_CLOSE);

        m_ButtonExchange.onClick -= OnButtonExchangeClick;
        m_ButtonCloseNotEnough.onClick -= OnClosePanelNotEnough;
        m_ButtonRank.onClick -= OnButtonRankClick;
        m_TweenGroupRank.onFinished -= OnRankTweenFinish;
        m_CkbRewards[0].onStateChange -= OnCkbReward0Click;
        m_CkbRewards[1].onStateChange -= OnCkbReward1Click;
        m_CkbRewards[2].onStateChange -= OnCkbReward2Click;
        m_CkbRewards[3].onStateChange -= OnCkbReward3Click;
        m_CkbRewards[4].onStateChange -= OnCkbReward4Click;
        PopupMask.MaskSelected -= OnAvatarMaskClick;

        // Frees the preview role that ShowAvatar created.
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }
    }

    private void OnDestroy()
    {
    }

    public void SetRankListDataCollection(IDataCollection dataCollection)
    {
        // Both rank lists share one collection, so switching between them shows the same entries.
        m_DataViewRankListSmall.DataCollection = dataCollection;
        m_DataViewRankListBig.DataCollection = dataCollection;
    }

    public void SetActiveReward(int index,int itemCode, int count, int activeValue, string activeTime , string itemName)
    {
        // Only the icon array length is checked, so the label arrays must be at least as long.
        if (index < m_IconRewards.Length)
        {
            m_IconRewards[index].resourceName = itemCode.ToString();
            m_LabelActiveCoin[index].text = activeValue.ToString();
            m_LabelActiveTime[index].text = activeTime;
            // A count of 0 shows the name alone. A count of 14 shows the name, a line break, the
            // localized multiplier text and 14.
            m_LabelItemName[index].text = count == 0 ? itemName : itemName + "\n" + UserMgr.getInstance.languageReader["LANGUUAGE_KEY_X"]+count.ToString();
        }
    }

    public void SetPanelActiveCoinNotEnoughActive(bool active)
    {
        SetGameObjectActive(m_PanelActiveCoinNotEnough, active, string.Empty);
    }

    public void SetMyActiveCoin(int count)
    {
        m_LabelMyActiveCoin.text = count.ToString();
    }

    //Set my rank
    public void SetMyRank(string name, int rank, int activeCoin)
    {
        // Rank 3 with name N gives the label "3 N".
        m_LabelMyRankName.text = rank.ToString() +" " +name;
        m_LabelMyRankActiveCoin.text = activeCoin.ToString();
    }

    public void SetRewardAniState(int index, bool state)
    {
        // Disabling the tweener freezes it where it is; enabling it resets it and plays forward.
        m_TweenRewards[index].enabled = state;
        if (state)
        {
            m_TweenRewards[index].Reset();
            m_TweenRewards[index].Play(true);
        }
    }

    public void SetRewardOwnState(int index,bool state)
    {
        // Ownership is shown by alpha alone: 1 is visible, 0 is hidden.
        m_SpriteOwns[index].alpha = state ? 1.0f : 0.0f;
    }

    public void ShowAvatar(RoleInfo roleInfo)
    {
        SetGameObjectActive(m_RenderShow.gameObject, true, string.Empty);
        // Keeps a single subscription, which OnAvatarMaskClick removes.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        PopupMask.MaskSelected += OnAvatarMaskClick;
        // The first call creates the role, links it to the render target and allows scaling. Later
        // calls only re-equip the main role with the parts from roleInfo.
        if (m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
            m_RoleGroup.AllowScale();
        }
        else
        {
            m_RoleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar.GetCurParts());
        }
    }

    private void OnAvatarMaskClick()
    {
        // Unhooks itself, so a mask click hides the preview once per showing.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        SetGameObjectActive(m_RenderShow.gameObject, false, string.Empty);
    }

    private void OnClosePanelNotEnough(GameObject obj)
    {
        SetPanelActiveCoinNotEnoughActive(false);
    }

    private void OnButtonExchangeClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_EXCHANGE_CLICK);
    }

    //Rank tween show or hide
    private void OnButtonRankClick(GameObject obj)
    {
        // The visible list is hidden before the tween plays, and OnRankTweenFinish shows the other
        // list when it ends, so neither list is shown during the tween.
        if (m_DataViewRankListSmall.gameObject.activeSelf)
        {
            m_DataViewRankListSmall.gameObject.SetActive(false);
            m_TweenGroupRank.Play(true);
        }
        else
        {
            m_DataViewRankListBig.gameObject.SetActive(false);
            m_TweenGroupRank.Play(false);
        }
    }

    private void OnRankTweenFinish(UITweener tweener)
    {
        // Forward play ends on the big list; reverse play ends on the small one.
        if (tweener.direction == AnimationOrTween.Direction.Forward)
        {
            m_DataViewRankListBig.gameObject.SetActive(true);
        }
        else
        {
            m_DataViewRankListSmall.gameObject.SetActive(true);
        }
    }
    

    private void OnCkbReward0Click(bool state)
    {
        // Each checkbox handler sends its fixed slot index with the new state, which the
        // controller reads as objs[0] and objs[1].
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 0, state);
    }

    private void OnCkbReward1Click(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 1, state);
    }

    private void OnCkbReward2Click(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 2, state);
    }

    private void OnCkbReward3Click(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 3, state);
    }

    private void OnCkbReward4Click(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 4, state);
    }
}
