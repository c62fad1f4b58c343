/*
 * Batches lookups of several ids into one reply. On the request event, OnGetInfor wraps the id
 * list and up to three extra arguments in a Task, and Start asks for each id through
 * GetReqInformationAction. Each per-id message ack goes through OnMsgAck, which adds the id to the
 * shared m_reqIds list and checks the pending tasks. A task whose ids have all arrived takes them
 * out of m_reqIds and raises the ack event with the original list and extras. Subclasses pick the
 * three events and the per-id request; the base defaults are all SOCKET_CONNECT_SUCESS.
 */
using System;
using System.Collections.Generic;

public class BaseDataGetControl : BaseControl
{
    /// <summary>
    /// Tasks still waiting for acks, in creation order.
    /// </summary>
    List<Task> m_tasks = new List<Task>();
    /// <summary>
    /// Ids acked but not yet claimed by a finished task, shared by all tasks; duplicates are kept,
    /// one entry per ack.
    /// </summary>
    List<long> m_reqIds = new List<long>();

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEventReq(),OnGetInfor);
        AddCustomerEvent(GameEventMSGAck(),OnMsgAck);
    }

    protected override void OnInit()
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    protected void OnMsgAck(params object[] objs)
    {
        long receiveId = 0;
        // The id arrives boxed, so its string form is parsed; if that fails it is unboxed as an
        // int.
        if (!long.TryParse(objs[0].ToString(), out receiveId))
            receiveId = (int)objs[0];
        m_reqIds.Add(receiveId);
        // At most one task completes per ack because of the break. If that task's IsDone returns
        // true, it has already fired its ack and removed its ids from m_reqIds.
        for (int i = 0; i < m_tasks.Count; i++)
        {
            if (m_tasks[i].IsDone(m_reqIds))
            {
                m_tasks.RemoveAt(i);
                break;
            }
        }
    } 

    /// <summary>
    /// objs[0] must be a List&lt;long&gt;; positions 1 to 3 are optional and default to null. The
    /// same list object is handed back in the ack, so callers can match replies by reference.
    /// </summary>
    protected void OnGetInfor(params object[] objs)
    {
        List<long> ids = (List<long>)objs[0];
        object extraArg1 = objs.Length > 1 ? objs[1] : null;
        object extraArg2 = objs.Length > 2 ? objs[2] : null;
        object extraArg3 = objs.Length > 3 ? objs[3] : null;
        // An empty list gets its ack at once. A task with no ids would only be checked when some
        // unrelated ack arrived.
        if (ids.Count == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEventAck(), ids, extraArg1, extraArg2, extraArg3);
            return;
        }
        // The ack event and request delegate are set before Start, because Start calls
        // ReqInformation for every id. The task is added to m_tasks before Start, so an ack raised
        // during Start can find it.
        Task task = new Task();
        task.Init(ids, extraArg1,extraArg2,extraArg3);
        task.gameEventAck = GameEventAck();
        task.ReqInformation = GetReqInformationAction;
        m_tasks.Add(task);
        task.Start();
    }

    protected virtual GameEvent GameEventReq()
    {
        return GameEvent.SOCKET_CONNECT_SUCESS;
    }

    protected virtual GameEvent GameEventAck()
    {
        return GameEvent.SOCKET_CONNECT_SUCESS;
    }

    protected virtual GameEvent GameEventMSGAck()
    {
        return GameEvent.SOCKET_CONNECT_SUCESS;
    }

    /// <summary>
    /// The base does nothing here; each subclass forwards the id to its BaseData cache.
    /// </summary>
    protected virtual void GetReqInformationAction(long id) { }

    /// <summary>
    /// One batched request: the id list, the extras to echo back and the event to fire when every
    /// id is acked.
    /// </summary>
    public class Task
    {
        private List<long> m_ids;
        private object m_extraArg1;
        private object m_extraArg2;
        private object m_extraArg3;
        public Action<long> ReqInformation;
        public GetInforDel GetInformation;
        public GameEvent gameEventAck;
        public Task(){}

        public void Init(List<long> ids, object extraArg1,object extraArg2,object extraArg3)
        {
            m_ids = ids;
            m_extraArg1 = extraArg1;
            m_extraArg2 = extraArg2;
            m_extraArg3 = extraArg3;
        }

        public void Start()
        {
            foreach (var item in m_ids)
            {
                ReqInformation(item);
            }
        }

        /// <summary>
        /// Done only if every id in m_ids is present in receiveId. In that case one occurrence of
        /// each is removed, so ids acked for other tasks stay. For example, with m_ids {3,5} and
        /// receiveId [5,3,7], the result is true and [7] is left. An empty m_ids counts as done.
        /// </summary>
        public bool IsDone(List<long> receiveId)
        {
            bool isAllRecived = true;
            foreach (var item in m_ids)
            {
                if (!receiveId.Contains(item))
                {
                    isAllRecived = false;
                    break;
                }
            }

            if (isAllRecived)
            {
                foreach (var item in m_ids)
                {
                    receiveId.Remove(item);
                }
                // Fires with m_ids itself, the same list the requester passed in.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEventAck, m_ids, m_extraArg1, m_extraArg2, m_extraArg3); 
            }
            return isAllRecived;
        }

        public delegate object GetInforDel(long id);
    }
}


