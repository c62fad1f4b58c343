/*
 * Keeps the lobby's room list twice: as an ordered list inside RoomDataCollection for index-based
 * display, and as a dictionary keyed by room number for lookups by number. Every add and remove
 * goes through RoomListData so both stay in step. Updates edit the shared RoomInfo object, so one
 * change shows through both. RoomInfo holds the raw server bytes and derives the display strings
 * and flags the lobby binds to.
 */
using System;
using System.Collections.Generic;

public class RoomListData : BaseData {
    /// <summary>
    /// Capacity shown as the denominator of M_PersonCnt for rooms whose type is not 1.
    /// </summary>
    public readonly int MEMBERLIMIT = 9;
    private RoomDataCollection _dataCollection = new RoomDataCollection();
    private Dictionary<int, RoomInfo> _roomDic = new Dictionary<int, RoomInfo>();

	public RoomListData()
	{}

	public RoomDataCollection getRoomDataCollection()
	{
		return _dataCollection;
	}

	public void Reset()
	{}

	public void AddRoomInfo(byte byRoomNum, byte byRoomState, string strRoomName, byte byPlayerCnt, byte byWatchCnt, byte byhasLock, byte byMode, byte byRoomType, byte bVIPRoomLevel, byte byVIPNew, int nMarryCurNumber, byte newRoom, string photo, int headframe)
	{
		RoomInfo info = new RoomInfo();
		info.AddRoomInfo(byRoomNum, byRoomState, strRoomName, byPlayerCnt, byWatchCnt, byhasLock, byMode, byRoomType, bVIPRoomLevel, byVIPNew, nMarryCurNumber, newRoom, photo, headframe);
        // A room number already present is ignored, so the first data received for a number stays
        // until that room is removed or the list is cleared.
        if (!_roomDic.ContainsKey(byRoomNum)) {
		    _dataCollection.AddInformation(info);
            _roomDic.Add(byRoomNum, info);
        }
	}

	public void UpdateRoomInfo(byte byRoomNum, byte byRoomState, string strRoomName, byte byPlayerCnt, byte byWatchCnt, byte byhasLock, byte byMode, byte byRoomType, byte bVIPRoomLevel, byte byVIPNew, int nMarryCurNumber, string photo, int headframe)
	{
        // Unknown room numbers are ignored. byNewRoom is not among the updated fields, so it keeps
        // the value it had when the room was added.
        if (_roomDic.ContainsKey(byRoomNum)) {
            RoomInfo info = _roomDic[byRoomNum];
            info.byRoomState = byRoomState;
            info.strRoomName = strRoomName;
            info.byPlayerCnt = byPlayerCnt;
            info.byWatchCnt = byWatchCnt;
            info.byhasLock = byhasLock;
            info.byMode = byMode;
            info.byRoomType = byRoomType;
            info.bVIPRoomLevel = bVIPRoomLevel;
            info.byVIPNew = byVIPNew;
            info.nMarryCurNumber = nMarryCurNumber;
            info.photo = photo;
            info.headframe = headframe;
        }
    }

	public void UpdateRoomInfoUserCnt(byte byRoomNum, byte byPlayerCnt, byte byWatchCnt)
	{
        RoomInfo info = GetRoomInfoByNum(byRoomNum);
		if (info != null) {
			info.byPlayerCnt = byPlayerCnt;
			info.byWatchCnt = byWatchCnt;
		}
	}

	public void Sort()
	{
        _dataCollection.Sort();
	}

	public RoomInfo GetRoomInfoByNum(byte byRoomNum)
	{
        return _roomDic.ContainsKey(byRoomNum) ? _roomDic[byRoomNum] : null;
    }

	public RoomInfo GetRoomInfoByIndex(int index)
	{
		return _dataCollection.GetDataValueAt(index);
	}

	public void RemoveData(byte byRoomNum)
	{
        if (_roomDic.ContainsKey(byRoomNum)) {
            // The dictionary entry gives the exact object to remove from the ordered list.
            _dataCollection.Remove(_roomDic[byRoomNum]);
            _roomDic.Remove(byRoomNum);
        }
	}

	public void AcceptChange()
	{
        _dataCollection.AcceptChanges();
	}

	public void Clear()
	{
		_dataCollection.Clear();
        _roomDic.Clear();
        // Clearing also resets the selection to -1, since any stored position no longer points at
        // a room.
        SelectIndex = -1;
	}

    public void ForeachRoomInfo(Action<RoomInfo> action) {
        // Walks the rooms in list order, which after Sort is ascending room number.
        _dataCollection.GetRoomList().ForEach(action);
    }

    public int SelectIndex {
        get { return _dataCollection.selectIndex; }
        set { _dataCollection.selectIndex = value; }
    }
}

public class RoomDataCollection : DataCollection<RoomInfo> {
    private List<RoomInfo> _roomList = new List<RoomInfo>();

    public RoomDataCollection() { }

    public List<RoomInfo> GetRoomList() {
        return _roomList;
    }

    public void AddInformation(RoomInfo val) {
        _roomList.Add(val);
    }

    public void Remove(RoomInfo info) {
        _roomList.Remove(info);
    }

