/*
 * Joins several batched lookups into a single callback. FriendsBlogDynamicControl waits for
 * detail, user and dynamic data; FriendsBlogCommentsDataControl waits for comment-like flags and
 * users. Each stores the requested lists and callback, then raises the batch request events with
 * itself as the second argument. It ignores any ack that does not carry itself back. Received acks
 * are recorded in dictionaries keyed by the list object, and CheckIsOver calls the callback once
 * every list has been acked.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogDynamicControl: BaseControl
{
    List<long> m_reqDynamicIds;
    List<long> m_reqMemberIds;
    Action<List<long>,List<long>> m_Action;
    /// <summary>
    /// Keys use List reference equality, so an ack only counts if it returns the very list that was
    /// requested; BaseDataGetControl does this.
    /// </summary>
    Dictionary<List<long> , bool> m_reciveDetailDic = new Dictionary<List<long>,bool>();
    Dictionary<List<long> , bool> m_reciveUserDic = new Dictionary<List<long>,bool>();
    Dictionary<List<long> , bool> m_reciveDynamicDic = new Dictionary<List<long>,bool>();
    public override void Reset()
    {

    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.FRIENDSBLOG_GETBLOGDETAIL_ACK,OnDetailAck);
        AddCustomerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK,OnUserAck);
        AddCustomerEvent(GameEvent.FRIENDSBLOGDYNAMICDATA_GETDATA_ACK, OnDynamicAck);
        AddCustomerEvent(GameEvent.FRIENDSBLOG_GETDYNAMIC,OnGetBlogReq);
    }

    protected override void OnInit()
    {

    }

    protected override void OnUpdate()
    {
    }

    void OnGetBlogReq(params object[] objs)
    {
        // objs holds the dynamic ids, the member ids, the callback and a not-logged-in flag. A new
        // request overwrites these fields, so only the latest request can complete.
        m_reqDynamicIds = (List<long>)objs[0];
        m_reqMemberIds = (List<long>)objs[1];
        m_Action = (Action<List<long>, List<long>>)objs[2];
        bool isNotLogin = (bool)objs[3];
        // This path sends the three messages directly, for the first id of each list only; an
        // empty list throws here. Each reply callback marks its part as received.
        if (isNotLogin)
        {
            FriendsBlogMsg.OnBasicInfoReq(m_reqMemberIds[0], s =>
            {
                if (!m_reciveUserDic.ContainsKey(m_reqMemberIds))
                    m_reciveUserDic.Add(m_reqMemberIds, true);
                CheckIsOver();
            });

            FriendsBlogMsg.OnBlogDetailReq((int)m_reqDynamicIds[0], s =>
            {
                if (!m_reciveDetailDic.ContainsKey(m_reqDynamicIds))
                    m_reciveDetailDic.Add(m_reqDynamicIds, true);
                CheckIsOver();
            });

            FriendsBlogMsg.OnBlogDynamicDetailReq((int)m_reqDynamicIds[0], s =>
            {
                if (!m_reciveDynamicDic.ContainsKey(m_reqDynamicIds))
                    m_reciveDynamicDic.Add(m_reqDynamicIds, true);
                CheckIsOver();
            });
            return;
        }

        // Passing this makes it extraArg1 in BaseDataGetControl, so it comes back as objs[1] in
        // the ack.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETBLOGDETAIL, m_reqDynamicIds, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, m_reqMemberIds, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDYNAMICDATA_GETDATA, m_reqDynamicIds, this);
    }

    void OnDetailAck(params object[] objs)
    {
        // Acks for other requesters are skipped.
        if (objs[1] != this)
            return;
        List<long> ids = (List<long>)objs[0];
        if (!m_reciveDetailDic.ContainsKey(ids))
            m_reciveDetailDic.Add(ids, true);
        CheckIsOver();
    }

    void OnUserAck(params object[] objs)
    {
        if (objs[1] != this)
            return;
        List<long> ids = (List<long>)objs[0];
        if (!m_reciveUserDic.ContainsKey(ids))
            m_reciveUserDic.Add(ids, true);
        CheckIsOver();
    }

    void OnDynamicAck(params object[] objs)
    {
        if (objs[1] != this)
            return;
        List<long> ids = (List<long>)objs[0];
        if (!m_reciveDynamicDic.ContainsKey(ids))
            m_reciveDynamicDic.Add(ids, true);
        CheckIsOver();
    }

    void CheckIsOver()
    {
        if (m_reciveDetailDic.ContainsKey(m_reqDynamicIds)
            && m_reciveDynamicDic.ContainsKey(m_reqDynamicIds)
            && m_reciveUserDic.ContainsKey(m_reqMemberIds))
        {
            // Records are cleared before the callback runs, so the next request starts with none.
            m_reciveDetailDic.Clear();
            m_reciveDynamicDic.Clear();
            m_reciveUserDic.Clear();
            m_Action(m_reqDynamicIds , m_reqMemberIds);
        }
    }
}

/// <summary>
/// Same scheme for comment-like flags and users. Records are never cleared here, so a list stays
/// marked as received after its callback has run.
/// </summary>
public class FriendsBlogCommentsDataControl : BaseControl
{
    List<long> m_reqCommentIds;
    List<long> m_reqMemberIds;
    Action<List<long>, List<long>> m_Action;
    Dictionary<List<long>, bool> m_reciveUserDic = new Dictionary<List<long>, bool>();
    Dictionary<List<long>, bool> m_reciveCommentDic = new Dictionary<List<long>, bool>();
    public override void Reset()
    {

    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.FRIENDSBLOGCOMMENTISLIKE_GETDATA_ACK, OnCommentIsLikeACK);
        AddCustomerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnUserAck);
        AddCustomerEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS, OnGetBlogReq);
    }

    protected override void OnInit()
    {

    }

    protected override void OnUpdate()
    {
    }

    void OnGetBlogReq(params object[] objs)
    {
        m_reqCommentIds = (List<long>)objs[0];
        m_reqMemberIds = (List<long>)objs[1];
        m_Action = (Action<List<long>, List<long>>)objs[2];

        // An empty list is acked at once by BaseDataGetControl, so that part completes without any
        // network request.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTISLIKE_GETDATA, m_reqCommentIds, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, m_reqMemberIds, this);
    }

    void OnCommentIsLikeACK(params object[] objs)
    {
        if (objs[1] != this)
            return;
        List<long> ids = (List<long>)objs[0];
        if (!m_reciveCommentDic.ContainsKey(ids))
            m_reciveCommentDic.Add(ids, true);
        CheckIsOver();
    }

    void OnUserAck(params object[] objs)
    {
        if (objs[1] != this)
            return;
        List<long> ids = (List<long>)objs[0];
        if (!m_reciveUserDic.ContainsKey(ids))
            m_reciveUserDic.Add(ids, true);
        CheckIsOver();
    }

    void CheckIsOver()
    {
        if (m_reciveCommentDic.ContainsKey(m_reqCommentIds) && m_reciveUserDic.ContainsKey(m_reqMemberIds))
        {
            m_Action(m_reqCommentIds, m_reqMemberIds);
        }
    }
}
