/*
 * Checkbox tabs and a paged list for the social screen; they only raise game events that
 * FriendsBlogSocialControl handles. Enabling raises VIEW_OPEN with this view and disabling raises
 * VIEW_CLOSE; tab handlers raise SOCIAL_TYPE_CLICK with their FriendsBlogSocialType, and row
 * clicks raise an attention, delete or switch-user event carrying the row's data index.
 */
using UnityEngine;

public class FriendsBlogSocialView : PagingView
{
    [SerializeField]
    private UICheckbox m_CommonAttentionCheckBox;
    [SerializeField]
    private UICheckbox m_RecentlyVisit;
    [SerializeField]
    private UICheckbox m_ResetCheck;
    [SerializeField]
    private UILabel m_LblTitle;
    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_OPEN, this);
    }
    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_CLOSE);
        // Close is announced before m_ResetCheck is checked and the object is deactivated.
        m_ResetCheck.isChecked = true;
        this.gameObject.SetActive(false);
    }

    public void OnRecentlyVisitCheck()
    {
        m_RecentlyVisit.isChecked = true;
    }
    /// <summary>
    /// Each tab handler acts only when its box becomes checked, so a box losing its check raises
    /// nothing.
    /// </summary>
    private void OnAttentionUserCheck(bool state)
    {
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK, FriendsBlogSocialType.Attention);
        }
    }
    private void OnRecentlyUserCheck(bool state)
    {
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK, FriendsBlogSocialType.RecentlyVisit);
        }
    }
    private void OnFansUserCheck(bool state)
    {
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK, FriendsBlogSocialType.Fans);
        }
    }
    private void OnTogetherAttentionUserCheck(bool state)
    {
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK, FriendsBlogSocialType.CommonAttention);
        }
    }
    /// <summary>
    /// The title label gets the nickname through its param; the common-attention box shows only
    /// when the control passes true, which it does for other members' homepages.
    /// </summary>
    public void InitWidget(string nickname, bool showCommonAttention)
    {
        m_LblTitle.param = nickname;
        m_CommonAttentionCheckBox.gameObject.SetActive(showCommonAttention);
    }

    /// <summary>
    /// Buttons are told apart by msg: "AttentionBtn" and "DelBtn" each have their own event, and
    /// any other message switches user; the control maps dataIndex to a member id.
    /// </summary>
    protected override void OnItemClick(int cellIndex, int dataIndex, string msg)
    {
        if (msg == "AttentionBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_ATTENTION_CLICK, dataIndex);
        }
        else if (msg == "DelBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_DEL_RECENTLY_VISIT_CLICK, dataIndex);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_SWTCH_USER_CLICK, dataIndex);
        }
    }
    /// <summary>
    /// The control calls this before binding a new collection.
    /// </summary>
    public void ClearView()
    {
        m_DataView.ViewReset();
    }
}
