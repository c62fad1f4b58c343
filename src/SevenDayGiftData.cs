/*
 * Models the seven-day sign-in gift. SevenDayGiftInfo holds one day's state, resign cost and up to
 * four reward items. SevenDayGiftCollection keys those entries by day index, and SevenDayGiftData
 * owns the collection plus two pieces of UI state: the last day clicked and the reward panel type.
 * The message parser fills it with daily entries and a hall gift at index 7, and the replies
 * update states. The controls read items, descriptions and costs through the day-indexed getters,
 * which reach entries by position through GetDataValueAt.
 */
using UnityEngine;

public class SevenDayGiftInfo {

    private SevenDayGiftData.SevenDayGiftState m_GiftState;
    private int m_ResignCost;
    private int m_DayIndex;

    /// <summary>
    /// Four reward slots, filled by SetReward with index 0 to 3; slots never filled keep item code
    /// 0.
    /// </summary>
    private int[] m_ItemCodes = new int[4];
    private int[] m_ItemTimesLimit = new int[4]; //-1为无限制
    private int[] m_ItemDaysLimit = new int[4]; //-1为无期限 （如果为期限则为倒计时天数）

    public SevenDayGiftInfo() {
    }

    public void SetDayIndex(int dayIndex){
        m_DayIndex = dayIndex;
    }

    public void SetGiftState(int giftState){
        m_GiftState = (SevenDayGiftData.SevenDayGiftState)giftState;
    }

    public void SetResignCost(int cost){
        m_ResignCost = cost;
    }

    public int GetResignCost(){
        return m_ResignCost;
    }

    /// <summary>
    /// An itemIndex outside 0 to 3 throws IndexOutOfRangeException from the array indexer.
    /// </summary>
    public void SetReward(int itemIndex, int itemCode, int timesLimit, int dayLimit){
        m_ItemCodes[itemIndex] = itemCode;
        m_ItemTimesLimit[itemIndex] = timesLimit;
        m_ItemDaysLimit[itemIndex] = dayLimit;
    }

    public SevenDayGiftData.SevenDayGiftState GetGiftState(){
        return m_GiftState;
    }

    public int GetGiftItemCode(int itemIndex){
        return m_ItemCodes[itemIndex];
    }

    public string GetGiftDesc(int itemIndex){
        return GetItemTipDes(itemIndex);
    }

    /// <summary>
    /// Maps day 0 to 6 to the day labels and 7 to the all-sign label; any other value gives an
    /// empty string.
    /// </summary>
    public string M_DayIndex{
        get{
            switch(m_DayIndex){
            case 0 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_ONE"];
            case 1 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_TWO"];
            case 2 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_THREE"];
            case 3 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_FOUR"];
            case 4 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_FIVE"];
            case 5 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_SIX"];
            case 6 : return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_SEVEN"];
            case 7 : return UserMgr.getInstance.languageReader["ALL_SIGN"];
            default : return string.Empty;
            }
        }
    }

    public bool M_IsNotSigned{
        get{
            return m_GiftState == SevenDayGiftData.SevenDayGiftState.NotSigned;
        }
    }

    public bool M_IsResign{
        get{
            return m_GiftState == SevenDayGiftData.SevenDayGiftState.Resign;
        }
    }

    public bool M_IsSigned{
        get{
            return m_GiftState == SevenDayGiftData.SevenDayGiftState.Signed;
        }
    }

    /// <summary>
    /// Sprite names are the item codes as decimal text; for example, code 1203 gives "1203".
    /// </summary>
    public string M_Item1SpriteName{
        get{
            return m_ItemCodes[0].ToString();
        }
    }

    public string M_Item2SpriteName{
        get{
            return m_ItemCodes[1].ToString();
        }
    }

    public string M_Item3SpriteName{
        get{
            return m_ItemCodes[2].ToString();
        }
    }

    public string M_Item4SpriteName{
        get{
            return m_ItemCodes[3].ToString();
        }
    }

    public string M_Item1Desc{
        get{
            return GetItemTipDes(0);
        }
    }
    
    public string M_Item2Desc{
        get{
            return GetItemTipDes(1);
        }
    }
    
    public string M_Item3Desc{
        get{
            return GetItemTipDes(2);
        }
    }
    
    public string M_Item4Desc{
        get{
            return GetItemTipDes(3);
        }
    }

