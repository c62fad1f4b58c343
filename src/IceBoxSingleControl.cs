/*
 * Drives a paged list of gifts in one member's ice box, fed by server acks and user-info lookups.
 * OnInitView binds the view to IceBoxSingleData's collection and stores the selected member id. A
 * gift-list ack or a remind ack then sets the current list key in m_Object, registers paging tasks
 * under that key for this member id, and asks for user info on the first page of rows. When the
 * user-info reply names this controller, the shown collection is rebuilt from the cached data.
 * Later scrolling runs the registered tasks through the base class.
 */
using System;
using System.Collections.Generic;

public class IceBoxSingleControl : PagingViewControl<IceBoxSingleView,IceBoxSingleData>
{
    public IceBoxSingleControl()
    {

    }

    /// <summary>
    /// Rows that IceBoxSingle last took out for a user-info request.
    /// </summary>
    List<IceBoxSingleInfo> m_reqList;
    long m_MemberId;
    /// <summary>
    /// Current list key, either the int from the gift ack or BoxGiftListType.GiftRemind. It keys
    /// the tasks, the data lookups and the view's touch messages.
    /// </summary>
    object m_Object;
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        AddCreateViewEvent(GameEvent.ICEBOXSINGLE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ICEBOXSINGLE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ICEBOXSINGLE_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTBOXSINGLEACK, OnIceBoxSingleAck);
        AddCustomerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_GETREMINDACK, GetGiftRemindAck);
        AddCustomerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnUserAck);
        AddCustomerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_ICEBOX_PHOTO_CLICK, OnPhotoClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            AttachData(DataShortcut.M_IceBoxSingleData);
            acn.Init(_data.M_IceBoxSingleCollection);
            m_MemberId = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("IceBoxSingle View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Nothing is cleared until an ack has set a list key.
    /// </summary>
    public override void Reset()
    {
        if (m_Object != null)
            _data.ClearDataInformation(m_Object, m_MemberId);
    }

    /// <summary>
    /// The lambdas read m_Object when they run, not when they are registered. AddCTask and AddSTask
    /// skip keys already present for the current member id, so a second call for the same key keeps
    /// the first tasks.
    /// </summary>
    public override void AddAllTask()
    {
        AddCTask(m_Object, delegate(int page, int index, int count)
        {
            IceBoxSingle(page, index, count, m_Object);
        }, delegate()
        {
            return _data.GetDataInformationCount(m_Object, null);
        }, 10, 0);
        // Server task: asks for a further page of this member's gifts. CheckAfterSever then
        // releases the server task and, when rows came back, has the client task slice the newly
        // cached rows.
        AddSTask(m_Object, delegate(int page)
        {
            FriendsBlogMsg.UserSingleGiftDetailReq(m_MemberId, (int)m_Object, page, 0, delegate(bool s, int count)
            {
                CheckAfterSever(m_Object, s, count != 0);
            });
        }, () => _data.GetDataInformationCount(m_Object, null), 0);
        AddCTask(BoxGiftListType.GiftRemind, delegate(int page, int index, int count)
        {
            IceBoxSingle(page, index, count, BoxGiftListType.GiftRemind);
        }, () => _data.GetDataInformationCount(BoxGiftListType.GiftRemind, null), 10, 0);
    }

    /// <summary>
    /// Both user-info requests pass this controller as the second item, so OnUserAck can ignore
    /// replies meant for other requesters.
    /// </summary>
    void IceBoxSingle(int page, int index, int count, object type)
    {
        m_reqList = _data.GetDataInformationsRange(type, index, count, null);

        List<long> memberIdGroup = new List<long>();
        // Duplicates are removed so each member is requested once. For example, rows from members
        // 5, 7 and 5 yield [5, 7].
        foreach (var data in m_reqList)
        {
            if (!memberIdGroup.Contains(data.M_MemberId))
                memberIdGroup.Add(data.M_MemberId);
        }

        Util.SendMessage(GameEvent.FRIENDSBLOGUSER_GETUSER, new object[] { memberIdGroup, this });
    }

    void OnIceBoxSingleAck(params object[] objs)
    {
        var page = (int)objs[0];
        var total = (int)objs[1];
        var type = (int)objs[2];
        acn.SetObj(type);
        m_Object = type;
        // Must come after m_Object is set, because AddAllTask keys its tasks by it.
        AddTasksEventById(m_MemberId);
        // Only the first page starts the lookup here. Later pages arrive through the server task,
        // whose callback drives the client task.
        if (page == m_InitPage && total > 0)
            OnUserGet(page, 0, m_CPer);
    }

    void OnUserGet(int page, int index, int count)
    {
        var reqList = _data.GetDataInformationsRange(m_Object, index, count, m_MemberId);
        List<long> memberIdGroup = new List<long>();
        foreach (var data in reqList)
        {
            // Rows with member id -1 are skipped and not looked up.
            if (!memberIdGroup.Contains(data.M_MemberId) && data.M_MemberId != -1L)
                memberIdGroup.Add(data.M_MemberId);
        }
        Util.SendMessage(GameEvent.FRIENDSBLOGUSER_GETUSER, new object[] { memberIdGroup, this });
    }

    void GetGiftRemindAck(params object[] objs)
    {
        var count = (int)objs[0];
        acn.SetObj(BoxGiftListType.GiftRemind);
        m_Object = BoxGiftListType.GiftRemind;
        AddTasksEventById(m_MemberId);
        if (count > 0)
        {
            OnUserGet(0, 0, m_CPer);
        }

    }

    void OnUserAck(params object[] objs)
    {
        // This is a reference comparison, so replies to another controller's request end here.
        if (objs[1] != this)
            return;

        // Rebuilds the collection from the cached rows, then AcceptChanges publishes it to the
        // bound view.
        _data.AddToDataCollection(m_MemberId, m_Object);
        _data.AcceptChanges();
    }

    void OnPhotoClick(params object[] objs)
    {
        int index = (int)objs[0];
        // The index counts rows in the filtered collection that the view shows, not rows in the
        // cache.
        long targetMemberId = _data.GetClickMemberIdByIndex(index);
        Util.SendMessage(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, targetMemberId);
    }
}