    public void Clear() {
        _roomList.Clear();
    }

    public override int count {
        get { return _roomList.Count; }
    }

    public void Sort() {
        // Orders by ascending room number; adding 1000 to both sides keeps the same order, e.g.
        // rooms 12 and 5 compare as 1012 and 1005.
        _roomList.Sort((s1, s2) => {
            return (s1.byRoomNum + 1000).CompareTo(s2.byRoomNum + 1000);
        });
    }
    public override RoomInfo GetDataValueAt(int index) {
        // An index at or past the end yields null rather than throwing.
        return (_roomList.Count > index) ? _roomList[index] : null;
    }
}

public class RoomInfo {
    public byte byRoomNum;
    public byte byRoomState;
    public string strRoomName;
    public byte byPlayerCnt;
    public byte byWatchCnt;
    public byte byhasLock;
    public byte byMode;
    public byte byRoomType;			// 房间类型
    public byte bVIPRoomLevel;		// VIP等级
    public byte byVIPNew;			// vip新手等级
    public int nMarryCurNumber;	    // 恋爱房间当前第几对
    public byte byNewRoom;          // 新手专用房间
    public string photo;
    public int headframe;

    public RoomInfo() {}

    public void AddRoomInfo(byte byRoomNum, byte byRoomState, string strRoomName, byte byPlayerCnt, byte byWatchCnt, byte byhasLock, byte byMode, byte byRoomType, byte bVIPRoomLevel, byte byVIPNew, int nMarryCurNumber, byte nNewRoom, string photo, int headframe) {
        this.byRoomNum = byRoomNum;
        this.byRoomState = byRoomState;
        this.strRoomName = strRoomName;
        this.byPlayerCnt = byPlayerCnt;
        this.byWatchCnt = byWatchCnt;
        this.byhasLock = byhasLock;
        this.byMode = byMode;
        this.byRoomType = byRoomType;
        this.bVIPRoomLevel = bVIPRoomLevel;
        this.byVIPNew = byVIPNew;
        this.nMarryCurNumber = nMarryCurNumber;
        this.byNewRoom = nNewRoom;
        this.photo = photo;
        this.headframe = headframe;
    }

    public string M_Photo {
        get { return this.photo; }
    }

    public int M_HeadFrame {
        get { return this.headframe; }
    }

    public int M_Index {
        get { return this.byRoomNum; }
    }

    public string M_RoomName {
        get { return this.strRoomName; }
    }

    public string M_PersonCnt {
        get { 
            // Type-1 rooms show watchers plus players over nCurMarryNum, and other types show that
            // sum over MEMBERLIMIT. The byte addition happens before string concatenation, so 2
            // watchers and 3 players give "5/9".
            if (byRoomType == 1) {
                return this.byWatchCnt + this.byPlayerCnt + "/" + this.nMarryCurNumber;
            } else {
                return (this.byWatchCnt + this.byPlayerCnt) + "/" + DataShortcut.M_RoomListData.MEMBERLIMIT;
            }
        }
    }

    public string M_Member {
        get { return "vip" + this.bVIPRoomLevel; }
    }

    public string M_Vip {
        get { return "vipnew" + this.byVIPNew; }
    }

    public string M_Status {
        get { 
            if (this.byRoomState == 1) {
                return "Dengdaizhong";
            } else if (this.byRoomState == 2) {
                return "Youxizhong";
            } else {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// These four flags mark player slots: flag n is true once byPlayerCnt is at least n, so 2
    /// players set the first two.
    /// </summary>
    public bool M_PlayCnt1 {
        get { return this.byPlayerCnt > 0; }
    }

    public bool M_PlayCnt2 {
        get { return this.byPlayerCnt > 1; }
    }

    public bool M_PlayCnt3 {
        get { return this.byPlayerCnt > 2; }
    }

    public bool M_PlayCnt4 {
        get { return this.byPlayerCnt > 3; }
    }

    public int M_Switch {
        get { 
            // VIP rooms (type 2) give 0, and every other type gives 1.
            if (this.M_IsVip) return 0;
            else return 1;
        }
    }

    public bool M_Lock {
        get { 
            return this.byhasLock == 1;
        }
    }

    public string M_Mode {
        get { 
            // Type-1 rooms always report "Mode5" whatever their byMode; others use byMode
            // directly, so byMode 3 gives "Mode3".
            if (this.M_IsMarry) {
                return "Mode5";
            }
            return "Mode" + byMode;
        }
    }

    public bool M_IsShowMode {
        get { return this.byRoomType != 2; }
    }

    public bool M_IsPuTong {
        // A room counts as ordinary only for type 0 or 4 and not in mode 2, so a type-0 room in
        // mode 2 reports M_IsHeart instead.
        get { return this.byMode != 2 && (this.byRoomType == 0 || this.byRoomType == 4); }
    }

    public bool M_IsVip {
        get { return this.byRoomType == 2; }
    }

    public bool M_IsHeart {
        get { return this.byMode == 2; }
    }

    public bool M_IsMarry {
        get { return this.byRoomType == 1; }
    }

    public bool M_IsNewRoom {
        get { return this.byNewRoom == 1; }
    }
}