    /// <summary>
    /// Builds the tip from the two limits, where -1 means unlimited. If both are -1 it returns the
    /// DES_1 text. If only the days limit is -1 it returns "×" plus the times, so 3 gives "×3". If
    /// only the times limit is -1 it returns the days followed by the DES_3 text, so 7 gives "7"
    /// plus that text. When neither is -1 it returns null, and callers get that as is.
    /// </summary>
    private string GetItemTipDes(int itemIndex){
        if(m_ItemDaysLimit[itemIndex] == -1 && m_ItemTimesLimit[itemIndex] == -1){
            return UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_DES_1];
        }else if(m_ItemDaysLimit[itemIndex] == -1){
            return "×" + m_ItemTimesLimit[itemIndex].ToString();
        }else if(m_ItemTimesLimit[itemIndex] == -1){
            return m_ItemDaysLimit[itemIndex] + UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_DES_3];
        }
        return null;
    }
}

/// <summary>
/// selectIndex always reads 0 and ignores writes.
/// </summary>
public class SevenDayGiftCollection : DataCollection<SevenDayGiftInfo, int>{

    public SevenDayGiftCollection() {
    }

    public override int selectIndex {
        get {
            return 0;
        }
        set {
        }
    }
}


public class SevenDayGiftData : BaseData {

    public enum RewardType{
        Today,
        Tomorrow,
        AllSign
    }

    private SevenDayGiftData.RewardType m_RewardType;
    /// <summary>
    /// Stays -1 until a sign or resign click sets a day; SevenDayRewardControl skips filling
    /// rewards while it is -1.
    /// </summary>
    private int m_DayIndexSent = -1;
    private SevenDayGiftCollection dataCollection = new SevenDayGiftCollection();

    /// <summary>
    /// States arrive as ints and are cast straight to this enum, so the member order matters:
    /// NotSigned 0, Signed 1, Resign 2, NoSign 3.
    /// </summary>
    public enum SevenDayGiftState{
        NotSigned,//第一次状态
        Signed,//已签到
        Resign,//补签
        NoSign//无签到
    }

    public SevenDayGiftData() {
    }

    public int M_DaySent{
        get{
            return m_DayIndexSent;
        }
    }

    public void SetDaySent(int dayIndex){
        m_DayIndexSent = dayIndex;
    }

    public SevenDayGiftData.RewardType M_PanelRewardType{
        get{
            return m_RewardType;
        }
    }

    public void SetPanelRewardType(SevenDayGiftData.RewardType rewardType){
        m_RewardType = rewardType;
    }

    public SevenDayGiftCollection GetGiftListDataCollection(){
        return dataCollection;
    }

    /// <summary>
    /// Stamps the info with its day so M_DayIndex can label it, then stores it under that key; the
    /// parser passes loop positions, so keys start at 0.
    /// </summary>
    public void AddDayInfo(int dayIndex, SevenDayGiftInfo dayInfo){
        dayInfo.SetDayIndex(dayIndex);
        dataCollection.AddInformation(dayIndex, dayInfo);
    }

    public void ClearListData(){
        dataCollection.Clear();
    }

    public void AcceptDataChanges(){
        dataCollection.AcceptChanges();
    }

    /// <summary>
    /// This and the getters below look entries up by position, so dayIndex must be below count.
    /// </summary>
    public void SetGiftState(int dayIndex, int state){
        dataCollection.GetDataValueAt(dayIndex).SetGiftState(state);
    }

    public int GetGiftItemCode(int dayIndex, int giftIndex){
        return dataCollection.GetDataValueAt(dayIndex).GetGiftItemCode(giftIndex);
    }

    public string GetGiftDesc(int dayIndex, int giftIndex){
        return dataCollection.GetDataValueAt(dayIndex).GetGiftDesc(giftIndex);
    }

    public int GetResignCost(int dayIndex){
        return dataCollection.GetDataValueAt(dayIndex).GetResignCost();
    }

    public SevenDayGiftData.SevenDayGiftState GetGiftState(int dayIndex){
        return dataCollection.GetDataValueAt(dayIndex).GetGiftState();
    }

    /// <summary>
    /// Returns false as soon as any entry, the hall gift at 7 included, is NotSigned or Resign; an
    /// empty collection returns true.
    /// </summary>
    public bool IsSignedToday(){
        for(int i = 0; i < dataCollection.count; i ++){
            if(dataCollection.GetDataValueAt(i).GetGiftState() == SevenDayGiftData.SevenDayGiftState.NotSigned
                || dataCollection.GetDataValueAt(i).GetGiftState() == SevenDayGiftData.SevenDayGiftState.Resign){
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An empty collection counts as all signed. Otherwise only the entry at position 7, the hall
    /// gift, decides, so at least eight entries must be present.
    /// </summary>
    public bool IsAllSigned(){
        return dataCollection.count == 0 || dataCollection.GetDataValueAt(7).GetGiftState() == SevenDayGiftData.SevenDayGiftState.Signed;
    }

    public new void Reset(){
    }
}
