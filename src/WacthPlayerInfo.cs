/// <summary>
/// Holds one room slot's watcher data and derives display flags from it. Slots 0 and 1 count as
/// lover seats and slots 2 and 3 as IsInSlot seats. The permission checks combine the slot with the
/// local player's room master status.
/// </summary>
public class WacthPlayerInfo
{
    public int m_Slot;
    public string m_SlotContent;
    public byte m_Sex;
    public string m_SlotBG;
    public int m_Blessing;
    public int m_Ranking;
    public SLOT_STATE m_state;

    //性别是否为男
    public bool IsMan
    {
        get {
            // m_Sex 0 reads as woman and any other value as man, so exactly one of IsMan and
            // IsWoman is true.
            return m_Sex == 0?false:true;
        }
    }
    
    //性别是否为女
    public bool IsWoman
    {
        get{
            return m_Sex == 0?true:false;
        }
    }

    //如果是不是主妇的位置上就为true
    public bool IsInSlot
    {
        get
        {
            return (m_Slot == 2 || m_Slot == 3)?true:false;
        }
    }
    
    //是否是主妇
    public bool IsLover{
        get{
            return (m_Slot == 0 || m_Slot == 1)?true:false;
        }
    }

    //是否不是主妇
    public bool IsNotLover
    {
        get
        {
            return (m_Slot == 0 || m_Slot == 1)? false : true;
        }
    }

    //该位置是否可以被踢
    public bool IsAllowExit
    {
        get
        {
            // Only the room master may remove a watcher, and never from the master's or the
            // consort's slot.
            if (DataShortcut.M_RoomData.SelfIsRoomMaster())
            {
                if (DataShortcut.M_RoomData.isMaster(m_Slot)) return false;
                if (DataShortcut.M_RoomData.isConsort(m_Slot)) return false;
                return true;
            }
            else {return false;}
        }
    }

    //是否可以邀请坐席
    public bool IsInvite
    {
        get
        {
            RoomData roomdata = DataShortcut.M_RoomData;

            // An invite needs the local player to be master, the slot not to be a consort's,
            // isHasSlot to be true and the slot index to be above 3.
            if (roomdata.SelfIsRoomMaster())
            {
                if (roomdata.isConsort(m_Slot)) { return false; }
                if (roomdata.isHasSlot())
                {
                    if (m_Slot > 3)
                    {
                        return true;
                    }
                    else { return false; }
                }
                else { return false; }
            }
            return false;
        }
    }

    public string M_Blessing
    {
        get{ return m_Blessing.ToString(); }
    }
    public string M_NickName
    {
        get { return m_SlotContent; }
    }
    public string M_Ranking
    {
        get{
            // Ranking 0 shows an empty string and the lover icon; positive ranks show the number
            // and the rank icon; negative ranks show the number with neither icon.
            return m_Ranking == 0?string.Empty:m_Ranking.ToString();
        }
    }
    public bool M_LoverIcon
    {
        get{
            return m_Ranking == 0;
        }
    }
    public bool M_RankIcon
    {
        get{
            return m_Ranking > 0;
        }
    }
}
