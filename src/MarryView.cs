/*
 * Drives the marriage screen. It shows or hides the waiting, marrying, married, ring-upgrade and
 * commemorative-coin panels, fills their labels, photos and head frames, and builds the two role
 * models. Awake passes the view itself with LOVERS_VIEW_OPEN, and OnDestroy raises
 * LOVERS_VIEW_CLOSE, so listeners hold the view only while it exists. The private click handlers
 * do no logic of their own: each raises a LOVERS_ or ROOM_GOTO event, or pops a notice dialog
 * whose confirm callback does. The public Show, Hide and Refresh methods are how results come
 * back, and ring names are looked up in RingModel at the ring level plus one.
 */
using System.Collections.Generic;
using UnityEngine;


public class MarryView : BaseView
{
    [SerializeField]
    UILabel m_lblCoupleName;
    [SerializeField]
    UILabel m_selfName;
    [SerializeField]
    UILabel m_coupleName;
    [SerializeField]
    UISprite m_selfHeadFrame;
    [SerializeField]
    UISprite m_coupHeadFrame;
    [SerializeField]
    GameObject m_picIcon;
    [SerializeField]
    GameObject m_coupuPicIcon;
    [SerializeField]
    UILabel m_lblIReWeddingInfo;
    [SerializeField]
    UILabel m_lblRingName;
    [SerializeField]
    UILabel m_lblCoupleLv;
    [SerializeField]
    UISlider m_ProgressBar;
    [SerializeField]
    UILabel m_lblPercentage;
    [SerializeField]
    RoleShowRule m_RoleShowRule;
    [SerializeField]
    RenderShow m_RenderShowRole;
    [SerializeField]
    UISlicedSprite m_RingLevel;

    /// <summary>
    /// 等待界面
    /// </summary>
    [SerializeField]
    GameObject m_PanelWaiting;

    /// <summary>
    /// 已经结婚的界面
    /// </summary>
    [SerializeField]
    GameObject m_PanelDouble;
    /// <summary>
    /// 结婚中的界面
    /// </summary>
    [SerializeField]
    GameObject m_PanelMyMarry;
    /// <summary>
    /// 戒指升级板块
    /// </summary>
    [SerializeField]
    GameObject m_PanelRingUp;
    /// <summary>
    /// 购买纪念币提示
    /// </summary>
    [SerializeField]
    GameObject m_buyCommemorativeCoinPanel;

    [SerializeField]
    GameObject m_StartButton;
    [SerializeField]
    GameObject m_JoinButton;
    [SerializeField]
    GameObject m_ReStartButton;
    [SerializeField]
    GameObject m_ReJoinButton;

    float m_DepthOfPanelRing = 0.0f;

    void Awake()
    {
        // Passes this instance with the open event so listeners get a reference to the view. The
        // close event in OnDestroy is the matching release.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_VIEW_OPEN, this);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 创建玩家模型
    /// </summary>
    /// <param name="roleInfoSelf">自身信息</param>
    /// <param name="roleInfoCoup">对戒的信息</param>
    public void CreatePlayerModel(RoleInfo roleInfoSelf, RoleInfo roleInfoCoup)
    {
        // Both roles are needed to build the pair. If either is null, nothing is created and any
        // model already shown is left as it is.
        if (roleInfoSelf == null || roleInfoCoup == null)
            return;

        // RoleFactory builds both roles as one group from m_RoleShowRule. RoleShowHelper.Link then
        // attaches that group to m_RenderShowRole.
        RoleGroup roles = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfoSelf, roleInfoCoup, m_RoleShowRule, true);
        RoleShowHelper.Link(roles, m_RenderShowRole);
    }

    public void HideAllPanel()
    {
        // Clears the screen before a state picks its panel. The commemorative-coin panel and the
        // four action buttons are not touched here.
        m_PanelWaiting.SetActive(false);
        m_PanelRingUp.SetActive(false);
        HideMarryingPanel();
        HideMarriedPanel();
    }

    /// <summary>
    /// The four Refresh*Button methods each toggle only one button. Which combination is visible is
    /// left to the caller.
    /// </summary>
    public void RefreshStartButton(bool enable)
    {
        m_StartButton.SetActive(enable);
    }

    public void RefreshJointButton(bool enable)
    {
        m_JoinButton.SetActive(enable);
    }

