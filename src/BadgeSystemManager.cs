using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's badges as the badge server (Major.BADGE_BASE) reports them: each badge's state and
/// whether it is worn, the head slots in use, and the badges owned. Requests go out with their
/// minor (10 summary, 4 activate, 2 upgrade, 6 wear, 8 take off); each Ack reads its reply in the
/// order given there and returns the result code.
/// </summary>
public class BadgeSystemManager : Singleton<BadgeSystemManager>
{
    public const byte STATE_LOCKED = 1;
    public const byte STATE_UPGRADE = 2;

    public class BadgeInfo
    {
        public byte badgeState = STATE_LOCKED;
        public byte isUsedBadge;
    }

    private Dictionary<int, BadgeInfo> m_Badges = new Dictionary<int, BadgeInfo>();

    /// <summary>
    /// Id of the badge selected in the badge scene.
    /// </summary>
    public int selectId;

    /// <summary>
    /// Zero-based head slot to the id of the badge worn there.
    /// </summary>
    public Dictionary<int, int> adornBadgeTable = new Dictionary<int, int>();

    /// <summary>
    /// Ids of the badges the player has activated, in the summary's order.
    /// </summary>
    public List<int> badgeAdornOwnList = new List<int>();

    /// <summary>
    /// A badge the summary did not list is locked and not worn.
    /// </summary>
    public BadgeInfo this[int badgeID]
    {
        get
        {
            BadgeInfo info;
            if (!m_Badges.TryGetValue(badgeID, out info))
            {
                info = new BadgeInfo();
                m_Badges[badgeID] = info;
            }
            return info;
        }
    }

    public void Clear()
    {
        m_Badges.Clear();
        adornBadgeTable.Clear();
        badgeAdornOwnList.Clear();
        selectId = 0;
    }

    public void SendMessage(int protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.BADGE_BASE, protocol, args);
    }

    /// <summary>
    /// result (int); on 0: count (int) and per badge its id (int), state (byte) and worn (byte,
    /// 1 worn), then the five bonus totals (int each) of BadgeCSVData.badgeAllAttributeValue.
    /// </summary>
    public int badgeCheckAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result != 0)
        {
            return result;
        }
        m_Badges.Clear();
        adornBadgeTable.Clear();
        badgeAdornOwnList.Clear();
        int count = 0;
        message.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int badgeID = 0;
            byte state = 0;
            byte used = 0;
            message.Pop(ref badgeID).Pop(ref state).Pop(ref used);
            BadgeInfo info = this[badgeID];
            info.badgeState = state;
            info.isUsedBadge = used;
            if (state >= STATE_UPGRADE)
            {
                badgeAdornOwnList.Add(badgeID);
            }
            if (used == 1)
            {
                SetWorn(badgeID, true);
            }
        }
        int[] values = Singleton<BadgeCSVData>.instance.badgeAllAttributeValue;
        for (int i = 0; i < values.Length; i++)
        {
            message.Pop(ref values[i]);
        }
        return result;
    }

    /// <summary>
    /// result (int); on 0 the badge is activated and owned.
    /// </summary>
    public int badgeActiveAck(Message message, int badgeID)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            this[badgeID].badgeState = STATE_UPGRADE;
            if (!badgeAdornOwnList.Contains(badgeID))
            {
                badgeAdornOwnList.Add(badgeID);
            }
        }
        return result;
    }

    /// <summary>
    /// result (int); on 0 the badge's new state (byte).
    /// </summary>
    public int badgeUpgrateAck(Message message, int badgeID)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            byte state = 0;
            message.Pop(ref state);
            this[badgeID].badgeState = state;
        }
        return result;
    }

    /// <summary>
    /// result (int); on 0 the id of the badge now worn (int).
    /// </summary>
    public int badgeUseAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            int badgeID = 0;
            message.Pop(ref badgeID);
            SetWorn(badgeID, true);
        }
        return result;
    }

    /// <summary>
    /// result (int); on 0 the id of the badge taken off (int).
    /// </summary>
    public int badgeNoUseAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            int badgeID = 0;
            message.Pop(ref badgeID);
            SetWorn(badgeID, false);
        }
        return result;
    }

    /// <summary>
    /// The badges of the dancers once all have loaded: count (byte) and per dancer the slot (byte),
    /// a badge count (byte) and the badge ids (int). They are written into the round's data as
    /// roles.{slot}.badgeArray, which DanceRole reads.
    /// </summary>
    public string badgeFinishLoadingStartDanceAck(Message message, string danceData)
    {
        message.Clear();
        JsonData json = JsonMapper.ToObject(string.IsNullOrEmpty(danceData) ? "{}" : danceData);
        if (!json.IsObject)
        {
            json = new JsonData();
            json.SetJsonType(JsonType.Object);
        }
        if (!json.ContainsKey("roles"))
        {
            json["roles"] = new JsonData();
            json["roles"].SetJsonType(JsonType.Object);
        }
        JsonData roles = json["roles"];
        byte count = 0;
        message.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte slot = 0;
            byte badgeCount = 0;
            message.Pop(ref slot).Pop(ref badgeCount);
            JsonData badges = new JsonData();
            badges.SetJsonType(JsonType.Array);
            for (int j = 0; j < badgeCount; j++)
            {
                int badgeID = 0;
                message.Pop(ref badgeID);
                badges.Add(badgeID);
            }
            string key = slot.ToString();
            if (!roles.ContainsKey(key))
            {
                roles[key] = new JsonData();
                roles[key].SetJsonType(JsonType.Object);
            }
            roles[key]["badgeArray"] = badges;
        }
        return json.ToJson();
    }

    /// <summary>
    /// Wearing a badge puts it in its head slot (BadgeCSVInfo.headShowPos); taking it off frees
    /// the slot if it still holds this badge.
    /// </summary>
    private void SetWorn(int badgeID, bool worn)
    {
        this[badgeID].isUsedBadge = (byte)(worn ? 1 : 0);
        BadgeCSVInfo csv = Singleton<BadgeCSVData>.instance[badgeID];
        if (csv == null)
        {
            return;
        }
        int slot = csv.headShowPos - 1;
        if (worn)
        {
            adornBadgeTable[slot] = badgeID;
        }
        else if (adornBadgeTable.ContainsKey(slot) && adornBadgeTable[slot] == badgeID)
        {
            adornBadgeTable.Remove(slot);
        }
    }
}
