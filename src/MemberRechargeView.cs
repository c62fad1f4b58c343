/*
 * Unity view for the membership panel. Awake and OnDestroy raise the open and close events that
 * the controller registers for, with Awake passing this instance along. Checkbox and button
 * callbacks are turned into game events, and public setters let the controller update labels,
 * reward panels, the description grid and the waiting overlay.
 */
using UnityEngine;

public class MemberRechargeView : BaseView
{
    [SerializeField]
    UILabel m_rechargeButtonDes;
    [SerializeField]
    UILabel m_Labellimit;
    [SerializeField]
    UILabel m_LabelPrice;
    [SerializeField]
    UILabel m_LabelName;
    [SerializeField]
    GameObject[] PanelReward;
    [SerializeField]
    UISpriteAnimation m_VIPAnimation;
    [SerializeField]
    GridIntContents m_MemberDesItem;
    [SerializeField]
    GameObject m_NormalPanel;
    [SerializeField]
    GameObject m_CheckboxDiamondMember;
    [SerializeField]
    UIDraggablePanel m_DraggablePanel;
    [SerializeField]
    UICheckbox[] m_MemberBoxs;

    [SerializeField]
    GameObject m_checkBoxUC;
    [SerializeField]
    UIDraggablePanel m_DraggableUCPanel;
    [SerializeField]
    GameObject m_UCPanel;

    // Use this for initialization
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_VIEW_CLOSE);
    }

    /// <summary>
    /// Switches between the normal and UC panels. It acts only when the checkbox turns on, so the
    /// box being turned off causes no change.
    /// </summary>
    void OnNormalMemberButtonClick(bool isActivete)
    {
        if (isActivete)
        {
            m_NormalPanel.SetActive(true);
            m_UCPanel.SetActive(false);
        }
    }

    void OnUCMemberButtonClick(bool isActivete)
    {
        if (isActivete)
        {
            m_NormalPanel.SetActive(false);
            m_UCPanel.SetActive(true);
        }
    }

    public void InitNormalPanel(string nickname, int memberlevel)
    {
        m_LabelName.text = nickname;
        // The animation prefix follows the level, e.g. level 2 gives "vip2".
        m_VIPAnimation.namePrefix = "vip" + memberlevel.ToString();
        // Checkboxes are 1-based by level, so level 3 checks box 2. Level 0, a non-member, also
        // checks box 0.
        m_MemberBoxs[memberlevel > 0 ? memberlevel - 1 : memberlevel].startsChecked = true;
    }

    /// <summary>
    /// Index is 1-based and must be between 1 and PanelReward.Length; otherwise the lookup throws.
    /// </summary>
    public void ShowMemberInfo(int Index, string price, string buttonDes, int count)
    {
        foreach (GameObject obj in PanelReward)
        {
            obj.SetActive(false);
        }

        // Every reward panel is hidden first, so only the selected tier's panel ends up visible.
        PanelReward[Index - 1].SetActive(true);

        m_LabelPrice.text = price;
        m_rechargeButtonDes.text = buttonDes;

        // Resets the grid and gives it the new count, so its rows are rebuilt for the newly
        // selected tier.
        m_MemberDesItem.resourceGrid.Reset();
        m_MemberDesItem.resourceGrid.refreshCount = count;
    }

    void OnSliverMemberClick(bool isActivete)
    {
        if (isActivete)
        {
            // Each tier handler fires only on activation, so switching tiers sends a single select
            // event, from the box being turned on.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, (int)emMembershipType.emMemberSilver);
        }
    }

    void OnGoldMemberClick(bool isActivete)
    {
        if (isActivete)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, (int)emMembershipType.emMemberGold);
        }
    }

    void OnPlatinumMemberClick(bool isActivete)
    {
        if (isActivete)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, (int)emMembershipType.emMemberPlatinum);
        }
    }

    void OnDiamondMemberClick(bool isActivete)
    {
        if (isActivete)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, (int)emMembershipType.emMemberDiamond);
        }
    }

    void Recharge()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBERRECHARGE_RECHARGE_CLICK);
    }

    public void ChangeTimeLimit(string timeLimit)
    {
        m_Labellimit.text = timeLimit;
    }

    /// <summary>
    /// true shows the global waiting overlay and false hides it.
    /// </summary>
    public void ChangePanelWaitingState(bool state)
    {
        if (state)
        {
            SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.HideWaiting();
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Forwards the app pause state so the controller can react to leaving or returning to the
        // app during payment.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGE_ON_PAUSE, pause);
    }
}
