using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务数据管理
/// </summary>
public class LadderTaskData : BaseData {
    /// <summary>
    /// 任务个数
    /// </summary>
    public const int TASK_NUM = 3;

    /// <summary>
    /// 任务列表
    /// </summary>
    private List<LadderTaskInfo> m_TaskList = new List<LadderTaskInfo>();

    /// <summary>
    /// 刷新次数
    /// </summary>
    private int m_RefreshCnt;

    /// <summary>
    /// 当前任务Item的索引
    /// </summary>
    private int selectIndex;

    /// <summary>
    /// 玩家积分
    /// </summary>
    private int m_Score;

    /// <summary>
    /// 设置当前任务Item 的索引
    /// </summary>
    /// <param name="val"></param>
    public void SetSelectIndex(int val)
    {
        selectIndex = val;
    }

    /// <summary>
    /// 得到当前任务Item的索引
    /// </summary>
    /// <returns></returns>
    public int GetSelectIndex()
    {
        return selectIndex;
    }

    /// <summary>
    /// 是否有刷新次数
    /// </summary>
    /// <returns></returns>
    public bool HaveRefreshCnt()
    {
        return m_RefreshCnt > 0;
    }

    /// <summary>
    /// 得到当前刷新次数
    /// </summary>
    /// <returns></returns>
    public int GetRefreshCnt()
    {
        return m_RefreshCnt;
    }

    /// <summary>
    /// 设置当前刷新次数
    /// </summary>
    /// <param name="cnt"></param>
    public void SetRefreshCnt(int cnt)
    {
        m_RefreshCnt = cnt;
    }

    /// <summary>
    /// 刷新一次
    /// </summary>
    public void UserRefresh()
    {
        m_RefreshCnt--;
    }

    /// <summary>
    /// 通过索引得到任务
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public LadderTaskInfo GetTaskByIndex(int index)
    {
        // Indices at or past the end give null instead of throwing. Negative indices are not
        // checked, and the -1 set by Reset throws here.
        return m_TaskList.Count > index ? m_TaskList[index] : null;
    }

    /// <summary>
    /// 通过指定ID得到任务
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private LadderTaskInfo GetTaskById(int id)
    {
        for (int i = 0; i < m_TaskList.Count; i++)
        {
            if (m_TaskList[i].M_TaskId == id)
            {
                return m_TaskList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 更新任务
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="num"></param>
    public void UpdateTask(int taskId,int num)
    {
        LadderTaskInfo info = GetTaskById(taskId);
        // Throws if taskId is not in the list, because GetTaskById returns null.
        info.UpdateNum(num);
        // The status only goes forward to Over here; a smaller num never moves it back to Doing.
        if (num >= Singleton<LadderTaskModel>.instance[taskId].quantity)
        {
            info.UpdateStatus(LadderTaskInfo.TaskStatus.Over);
        }
    }

    /// <summary>
    /// 更新任务
    /// </summary>
    /// <param name="index"></param>
    /// <param name="task"></param>
    public void UpdateTask(int index,LadderTaskInfo task)
    {
        m_TaskList[index] = task;
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="task"></param>
    public void AddTask(LadderTaskInfo task)
    {
        m_TaskList.Add(task);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        m_TaskList.Clear();
        // -1 marks that no task is selected.
        selectIndex = -1;
    }

    /// <summary>
    /// 移除任务
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAt(int index)
    {
        m_TaskList.RemoveAt(index);
    }

    /// <summary>
    /// 得到可领取的奖励索引列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetCanGetTaskIndexs()
    {
        // Holds list positions, not task IDs. Positions change after RemoveAt.
        List<int> indexList = new List<int>();
        for (int i = 0; i < m_TaskList.Count; i++)
        {
            if (m_TaskList[i].M_TaskStatus == LadderTaskInfo.TaskStatus.Over)
            {
                indexList.Add(i);
            }
        }
        return indexList;
    }

    /// <summary>
    /// 设置玩家积分
    /// </summary>
    /// <param name="score"></param>
    public void SetLadderScore(int score)
    {
        m_Score = score;
        // Every change of the score is also sent out as an event, even when the value is the same.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_CREDITSCHANGE, new object[] { score });
    }

    /// <summary>
    /// 得到玩家积分
    /// </summary>
    /// <returns></returns>
    public int GetLadderScore()
    {
        return m_Score;
    }

    /// <summary>
    /// 更新任务状态
    /// </summary>
    /// <param name="index"></param>
    /// <param name="status"></param>
    public void UpdateTaskStatus(int index,LadderTaskInfo.TaskStatus status)
    {
        m_TaskList[index].UpdateStatus(status);
    }
}
