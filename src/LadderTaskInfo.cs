/// <summary>
/// 任务类型
///     1：在战场中连杀玩家数
///     2：有效对战某个职业（仅限男女战士）男帅。
///     3：仅在某副本类型的地图（中等爵位场）或是宫廷演武中进入战场1次
///     4：在战场中以某个阵营获得胜利
///     5：在战场中获得某段分数以上
///     6：在练武场中获得某号以内
///     7：在排位赛里退出游戏加的积分
///     8：结婚送积分
/// </summary>
public class LadderTaskInfo
{
    /// <summary>
    /// Status moves from Doing to Over when LadderTaskData.UpdateTask sees progress reach the model
    /// quantity. It moves to GetScore when the box is clicked, and back to Over if the reward
    /// dialog is dismissed.
    /// </summary>
    private TaskStatus m_TaskStatus;
    private int m_TaskId;//排位赛任务ID
    private int m_CurNum;//当前已完成的数量

    public enum TaskStatus
    {
        Doing = 0,
        Over = 1,
        GetScore = 2
    }

    /// <summary>
    /// The parameterless and status-only constructors leave the task ID at 0 until SetInfo supplies
    /// it.
    /// </summary>
    public LadderTaskInfo() { }

    public LadderTaskInfo(int taskId)
    {
        this.m_TaskId = taskId;
        this.m_CurNum = 0;
        this.m_TaskStatus = TaskStatus.Doing;
    }

    public LadderTaskInfo(TaskStatus status)
    {
        m_TaskStatus = status;
    }

    public void SetInfo(int id, int cur, TaskStatus status)
    {
        m_TaskId = id;
        m_CurNum = cur;
        m_TaskStatus = status;
    }

    public void UpdateNum(int curNum)
    {
        m_CurNum = curNum;
    }

    public void UpdateStatus(TaskStatus status)
    {
        m_TaskStatus = status;
    }

    public int M_TaskId
    {
        get { return m_TaskId; }
    }

    public TaskStatus M_TaskStatus
    {
        get
        {
            return m_TaskStatus;
        }
    }

    /// <summary>
    /// 得到积分
    /// </summary>
    public int M_Score
    {
        // This and each derived property below look up the LadderTaskModel row on every read, so
        // the task ID must have a row in that table.
        get { return Singleton<LadderTaskModel>.instance[m_TaskId].integral; }
    }

    /// <summary>
    /// 得到任务名称
    /// </summary>
    public string M_TaskName
    {
        get { return Singleton<LadderTaskModel>.instance[m_TaskId].dbname; }
    }

    /// <summary>
    /// 得到当前已完成的数量
    /// </summary>
    public int M_CurNum
    {
        get { return m_CurNum; }
    }

    /// <summary>
    /// 未开启的宝箱
    /// </summary>
    public string M_QualityCloseBox
    {
        // Sprite names append GetQuality(), which is the quality plus one. For example, quality 2
        // gives Baoxiang03 when closed and Baoxiang03k when opened.
        get { return "Baoxiang0" + Singleton<LadderTaskModel>.instance[m_TaskId].GetQuality(); }
    }

    /// <summary>
    /// 开启后的宝箱
    /// </summary>
    public string M_QualityOpenBox
    {
        get { return "Baoxiang0" + Singleton<LadderTaskModel>.instance[m_TaskId].GetQuality() + "k"; }
    }

    /// <summary>
    /// D图标
    /// </summary>
    public string M_D_Icon
    {
        get { return "texiao" + Singleton<LadderTaskModel>.instance[m_TaskId].GetQuality(); }
    }

    /// <summary>
    /// 背景图标
    /// </summary>
    public string M_Progress_Tex
    {
        get { return "qianzhitu" + Singleton<LadderTaskModel>.instance[m_TaskId].GetQuality(); }
    }

    /// <summary>
    /// 标题背景
    /// </summary>
    public string M_TaskName_D
    {
        get { return "di" + Singleton<LadderTaskModel>.instance[m_TaskId].GetQuality(); }
    }
}
