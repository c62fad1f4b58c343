/*
 * Keeps one watcher entry per room slot, with display text, background sprite name and state
 * derived from the slot's state. AddWacth creates or overwrites an entry and stores it, and
 * RemoveWacth turns an existing entry back into an open slot in place. WacthCount counts occupied
 * slots from index 4 up, leaving out slots 0 to 3.
 */
using System.Collections.Generic;

public class WacthDataCollection : CollectionSingleton<WacthDataCollection, WacthPlayerInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    //统计真实观看人数(排除夫妻)
    private int m_WacthCount;

    public WacthDataCollection()
    {

    }

    /// <summary>
    /// 添加观看者
    /// </summary>
    public void AddWacth(int slot, SLOT_STATE state)
    {
        int count = base.count;
        Singleton<LogManager>.instance.DebugLogError("WacthDataCollection.count " + count);

        // An existing entry is reused and overwritten; a new one is made only when the slot isn't
        // present.
        WacthPlayerInfo wacthinfo = this[slot];
        if (!ContainsKey(slot))
        {
            wacthinfo = new WacthPlayerInfo();
        }
        wacthinfo.m_SlotContent = SetContent(slot, state);
        wacthinfo.m_Slot = slot;
        wacthinfo.m_SlotBG = SetBGSprite(state);
        wacthinfo.m_state = state;

        AddInformation(slot, wacthinfo);
    }
    
    /// <summary>
    /// 移除观看者，主妇是不能被移除的
    /// </summary>
    public void RemoveWacth(int slot)
    {
        WacthPlayerInfo wacthinfo = this[slot];

        // Absent slots are left alone; present ones stay in the collection with empty text and
        // open state instead of being removed.
        if (ContainsKey(slot))
        {
            wacthinfo.m_SlotContent = string.Empty;
            wacthinfo.m_Slot = slot;
            wacthinfo.m_SlotBG = SetBGSprite(SLOT_STATE.SLOT_OPEN);
            wacthinfo.m_state = SLOT_STATE.SLOT_OPEN;
        }
    }

    /// <summary>
    /// 设置观看者的位置的名称
    /// </summary>
    private string SetContent(int slot, SLOT_STATE state)
    {
        switch (state)
        {
            case SLOT_STATE.SLOT_USER:
                RoomData roomdata = DataShortcut.M_RoomData;
                string str = string.Empty;
                // In a world room the nickname gets a dot and the server name for the user's GS
                // code, e.g. nickname nick on server S1 gives nick.S1.
                if (roomdata.isWorldRoom())
                {
                    str = "." + Singleton<ServerManager>.instance.GetServerNameByGSCode(roomdata.GetUserDetail((byte)slot).M_GSCode);
                }
                return roomdata.GetNickName(slot) + str;
            case SLOT_STATE.SLOT_CLOSE:
                return UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_CLOSE];
            case SLOT_STATE.SLOT_OPEN:
                return string.Empty;
            default:
                Singleton<LogManager>.instance.DebugLogError("SetWacthName() isError");
                return string.Empty;
        }
    }
    
    /// <summary>
    /// 获取观看者的背景图
    /// </summary>
    private string SetBGSprite(SLOT_STATE state)
    {
        // Only SLOT_CLOSE maps to Close; open, user and any other state map to Open.
        switch (state)
        {
            case SLOT_STATE.SLOT_OPEN:
                return "Open";
            case SLOT_STATE.SLOT_CLOSE:
                return "Close";
            default:
                return "Open";
        }
    }

    /// <summary>
    /// 统计真实观众(夫妻不算)
    /// </summary>
    public int WacthCount()
    {
        m_WacthCount = 0;
        foreach (KeyValuePair<int,WacthPlayerInfo> kv in _informations)
        {
            // Slots below 4 never count. Example: users in slots 1, 4 and 5 with slot 6 closed
            // gives 2.
            if (kv.Key >= 4 && kv.Value.m_state == SLOT_STATE.SLOT_USER)
            {
                m_WacthCount++;
            }
        }
        return m_WacthCount;
    }

    /// <summary>
    /// 清空观看数据
    /// </summary>
    public override void Clear()
    {
        base.Clear();
    }
}