    public void RefreshReStartButton(bool enable)
    {
        m_ReStartButton.SetActive(enable);
    }
    public void RefreshReJointButton(bool enable)
    {
        m_ReJoinButton.SetActive(enable);
    }
    /// <summary>
    /// 显示结婚中界面及信息
    /// </summary>
    /// <param name="coupleName"></param>
    /// <param name="selfname"></param>
    /// <param name="selfStrHeadTime"></param>
    /// <param name="coupleStrHeadTime"></param>
    /// <param name="selfUserIndex"></param>
    /// <param name="coupleUserIndex"></param>
    public void ShowMarryingPanel(string coupleName, string selfname, string selfStrHeadTime, string coupleStrHeadTime, int selfUserIndex, int coupleUserIndex, string headfram1, string headframe2)
    {
        m_PanelMyMarry.SetActive(true);
        // The couple's name is written to both m_lblCoupleName and m_coupleName. The two
        // ...StrHeadTime strings are used as UIPhoto texture names, and the user indexes are not
        // used.
        m_lblCoupleName.text = coupleName;
        m_coupleName.text = coupleName;
        m_selfName.text = selfname;
        m_selfHeadFrame.spriteName = headfram1;
        m_coupHeadFrame.spriteName = headframe2;
        // GetComponent runs on every call, so both icon objects must carry a UIPhoto component or
        // this line throws a NullReferenceException.
        m_coupuPicIcon.GetComponent<UIPhoto>().textureName = coupleStrHeadTime;
        m_picIcon.GetComponent<UIPhoto>().textureName = selfStrHeadTime;
    }

    public void HideMarryingPanel()
    {
        m_PanelMyMarry.SetActive(false);
    }

