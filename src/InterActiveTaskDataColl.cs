/*
 * List collections used by the task window. The reward collection offers a helper that returns
 * distinct item codes in first-seen order. The task collection keeps its own selected index and
 * sorts tasks by state priority, then by type.
 */
using System.Collections.Generic;

public class InterActiveRewardDataColl : DataCollectionL<InterActiveRewardInfo>
{
    public List<int> GetItemCodes()
    {
        List<int> itemCodes = new List<int>();
        for (int i = 0; i < _infomation.Count; i++)
        {
            int itemCode = GetDataValueAt(i).M_ItemCode;
            if (!itemCodes.Contains(itemCode))
                itemCodes.Add(itemCode);
        }
        return itemCodes;
    }
}

/// <summary>
/// InterActiveTaskDataColl :   
/// Function: 互动任务数据集合
/// </summary>
public class InterActiveTaskDataColl : DataCollectionL<InterActiveTaskInfo>
{
    /// <summary>
    /// -1 means no selection, which is the value ClearSelectIndex restores.
    /// </summary>
    private int m_SelectIndex = -1;

    // 该属性表示去除或获取被选中一个项的序号
    public override int selectIndex
    {
        set
        {
            m_SelectIndex = value;
        }

        get
        {
            return m_SelectIndex;
        }
    }

    private int GetLevel(TaskState taskState)
    {
        switch (taskState)
        {
            case TaskState.Accomplish:
                return 3 * 1000;
            case TaskState.NotAccept:
                return 2 * 1000;
            case TaskState.OnGoing:
                return 1 * 1000;
            default:
                return 0;
        }
    }

    public void SortByTaskState()
    {
        // Sorts in descending order of state weight plus type value: Accomplish before NotAccept
        // before OnGoing before others, and within a state the higher type value first. List.Sort
        // is unstable, so rows with equal scores may swap.
        _infomation.Sort((x, y) =>
        {
            // Subtracting the two enum-cast scores yields an int, y minus x, which gives the
            // descending order.
            return (InterActiveTaskType)(GetLevel(y.M_TaskState) + (int)y.M_TaskType) - (InterActiveTaskType)(GetLevel(x.M_TaskState) + (int)x.M_TaskType);
        });
    }
}
