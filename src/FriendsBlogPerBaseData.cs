/*
 * Splits data of one element type into separate FriendsBlogBaseData<T> stores keyed by an id. Each
 * call is routed to the store for the given id or, when none is given, to the current id set
 * through UpdateCurrentId. Stores are created on first use, and ResetDataInformation drops them
 * all. FriendsBlogCommentControl runs the comment input view. It keeps the dynamic id from view
 * creation; after the server accepts a comment, it closes the view and raises refresh events for
 * the dynamic detail and the comment list.
 */
using System;
using System.Collections.Generic;

// 针对不同元素的管理
public class FriendsBlogPerBaseData<T> : FriendsBlogBaseData
{
    /// <summary>
    /// Current id, used when a call passes none; -1, boxed as an int, means unset.
    /// </summary>
    object t = -1;
    Dictionary<object, FriendsBlogBaseData<T>> m_Dic = new Dictionary<object, FriendsBlogBaseData<T>>();
    /// <summary>
    /// Resolves a null id to the current id, logging an error if that is still -1 but continuing
    /// with it. It also creates an empty store for an unseen id, so every caller can index m_Dic
    /// directly.
    /// </summary>
    private object Check(object id)
    {
        if (id == null)
        {
            id = t;
            if (t.Equals(-1))
            {
                Singleton<LogManager>.instance.DebugLogError("current Id = -1, Please Set id ");
            }
        }
        if (!m_Dic.ContainsKey(id))
        {
            m_Dic.Add(id, new FriendsBlogBaseData<T>());
        }
        return id;
    }
    public override void UpdateCurrentId(object t)
    {
        this.t = t;
    }
    public bool AddDataInformation(object obj, T clas, object key = null, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].AddDataInformation(obj, clas, key);
    }
    public void AddDataInformationRange(object obj, List<T> cls, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].AddDataInformationRange(obj, cls);
    }
    public void InsertDataInformationRange(object obj, List<T> cls, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].InsertDataInformationRange(obj, cls);
    }
    public void InsertDataInformation(object obj, int index, T cls, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].InsertDataInformation(obj, index, cls);
    }
    public T GetDataInformation(object obj, int index, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetDataInformation(obj, index);
    }
    public List<T> GetDataInformationsRange(object obj, int index, int count, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetDataInformationsRange(obj, index, count);
    }
    public List<T> GetDataInformations(object obj, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetDataInformations(obj);
    }
    public void ClearDataInformation(object obj, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].ClearDataInformation(obj);
    }
    public void ResetDataInformation()
    {
        // Removes every per-id store, including their paging task dictionaries; later calls
        // recreate empty ones.
        m_Dic.Clear();
    }
    public int GetDataInformationCount(object obj, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetDataInformationCount(obj);
    }
    public bool CheckContains(object obj, object key, T clas, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].CheckContains(obj, key, clas);
    }
    public T GetDataInformationByObj(object obj, object key, object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetDataInformationByObj(obj, key);
    }
    public void RemoveDataInformation(object obj, object key, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].RemoveDataInformation(obj, key);
    }
    public void RemoveDataInformationByIndex(object obj, int index, object id = null)
    {
        id = this.Check(id);
        m_Dic[id].RemoveDataInformationByIndex(obj, index);
    }

    /// <summary>
    /// Paging tasks are also kept per id, so each id pages independently.
    /// </summary>
    public override Dictionary<object, CPagingTask> GetCTaskDic(object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetCTaskDic();
    }
    public override Dictionary<object, SPagingTask> GetSTaskDic(object id = null)
    {
        id = this.Check(id);
        return m_Dic[id].GetSTaskDic();
    }

}


public class FriendsBlogCommentControl : FriendsBlogSendDynamicBaseControl<FriendsBlogCommentView>
{
    int m_DynamicId;

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        this.AddCreateViewEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_CLOSE);
    }
    protected override void OnCreateView(params object[] objs)
    {
        // The dynamic to comment on comes from the create event's first argument, which must be a
        // boxed int.
        m_DynamicId = (int)objs[0];
    }
    protected override void OnInitView(params object[] objs)
    {
        if (this.acn != null)
        {
            base.OnInitView();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogComment View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    protected override void OnSendClick(params object[] objs)
    {
        // Send events from other views are ignored by comparing the sender to this control's view
        // by reference.
        if (this.acn == objs[0])
        {
            string text = (string)objs[1];
            bool isAnonymous = (bool)objs[2];
            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
            FriendsBlogMsg.OnCommentReq(m_DynamicId, ProcessInputText(text), isAnonymous, delegate (bool success)
            {
                if (success)
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_DYNAMIC_COMMENT_SUCCESS, -250);
                    OnCloseClick();
                    // The detail refresh and FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND with
                    // CommentType.Comment let the comment list reload its Comment tab when it
                    // shows this dynamic.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_DYDETAIL_REFRESH, m_DynamicId);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, m_DynamicId, CommentType.Comment);
                }
            });
        }
    }

}
