/*
 * Drives the user-search popup: it binds the view's list to the shared search data, validates and
 * sends search requests, and routes result clicks to other screens. OnSearchClick checks the query
 * and calls FriendsBlogMsg.OnSearchUserReq with the URL-encoded text. On success it raises
 * FRIENDSBLOGUSER_GETUSER with the returned member ids and itself as requester, and OnGetUserAck
 * then calls AcceptChanges on the search data only for its own requests. Reset clears the search
 * results.
 */
using System;
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSearchUser控制类
/// </summary>
public class FriendsBlogSearchUserControl : BaseViewControl<FriendsBlogSearchUserView>
{
    /// <summary>
    /// Reads the base-class view reference acn as the typed view.
    /// </summary>
    FriendsBlogSearchUserView m_View { get { return acn; } }
    public FriendsBlogSearchUserControl()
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
        AddCreateViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_SEARCH_CLICK, OnSearchClick);
        // The user ack is listened to here and filtered by requester in OnGetUserAck.
        AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnGetUserAck);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_OPER_CLICK, OnSearchOperClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSEARCHUSER_ITEM_CLICK, OnSearchItemClick);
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
            m_View.InitDataView(DataShortcut.M_FriendsBlogSearchUserData.GetSearchUserDataCollection());
        }
        else
            LogManager.instance.DebugLogError("FriendsBlogSearchUser View Missing!");
    }

    /// <summary>
    /// 更新事件
    /// </summary>
    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        DataShortcut.M_FriendsBlogSearchUserData.ClearSearchUser();
    }

    #endregion

    #region 收到事件

    /// <summary>
    /// 搜索点击
    /// </summary>
    private void OnSearchClick(params object[] objs)
    {
        // objs carry the input text and the search type, which the view sends as its popup
        // selection index plus one.
        string search = (string)objs[0];

        int shearchType = (int)objs[1];

        string jumpId = String.Empty;
        // Type 1 needs a whole number: the text is parsed and printed back, so "007" becomes "7".
        // Text that is not a number shows a prompt and returns without sending any request.
        if (shearchType == 1)
        {
            int number = 0;
            if (int.TryParse(search, out number) == true)
            {
                jumpId = number.ToString();
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_SEARCH_NUMBER_FAIL, -250f);
                return;
            }
        }
        else
            jumpId = search;

        // The query is URL-encoded before sending. A failed request does nothing, which leaves the
        // previous results and the no-result label unchanged.
        FriendsBlogMsg.OnSearchUserReq(shearchType, CommonUtil.UrlEncode(jumpId),
            (success, memberIds) =>
            {
                if (success)
                {
                    EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, memberIds, this);
                    // Shows the no-result label when the search data holds no entries at this
                    // point.
                    m_View.RefreshNoSearch(!DataShortcut.M_FriendsBlogSearchUserData.HasSearchUser());
                }
            });
    }

    private void OnGetUserAck(params object[] objs)
    {
        // Several controllers listen to this ack; only the one passed as requester in objs[1]
        // handles it, compared by reference.
        if (objs[1] != this)
            return;

        DataShortcut.M_FriendsBlogSearchUserData.AcceptChanges();
    }

    private void OnSearchOperClick(params object[] objs)
    {
        int clickIndex = (int)objs[0];

        // An index past the end of the results yields member id 0 from GetMemberId.
        long memberId = DataShortcut.M_FriendsBlogSearchUserData.GetMemberId(clickIndex);

        // The operation button forwards the member id to the social operation handler.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_CLICK, memberId);
    }

    private void OnSearchItemClick(params object[] objs)
    {
        int clickIndex = (int)objs[0];

        long memberId = DataShortcut.M_FriendsBlogSearchUserData.GetMemberId(clickIndex);

        // Any other click on a result opens that member's home page.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, memberId);
    }

    #endregion
}
