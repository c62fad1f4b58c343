/*
 * Shows buttons for up to four forum entries, each with a red spot, read from the shared
 * BlocActivityData. Awake and OnDestroy raise the open and close view events that the controller
 * subscribes to. Each click clears that entry's spot in both the view and the data, opens the
 * matching platform forum, then checks whether the menu's forum spot can be cleared.
 */
using UnityEngine;


public class BlocActivityView : BaseView
{

    public GameObject m_goTacticBtn;//交易铂位置的button
    public GameObject m_goTacticSpot;//交易铂红点

    public GameObject m_goSpreadBtn;//磨磨推广位置的button
    public GameObject m_goSpreadSpot;//磨磨推广红点

    public GameObject m_goClubBtn;//圈圈位置的button
    public GameObject m_goClubSpot;//圈圈红点

    public GameObject m_goPrayBtn;//祈愿位置的button
    public GameObject m_goPraySpot;//祈愿红点

    [SerializeField]
    private PopupClose close;
    void Awake()
    {        
        //通知控制器界面已打开;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLOCACTIVITY_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        //通知界面已关闭
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLOCACTIVITY_VIEW_CLOSE);
    }


    /// <summary>
    /// Sets only the spread, pray and club buttons and spots; the tactic button and spot are not
    /// changed here.
    /// </summary>
    public void RefreshBtnState(){
        m_goSpreadBtn.SetActive(DataShortcut.M_BlocActivityData.M_IsSpreadOpen);
        m_goSpreadSpot.SetActive(DataShortcut.M_BlocActivityData.showSpreadSpot);
        m_goPrayBtn.SetActive(DataShortcut.M_BlocActivityData.M_IsPrayOpen);
        m_goPraySpot.SetActive(DataShortcut.M_BlocActivityData.showPraySpot);
        m_goClubBtn.SetActive(DataShortcut.M_BlocActivityData.M_IsClubOpen);
        m_goClubSpot.SetActive(DataShortcut.M_BlocActivityData.showClubSpot);
    }
    public void OnBtnTacticClick(){
        // The data flag is cleared only when the spot is showing, so a hidden spot leaves the data
        // as it is.
        if(this.m_goTacticSpot.activeSelf){
            this.m_goTacticSpot.SetActive(false);
            DataShortcut.M_BlocActivityData.showTacticRedSpot = false;
        }
        Singleton<Platform>.instance.platform.OpenTacticForum();
        HandleForumRedSpot();
    }

    public void OnBtnSpreadClick(){
        if(this.m_goSpreadSpot.activeSelf){
            this.m_goSpreadSpot.SetActive(false);
            DataShortcut.M_BlocActivityData.showSpreadSpot = false;
        }
        Singleton<Platform>.instance.platform.OpenSpreadForum();
        HandleForumRedSpot();
    }

    public void OnBtnClubClick(){
        if(this.m_goClubSpot.activeSelf){
            this.m_goClubSpot.SetActive(false);
            DataShortcut.M_BlocActivityData.showClubSpot = false;
        }
        Singleton<Platform>.instance.platform.OpenClubForum();
        HandleForumRedSpot();
    }

    public void OnBtnPrayClick(){
        if(this.m_goPraySpot.activeSelf){
            this.m_goPraySpot.SetActive(false);
            DataShortcut.M_BlocActivityData.showPraySpot = false;
        }
        Singleton<Platform>.instance.platform.OpenPrayForum();
        HandleForumRedSpot();
    }

    /// <summary>
    /// 根据判断是否所有按钮都不显示了，如果都不显示就发出事件告知menu消除红点
    /// </summary>
    private void HandleForumRedSpot(){
        // Decides whether the menu's forum red spot can go; spotState is only logged, and the
        // event is sent only when hiding is due, never to show the spot again.
        BlocActivityData data = DataShortcut.M_BlocActivityData;
        bool spotState = !data.showClubSpot && !data.showPraySpot && !data.showSpreadSpot;
        Singleton<LogManager>.instance.DebugLogWarning("BlocActivtyView -  OnBtnPrayClick - spotState" +spotState);
        Singleton<LogManager>.instance.DebugLogWarning("OnBtnPrayClick  -  data.showClubSpot" +
            data.showClubSpot + 
            "data.showPraySpot" + data.showPraySpot + 
            "data.showSpreadSpot"+ data.showSpreadSpot +
            "data.showTacticRedSpot" + data.showTacticRedSpot);


        // Club, pray and spread each pass when closed or free of a spot; tactic is not checked.
        // Example: club closed with its spot still set, pray and spread spots cleared, gives true.
        bool doHideSpot = (!data.M_IsClubOpen || data.showClubSpot == false) &&
                              (!data.M_IsPrayOpen || data.showPraySpot == false) &&
                              (!data.M_IsSpreadOpen || data.showSpreadSpot == false);
        Singleton<LogManager>.instance.DebugLogWarning("BlocAvtivityView - OnBtnPrayClick - doHideSpot" +doHideSpot);
        //通知menu消除红点
        if(doHideSpot == true){
            // Sends false as the only argument.
            Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MENU_REFRESH_FORUM_REDSPOT,false); 
        }
        
    }

    public void OnCloseBtnClick(){
        Singleton<LogManager>.instance.DebugLogWarning("BlocActivityView - OnCloseBtnClick");
        // Closing goes through the PopupClose component.
        close.Close();
    }
}