    /// <summary>
    /// 显示结婚后隐
    /// </summary>
    /// <param name="ringLevelspriteName"></param>
    /// <param name="ringLevel"></param>
    /// <param name="progressValue"></param>
    /// <param name="progressText"></param>
    public void ShowMarriedPanel(string ringLevelspriteName, int ringLevel, float progressValue, string progressText)
    {
        m_PanelDouble.SetActive(true);
        // The re-wedding text is a localized format string with the current CommemorativeCoin
        // count from GlobalManager filled in.
        m_lblIReWeddingInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_BUYCOMMEMORATIVECOIN], Singleton<GlobalManager>.instance.CommemorativeCoin);
        // Ring names are indexed one above the level, so level 0 reads RingModel entry 1. The
        // level comes from the caller here, while the couple level on the next line is read from
        // the player's own data.
        m_lblRingName.text = Singleton<RingModel>.instance[ringLevel + 1].m_RingName;
        m_lblCoupleLv.text = "Lv." + DataShortcut.GetMyDatail().GetCoupleLevel().ToString();
        m_RingLevel.spriteName = ringLevelspriteName;
        // progressValue goes straight to the NGUI slider, which works in the 0 to 1 range.
        // progressText is shown as given and is not derived from progressValue.
        m_ProgressBar.sliderValue = progressValue;
        m_lblPercentage.text = progressText;
    }


    public void HideMarriedPanel()
    {
        m_PanelDouble.SetActive(false);
    }


    void OnDestroy()
    {
        // Pairs with the open event raised in Awake, so listeners can drop their reference to the
        // view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_VIEW_CLOSE); ;
    }


    void DivroceRequestClicked()
    {

        // Divorce by request takes two steps: this dialog asks for confirmation, and only its
        // confirm callback sends LOVERS_DIVORCE.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                         string.Empty,
                         UserMgr.getInstance.languageReader["STATE_MARRY_DIV_MARRY_TIP_2"],
                         "Notice",
                         new NoticeDlgControl.NoticeBtnClick(OnDivroceRequestClicked));
    }

    void OnDivroceRequestClicked()
    {

        // Byte 0 marks the request divorce. The immediate path sends byte 1 through the same
        // event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVORCE, (byte)0);
    }

    void DivroceImmediacyClicked()
    {
        // This does not divorce. It only raises an event; the LOVERS_DIVORCE with byte 1 is sent
        // from the dialog that ShowDivroceImmediacyInfo opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVROCE_IMMEDIACY_CLICKED);
    }

    void OnDivroceImmediacyClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVORCE, (byte)1);
    }

    public void ShowDivroceImmediacyInfo(string message)
    {

        // The message text comes from the caller, and confirming runs OnDivroceImmediacyClicked.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                      string.Empty,
                      message,
                      "Notice",
                      new NoticeDlgControl.NoticeBtnClick(OnDivroceImmediacyClicked));
    }

    public void ShowTipsInfo(string msg)
    {

        // Uses the same simple prompt call and -250f argument as UpdateRing.
        PromptDlg.getInstance.initSimple(msg, -250f);
    }

    void ShowUpdateRingButtonClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_UPDATE_RING);
    }

    // <summary>
    // 显示戒指升级界面
    // </summary>
    public void ShowUpdateRingInfo()
    {
        // Opening registers the panel's transform with PopupMask. CloseRingUpDlg removes it again,
        // so each open needs a matching close.
        m_PanelRingUp.SetActive(true);
        PopupMask.instance.Add(m_PanelRingUp.transform);
    }

    void BuyCommemocrativeCoinClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN);
    }

    void CloseRingUpDlg()
    {
        // Undoes ShowUpdateRingInfo: hides the panel, then removes it from PopupMask.
        m_PanelRingUp.SetActive(false);
        PopupMask.instance.Remove(m_PanelRingUp.transform);
    }

    public void UpdateRing(byte byRingLevel)
    {

        // The sprite name is the level padded to two digits, so level 3 gives "03" and level 12
        // stays "12". A level of 100 or more gives three characters.
        m_RingLevel.spriteName = byRingLevel.ToString().PadLeft(2, '0');
        // The name comes from the stored ringLevel, not from byRingLevel. It therefore matches the
        // new ring only if the stored data was updated before this call.
        m_lblRingName.text = Singleton<RingModel>.instance[DataShortcut.GetMyDatail().ringLevel + 1].m_RingName;
        // The parentheses make byRingLevel + 1 a number before concatenation. Level 2 builds the
        // key suffix 3; without them the key would end in 21.
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP1] + UserMgr.getInstance.languageReader["STATE_MARRY_COUPLE_RING_NAME_" + (byRingLevel + 1)], -250f);
    }
    #region 返回社区
    void BackToCommunityHall()
    {
        //离婚后跳转到交互社区
        SceneEnterParams p = new SceneEnterParams();
        // Room 0 and an empty string go into the enter parameters. ROOM_GOTO then switches to the
        // interactive community state with them.
        p.EnterRoom(0, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, p);
    }
    //思考中点击退出回到社区
    void EscapeMarry()
    {
        // Leaving is confirmed first, and only the confirm callback EscapeClick raises
        // LOVERS_ESCAPE_CLICKED.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                                  string.Empty,
                                  UserMgr.getInstance.languageReader["LANGUUAGE_KEY_458"],
                                  "Notice",
                                  new NoticeDlgControl.NoticeBtnClick(EscapeClick));
    }

    void EscapeClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ESCAPE_CLICKED);
    }
    #endregion
    void CreateWeddinRoom()
    {
        // The room title is the localized wedding-room format filled with the player's nickname
        // and then the partner's name.
        string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], DataShortcut.GetMyDatail().M_NickName, DataShortcut.GetMyDatail().coupleName);
        SceneEnterParams p = new SceneEnterParams();

        // Builds a wedding-type room with an empty second argument. ROOM_GOTO then switches to the
        // wedding state with it.
        p.CreateBaseRoom(roomName, string.Empty, ROOM_TYPE.WEDDING);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWedding, p);
    }

    void OnCreateButtonClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_CREATE_BUTTON_CLICKED);
    }

    public void ShowCreateTips(string info)
    {
        // Confirming this dialog is what creates the wedding room, through CreateWeddinRoom.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                                string.Empty,
                                info,
                                "Notice",
                                new NoticeDlgControl.NoticeBtnClick(CreateWeddinRoom));
    }

    public void ShowWaitting()
    {
        m_PanelWaiting.SetActive(true);
    }

    void ReWedding()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_REWEDDING_BUTTON_CLICKED);
    }

    public void ShowBuyCommemorativeCoinPanel()
    {
        m_buyCommemorativeCoinPanel.SetActive(true);
        // Adds the panel to PopupMask. HideBuyCommemorativeCoinPanel removes the same transform.
        PopupMask.instance.Add(m_buyCommemorativeCoinPanel.transform);
    }

    public void HideBuyCommemorativeCoinPanel()
    {
        // autoCheckUp is set before the panel leaves the mask. This is the only place in this view
        // that sets it.
        PopupMask.autoCheckUp = true;
        m_buyCommemorativeCoinPanel.SetActive(false);
        PopupMask.instance.Remove(m_buyCommemorativeCoinPanel.transform);
    }

    void BuyCommemorativeCoinClicked()
    {
        // Raises the same event as BuyCommemocrativeCoinClicked; the two handlers differ only in
        // name.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN);
    }

    void ShowRingTips()
    {
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP1], "Notice");
    }

    void ShowDivorceTips()
    {
        // The divorce tip joins two localized strings with no separator.
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP2] + UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP3], "Notice");
    }

    /// <summary>
    /// 戒指升级仅刷新戒指信息
    /// </summary>
    public void RefreshRingInfo()
    {
        // Reads both the name and the sprite from the stored ringLevel, so call it after the level
        // data is updated. Level 4 shows RingModel entry 5 and sprite "04".
        m_lblRingName.text = Singleton<RingModel>.instance[DataShortcut.GetMyDatail().ringLevel + 1].m_RingName;
        m_RingLevel.spriteName = (DataShortcut.GetMyDatail().ringLevel).ToString().PadLeft(2, '0');
    }
}
