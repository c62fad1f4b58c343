/*
 * Holds mahjong lobby state: the channel list from the server, the welfare claim count, a uid with
 * an init flag, and the player's hand avatar and dress-up items. The channel list is a
 * MahjongChannelCollection of MahjongChannelInfomation entries, each built from a
 * MahjongChannelModle config row looked up by channel id. Controllers read channels by list
 * position and map them to channel ids or resource indices. Clearing and adding entries rebuilds
 * the list, and the order of insertion is the order shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MahjongLobbyData:BaseData {

    /// <summary>
    /// Turns true only through SetUid and is never cleared here.
    /// </summary>
    bool m_Init = false;
    uint m_Uid;
    MahjongChannelCollection m_ChannelDataCollection = new MahjongChannelCollection();

    /// <summary>
    /// Number of welfare claims so far, which the lobby controller compares with the maximum
    /// allowed.
    /// </summary>
    int m_GetWelfareTimes=0;//领取福利的次数

    public int M_GetWelfareTimes
    {
        get { return m_GetWelfareTimes; }
    }

    public void SetGetWelfareTimes( int times)
    {
        m_GetWelfareTimes = times;
    }

    public MahjongChannelCollection GetChannelData()
    {
        return this.m_ChannelDataCollection;
    }

	public MahjongChannelInfomation GetChannelInfoByindex(int index){
		// Uses a List index, so an index outside 0..count-1 throws ArgumentOutOfRangeException.
		return this.m_ChannelDataCollection.GetDataValueAt (index);
	}

    public uint M_Uid
    {
        get { return this.m_Uid; }
    }

    public void SetUid(uint id)
    {
        m_Uid = id;
        m_Init = true;
    }

    public bool M_Init
    {
        get { return this.m_Init; }
    }

	public void AddInfomation(MahjongChannelInfomation info){
		this.m_ChannelDataCollection.AddInfomation (info);
	}

	public void Reset(){
	}

	public void ClearChannelData(){
		this.m_ChannelDataCollection.Clear ();
	}

	public void AcceptChangeOfChannelData(){
		this.m_ChannelDataCollection.AcceptChanges ();
	}

	public int GetResouceIndexOfChannelData(int index){
		// The resource index is the switch index given when the entry was constructed.
		return this.m_ChannelDataCollection.GetDataValueAt (index).M_SwitchIndex;
	}
	
    public MahjongChannelInfo GetChannelInfo(int channelId) {

        // Unknown ids return null instead of throwing, so callers must check.
        if (Singleton<MahjongChannelModle>.instance.ContainsKey(channelId)) {
            return Singleton<MahjongChannelModle>.instance[channelId];
        }

        return null;
    }

    #region 麻将手的Avatar和物品信息

    private MJHandAvatarInfo m_HandAvatar = new MJHandAvatarInfo();

    public void InitHandAvatar(int itemCode)
    {
        m_HandAvatar.SetDefaultMainHand(itemCode);
        // Gender is read from the player detail when this runs. A later change of gender is not
        // picked up until it is called again.
        m_HandAvatar.SetGender(DataShortcut.GetMyDetail().M_Gender);
    }

    public void EquipHandItem(int itemCode, int quality, int effectItemCode)
    {
        m_HandAvatar.EquipItem(itemCode, quality);
    }

    public void UnEquipHandItem(int itemCode)
    {
       m_HandAvatar.UnEquipItem(itemCode);
    }

    public MJHandAvatarInfo GetHandAvatar()
    {
        return m_HandAvatar;
    }

    #endregion

    #region 麻将服装相关信息
    private MJDressUpInfo m_DressUpInfo = new MJDressUpInfo();

    public void EquipItem(int itemCode, int quality, int effectItemCode)
    {
        m_DressUpInfo.EquipItem(itemCode, quality);
    }

    public void UnEquipItem(int itemCode)
    {
        m_DressUpInfo.UnEquipItem(itemCode);
    }

    public void ClearDressUp()
    {
        m_DressUpInfo.Clear();
    }

    public MJDressUpInfo GetMyDressUp()
    {
        return m_DressUpInfo;
    }


    public int GetHandItemCodeByMahJongShopType(MahJongShopType type)
    {
        int subType = (int)System.Math.Floor( ((int)type / 10f) );
        int lastType = CommonUtil.GetLastInt((int)type);

        return m_HandAvatar.GetEquipItems()[lastType];
    }
    #endregion

}

#region 麻将房间通道数据


/// <summary>
/// List-backed channel collection where insertion order is index order and duplicate entries are
/// kept.
/// </summary>
public class MahjongChannelCollection: DataCollection<MahjongChannelInfomation>
{
	List<MahjongChannelInfomation> m_Infomations = new List<MahjongChannelInfomation>();

	public MahjongChannelCollection(){

	}

	public void Clear(){
		m_Infomations.Clear ();
	}

    public override int count
    {
        get { return this.m_Infomations.Count; }
    }

	public void AddInfomation(MahjongChannelInfomation infomation){
		this.m_Infomations.Add (infomation);
	}

    public override MahjongChannelInfomation GetDataValueAt(int index)
    {
		// Throws ArgumentOutOfRangeException for an index outside the list.
		return this.m_Infomations [index];
    }

    public bool HasChannelInfo()
    {
        return this.count > 0;
    }
}


public class MahjongChannelInfomation{
	public int m_SwitchIndex;
	public int m_ChannelId;
	public string m_ChannelName;
	public int m_Population;
	public string m_PopulationStr;
	public int m_MaxCoin;
	public int m_MinCoin;
	public int m_Score;
	public string m_LimitStr;
	public string m_SpriteName;

	public MahjongChannelInfomation(){
	}

	public MahjongChannelInfomation(int index, int channelId, int population){
		// The config row for channelId is read here, so the channel config must be loaded before
		// an entry is built.
		MahjongChannelInfo channelInfo = Singleton<MahjongChannelModle>.instance[channelId];
		this.m_SwitchIndex = index;
		this.m_ChannelId = channelId;
		this.m_SpriteName = channelInfo.name;
		this.m_Score = channelInfo.score;
		this.m_Population = population;
		this.m_MaxCoin = channelInfo.maxCoin;
		this.m_MinCoin = channelInfo.minCoin;
		// Formatted once at construction. SetMinCoin and SetMaxCoin afterwards do not rebuild it.
		this.m_LimitStr = ForMatLimitStr (m_MinCoin, m_MaxCoin);
		// The population count is followed by a localized suffix.
		m_PopulationStr = population.ToString () + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_469];
	}

    #region property

	public int M_SwitchIndex{
		get{return this.m_SwitchIndex;}
	}

    public string M_SpriteName {
        get { return this.m_SpriteName; }
    }

	public string M_PopulationStr{
		get{return this.m_PopulationStr;}
	}

	public string M_CoinStr{
		// Scores of 100000 and up use the coin formatter, and smaller ones print as plain digits,
		// so 5000 becomes "5000".
		get{return this.m_Score >= 100000 ? CommonUtil.ForMatCoinNumber (this.m_Score) : this.m_Score.ToString ();}
	}

	public int M_ChannelId{
		get{ return this.m_ChannelId;}
	}

	public void SetChannelId(int id){
		this.m_ChannelId = id;
	}

	public string M_ChannelName{
		get{return this.m_ChannelName;}
	}

	public void SetChannelName(string name){
		this.m_ChannelName = name;
	}

	public string M_LimitStr{
		get{return this.m_LimitStr;}
	}

	public void SetDifen(int score){
		this.m_Score = score;
	}

	public int M_Population{
		get{ return this.m_Population;}
	}

	public void SetPopulation(int population){
		this.m_Population = population;
	}

	public int M_MaxCoin{
		get{return this.m_MaxCoin;}
	}

	public void SetMaxCoin(int maxCoin){
		this.m_MaxCoin = maxCoin;
	}

	public int M_MinCoin{
		get{return this.m_MinCoin;}
	}

	public void SetMinCoin(int minCoin){
		this.m_MinCoin = minCoin;
	}

    #endregion

    #region static method
	public static string ForMatLimitStr(int minCoin, int maxCoin){
        string tempLimitStr = CommonUtil.ForMatCoinNumber(minCoin);

		// A maxCoin of -1 means no upper bound and gives the min amount plus a localized suffix.
		// Otherwise the result is "min-max", with both parts coin-formatted.
		if (maxCoin == -1)
        {
            return tempLimitStr + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_470];
		}

        string limit = CommonUtil.ForMatCoinNumber(maxCoin);

		return tempLimitStr + "-" + limit;
	}
    #endregion
}

public class MahjongChannelInfo
{
    public short game;
    public int channelId;
    public string name;
    public int score;
    public int minCoin;
    public int maxCoin;
    public int isOpen;
    public int ticket;
}

/// <summary>
/// Singleton config table with an int key. The lobby code looks up its rows by channel id.
/// </summary>
public class MahjongChannelModle: CollectionSingleton<MahjongChannelModle,MahjongChannelInfo, int>
{
    protected override int indexerFieldID
    {
		get { return 2; }
    }
}

#endregion
