/*
 * Holds the client-side state of one mahjong round. It tracks the full tile set, the remaining
 * wall, each seat's hand, discards and melds, and round metadata sent by the server: banker, dice,
 * countdown, MVP and reconnect snapshots. Tiles move between these collections through paired
 * add/remove helpers; a wall removal also broadcasts the new wall count. The per-seat arrays are
 * sized from the rules object in _mjInfo, so SetMjInfo or GetMj must come before InitData, and
 * InitData before any per-seat accessor. SetPlayerIndex then builds the rotation between server
 * slots and client seat indices that the combo and lookup helpers rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MahjongData : BaseData {
    /// <summary>
    /// Every tile created for the table, in creation order; AddMJToListFromAll copies it into
    /// _MjList to rebuild the wall.
    /// </summary>
    List<MjPai> _ToTalMj = new List<MjPai>();
    /// <summary>
    /// Tiles still in the wall; removals through RemoveMJFromMjList broadcast the remaining count.
    /// </summary>
    List<MjPai> _MjList = new List<MjPai>();
    /// <summary>
    /// Meld lists indexed by client seat; each entry is created lazily by AddMjToPeng or
    /// GetPengPai.
    /// </summary>
    List<MahjongPengInfo>[] _pengsList;
    List<MjPai>[] _PaiOnTheDesk;// 已发到桌子上的牌
    List<MjPai>[] _playerList;// 已发到玩家手上的牌
    /// <summary>
    /// Card bytes for the local player in arrival order, read back by position through
    /// GetMyServerPai.
    /// </summary>
    List<byte> _myServerPai = new List<byte>();
    /// <summary>
    /// Maps client seat index to server slot; filled by SetPlayerIndex and searched in reverse by
    /// GetPlayerIndex.
    /// </summary>
    int[] _playerIndex;
    MJInterface _mjInfo;
    int m_banker;
    MjPai _LastMj;
    PaiType[] _LostPaiType;
    int seqId;
    byte countDownSeconds;
    MJHandAvatarInfo m_MvpHandAvatar;
    string m_MvpNickname;
    int m_MvpBestItemCode;
    /// <summary>
    /// 255 means no MVP; SetMVP only loads user details for other values, and InitData restores
    /// 255.
    /// </summary>
    byte mvp = 255;
    byte mvphuType = 1;
    byte m_dice1;
    byte m_dice2;
    ReConnetMahjongInfo[] m_ReconnetInfos;
    bool m_ReConnect;
    byte m_reConnectNowPlayer;
    byte m_gameStatus;//麻将状态
    bool m_needReConnect = false;//是否重练
    Queue<Message> m_ReConnectMsgInLobby;
    RoleInfo m_roleInfo;
    public MJPlayingStatus _status { get; set; }//玩家状态 使用网络的状态
    #region 服务器信息
    public byte GetNowPlayer()
    {
        return m_reConnectNowPlayer;
    }

    public void SetNowPlayer(byte player)
    {
        m_reConnectNowPlayer = player;
    }
    public byte GetReConnectNowPlayer()
    {
        return m_reConnectNowPlayer;
    }
    public void SetGameStatus(byte gameStatus)
    {
        m_gameStatus = gameStatus;
    }
    public byte GetGameStatus()
    {
        return m_gameStatus;
    }
    public void SetReConnect(bool connect)
    {
        m_ReConnect = connect;
    }
    public void SetNeedReConnect(bool connect)
    {
        m_needReConnect = connect;
    }
    public bool GetNeedReConnect()
    {
        return m_needReConnect;
    }
    public bool IsReConnect()
    {
        return m_ReConnect;
    }
    /// <summary>
    /// Clears banker, sequence id, the full tile set and the local card bytes; per-seat arrays are
    /// left to InitData.
    /// </summary>
    public void ResetDatas()
    {
        m_banker = 0;
        seqId = 0;
        _ToTalMj.Clear();
        _myServerPai.Clear();
    }

    public void SetSeqId(int sqId)
    {
        Singleton<LogManager>.instance.DebugLog("SeqId:" + sqId);
        seqId = sqId;
    }
    public int GetSeqId()
    {
        return seqId;
    }
    //这里设置 mvp
    public void SetMVP(byte num)
    {
        mvp = num;
        if (num != 255)
        {
            MahjongRoomUser user = DataShortcut.M_MahjongRoomData.GetRoomUser(num); //更改为新的房间User
            this.m_MvpHandAvatar = new MJHandAvatarInfo(user.GetHandAvatar()); //设置为牌局MVP的的手柄时装
            this.m_MvpNickname = user.M_UserDetail.M_NickName;
            m_roleInfo = new RoleInfo();
            AvatarInfo avatarInfo = new AvatarInfo(user.M_UserDetail.GetAvatarInfo());
            m_roleInfo.InitMainRoleInfo(avatarInfo);
            this.m_MvpBestItemCode = user.GetItemCodeByType(MahJongProp.Best); //设置为牌局MVP的最强者时装
        }
    }

    public byte m_MVPhuType
    {
        get
        {
            return mvphuType;
        }
        set
        {
            mvphuType = value;
        }
    }

    public byte GetMVP()
    {
        return mvp;
    }

    public string GetMvpNickname()
    {
        return m_MvpNickname;
    }

    public RoleInfo GetMvpRoleInfo()
    {
        return m_roleInfo;
    }

    public MJHandAvatarInfo GetMvpHandAvatar()
    {
        return m_MvpHandAvatar;
    }

    public int GetMvpBestItemCode()
    {
        return m_MvpBestItemCode;
    }

    /// <summary>
    /// Stores both dice for GetDice1 and GetDice2.
    /// </summary>
    public void SetDice(byte dice1, byte dice2)
    {
        m_dice1 = dice1;
        m_dice2 = dice2;
    }

    public byte GetDice1()
    {
        return m_dice1;
    }
    public byte GetDice2()
    {
        return m_dice2;
    }

    public void SetCountDownSeconds(byte s)
    {
        // Setting the value raises MAHJONG_REMAINTIME so listeners can re-read it through
        // GetCountDownSeconds.
        countDownSeconds = s;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_REMAINTIME);
    }
    public byte GetCountDownSeconds()
    {
        return countDownSeconds;
    }

    /// <summary>
    /// Decrements without going below zero, then raises the limit-time effect while the value is 3,
    /// 2 or 1. For example, going from 4 to 3 fires it, going from 1 to 0 does not, and a call at 0
    /// leaves 0 and fires nothing.
    /// </summary>
    public void ReduceCountDownSeconds()
    {
        if (countDownSeconds > 0)
            countDownSeconds--;
        if (countDownSeconds <= 3 && countDownSeconds > 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_LIMITTIME);
        }
    }

    public bool HaveCountDownSeconds()
    {
        return countDownSeconds > 0;
    }

    public MjPai GetLastMj()
    {
        return _LastMj;
    }

    public void SetLastMj(MjPai mj)
    {
        _LastMj = mj;
    }

    public PaiType GetLostPaiType(int playerindex)
    {
        return _LostPaiType[playerindex];
    }

    public void SetLostPaiType(int playerindex, PaiType paiType)
    {
        _LostPaiType[playerindex] = paiType;
    }
    public int GetBanker()
    {
        return m_banker;
    }
    public void SetBanker(int banker)
    {
        m_banker = banker;
    }

    public void AddMJToTotal(MjPai pai)
    {
        _ToTalMj.Add(pai);
    }

    public int GetTotalMJCount()
    {
        return _ToTalMj.Count;
    }

    public MjPai GetTotalMJ(int i)
    {
        return _ToTalMj[i];
    }

    public void ClearTotalMj()
    {
        _ToTalMj.Clear();
    }

    public List<MjPai> GetTotalMJ()
    {
        return _ToTalMj;
    }

    public void AddMJToMjList(MjPai mj)
    {
        _MjList.Add(mj);
    }

    /// <summary>
    /// The count event is raised even when mj was not in the wall, so listeners always receive the
    /// current size.
    /// </summary>
    public void RemoveMJFromMjList(MjPai mj)
    {
        _MjList.Remove(mj);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_LAST_PAI_COUNT, _MjList.Count);
    }

    public List<MjPai> GetMJList()
    {
        return _MjList;
    }

    public MjPai GetMJList(int index)
    {
        return _MjList[index];
    }

    /// <summary>
    /// Per-seat lists start as null after InitData and are created on first use, here and in
    /// GetDeskPai.
    /// </summary>
    public void AddMjToDesk(int playerindex, MjPai mj)
    {
        if (_PaiOnTheDesk[playerindex] == null)
            _PaiOnTheDesk[playerindex] = new List<MjPai>();
        _PaiOnTheDesk[playerindex].Add(mj);
    }

    public List<MjPai> GetDeskPai(int playerindex)
    {
        if (_PaiOnTheDesk[playerindex] == null)
            _PaiOnTheDesk[playerindex] = new List<MjPai>();
        return _PaiOnTheDesk[playerindex];
    }

    public void RemoveMjFromDesk(int playerindex, MjPai mj)
    {
        // GetDeskPai guarantees the list exists before Contains, so a seat with no discards is a
        // no-op.
        if (GetDeskPai(playerindex).Contains(mj))
        {
            _PaiOnTheDesk[playerindex].Remove(mj);
        }
    }

    public void AddMjToPlayer(int playerindex, MjPai mj)
    {
        if (_playerList[playerindex] == null)
            _playerList[playerindex] = new List<MjPai>();
        _playerList[playerindex].Add(mj);
    }

    public void RemoveMjFromPlayer(int playerindex, MjPai mj)
    {
        if (GetPlayerMj(playerindex).Contains(mj))
        {
            _playerList[playerindex].Remove(mj);
        }
    }

    public List<MjPai> GetPlayerMj(int playerindex)
    {
        if (_playerList[playerindex] == null)
            _playerList[playerindex] = new List<MjPai>();
        return _playerList[playerindex];
    }

    /// <summary>
    /// Returns the first tile in the hand whose M_ServerNum equals card, or null; unlike
    /// GetPlayerMjByServerNum it creates the hand list if it is missing.
    /// </summary>
    public MjPai GetPlayerMjByServer(int playerindex, byte card)
    {
        var mjs = GetPlayerMj(playerindex);
        for (int i = 0; i < mjs.Count; i++)
        {
            if (card == mjs[i].M_ServerNum)
                return mjs[i];
        }
        return null;
    }

    /// <summary>
    /// 获得玩家初始位置 摆牌
    /// </summary>
    public int GetPerInPos(int index)
    {
        Singleton<LogManager>.instance.DebugLog("index:" + index + " m_PerInPos" + _mjInfo.m_PerInPos.Length);
        // index must be within the rules object's m_PerInPos array.
        return _mjInfo.m_PerInPos[index];
    }

    public int GetPlayerCount()
    {
        return _mjInfo.m_playersNum;
    }

    public int GetMjCount()
    {
        return _mjInfo.m_MjCount;
    }

    /// <summary>
    /// 碰或杠牌加入
    /// </summary>
    public void AddMjToPeng(int playerIndex, MahjongPengInfo mj)
    {
        if (_pengsList[playerIndex] == null)
            _pengsList[playerIndex] = new List<MahjongPengInfo>();
        _pengsList[playerIndex].Add(mj);
    }

    public List<MahjongPengInfo> GetPengPai(int playerIndex)
    {
        if (_pengsList[playerIndex] == null)
            _pengsList[playerIndex] = new List<MahjongPengInfo>();
        return _pengsList[playerIndex];
    }

    /// <summary>
    /// Moves a tile from a hand to that seat's discards; the removal is skipped if the tile was not
    /// in the hand.
    /// </summary>
    public void AddMjFromPlayerToDesk(int playerIndex, MjPai pai)
    {
        AddMjToDesk(playerIndex, pai);
        RemoveMjFromPlayer(playerIndex, pai);
    }

    public bool DeskContainMjPai(int playerIndex, MjPai pai)
    {
        var list = GetDeskPai(playerIndex);
        return list.Contains(pai);
    }


    /// <summary>
    /// Moves a wall tile into a hand and fires the wall-count event through RemoveMJFromMjList.
    /// </summary>
    public void AddMjFromListToPlayer(int playerIndex, MjPai pai)
    {
        AddMjToPlayer(playerIndex, pai);
        RemoveMJFromMjList(pai);
    }
    public void AddMjFromListToDesk(int playerIndex, MjPai pai)
    {
        AddMjToDesk(playerIndex, pai);
        RemoveMJFromMjList(pai);
    }

    public void AddMjFromDeskToPeng(int playerIndex, MjPai pai)
    {

    }

    public void AddToMyServerPai(byte pai)
    {
        _myServerPai.Add(pai);
    }
    public byte GetMyServerPai(int index)
    {
        // Positions past the end yield 0 instead of throwing.
        return index < _myServerPai.Count ? _myServerPai[index] : (byte)0x00;
    }

    /// <summary>
    /// 获得玩法接口
    /// </summary>
    public MJInterface GetMj()
    {
        if (_mjInfo == null)
        {
            SetMjInfo(new MJ_SICHUAN_XUEZHAN());
        }
        return _mjInfo;
    }

    /// <summary>
    /// 牌型是否存在
    /// </summary>
    public bool GetPlayAction(int num, MahjongActionEnum mae)
    {
        return ((num >> (int)mae) & 1) == 1;
    }

    /// <summary>
    /// The combo type is carried in the high byte. For example, 0x0305 shifted right by 8 gives 3.
    /// </summary>
    public MahjongComboEnum GetPengType(short num)
    {
        return (MahjongComboEnum)(num >> 8);
    }

    /// <summary>
    /// Reads the decimal digits of val as hex. For example, 23 becomes "00000023", which parses to
    /// 0x23 = 35. val must be non-negative, and the result must fit in a byte.
    /// </summary>
    public byte FromClientToServer(int val)
    {
        return byte.Parse("000000" + val, System.Globalization.NumberStyles.HexNumber);
    }

    /// <summary>
    /// Formats as eight lower-case hex digits and keeps the last two. For example, 35 gives
    /// "00000023" and then "23". For bytes whose two hex digits are both 0–9 this inverts
    /// FromClientToServer.
    /// </summary>
    public string FromServerPaiToClient(int pai)
    {
        string cardStr = pai.ToString("x8");
        cardStr = cardStr.Substring(cardStr.Length - 2);
        return cardStr;
    }
    public void FromServerPaiToClient(int pai, out PaiType type, out int num)
    {
        MJMode.GetServerToClientPaiTypeAndVal(FromServerPaiToClient(pai), out type, out num);
    }
    public void SetMjInfo(MJInterface mj)
    {
        _mjInfo = mj;
    }

    /// <summary>
    /// _playerIndex is kept across rounds unless the player count changes, while every other per-player array
    /// is rebuilt on each call.
    /// </summary>
    public void InitData()
    {
        mvp = 255;//初始化MVP为无人数
        _MjList.Clear();
        _LastMj = null;
        // The seat mapping is only reallocated when the player count changes; otherwise
        // SetPlayerIndex overwrites it in place.
        if (_playerIndex == null || _playerIndex.Length != _mjInfo.m_playersNum)
            _playerIndex = new int[_mjInfo.m_playersNum];
        // The new arrays hold null lists, which the lazy getters fill on first access.
        _PaiOnTheDesk = new List<MjPai>[_mjInfo.m_playersNum];
        _playerList = new List<MjPai>[_mjInfo.m_playersNum];
        _pengsList = new List<MahjongPengInfo>[_mjInfo.m_playersNum];
        _LostPaiType = new PaiType[_mjInfo.m_playersNum];
        _LostPaiType = new PaiType[4];
        m_ReconnetInfos = new ReConnetMahjongInfo[_mjInfo.m_playersNum];

    }

    public bool HaveMjList()
    {
        return _MjList.Count > 0;
    }

    /// <summary>
    /// UnityEngine.Random.Range with ints excludes the upper bound, so any index from 0 to Count-1
    /// can be chosen. The hand must be non-empty and already created.
    /// </summary>
    public MjPai GetRandomPlayerMj(int playerindex)
    {
        int id = UnityEngine.Random.Range(0, _playerList[playerindex].Count);
        return _playerList[playerindex][id];
    }

    /// <summary>
    /// Unlike GetPlayerMjByServer, this reads _playerList directly, so the seat's list must already
    /// exist.
    /// </summary>
    public MjPai GetPlayerMjByServerNum(int playerindex, byte server)
    {
        for (int i = 0; i < _playerList[playerindex].Count; i++)
        {
            if (_playerList[playerindex][i].M_ServerNum == server)
            {
                return _playerList[playerindex][i];
            }
        }
        return null;
    }


    /// <summary>
    /// Rebuilds the wall in _ToTalMj order without shuffling and without firing the wall-count
    /// event.
    /// </summary>
    public void AddMJToListFromAll()
    {
        _MjList.Clear();
        for (int i = 0; i < _ToTalMj.Count; i++)
        {
            _MjList.Add(_ToTalMj[i]);
        }
    }

    /// <summary>
    /// Rotates slots so that client seat 0 is myindex. For example, with 4 players and myindex 2,
    /// seats 0–3 map to slots 2, 3, 0, 1. InitData must run first so the array has m_playersNum
    /// entries.
    /// </summary>
    public void SetPlayerIndex(int myindex)
    {
        for (int i = 0; i < _mjInfo.m_playersNum; i++)
        {
            _playerIndex[i] = myindex + i >= _mjInfo.m_playersNum ? myindex - _mjInfo.m_playersNum + i : myindex + i;
        }
    }


    /// <summary>
    /// Combo names end in "_&lt;slot&gt;". This swaps the server slot suffix for the client seat
    /// from GetPlayerIndex; dark gangs are returned unchanged. With the mapping 2,3,0,1, a combo
    /// ending "_3" becomes "_1". The rebuilt name must be an existing member, or Enum.Parse throws.
    /// </summary>
    public MahjongComboEnum ChangeServerComboToClient(int userSlot, MahjongComboEnum combo)
    {
        if (combo == MahjongComboEnum.DARK_GANG_CARD)
            return combo;

        int index = GetPlayerIndex(userSlot);
        int communerSlot = Mathf.Abs(userSlot - index);
        string comboStr = combo.ToString();
        var lastIndex = comboStr.LastIndexOf("_");
        string comboPrefix = comboStr.Substring(0, lastIndex);
        string comboSufux = comboStr.Substring(lastIndex + 1, comboStr.Length - lastIndex - 1);
        int comboplayer = int.Parse(comboSufux);
        int clientIndex = GetPlayerIndex(comboplayer);
        return (MahjongComboEnum)Enum.Parse(typeof(MahjongComboEnum), comboPrefix + "_" + clientIndex);
    }


    /// <summary>
    /// Reverse lookup of the SetPlayerIndex rotation; returns -1 when the slot is not mapped.
    /// </summary>
    public int GetPlayerIndex(int index)
    {
        for (int i = 0; i < _playerIndex.Length; i++)
        {
            if (_playerIndex[i] == index)
                return i;
        }
        return -1;
    }

    public int GetUserSlot(int index)
    {
        return _playerIndex[index];
    }

    /// <summary>
    /// shoupai holds consecutive two-character pairs, each parsed with byte.Parse's default decimal
    /// style. For example, "1223" sets the first tile to 12 and the second to 23. Tiles beyond the
    /// string keep their data, and seat 0 is skipped.
    /// </summary>
    public void SetDatasInEnd(string shoupai, int playerindex)
    {
        Singleton<LogManager>.instance.DebugLog("player:" + playerindex + " pai:" + shoupai);
        if (playerindex != 0)
        {
            for (int i = 0; i < _playerList[playerindex].Count; i++)
            {
                if (i * 2 < shoupai.Length)
                {
                    byte pai = byte.Parse(shoupai.Substring(i * 2, 2));
                    _playerList[playerindex][i].SetData(pai);
                }
            }
        }
    }

    public void InitReconnectData(int playerindex, ReConnetMahjongInfo info)
    {
        // Requires InitData to have sized m_ReconnetInfos; the index is a seat in that array.
        m_ReconnetInfos[playerindex] = info;
    }

    public ReConnetMahjongInfo GetConnectInfo(int index)
    {
        return m_ReconnetInfos[index];
    }
    /// <summary>
    /// InitData runs first, so _mjInfo must already be set.
    /// </summary>
    public void Reset()
    {
        InitData();
        ResetDatas();
    }
    #endregion
}

/// <summary>
/// One meld: its tiles and the combo type; SetMjPais stores the caller's list reference rather than
/// a copy.
/// </summary>
public class MahjongPengInfo
{
    List<MjPai> mjs = new List<MjPai>();
    MahjongComboEnum _comboEnum;
    public List<MjPai> M_MjPai
    {
        get
        {
            return mjs;
        }
    }

    public MahjongComboEnum M_ComboEnum
    {
        get
        {
            return _comboEnum;
        }
    }

    public void AddMjPai(MjPai pai)
    {
        mjs.Add(pai);
    }

    public void SetMjPais(List<MjPai> pais)
    {
        mjs = pais;
    }

    public void SetComboEnum(MahjongComboEnum comboEnum)
    {
        _comboEnum = comboEnum;
    }

    public bool HasMjPai()
    {
        return mjs.Count > 0;
    }

    /// <summary>
    /// Passes each tile with its position in the meld, in list order.
    /// </summary>
    public void Foreach(Action<int, MjPai> act)
    {
        for (int i = 0; i < mjs.Count; i++)
        {
            act.Invoke(i, mjs[i]);
        }
    }

    public void ForeachMjPai(Action<MjPai> act)
    {
        for (int i = 0; i < mjs.Count; i++)
        {
            act.Invoke(mjs[i]);
        }
    }
}
/// <summary>
/// One seat's reconnect snapshot from the server; InitData stores the given list references
/// directly.
/// </summary>
public class ReConnetMahjongInfo
{
    byte m_Hu;
    byte m_selectLost;
    byte m_playerStatus;
    byte m_playerSubStatus;
    List<byte> m_hands = new List<byte>();
    List<short> m_combo = new List<short>();
    List<byte> m_Desk = new List<byte>();

    public void InitData(List<byte> hand, List<short> combo, List<byte> desk, byte selectLost, byte playerStatus, byte subStatus, byte hu)
    {
        m_hands = hand;
        m_combo = combo;
        m_Desk = desk;
        m_selectLost = selectLost;
        m_playerStatus = playerStatus;
        m_playerSubStatus = subStatus;
        m_Hu = hu;
    }

    public List<byte> GetHands()
    {
        return m_hands;
    }

    public List<short> GetCombos()
    {
        return m_combo;
    }
    public List<byte> GetDesk()
    {
        return m_Desk;
    }

    public byte GetSelect()
    {
        return m_selectLost;
    }

    public byte GetPlayerStatus()
    {
        return m_playerStatus;
    }

    public byte GetPlayerSubStatus()
    {
        return m_playerSubStatus;
    }

    public byte GetHu()
    {
        return m_Hu;
    }

}
