/*
 * Controls the friend-reminder picker used while composing a dynamic. It binds the view's
 * candidate list and chosen-photo list to collections held in the shared
 * FriendsBlogSendDynamicData, and turns view events into changes on that data. Clicking a
 * candidate or a chosen photo changes the selection; RefreshRemindUserSelectedCount then updates
 * the confirm label, repositions the widgets and fires FRIENDSBLOGREMIND_REFRESH_WIDGET. Confirm
 * commits the selection with SetRemindUserList, and cancel calls ReselectRemindUser; both announce
 * the same refresh event. The handlers call m_View directly, so they assume the view is open.
 */
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogRemind控制类
/// </summary>
public class FriendsBlogRemindControl : BaseViewControl<FriendsBlogRemindView>
{
    /// <summary>
    /// Reads the base-class view reference acn as the typed view.
    /// </summary>
    FriendsBlogRemindView m_View { get { return acn; } }
    public FriendsBlogRemindControl()
    {
    }

    #region 重写方法

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 加入事件
    /// </summary>
    protected override void AddEvent()
    {
        // The view fires the open event from its Awake and the close event from its OnDestroy, so
        // these registrations pair with the view's lifetime.
        AddCreateViewEvent(GameEvent.FRIENDSBLOGREMIND_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGREMIND_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGREMIND_VIEW_CLOSE);

        // The two click events carry a data index from the view's lists, and the search event
        // carries the raw input text.
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_ITEM_CLICK, OnRemindUserItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_PHOTOS_ITEM_CLICK, OnRemindUserPhotoItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_SEARCH_CLICK, OnRemindUserSearchClick);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGREMIND_CONFIRM_CLICK, OnConfirmClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGREMIND_CANCEL_CLICK, OnCancelClick);
    }

    /// <summary>
    /// 打开视图
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

            // Binds both lists to the collections kept by the shared send-dynamic data rather than
            // to copies held here.
            m_View.InitRemindUserDataView(data.GetRemindUserDataCollection());
            m_View.InitRemindUserPhotosDataView(data.GetRemindUserPhotosDataCollection());

            DataShortcut.M_FriendsBlogSendDynamicData.SearchRemindUser(string.Empty);

            RefreshRemindUserSelectedCount();
        }
        else
            LogManager.instance.DebugLogError("FriendsBlogRemind View Missing!");
    }

    /// <summary>
    /// 更新事件
    /// </summary>
    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    #endregion

    #region 收到事件

    /// <summary>
    /// 备选好友User项点击
    /// </summary>
    private void OnRemindUserItemClick(params object[] objs)
    {
        // objs[0] is the data index forwarded by the view's RemindUserItemClicked, not the cell
        // index.
        int remindUserSelectIndex = (int)objs[0];

        DataShortcut.M_FriendsBlogSendDynamicData.SetRemindUserSelect(remindUserSelectIndex);

        RefreshRemindUserSelectedCount();
    }

    /// <summary>
    /// 确定按钮点击
    /// </summary>
    private void OnConfirmClick(params object[] objs)
    {
        // Commits the current selection as the reminder list, then announces the refresh so
        // listeners redraw; the view is not closed here.
        DataShortcut.M_FriendsBlogSendDynamicData.SetRemindUserList();
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_REFRESH_WIDGET);
    }

    /// <summary>
    /// 取消按钮点击
    /// </summary>
    private void OnCancelClick(params object[] objs)
    {
        // Calls ReselectRemindUser instead of SetRemindUserList, then fires the same refresh event
        // as confirm.
        DataShortcut.M_FriendsBlogSendDynamicData.ReselectRemindUser();
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_REFRESH_WIDGET);
    }

    /// <summary>
    /// 已选择好友照片项点击
    /// </summary>
    private void OnRemindUserPhotoItemClick(params object[] objs)
    {
        // Clicking a chosen photo removes that entry by its data index, then refreshes the count
        // and layout.
        int remindUserSelectIndex = (int)objs[0];

        DataShortcut.M_FriendsBlogSendDynamicData.RemoveRemindUserPhotos(remindUserSelectIndex);

        RefreshRemindUserSelectedCount();
    }

    /// <summary>
    /// 刷新提醒好友列表数量
    /// </summary>
    private void RefreshRemindUserSelectedCount()
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

        // When HasRemindUserPhotos is true, the label shows a formatted count; otherwise the plain
        // confirm label is shown.
        if (data.HasRemindUserPhotos())
        {
            // The localized template receives the current photo count and the fixed value 10 as
            // its two arguments; with 3 chosen, it is filled with 3 and 10.
            string count = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_CONFIRM_COUNT_TEXT],
                data.GetRemindUserPhotosCount(),
                10);

            m_View.ShowRemindUserComfirmCount(count);
        }
        else
            m_View.ShowRemindUserComfirm();

        // The layout depends on the count: 0, 1 to 6, or more than 6 each pick a different
        // position set in RefreshWidgetPos.
        m_View.RefreshWidgetPos(data.GetRemindUserPhotosCount());
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_REFRESH_WIDGET);
    }

    /// <summary>
    /// 搜索用户点击
    /// </summary>
    private void OnRemindUserSearchClick(params object[] objs)
    {
        string search = (string)objs[0];

        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        data.SearchRemindUser(search);
        // Searching does not touch the count label, but the layout is still recomputed from the
        // photo count.
        m_View.RefreshWidgetPos(data.GetRemindUserPhotosCount());
    }

    #endregion
}
