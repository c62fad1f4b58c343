/*
 * Drives the friends-blog screen from the global event bus. AddEvent binds view create, open and
 * close, plus the remaining events, to handler methods, and most handlers either forward their
 * payload as a new event or call a method on acn. The entry type stored in OnCreateView decides
 * which tab OnInitView checks, and is then reset to FirstPage, as Reset also does. OnInitView
 * requests the user's own record with this controller as a tag, which OnUserAck uses to ignore
 * replies meant for other requesters. OnUpdate re-polls the message count on a timer, and option
 * index 2 is the list shown after init, after sending and after a transfer.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsBlogControl : BaseViewControl<FriendsBlogView>
{
    // CurBlog的index
    private int m_curBlogIndex = 0;

    // 动态打开来源
    private FriendsBlogEntryType m_EntryType;

    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOG_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_SEARCHSOMETING, SearchSometing);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_DYNAMIC_OPEN_OPTIONPANEL, OpenSelectPanel);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_SELECT_DYNAMICOPTION, OpenOptionPanel);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_CHANGE_DYNAMICCOUNT, SetMyDynamicMessage);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_FINISHED, SendDynamicFinish);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_ATTENTION_CLICK, OnAttentionClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_SWITH_OTHER_USER_CLICK, OnHomePageSwitchOtherUserClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_SWITH_SELF_USER_CLICK, OnHomePageSwitchSelfUserClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_SELF_HOME_PAGE_CLICK, OnSelfHomePageClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_OTHER_HOME_PAGE_CLICK, OnOtherHomePageClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_OPEN_GIFTSEND_PANEL, OnOpenGiftSendPanel);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_OPEN_CLICK, OnCommentViewOpen);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MOREGIFT_CLICK, OnGiftBoxView);                
        AddSingleViewEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_OPEN_CLICK, OnReplyCommentViewOpen);                        
        AddSingleViewEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_OPEN_CLICK, OnTranforViewOpen);        
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN_CLICK, OnPhotoPreViewOpenClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGTRANS_SEND_SUCCESS, OnTransferSendSuccess);
        AddSingleViewEvent(GameEvent.HTTPRESPONSECODE_ACK, OnHttpResposeCodeAck);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnUserAck);
        AddSingleViewEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_SKIN, OnBoxChangeState);
        AddCustomerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, OnPreviewFloat);
        AddSingleViewEvent(GameEvent.REPORT_FRIENDSBLOG_CLICK,OnReportViewOpenClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_LOGIN_ACK, OnLoginAck);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_TYPE_NAMESET, SetBoxName);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed FriendsBlogEntryType. An empty array throws
        // IndexOutOfRangeException, and a boxed value of an incompatible type throws
        // InvalidCastException.
        m_EntryType = (FriendsBlogEntryType)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        // Everything below needs acn; when it is null, only an error is logged and the view is not
        // activated.
        if(acn != null)
        {
            acn.SetHeadPhoto(DataShortcut.M_UserData.M_MyDetail.strHeadTime);
            FriendsBlogMsg.GetMsgCount(1);
            var idArr = new List<long>();
            idArr.Add(DataShortcut.M_FriendsBlogData.GetMyMemberID());
            // The controller is the second payload item so that OnUserAck can recognise the reply
            // to this particular request.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, new object[] { idArr, this });
            // 初始化时需判断当前的入口类型进行初始化。
            switch (m_EntryType)
            {
                case FriendsBlogEntryType.FirstPage:
                    {
                        acn.OnFirstPageChecked();
                        // Index 2 maps to FriendsListType.All in FriendsBlogData's option table,
                        // so the first page opens on that list and shows its label.
                        OpenOptionPanel(new object[] { 2 });
                        break;
                    }
                case FriendsBlogEntryType.SelfHomePage:
                    {
                        acn.OnSelfHomePageChecked();
                        break;
                    }
                case FriendsBlogEntryType.OtherHomePage:
                    {
                        acn.OnHomePageOtherChecked();
                        break;
                    }
            }

            // The filter entries are rebuilt from scratch on every init, so UpdateMyMessage later
            // finds the last entry in place.
            DataShortcut.M_FriendsBlogData.AddDynamicTypeSelector();
            // Because the entry type is reset here, a later init without a new OnCreateView falls
            // back to the first page instead of repeating the previous entry type.
            m_EntryType = FriendsBlogEntryType.FirstPage;
            SetActive(true);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlog View Missing!");
        }
    }

    private void OnUserAck(params object[] obj)
    {
        // This is a reference comparison against the requester tag, so acks for lookups made by
        // other objects are ignored. obj must contain at least two items.
        if (obj[1] != this)
        {
            return;
        }

        acn.SetSkin(DataShortcut.M_FriendsBlogUserData.GetMyInfomation().SkinDressup);
        acn.SetHeadFrame(DataShortcut.M_FriendsBlogUserData.GetMyInfomation().HeadDressup);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, new object[] { DataShortcut.M_FriendsBlogUserData.GetMyInfomation().FloatDressup });
    }

    private void OnHttpResposeCodeAck(params object[] objs)
    {
        var code = (int)objs[0];
        // Only code 702 triggers a blog registration request; every other code is ignored here.
        if(code == 702)
        {
            FriendsBlogMsg.OnBlogRegisterReq();
        }
    }

    private void OnLoginAck(params object[] objs)
    {
        // Any login ack moves the room to the friends-blog state, whatever its payload.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateFriendsBlog);
    }

    private void OnBoxChangeState(params object[] objs)
    {
        // A value of true checks the self home page and calls AddCheckBoxChange. A value of false
        // only calls RemoveCheckBoxChange and leaves the current tab as it is.
        var state = (bool)objs[0];
        if(state)
        {
            acn.OnSelfHomePageChecked();
            acn.AddCheckBoxChange();
        }
        else
        {
            acn.RemoveCheckBoxChange();
        }

    }

    private void SearchSometing(params object[] objs)
    {
    }

    private void OpenSelectPanel(params object[] arg)
    {
        var isOpen = (bool)arg[0];

        // The flag is inverted before use, so an argument of true passes false to
        // SetSelectPanelActive and vice versa.
        acn.SetSelectPanelActive(!isOpen, null);
    }

    private void SetBoxName(params object[] arg)
    {
        var index = (int)arg[0];

        var data = DataShortcut.M_FriendsBlogData;
        var option = data.GetDynamicOptionName(index);

        acn.SetOptionName(option);
    }

    /// <summary>
    /// Sets the label from the display-name table, then raises TYPE_CLICK with the server list type
    /// at the same index. For example, 3 shows the mine label and sends FriendsListType.MyMessage
    /// as an int. An index outside 0 to 3 throws in SetBoxName before any event is sent.
    /// </summary>
    private void OpenOptionPanel(params object[] arg)
    {
        var index = (int)arg[0];
        SetBoxName(new object[] { index});

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_TYPE_CLICK, DataShortcut.M_FriendsBlogData.GetOptionServerIdByIndex(index));
    }

    // 设置我的动态消息数量
    private void SetMyDynamicMessage(params object[] arg)
    {
        var num = (int)arg[0];
        acn.SetMyDynamicCount(num);

        // The filter data is updated before DynamicAcceptChanges, so the new count is already in
        // place when the collection's changes are accepted.
        var data = DataShortcut.M_FriendsBlogData;
        data.UpdateMyMessage(num);
        data.DynamicAcceptChanges();

        var ss = data.GetDynamicOptionName(3);
    }

    private void SendDynamicFinish(params object[] objs)
    {
        acn.OnFirstPageChecked();
        OpenOptionPanel(new object[] { 2 });
    }

    private void OnAttentionClick(params object[] objs)
    {
        // The payload must be a boxed long; a boxed int throws InvalidCastException, because
        // unboxing requires the exact type.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_CLICK, (long)objs[0]);
    }

    private void OnHomePageSwitchOtherUserClick(params object[] objs)
    {
        acn.OnHomePageOtherChecked();
    }

    private void OnHomePageSwitchSelfUserClick(params object[] objs)
    {
        acn.OnSelfHomePageChecked();
    }

    private void OnSelfHomePageClick(params object[] objs)
    {
        // Opens the home page for the logged-in member id held by FriendsBlogData.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, DataShortcut.M_FriendsBlogData.GetMyMemberID());
    }

    private void OnOtherHomePageClick(params object[] objs)
    {
        DataShortcut.M_FriendsBlogHomePageData.SetSelectSelfState(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
    }

    private void OnOpenGiftSendPanel(params object[] objs)
    {
        var giftType = (int)objs[0];
        var did = (long)objs[1];

        acn.OpenGiftView(giftType, did);
    }

    private void OnTranforViewOpen(params object[] objs)
    {
        // Forwards the whole argument array unchanged to the create event and then lets acn react;
        // the reply, preview and report handlers follow the same pattern.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_CREATE, objs);
        acn.OnTranforViewOpen();
    }

    private void OnCommentViewOpen(params object[] objs)
    {
        var data = (int)objs[0];
        // The int is unboxed and wrapped in a fresh array, so a non-int first argument fails here
        // before any create event is sent.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_CREATE, new object[] { (int)data });
        acn.OnCommentViewOpen();
    }

    private void OnGiftBoxView(params object[] objs)
    {
        acn.OnGiftBoxPanelOpen();
    }

    private void OnReplyCommentViewOpen(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_CREATE, objs);
        acn.OnReplyCommentViewOpen();
    }
   
    private void OnTransferSendSuccess(params object[] objs)
    {
        acn.OnFirstPageChecked();
        OpenOptionPanel(new object[] { 2 });
    }

    private void OnPhotoPreViewOpenClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_CREATE, objs);
        acn.OnPhotoPreviewViewOpen();
    }

    private void OnPreviewFloat(params object[] objs)
    {
        // This handler is registered through AddCustomerEvent rather than AddSingleViewEvent, and
        // its payload is the float dressup id raised by OnUserAck.
        var id = (int)objs[0];
        acn.UpdateFloat(id);
    }

    private void OnReportViewOpenClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_VIEW_CREATE, objs);
        acn.OnReportViewOpen();
    }

    /// <summary>
    /// Seconds accumulated since the last message-count poll.
    /// </summary>
    private float m_time = 0;
    protected override void OnUpdate()
    {
        // At about 60 frames per second, this passes 100 after roughly 6000 frames. Any time above
        // 100 is dropped when the timer resets to 0, so polls land slightly more than 100 seconds
        // apart.
        m_time += Time.deltaTime;
        if (m_time > 100f)
        {
            m_time = 0f;
            FriendsBlogMsg.GetMsgCount(1);
        }
    }

    public override void Reset()
    {
        // Restores the same default entry type that OnInitView leaves behind, then deactivates the
        // view.
        m_EntryType = FriendsBlogEntryType.FirstPage;
        SetActive(false);
    }
}