/// <summary>
/// Fetches blog details. Each id goes to FriendsBlogDynamicDetailData, whose cache hits raise
/// FRIENDSBLOG_MSG_ACK, the message ack this control listens for.
/// </summary>
public class FriendsBlogDynamicDetailControl : BaseDataGetControl
{
    protected override GameEvent GameEventAck()
    {
        return GameEvent.FRIENDSBLOG_GETBLOGDETAIL_ACK;    
    }

    protected override GameEvent GameEventReq()
    {
        return GameEvent.FRIENDSBLOG_GETBLOGDETAIL;
    }

    protected override GameEvent GameEventMSGAck()
    {
        return GameEvent.FRIENDSBLOG_MSG_ACK;
    }

    protected override void GetReqInformationAction(long id)
    {
        DataShortcut.M_FriendsBlogDynamicDetailData.ReqInformation(id);
    }
}

/// <summary>
/// Fetches blog users through FriendsBlogUserData; cache hits raise FRIENDSBLOGUSER_MSG_ACK, which
/// matches GameEventMSGAck here.
/// </summary>
public class FriendsBlogUserControl : BaseDataGetControl
{
    protected override GameEvent GameEventAck()
    {
        return GameEvent.FRIENDSBLOGUSER_GETUSER_ACK;
    }

    protected override GameEvent GameEventReq()
    {
        return GameEvent.FRIENDSBLOGUSER_GETUSER;
    }

    protected override GameEvent GameEventMSGAck()
    {
        return GameEvent.FRIENDSBLOGUSER_MSG_ACK;
    }

    protected override void GetReqInformationAction(long id)
    {
        DataShortcut.M_FriendsBlogUserData.ReqInformation(id);
    }

}


/// <summary>
/// Fetches comment-like flags through FriendsBlogCommentIsLikeData; its
/// FRIENDSBLOGCOMMENTISLIKE_MSG_ACK matches this control's message ack.
/// </summary>
public class FriendsBlogCommentIsLikeControl : BaseDataGetControl
{
    protected override GameEvent GameEventAck()
    {
        return GameEvent.FRIENDSBLOGCOMMENTISLIKE_GETDATA_ACK;
    }

    protected override GameEvent GameEventReq()
    {
        return GameEvent.FRIENDSBLOGCOMMENTISLIKE_GETDATA;
    }

    protected override GameEvent GameEventMSGAck()
    {
        return GameEvent.FRIENDSBLOGCOMMENTISLIKE_MSG_ACK;
    }

    protected override void GetReqInformationAction(long id)
    {
        DataShortcut.M_FriendsBlogCommentIsLikeData.ReqInformation(id);
    }

}


/// <summary>
/// Fetches blog dynamic data through FriendsBlogDynamicDetailDynamicData, matching on
/// FRIENDSBLOGDYNAMICDATA_MSG_ACK.
/// </summary>
public class FriendsBlogDynamicDetailDynamicControl : BaseDataGetControl
{
    protected override GameEvent GameEventAck()
    {
        return GameEvent.FRIENDSBLOGDYNAMICDATA_GETDATA_ACK;
    }

    protected override GameEvent GameEventReq()
    {
        return GameEvent.FRIENDSBLOGDYNAMICDATA_GETDATA;
    }

    protected override GameEvent GameEventMSGAck()
    {
        return GameEvent.FRIENDSBLOGDYNAMICDATA_MSG_ACK;
    }

    protected override void GetReqInformationAction(long id)
    {
        DataShortcut.M_FriendsBlogDynamicDetailDynamicData.ReqInformation(id);
    }

}
