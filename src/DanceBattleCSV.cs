/*
 * Describes one row of the dance battle table, whose list fields are semicolon-separated strings.
 * Each array getter splits its field on every access and returns a new array each time.
 * DanceBattleCSVManager exposes the rows through an int-keyed CollectionSingleton, which
 * BattleRoleControl reads with instance[4] or instance[5].
 */
using UnityEngine;

public class DanceBattleCSVModel
{
    public int id;
    public int type;
    public string pasLv;
    /// <summary>
    /// 单人表情ID
    /// </summary>
    public string defy_m;
    /// <summary>
    /// 单人表情ID
    /// </summary>
    public string defy_w;
    /// <summary>
    /// 组队舞演出效果ID
    /// </summary>
    public string defy_a;
    /// <summary>
    /// 组队舞演出效果ID
    /// </summary>
    public string defy_b;
    /// <summary>
    /// 输一方的表现
    /// </summary>
    public string lose_m;
    /// <summary>
    /// 输一方的表现
    /// </summary>
    public string lose_w;

    public int[] pasLvList
    {
        get
        {
            // int.Parse throws on any piece that is not a whole number, including an empty piece
            // left by a doubled or trailing semicolon.
            return System.Array.ConvertAll<string, int>(pasLv.Split(';'), s => int.Parse(s));
        }
    }

    public string[] defy_m_array
    {
        get
        {
            return defy_m.Split(';');
        }
    }

    public string[] defy_w_array
    {
        get
        {
            return defy_w.Split(';');
        }
    }

    public string[] defy_a_array
    {
        get
        {
            return defy_a.Split(';');
        }
    }

    public string[] defy_b_array
    {
        get
        {
            return defy_b.Split(';');
        }
    }
    
    public string[] lose_m_array
    {
        get
        {
            return lose_m.Split(';');
        }
    }

    public string[] lose_w_array
    {
        get
        {
            return lose_w.Split(';');
        }
    }
}

public class DanceBattleCSVManager : CollectionSingleton<DanceBattleCSVManager, DanceBattleCSVModel, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 2;
        }
    }
}
