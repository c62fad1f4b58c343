using System.Collections.Generic;

/// <summary>
/// State of the prize wheel. turnInfoList[0] is the wheel as it stands; each spin reply appends
/// one entry a spin, and the win dialogs remove the entries before the last one, so the last result
/// becomes the wheel's state.
/// </summary>
public class CasinoData : BaseData
{
    public enum TurnTableType
    {
        Normal,
        Gold
    }

    /// <summary> An item given besides the prize. </summary>
    public class ExtraItemNode
    {
        public int itemCode;
        public int itemCount;
    }

    public class TrunTableInfo
    {
        public TurnTableType tableType;
        public TurnTableType next_tableType;
        /// <summary> Spins made on the wheel so far. </summary>
        public int spendsTimes;
        public int winnerGrid;
        public int itemCode;
        public int itemCount;
        public int daysLimit;
        public int timesLimit;
        /// <summary> 0 when the prize is kept; otherwise the item it is turned into. </summary>
        public int resolveItemCode;
        public int resolveTimes;
        public ExtraItemNode extraNode = new ExtraItemNode();
    }

    public class RankNode
    {
        public int ranking;
        public string nickName = string.Empty;
        public int cost;
    }

    public List<TrunTableInfo> turnInfoList = new List<TrunTableInfo>();
    /// <summary> Extra items of a ten-spin, summed by item code. </summary>
    public Dictionary<int, ExtraItemNode> extraItemNodeDictionary = new Dictionary<int, ExtraItemNode>();
    public List<RankNode> rankList = new List<RankNode>();
    public int exchangeItemCount;
    /// <summary> Seconds until the next free spin. </summary>
    public int updateTime;
    /// <summary> Seconds until the event ends. </summary>
    public int activeRemindTime;
    /// <summary> True after a single spin, false after a ten-spin. </summary>
    public bool isTurnOneAck;
    public int rank_self_ranking;
    public string rank_self_nickName = string.Empty;
    public int rank_self_cost;
    public int rankBeginIndex;
    public int rankEndIndex;

    public void SetRankData(int beginIndex, int endIndex)
    {
        rankBeginIndex = beginIndex;
        rankEndIndex = endIndex;
    }

    /// <summary> The wheel state now follows the single spin's result. </summary>
    public void RemoveOneTableInfo()
    {
        if (turnInfoList.Count > 1)
        {
            turnInfoList.RemoveAt(0);
        }
    }

    /// <summary> The wheel state now follows the last of the ten results. </summary>
    public void RemoveTenTableInfo()
    {
        if (turnInfoList.Count > 1)
        {
            turnInfoList.RemoveRange(0, turnInfoList.Count - 1);
        }
        extraItemNodeDictionary.Clear();
    }

    public void AddExtraItem(int itemCode, int itemCount)
    {
        if (itemCode == 0)
        {
            return;
        }
        ExtraItemNode node;
        if (!extraItemNodeDictionary.TryGetValue(itemCode, out node))
        {
            node = new ExtraItemNode();
            node.itemCode = itemCode;
            extraItemNodeDictionary.Add(itemCode, node);
        }
        node.itemCount += itemCount;
    }

    public void Clear()
    {
        turnInfoList.Clear();
        extraItemNodeDictionary.Clear();
        rankList.Clear();
        isTurnOneAck = false;
    }

    public void Reset()
    {
        Clear();
        exchangeItemCount = 0;
        updateTime = 0;
        activeRemindTime = 0;
        rank_self_ranking = 0;
        rank_self_nickName = string.Empty;
        rank_self_cost = 0;
    }
}
