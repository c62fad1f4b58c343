/*
 * Paging machinery for list controllers. For each data key, a subclass registers a client task
 * and, optionally, a server task. The client task turns rows already cached into page requests,
 * and the server task fetches more rows. The dictionaries that hold the tasks come from the
 * attached data object for the current id, so each id has its own set. Touch events from the owned
 * view feed both tasks, which compare the touched index against row counts. Server replies go
 * through CheckAfterSever, which releases the server task and has the client task request its
 * current page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PagingViewControl<T> : BaseViewControl<T> where T : PagingView
{
    protected int m_InitPage;
    /// <summary>
    /// Current owner id (the member id for the ice box list). It is set only through
    /// AddTasksEventById and used on every task lookup.
    /// </summary>
    protected object id;
    protected abstract Dictionary<object, CPagingTask> GetCTasks(object id);
    private Dictionary<object, CPagingTask> _C_TASKS
    {
        get { return GetCTasks(id); }
    }

    protected abstract Dictionary<object, SPagingTask> GetSTasks(object id);
    private Dictionary<object, SPagingTask> _S_TASKS
    {
        get { return GetSTasks(id); }
    }



    protected virtual void AddTasksEventById(object id)
    {
        this.id = id;
        AddAllTask();
    }

    public abstract void AddAllTask();

    protected void AddCTask(object obj, Action<int, int, int> reqAction, Func<int> getNumFunc, int perPage = 10, int initPage = 0)
    {
        var data = new CPagingTask();
        data.SetInitData(getNumFunc, reqAction, perPage, initPage);
        Singleton<LogManager>.instance.DebugLog("ADDTASK:" + obj + " ---- id"+id);
        // An existing key keeps its old task, and the new one is dropped.
        if (!_C_TASKS.ContainsKey(obj))
            _C_TASKS.Add(obj, data);
    }

    protected void AddSTask(object obj, Action<int> act, Func<int> getNumFunc, int initPage = 0)
    {
        var data = new SPagingTask();
        data.SetInitData(getNumFunc, act, initPage);
        if (!_S_TASKS.ContainsKey(obj))
            _S_TASKS.Add(obj, data);
    }

    protected void RemoveCTask(object obj)
    {
        if (_C_TASKS.ContainsKey(obj))
            _C_TASKS.Remove(obj);
    }

    protected void RemoveSTask(object obj)
    {
        if (_S_TASKS.ContainsKey(obj))
            _S_TASKS.Remove(obj);
    }

    /// <summary>
    /// Rows per client page, used by subclasses for their first request.
    /// </summary>
    protected int m_CPer = 10;
    protected void OnItemTouch(params object[] objs)
    {
        // Touches from any view other than acn are ignored.
        if (objs[1] != acn)
            return;
        var index = (int)objs[0];
        object obj = objs[2];

        // For the same touch, the server check runs before the client check.
        if (_S_TASKS != null && _S_TASKS.ContainsKey(obj))
            _S_TASKS[obj].CheckNext(index);

        if (_C_TASKS != null && _C_TASKS.ContainsKey(obj))
            _C_TASKS[obj].CheckNext(index);
    }
    protected void CheckAfterSever(object obj, bool connectSuc, bool haveDataCount)
    {
        bool result = connectSuc && haveDataCount;

        // Equivalent to result || !connectSuc. Success with no rows calls neither helper, so the
        // server task stays marked as requesting and sends no further pages. A failure releases
        // the server task and steps its page back.
        if (result || (!result && !connectSuc))
        {
            GetSNextSuc(obj, connectSuc);
        }

        if (result)
        {
            ReqCurCpage(obj);
        }
    }

    void GetSNextSuc(object obj, bool suc)
    {
        if (_S_TASKS.ContainsKey(obj))
            _S_TASKS[obj].GetNext(suc);
    }

    void ReqCurCpage(object obj)
    {
        if (_C_TASKS != null && _C_TASKS.ContainsKey(obj))
            _C_TASKS[obj].ReqPage();
    }

    protected void ResetCPage(object obj)
    {
        if (_C_TASKS != null && _C_TASKS.ContainsKey(obj))
            _C_TASKS[obj].Reset();
    }

    protected void ResetSPage(object obj)
    {
        if (_S_TASKS.ContainsKey(obj))
            _S_TASKS[obj].Reset();
    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_ITEMTOUCH, OnItemTouch);
    }

    protected override void OnInit()
    {

    }
}

public abstract class PagingViewControl<T, T2> : PagingViewControl<T> where T : PagingView
                                                        where T2: FriendsBlogBaseData
{
    protected T2 _data;

    protected void AttachData(T2 t2)
    {
        _data = t2;
    }

    protected override Dictionary<object, CPagingTask> GetCTasks(object id)
    {
        return _data.GetCTaskDic(id);
    }

    protected override Dictionary<object, SPagingTask> GetSTasks(object id)
    {
        return _data.GetSTaskDic(id);
    }

    /// <summary>
    /// The base call registers the tasks before the data object switches to the new id.
    /// </summary>
    protected override void AddTasksEventById(object id)
    {
        base.AddTasksEventById(id);
        _data.UpdateCurrentId(id);
    }
}

public class CPagingTask : PagingTask
{
    protected int m_PerPage;
    public override void CheckNext(int index)
    {
        // Requests the next page once the touch passes the middle of the current page. For
        // example, with perPage 10 and initPage 0, index 6 qualifies on page 0 and index 16 on
        // page 1.
        if (m_IsOpen && index > m_PerPage * 0.5f + (m_CurPage - m_InitPage) * m_PerPage)
        {
            ReqNextPage();
        }
    }

    public void ReqNextPage()
    {
        // The page advances before ReqPage checks for rows, so it stays advanced when there are
        // none.
        m_CurPage++;
        ReqPage();
    }

    public void ReqPage()
    {
        int dataIndex = -1;
        int range = -1;
        GetDataToPage(m_CurPage, out dataIndex, out range);
        Singleton<LogManager>.instance.DebugLogError("Do Client Page :" + m_CurPage +  " dataIndex:" + dataIndex + " range :" + range);
        // Both outputs are set together, so the action runs only when the page has rows.
        if (range != -1 || dataIndex != -1)
            OnAction(m_CurPage, dataIndex, range);
    }

    /// <summary>
    /// Maps a page to a start index and a length in the cached rows. For example, page 1 with
    /// perPage 10 and 14 rows gives index 10 and range 4. With 10 rows or fewer, both stay -1.
    /// </summary>
    protected void GetDataToPage(int page, out int index, out int range)
    {
        var tNum = GetNum();
        int c = (page - m_InitPage) * m_PerPage;
        index = -1;
        range = -1;
        if (tNum > c)
        {
            index = c;
            range = tNum - c < m_PerPage ? tNum - c : m_PerPage;
            Singleton<LogManager>.instance.DebugLogError("-- get data to page : " + page + " total :" + tNum + " index:" + index + " range :" + range);
        }
    }

    public override void GetNext(bool suc)
    {
        Singleton<LogManager>.instance.DebugLogError("get Client result " + suc);
        if (!suc)
        {
            ReduceCurPage();
        }
    }

    public void SetInitData(Func<int> numFunc, Action<int, int, int> func, int perpage = 10, int initPage = 0)
    {
        m_InitPage = initPage;
        m_PerPage = perpage;
        OnAction = func;
        GetNum = numFunc;
    }

    private Action<int, int, int> OnAction;
}

public class SPagingTask : PagingTask
{
    public override void Reset()
    {
        base.Reset();
        _isReq = false;
    }

    public override void CheckNext(int index)
    {
        if (m_IsOpen)
        {
            if (!_isReq)
            {
                // Fetches more once the touch comes within m_lastReqNum rows of the end. For
                // example, with 30 cached rows, index 21 or above triggers a fetch.
                if (index > GetNum() - m_lastReqNum)
                {
                    // Set before the call, so further touches send nothing until GetNext or Reset
                    // clears it.
                    _isReq = true;
                    m_CurPage++;
                    Singleton<LogManager>.instance.DebugLogError("Do Server Page :" + m_CurPage);
                    OnAction(m_CurPage);
                }
            }
        }
    }

    public override void GetNext(bool suc)
    {
        Singleton<LogManager>.instance.DebugLogError("get Server result " + suc);
        _isReq = false;
        if (!suc)
        {
            ReduceCurPage();
        }
    }

    bool _isReq;
    public void SetInitData(Func<int> numFunc, Action<int> act, int initPage = 0)
    {
        m_InitPage = initPage;
        GetNum = numFunc;
        OnAction = act;
    }
    private Action<int> OnAction;
}

public abstract class PagingTask
{
    protected bool m_IsOpen = true;
    protected int m_lastReqNum = 10;
    protected int m_CurPage;
    protected int m_InitPage;
    protected Func<int> GetNum;
    public abstract void CheckNext(int index);
    public abstract void GetNext(bool suc);
    public void ReduceCurPage()
    {
        // The page never drops below the initial page.
        if (m_CurPage > m_InitPage)
            m_CurPage -= 1;
        Singleton<LogManager>.instance.DebugLogError("ReduceCurPage :" + m_CurPage);
    }

    public virtual void Reset()
    {
        m_CurPage = m_InitPage;
    }

    public void SetOpen(bool open)
    {
        m_IsOpen = open;
    }

}
