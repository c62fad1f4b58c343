using System;

public class LadderTaskModel : CollectionSingleton<LadderTaskModel, LadderTaskTable, int>
{
    /// <summary>
    /// The collection is keyed by the field at index 1 of the table row, as the base collection
    /// defines it.
    /// </summary>
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

public class LadderTaskTable
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int taskID;
    /// <summary>
    /// 任务名称
    /// </summary>
    public string dbname;
    /// <summary>
    ///  任务类型
    ///1：在战场中连杀玩家数
    ///2：有效对战某个职业（仅限男女战士）男帅。
    ///3：仅在某副本类型的地图（中等爵位场）或是宫廷演武中进入战场1次
    ///4：在战场中以某个阵营获得胜利
    ///5：在战场中获得某段分数以上
    ///6：在练武场中获得某号以内
    ///7：在排位赛里退出游戏加的积分
    ///8：结婚送积分
    /// </summary>
    public int type;
    /// <summary>
    /// 任务要求
    /// </summary>
    public int quantity;
    /// <summary>
    /// 任务品质
    ///0白色
    ///1绿色
    ///2蓝色
    ///3紫色
    ///4橙色
    /// </summary>
    public int quality;
    /// <summary>
    /// 任务奖励基础积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 任务奖励加倍数
    /// </summary>
    public string Double;
    /// <summary>
    /// 加倍消耗
    /// </summary>
    public string spend;
    /// <summary>
    /// 任务提示
    /// </summary>
    public int paramtype;
    /// <summary>
    /// 备用
    /// </summary>
    public int num1;

    public string[] M_Double
    {
        // Split on ';' on every read; the claim code reads entries 0 to 2, so there must be at
        // least three.
        get { return Double.Split(';'); }
    }

    public string[] M_Spend { get { return spend.Split(';'); } }

    public int GetQuality()
    {
        // Shifts the 0-based quality to 1-based for sprite names, for example 0 (white) gives 1.
        return quality + 1;
    }
}
