/*
 * Keeps one player's profile: avatar, currencies, experience, rankings, couple, family, server
 * identity and current room. Setters for gold, diamonds, R cash, level, gacha coins and relaxation
 * coins raise USER_PROPERTY_CHANGE only when the value changes and only after SetMyFlag has marked
 * this instance as the local player. The game-server code set through SetGSInfo decides whether
 * names and ids are shown plainly or in cross-server form. submitExtendData collects these values
 * into JSON and hands it to the platform SDK.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MyJSON;
public class UserDetail : BaseData
{
    /// <summary>
    /// 角色uid
    /// </summary>
    public string strUserId;
	public int revertDiff = 0;

    /// <summary>
    /// 召唤服ID
    /// member_id,用10000分配,很丑
    /// </summary>
    public int userIndex = 0;

    public string strHeadTime;
    /// <summary>
    /// 月卡信息
    /// </summary>
    int memeberLevel = 0;
    /// <summary>
    /// 角色与自己是否是好友
    /// </summary>
    public byte isFriend = 0;

	/// <summary>
	/// DJ特权购买状态, 为0表示尚未购买
	/// </summary>
	public int dwDJItemcode;

	public int diamondvip;
	public byte byPlatformVIP;

    public byte byCharmLv;
    /// <summary>
    /// 详细信息接口-年龄
    /// </summary>
    public int age = 0;
    /// <summary>
    /// 详细信息接口-省份
    /// </summary>
    public string province;
    /// <summary>
    /// 详细信息接口-城市
    /// </summary>
    public string city;

    public int coupelLevel = 0;
    public int ringLevel = 0;

    /// <summary>
    /// Gold and diamonds never go below zero, because their setters clamp negative input to 0.
    /// </summary>
    ushort wLevel = 0; //角色等级
    int goldCash = 0; //金币
    int diamondCash = 0;//钻石
    int niudanbi = 0; //扭蛋币

    AvatarInfo m_AvatarInfo = new AvatarInfo();

    //情侣
    public string coupleName;
     
    //声明唱将等级
    public int bySongStarLevel;

    /// <summary>
    /// m_nExp is the total experience, and m_lvExp is derived from it as the progress within the
    /// current level; see AddLvExp.
    /// </summary>
    int m_lvExp = 0;
    int m_nExp = 0;

	int m_charmGB = 0;
	int m_charmMB = 0;

    int m_allStar = 0;

    int m_avatarStar = 0;
    int m_avatarStarRank = 0;

    
    byte m_coupleState = 0;
	ushort m_coupleLevel = 0;
    byte m_coupleRingLevel = 0;
    
    int m_coupleValue = 0;

    int m_previousLvCoupleValue = 0;
	int m_nextLvcoupleValue = 0;
    short m_rankConsume = 0;
    short m_rankLevel = 0;
    short m_rankCharm = 0;
    short m_rankCouple = 0;
    short m_rankSongStar = 0;

    bool m_HasFamily = false;
	int m_familyID = 0;
	int m_FamilyLevel = 0;
    byte m_UCVip = 0;
    
    ushort wPlantID = 0;
    ushort wChannelID = 0;

	int m_CreateWeddingRoomCost = 0;

	UserCoupleFreeState m_UserCoupleFreeState;
    //是否是自己
    bool isMy = false;

	//婚礼场累计经验排名
	int m_rankWedding = 0;

    int m_speakerRank = 0;

	int m_RCash = 0;
	int m_STime = 0;

    string m_strDistance = string.Empty;

    string m_signature = string.Empty;
    string m_constellation = string.Empty;   

    string m_FamilyName = string.Empty;
	public string Remark = string.Empty;

    private uint m_FriendsBlogMemberId = 0;

    private byte m_OnlineState;//玩家在线状态	0=离线1=在线2=忙碌3=隐身
    ChaseRoomType m_CurRoomType = ChaseRoomType.Channel;
    /// <summary>
    /// A room id of -1 means the player is in no room; ClearCurRoomInfo restores it together with
    /// the Channel type.
    /// </summary>
    int m_CurRoomID = -1;
    int m_CurPanID = -1;
    int m_CurChanelID = -1;

    // 后台数据相关
    int m_GSCode;
    int m_MemberID;         
    int m_DisplayID;        //用于好友添加搜索用的显示ID

    private int m_RelaxationCoin = 0;
    private int m_NDCash = 0;

    /// <summary>
    /// One item code per dress slot: adding an item for a filled slot replaces the code already
    /// there.
    /// </summary>
    private Dictionary<DressUpType, int> m_dressItemCodeDic = new Dictionary<DressUpType, int>();

    public UserDetail()
    {
    }

    public void Reset()
    {

    }

    public void SetMyFlag()
    {
        // Must be called before currency or level updates if the UI is to hear about them; updates
        // made earlier change the value silently.
        isMy = true;
    }

    public AvatarInfo GetAvatarInfo()
    {
        return m_AvatarInfo;
    }

    public string M_MemberName
    {
        get
        {
            // A player on the same server shows the bare name, and one from another server gets
            // the code as a prefix, so code 12 with name Ann gives "12_Ann".
            if (m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
                return m_AvatarInfo.M_Name;
            return m_GSCode + "_" + m_AvatarInfo.M_Name;
        }
    }

    public int M_MemberID
    {
        get
        {
            // On the local server this returns userIndex, and elsewhere the member id from
            // SetGSInfo; M_Uid below always returns the member id.
            if (m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
                return userIndex;
            return m_MemberID;
        }
    }

    public int M_Uid
    {
        get
        {
            return m_MemberID;
        }
    }

    public int M_DisplayID
    {
        get
        {
            return m_DisplayID;
        }
    }
    public int M_GSCode
    {
        get
        {
            return m_GSCode;
        }
    }
    public string M_ServerName
    {
        get
        {
            return Singleton<ServerManager>.instance.GetServerNameByGSCode(m_GSCode);
        }
    }

    /// <summary>
    /// 玩家昵称 - 服务器昵称
    /// </summary>
    public string M_NickName
    {
        get
        {
            return m_AvatarInfo.M_Name;
        }
    }

    /// <summary>
    /// 玩家世界昵称， 玩家昵称 + 服务器昵称
    /// </summary>
    public string M_WorldNickName
    {
        get
        {
            // Uses the code stored in the avatar, which both SetGSInfo overloads keep equal to
            // m_GSCode.
            return Singleton<ServerManager>.instance.GetServerNameByGSCode(m_AvatarInfo.M_GSCode) + "-" + m_AvatarInfo.M_Name;
        }
    }
    public Gender M_Gender
    {
        get
        {
            return m_AvatarInfo.M_Gender;
        }
    }

    public int M_Membership
    {
        get
        {
            return m_AvatarInfo.Membership;
        }
    }

    public int M_VIPLevel
    {
        get
        {
            return m_AvatarInfo.VIPLevel;
        }
    }

    public ushort M_Level
    {
        get
        {
            return wLevel;
        }
    }
    public int M_DiamondCash
    {
        get
        {
            return diamondCash;
        }
    }
    public int M_GoldCash
    {
        get
        {
            return goldCash;
        }
    }

    //扭蛋币
    public int M_NiudanCash
    {
        get
        {
            return m_NDCash;
        }
    }
    public int M_RCash
    {
        get
        {
            return m_RCash;
        }
    }
    public int M_RelaxationCoin
    {
        get
        {
            return m_RelaxationCoin;
        }
    }

    public LineState M_OnLineState
    {
        get
        {
            return (LineState)m_OnlineState;
        }
    }

    public int M_CurRoomID
    {
        get
        {
            return m_CurRoomID;
        }
    }

    public int M_CurPanID
    {
        get
        {
            return m_CurPanID;
        }
    }

    public int M_CurChannelID
    {
        get
        {
            return m_CurChanelID;
        }
    }

    public ChaseRoomType M_CurRoomType
    {
        get
        {
            return m_CurRoomType;
        }
    }
    public void InitDefaultAvatar(int hair, int face, int coat, int pants, int shoes)
    {
        // Equipped items are cleared first so the default parts are not covered, and Refresh runs
        // last to apply them.
        m_AvatarInfo.ClearItemList();
        m_AvatarInfo.SetDefaultParts(hair, face, coat, pants, shoes);
        m_AvatarInfo.Refresh();
    }

    public void EquipItem(int itemcode,int quality,int effectItemCode)
    {
        m_AvatarInfo.EquipItem(itemcode,quality,effectItemCode);
    }


    public void EquipItems(List<ItemProperty> items)
    {
        m_AvatarInfo.EquipItems(items);
    }
    /// <summary>
    /// 卸下装备
    /// </summary>
    /// <param name="itemcode"></param>
    public void UnEquipItem(int itemcode)
    {
        m_AvatarInfo.UnEquipItem(itemcode);
    }

    public void Init(byte sex, string nickName)
    {
        m_AvatarInfo.Init((Gender)sex, nickName);
    }

    public void SetUserIndex(int value)
    {
        userIndex = value;
        // The avatar's index is kept in step with userIndex, whereas SetGSInfo sets the avatar's
        // index to the member id instead.
        m_AvatarInfo.SetUserIndex(value);
    }
    public void SetMemberLevel(int value)
    {
        m_AvatarInfo.Membership = value;
    }

    public void SetVIPLevel(int value)
    {
        m_AvatarInfo.VIPLevel = value;
    }

    public void SetBaseData(string signature, string constellation, int lvExp, int nExp, int charmGB, int charmMB, int allStar,int avatarStar,int avatarStarRank)
    {
        m_signature = signature;
        // An empty or null constellation is replaced by a localised placeholder text, so the
        // getter never returns an empty value from this path.
        m_constellation = string.IsNullOrEmpty(constellation) ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1] : constellation;
        m_lvExp = lvExp;
        m_nExp = nExp;
        m_charmGB = charmGB;
        m_charmMB = charmMB;
        m_allStar = allStar;

        m_avatarStar = avatarStar;
        m_avatarStarRank = avatarStarRank;
    }

    public void SetAvatarStar(int value)
    {
        m_avatarStar = value;
    }
    public void AddAvatarStar(int value)
    {
        m_avatarStar += value;
    }

    public void SetAvatarStarRank(int value)
    {
        m_avatarStarRank = value;
    }

    public void SetBaseSignature(string signature)
    {
        m_signature = signature;
    }
    public void SetBaseDataByConstellation(string constellation)
    {
        m_constellation = constellation;
    }

    /// <summary>
    /// 婚礼场个人累计排行
    /// </summary>
    /// <param name="wedddingrank"></param>
    public void SetWeddinRank(int wedddingrank)
    {
        m_rankWedding = wedddingrank;
    }

    /// <summary>
    /// 婚礼场个人累计排行
    /// </summary>
    /// <returns></returns>
    public int GetRankWedding()
    {
        return m_rankWedding;
    }

    public void ClearDressItemCode()
    {
        m_dressItemCodeDic.Clear();
    }

    public void RemoveDressItemCode(int itemCode, int smallType)
    {
        DressUpType tempDressUpType = (DressUpType)smallType;
        // Removes the slot only if it still holds this item code, so removing an item that a later
        // item has already replaced leaves the newer one in place.
        if (m_dressItemCodeDic.ContainsKey(tempDressUpType) && m_dressItemCodeDic[tempDressUpType] == itemCode)
        {
            m_dressItemCodeDic.Remove((DressUpType)smallType);
        }
    }

    public void AddDressItemCode(int itemCode)
    {
        // Item codes missing from the item table are ignored; the slot comes from the item's
        // smallType.
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        if (itemInfo == null)
            return;

        DressUpType tempDressUpType = (DressUpType)itemInfo.smallType;
        if (m_dressItemCodeDic.ContainsKey(tempDressUpType))
        {
            m_dressItemCodeDic[tempDressUpType] = itemCode;
        }
        else
        {
            m_dressItemCodeDic.Add(tempDressUpType, itemCode);
        }
    }

    public int GetDressItemCodeByType(DressUpType dressUpType)
    {
        // Returns 0 for an empty slot.
        return m_dressItemCodeDic.ContainsKey(dressUpType) ? m_dressItemCodeDic[dressUpType] : 0;
    }

    public int GetSpeakerRank()
    {
        return m_speakerRank;
    }

    public void SetSpeakerRank(int rank)
    {
        m_speakerRank = rank;
    }

    public void SetRankData(short consume, short level, short charm, short couple, short songStar)
    {
        m_rankConsume = consume;
        m_rankLevel = level;
        m_rankCharm = charm;
        SetCoupleRank(couple);
        m_rankSongStar = songStar;
    }
    
    public void SetCoupleRank(short couple)
    {

        m_rankCouple = couple;

    }
    public void SetCoupleState(byte state)
    {
        m_coupleState = state;
    }

    public bool M_HasCouple
    {
        get
        {
            // Based only on a partner name being set, not on m_coupleState; IsMarried checks the
            // state.
            return !string.IsNullOrEmpty(coupleName);
        }
    }
	public int GetRoomCost()
	{
		return m_CreateWeddingRoomCost;
	}
    /// <summary>
    /// 设置情侣信息
    /// </summary>
    /// <param name="state"></param>
    /// <param name="ringLv"></param>
    /// <param name="value"></param>
    public void SetCoupleData(byte state, byte ringLv, int value)
    {
        SetCoupleState(state);
        m_coupleRingLevel = ringLv;
        m_coupleValue = value;
    }

    public void SetCoupleData(byte state, ushort level, byte ringLv, int value)
    {
        SetCoupleState(state);
        m_coupleLevel = level;
        m_coupleRingLevel = ringLv;
        m_coupleValue = value;
    }

    public void SetCoupleInfo(int preCoupleValue, int nextCoupleValue)
    {
        m_previousLvCoupleValue = preCoupleValue;
        m_nextLvcoupleValue = nextCoupleValue;
    }

    public void RefreshCoupleValue(ushort coupleLv, int currentCoupleValue, int previousLvCoupleValue, int nextLvCoupleValue)
    {
        m_coupleLevel = coupleLv;
        m_coupleValue = currentCoupleValue;
        m_previousLvCoupleValue = previousLvCoupleValue;
        m_nextLvcoupleValue = nextLvCoupleValue;
    }
	
	public void SetCreateWeddingRoomCost(int roomcost)
	{
		m_CreateWeddingRoomCost = roomcost;
	}
	
	public void SetUserCoupleFreeState(UserCoupleFreeState coupleFreeState)
	{
		m_UserCoupleFreeState = coupleFreeState;
	}
	
	public int GetCreateWeddingRoomCost()
	{
		return m_CreateWeddingRoomCost;
	}
	
	public UserCoupleFreeState GetUserCoupleFreeState()
	{
		return m_UserCoupleFreeState;
	}

    public void SetDistance(string distext)
    {
        m_strDistance = distext;
    }
    public void SetUCVip(byte vip)
    {
        m_UCVip = vip;
    }
    public void SetVip(byte memberVip, byte vip)
    {
        // Caps the membership level at 15, so an input of 20 is stored as 15; the VIP level is
        // stored unchanged.
        if (memberVip >= 15)
        {
            memberVip = 15;
        }
        m_AvatarInfo.Membership = memberVip;
        m_AvatarInfo.VIPLevel = vip;
    }
    public void AddGoldCash(int value)
    {
        // The sum goes through SetGoldCash, so it is clamped and raises the event there; for
        // example 50 plus -80 ends as 0.
        int tempCash = goldCash + value;
        SetGoldCash(tempCash);
    }

    public void SetGoldCash(int value)
    {
        // The clamp runs before the comparison, so a negative input on a zero balance changes
        // nothing and raises no event.
        if (value <= 0)
            value = 0;

        if (goldCash != value)
        {
            goldCash = value;

            if (isMy)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.GoldCash, value });
        }
    }

    /// <summary>
    /// 清除家族信息
    /// </summary>
    public void ClearFamilyInfo()
    {
        m_familyID = 0;
        m_FamilyName = string.Empty;
        m_FamilyLevel = 0;
    }

    /// <summary>
    /// 设置家族信息
    /// </summary>
    /// <param name="familyId"></param>
    public void SetFamilyInfo(int familyId, string familyName, int familyLevel)
    {

        m_familyID = familyId;
        m_FamilyName = familyName;
        m_FamilyLevel = familyLevel;
    }

    public void SetDiamondCash(int value)
    {
        // Clamping comes first, so the change reflects the stored value: a balance of 30 set to
        // -20 becomes 0 with change -30.
        if (value <= 0)
            value = 0; 

        if (diamondCash != value)
        {
            // PlatformListener reads the change as the third value.
            int change = value - diamondCash;
            diamondCash = value;

            if (isMy)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.DiamondCash, value, change });
        }
    }

    public void AddDiamondCash(int value)
    {
        int tempCash = diamondCash + value;
        SetDiamondCash(tempCash);
    }

    public void SetRCash(int value)
    {
        // Unlike gold and diamonds, R cash is not clamped and may be stored negative.
        if (m_RCash != value)
        {
            m_RCash = value;

            if (isMy) 
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.SRCCash, value }); 
        }
    }

    public void SetIsFriend(byte friendstate)
    {
        isFriend = friendstate;
    }

    public void SetSTime(int sTime)
    {
        m_STime = sTime;
    }

	public void AddRCash(int value)
	{
		SetRCash(m_RCash + value);
	}

    public void SetLevel(ushort value)
    {
        if (wLevel != value)
        {
            // The event fires before wLevel is overwritten, carrying the new level first and the
            // old level second.
            if (isMy)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.Level, (int)value, (int)wLevel });

            wLevel = value;
        }
    }

    public void SetChannelInfo(ushort plantID, ushort channelID)
    {
        wPlantID = plantID;
        wChannelID = channelID;

        // Fires on every call, whether or not this is the local player and whether or not the
        // values changed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOW_CHANNELNAME, new object[0]);
    }

    public byte GetUCVip()
    {
        return m_UCVip;
    }
    public string GetDistance()
    {
        return m_strDistance;
    }

    public string GetSignature()
    {
        return m_signature;
    }
    public string GetConstellation()
    {
        return m_constellation;
    }

    public void AddLvExp(int value)
    {
        m_nExp += value;
        // The level progress is total experience minus the cumulative experience of the previous
        // level: a total of 1500 with 1200 needed up to the previous level gives 300. It reads
        // wLevel, so set the level before the experience; at level 0 the lookup receives -1.
        m_lvExp = m_nExp - Singleton<ExpMangager>.instance.GetExp(wLevel - 1);
    }

    public void SetLvExp(int value)
    {
        m_nExp = value;
        m_lvExp = m_nExp - Singleton<ExpMangager>.instance.GetExp(wLevel - 1);
    }

    public int GetLvExp()
    {
        return m_lvExp;
    }

    public void SetCharmGB(int value)
    {
        m_charmGB = value;
    }

    public void SetCharmMB(int value)
    {
        m_charmMB = value;
    }

    public int GetCharmGB()
    {
        return m_charmGB;
    }

    public int GetCharmMB()
    {
        return m_charmMB;
    }

    public void AddCharmGB(int value)
    {
        m_charmGB += value;
    }

    public void AddCharmMB(int value)
    {
        m_charmMB += value;
    }
    
    public int GetAllStar()
    {
        return m_allStar;
    }

    public int GetAvatarStar()
    {
        return m_avatarStar;
    }
    public int GetAvatarStarRank()
    {
        return m_avatarStarRank;
    }
    public int GetAvatarStarRankDisplay()
    {
        // Ranks 1 to 9999 are shown as they are; 0, negatives and anything larger give -1.
        if (m_avatarStarRank > 0 && m_avatarStarRank <= 9999)
            return m_avatarStarRank;
        else
            return -1;
    }
    public short GetRankConsume()
    {
        return m_rankConsume;
    }

    public short GetRankLevel()
    {
        return m_rankLevel;
    }

    public short GetRankCharm()
    {
        return m_rankCharm;
    }

    public short GetRankCouple()
    {
        return m_rankCouple;

    }

    public short GetRankSongStar()
    {
        return m_rankSongStar;
    }
    public byte GetCoupleState()
    {
        return m_coupleState;
    }

    public bool IsMarried()
    {
        return m_coupleState == (byte)CoupleState.Married;
    }

    public bool IsMarried(string nickname)
    {
        return m_coupleState == (byte)CoupleState.Married&& coupleName == nickname;
    }

	public ushort GetCoupleLevel()
	{
		return m_coupleLevel;
	}

    public byte GetCoupleRingLevel()
    {
        return m_coupleRingLevel;
    }

    public void SetCoupleRingLevel(byte ringlevel)
    {
        m_coupleRingLevel = ringlevel;
    }

    public int GetCoupleValue()
    {
        return m_coupleValue;
    }

    /// <summary>
    /// 下一级情侣爱心值需求值
    /// </summary>
    /// <returns></returns>
    public int GetNextLvCoupleValue()
    {
        return m_nextLvcoupleValue;
    }

    /// <summary>
    /// 上一级情侣爱心值需求值
    /// </summary>
    /// <returns></returns>
    public int GetPreviousLvCoupleValue()
    {
        return m_previousLvCoupleValue;
    }

    /// <summary>
    /// 当前情侣爱心值
    /// </summary>
    /// <returns></returns>
    public int GetCurrentCoupleExp()
    {
        // Progress within the couple level: a value of 350 with a previous threshold of 300 gives
        // 50, and with a next threshold of 500 GetNextLvCoupleExp gives 200.
        return GetCoupleValue() - GetPreviousLvCoupleValue();
    }

    /// <summary>
    /// 下一级需求情侣爱心值
    /// </summary>
    /// <returns></returns>
    public int GetNextLvCoupleExp()
    {
        return GetNextLvCoupleValue() - GetPreviousLvCoupleValue();
    }

    public bool HasFamily()
    {
        // The family id decides membership; ClearFamilyInfo sets it back to 0.
        return m_familyID > 0;
    }

    /// <summary>
    /// 家族ID
    /// </summary>
    /// <returns></returns>
    public int GetFamilyID()
    {
        return m_familyID;
    }

    /// <summary>
    /// 家族名称
    /// </summary>
    /// <returns></returns>
    public string M_FamilyName
    {
        get
        {
            return m_FamilyName; 
        }
    }

    /// <summary>
    /// 家族等级
    /// </summary>
    /// <returns></returns>
    public int M_FamilyLevel
    {
        get
        {
            return m_FamilyLevel;
        }
    }

    public ushort GetPlanetID()
    {
        return wPlantID;
    }

    public ushort GetChannelID()
    {
        return wChannelID;
    }

    public void SetFriendsBlogMemberId(uint memberId)
    {
        m_FriendsBlogMemberId = memberId;
    }

    public uint GetFriendsBlogMemberId()
    {
        return m_FriendsBlogMemberId;
    }

    public void SetGSInfo(int gsCode, int memberID, int displayId)
    {
        m_GSCode = gsCode;
        m_MemberID = memberID;
        m_DisplayID = displayId;
        // The avatar also receives the member id and the code, so M_WorldNickName names the right
        // server.
        m_AvatarInfo.SetUserIndex(memberID);

        m_AvatarInfo.SetGSCode(gsCode);
    }

    public void SetGSInfo(int gsCode)
    {
        m_GSCode = gsCode;
        // Leaves the member and display ids unchanged.
        m_AvatarInfo.SetGSCode(gsCode);
    }

    public void SetCurRoomInfo(byte onlineState, int roomId, int panId, 
        int channelId,  ChaseRoomType roomType)
    {
        m_OnlineState = onlineState;
        m_CurPanID = panId;
        m_CurChanelID = channelId;
        // The room id and type are written through the two-argument overload, which keeps one
        // place for that step.
        SetCurRoomInfo(roomId, roomType);
    }

    public void SetCurRoomInfo(int roomID, ChaseRoomType roomType)
    {
        m_CurRoomID = roomID;
        m_CurRoomType = roomType;
    }

    public void ClearCurRoomInfo()
    {
        // Online state, pan id and channel id are left as they were.
        m_CurRoomID = -1;
        m_CurRoomType = ChaseRoomType.Channel;
    }

    /// <summary>
    /// 重置所有玩家信息，在转换房间 和 频道的时候清掉以前的状态
    /// </summary>
    public void ResetAllInfo()
    {
        ClearCurRoomInfo();
        // Clears the room first, then drops the avatar's extra name, then shows the mount, title
        // and nickname parts again.
        m_AvatarInfo.RemoveExtraName();
        ShowAllResetPart();   //显示所有的resetPart
    }

    //显示reset部分，等动作，座驾，名字 称号
    public void ShowAllResetPart()
    {
        m_AvatarInfo.ShowPart(BodyPart.EBP_MOUNT);
        m_AvatarInfo.ShowPart(BodyPart.EBP_TITLE);
        m_AvatarInfo.ShowPart(BodyPart.EBP_NICKNAME);
    }

    //扭蛋币
    public void SetNiuDanCash(int value)
    {
        if (m_NDCash != value)
        {
            // The event is raised before the field is written; handlers that read M_NiudanCash
            // during it still see the old balance.
            if (isMy)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.NDCash, value });  

            m_NDCash = value;
        }
    }

    /// <summary>
    /// 接入中心同步接口
    /// 原来的金币和钻石会被CP替换掉
    /// 新增摇钱豆
    /// </summary>
    public void SetRelaxationCoin(int value)
    {
        if (m_RelaxationCoin != value)
        {
            if (isMy)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.RelaxationCoin, value });

            m_RelaxationCoin = value;
        }
    }
    public void AddRelaxationCoin(int value)
    {
        // For any instance other than the local player this does nothing at all, not even the
        // addition; the event carries the new total.
        if (isMy)
        {
            m_RelaxationCoin += value;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE,
                new object[] { (int)PropertyType.RelaxationCoin, m_RelaxationCoin });
        }
    }

    /// <summary>
    /// 向SDK提交数据(进入游戏,角色升级,创建角色必须提交)
    /// </summary>
    /// <param name="roleType">1,进入游戏, 2,角色升级, 3,创建角色</param>
    /// <param name="level">角色等级</param>
    public void submitExtendData(int roleType, int level = -1)
    {
        JsonData json = new JsonData();
        json["roleId"] = strUserId;                                                   //角色ID
        json["roleName"] = M_NickName;                                                //角色名称，
        // The default -1 means the current M_Level is sent; the level-up path can pass the new
        // level directly.
        json["roleLevel"] = level == -1 ? M_Level : level;                                //角色等级
        json["zoneId"] = Msg.serverID;                                                //区服ID，如果没有分区服，也可设置为1
        json["zoneName"] = Msg.name;                                          //区服名称
        json["roleType"] = roleType;                                                  //1进入游戏,2,角色升级,3创建角色

        json["gender"] = (int)M_Gender;

        json["roleCTime"] = m_STime; 						//创建角色的时间，套餐三2015版 使用
        json["channelUserId"] = Platform.instance.platform.userId;                       //渠道用户ID
        json["gameUserId"] = strUserId;                                               //游戏账户ID

        // Sends the progress within the level, not the total experience.
        json["levelExp"] = m_lvExp.ToString(); 							//经验值 套餐三使用

        json["vipLevel"] = M_VIPLevel.ToString(); 							//VIP等级  套餐三使用

        json["vipScore"] = "0"; 						//VIP积分 套餐三使用

        json["sumPay"] = "0";							//总充值金额 套餐三使用

        json["gold1"] = M_GoldCash.ToString(); 							//游戏币信息1 套餐三使用

        json["gold2"] = M_DiamondCash.ToString(); 							//游戏币信息2 套餐三使用

        json["appid"] = Platform.instance.platform.appId; 							//渠道APPID

        // Takes the prefix of strUserId before the first underscore as the channel id; with no
        // underscore the whole strUserId is used.
        string channelId = strUserId.Split('_')[0];

        json["channelId"] = channelId; 							//接入渠道ID 套餐三使用
        Singleton<LogManager>.instance.DebugLogWarning("GameUserData " + json.ToJson());
        // The same JSON text goes to both platform calls, one after the other.
        Platform.instance.platform.submitExtendData(json.ToJson());
        Platform.instance.platform.SetSDKEventCallBackAndUploadData(json.ToJson());

        // A setting of "0" allows all; otherwise Contains does a substring match on the setting
        // text, so channel "1" also matches a list holding "12". Both the channel and server-code
        // conditions must pass.
        bool canSubmit = (Singleton<GlobalManager>.instance.M_OpenChanne == "0" || Singleton<GlobalManager>.instance.M_OpenChanne.Contains(channelId))
            && (Singleton<GlobalManager>.instance.M_OpenPindao == "0" || Singleton<GlobalManager>.instance.M_OpenPindao.Contains(m_GSCode.ToString()));
        // Role type 2, the level-up case, never reaches the portrait callback even when both
        // settings allow it.
        if (roleType != 2 && canSubmit)
        {
            Platform.instance.platform.SetUserPortraitSDKEventCallBack(json.ToJson());
        }

        Singleton<LogManager>.instance.DebugLogWarning("GameUserData - SetSDKEventCallBackAndUploadData");
    }
}
