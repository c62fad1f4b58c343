/*
 * Drives the badge screen. It sends badge requests through BadgeSystemManager and reads each
 * badge's state from BadgeCSVData, using the grid's selected item as the badge id. From that state
 * it sets the labels and enabled flags of the two action buttons. Clicking a badge runs
 * showPanelBadgeSetting, which fills isActiveLight and isTakeLight; clickSpriteBtn then copies
 * them onto the buttons, and the request methods read them to decide whether to close the popup.
 * The ack handlers pass replies to the manager, update tick marks, show prompts and raise game
 * events, while removeBadgeId carries the badge being taken off from its request to its remove
 * ack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateBadgeSystem : EventBehaviour
{
    //徽章系统数据刷新
    public GridIntContents intbadgeIds;
    public Transform badgeAttribute;
    public Transform badgeClickPtn;
    public Transform badgeLand;
    public Transform badgeUse;
    public Transform badgeActive;
    public UIChangeButton buttonUse;
    public UIChangeButton buttonActive;

    private BadgeData data = new BadgeData();
    public UILabel[] BadgeBtnLabels = new UILabel[2];
    public List<Transform> ClickListeners = new List<Transform>();
    private bool isHeadInfoShow = false;

    private Vector3 posInit = Vector3.zero;

    public Transform ClickShowTipPanel;
    private GameObject objClick;

    public GameObject[] items;
    public string[] extraFields;
    public GameObject[] extraItems;

    /// <summary>
    /// Looked up by the "Waiting" tag on every read, so LateUpdate searches for it each frame; the
    /// tagged object needs at least one child.
    /// </summary>
    GameObject PanelWaitting { get { return GameObject.FindWithTag("Waiting").transform.GetChild(0).gameObject; } }
    /// <summary>
    /// The grid's selected item cast to int, used directly as the badge id in both BadgeCSVData and
    /// BadgeSystemManager.
    /// </summary>
    public int index { get { return (int)intbadgeIds.selectedItem; } }
    /// <summary>
    /// Same value as index, but logged on every read; the request and ack methods read it several
    /// times per call, so each read adds a log line.
    /// </summary>
    public int badgeinfoId
    {
        get
        {
            Debug.Log(index);
            return index;
        }
    }
    BadgeSystemManager badgeSystem
    {
        get { return Singleton<BadgeSystemManager>.instance; }
    }
    BadgeCSVData badgecsv { get { return Singleton<BadgeCSVData>.instance; } }
    UserMgr user { get { return UserMgr.getInstance; } }
    #region 基本函数

    /// <summary>
    /// Sends request code 10 with no arguments through the manager, then a raw socket message with
    /// the values 700, 118 and 4.
    /// </summary>
    void Start()
    {
        BadgeOperatorReq(10);
        Singleton<ClientSocket>.instance.SendMessage(700, 118, 4);
    }

    void Update()
    {
        // Only a press is tested, not a hold; while the attribute panel shows, a press outside its
        // on-screen box hides the tip panel.
        if (Input.GetMouseButtonDown(0))
        {
            bool b = badgeAttribute.gameObject.activeInHierarchy;
            if (b && !isInClickBox(Input.mousePosition))
            {
                ClickShowTipPanel.gameObject.SetActive(false);
            }
        }
    }
    void LateUpdate()
    {
        
        // Passes the tagged waiting panel to the socket's SwitchWaiting once per frame, after all
        // Update calls.
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaitting);
    }
    void OnDestroy()
    {
        // Calls Clear on the manager singleton, which outlives this component, when the view is
        // destroyed.
        badgeSystem.Clear();
    }

    #endregion

    #region 点击按钮

    /// <summary>
    /// The attribute toggle button responds only after this runs; the assignment replaces any
    /// handler set on it earlier.
    /// </summary>
    public void initShowBadge()
    {
        UIEventListener.Get(badgeClickPtn.gameObject).onClick = clickBadgeAttributeBtn;
    }

    /// <summary>
    /// The three style toggles write 1, 2 or 3 into selectTypeID only when switched on, so the last
    /// one switched on wins; UpGrade_BADGEUPACK re-sorts the list by this value.
    /// </summary>
    public void clickStyleNormal(bool isSelected)
    {
        if (isSelected)
        {
            Singleton<BadgeCSVData>.instance.selectTypeID = 1;
        }
    }

    public void clickStylePrivate(bool isSelected)
    {
        if (isSelected)
        {
            Singleton<BadgeCSVData>.instance.selectTypeID = 2;
        }
    }

    public void clickStyleExtreme(bool isSelected)
    {
        if (isSelected)
        {
            Singleton<BadgeCSVData>.instance.selectTypeID = 3;
        }
    }

    /// <summary>
    /// Records the selection in the manager and refreshes labels and flags. It opens the settings
    /// popup over the mask if it is closed, then enables the two buttons from the flags that
    /// showPanelBadgeSetting has just recomputed, so the order of these steps matters.
    /// </summary>
    public void clickSpriteBtn(GameObject selectObject)
    {
        int state = (int)badgecsv[badgeinfoId].badgestate;
        Singleton<BadgeSystemManager>.instance.selectId = index;
        showPanelBadgeSetting(badgeinfoId);
        bool isOpen = badgeLand.gameObject.activeSelf;

        if (!isOpen) SetGameObjectActive(badgeLand.gameObject, true);

        buttonActive.isEnabled = isActiveLight;
        buttonUse.isEnabled = isTakeLight;
    }
    /// <summary>
    /// Set by showPanelBadgeSetting and read by clickSpriteBtn and the two request methods; they
    /// describe the last badge shown, which can differ from the grid selection if that has changed
    /// since.
    /// </summary>
    bool isActiveLight = false;
    bool isTakeLight = false;
    /// <summary>
    /// Badge id sent with the last remove request (code 8), so Remove_BADGENOUSEACK marks the right
    /// badge even when it is not the selected one.
    /// </summary>
    int removeBadgeId = 0;

    /// <summary>
    /// used picks the first button's label: 1 (BADGE_KEY_SHENGJI) for states below 2, otherwise 0
    /// (BADGE_KEY_JIHUO). The use state picks the second label as 0, 1 or 2, and 2 is forced when
    /// the badge is unused but its head slot is already taken.
    /// </summary>
    public void showPanelBadgeSetting(int id)
    {
        int i = badgecsv[id].badgeAttributeType - 1; //状态 =0

        int iBadgeState = (int)badgecsv[id].badgestate;

        int iUseState = (int)badgecsv[id].badgeusedState;
        int used = 0;
        LanguageKey[] showBadgeLanguageKeysBut = new LanguageKey[2] { LanguageKey.BADGE_KEY_JIHUO, LanguageKey.BADGE_KEY_SHENGJI };
        LanguageKey[] takeBadgeeLanguageKeysBut = new LanguageKey[3] { LanguageKey.BADGE_KEY_ZHUANGBEI, LanguageKey.BADGE_KEY_XIEXIA, LanguageKey.BADGE_KEY_TIHUAN };




        // Trace: state 0 gives used 1 with active on and take on; state 1 gives used 1 with active
        // off and take on; state 2 gives used 0 with active on and take off; state 3 or more gives
        // used 0 with both off.
        if (iBadgeState < 2)
        {
            used = 1;
            if (iBadgeState == 0)
            {
                isActiveLight = true;
            }
            else
            {
                isActiveLight = false;

            }
            isTakeLight = true;
        }
        else
        {
            used = 0;
            if (iBadgeState == 2)
            {
                isActiveLight = true;
            }
            else
            {
                isActiveLight = false;
            }
            isTakeLight = false;
        }
     
        // An equipped badge can always be taken off, whatever the branch above set.
        if (iUseState==1)
        {
            isTakeLight = true;
        }

        // headShowPos counts from one while adornBadgeTable is keyed from zero; for example,
        // headShowPos 3 looks up key 2.
        int indexHeadPos = badgecsv[id].headShowPos - 1;

        bool isHaveHeadUseBadge = badgeSystem.adornBadgeTable.ContainsKey(indexHeadPos);

        // This changes only the label index, not isTakeLight; the value must stay within 0..2
        // because it indexes the three-entry label array below.
        if (isHaveHeadUseBadge && iUseState == 0)
        {
            iUseState = 2;
        }
      

        Singleton<LogManager>.instance.DebugLog(id + "_" + iUseState + "_" + iBadgeState + "_" + badgecsv[id].headShowPos);

        BadgeBtnLabels[0].text = UserMgr.getInstance.languageReader[showBadgeLanguageKeysBut[used]];
        BadgeBtnLabels[1].text = UserMgr.getInstance.languageReader[takeBadgeeLanguageKeysBut[iUseState]];
    }
    #endregion

    #region 徽章相关函数
    /// <summary>
    /// Shows a popup over the mask, or hides it and takes it off the mask (as BaseView does).
    /// </summary>
    void SetGameObjectActive(GameObject obj, bool isActive)
    {
        if (isActive)
        {
            // Registered with the mask before activation; on hide it is removed from the mask
            // before being deactivated.
            PopupMask.instance.Add(obj.transform, string.Empty);
        }
        else
        {
            PopupMask.instance.Remove(obj.transform);
        }
        obj.SetActive(isActive);
    }

    public void clickClosebtn()
    {
        SetGameObjectActive(badgeLand.gameObject, false);
    }
    /// <summary>
    /// 徽章单击界面
    /// </summary>
    public void OnBadgeSystemBackClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN);
    }
    /// <summary>
    /// 徽章激活按钮请求
    /// </summary>
    public void badgeActiveUpdateReq()
    {
        // Closes the popup first when the active button was enabled. The request goes out with
        // code 4 for state 0 or code 2 for state 2, and with nothing for any other state. The
        // state read here is the manager's badgeState, not the table's badgestate that set the
        // flags.
        if (isActiveLight) clickClosebtn();
        if (badgeSystem[badgeinfoId].badgeState == 0)
        {
            BadgeOperatorReq(4, badgeinfoId);
        }
        if (badgeSystem[badgeinfoId].badgeState == 2)
        {
            BadgeOperatorReq(2, badgeinfoId);
        }


    }
    /// <summary>
    /// 徽章装备使用按钮请求
    /// </summary>
    public void badgeEquipRemoveReq()
    {
        if (isTakeLight) clickClosebtn();

        // For an unused badge, any badge already in its head slot is removed first (code 8,
        // remembered in removeBadgeId) and then the selected badge is equipped (code 6); both
        // requests go out back to back without waiting for an ack. For a badge in use, only its
        // remove request is sent.
        if (badgeSystem[badgeinfoId].isUsedBadge == 0)
        {
            int indexHeadPos = badgecsv[badgeinfoId].headShowPos - 1;

            if (badgeSystem.adornBadgeTable.ContainsKey(indexHeadPos))
            {
                int badgeidNoUse = badgeSystem.adornBadgeTable[indexHeadPos];
                removeBadgeId = badgeidNoUse;
                BadgeOperatorReq(8, badgeidNoUse);
            }
            BadgeOperatorReq(6, badgeinfoId);
        }
        else
        {
            removeBadgeId = badgeinfoId;
            BadgeOperatorReq(8, badgeinfoId);
        }
    }

    /// <summary>
    /// Toggles the attribute panel. If it was showing, the icon becomes "iconAdd", the panel hides,
    /// the tip handlers are removed and the tip panel is hidden. If it was hidden, the icon becomes
    /// "iconCut", the panel shows and the handlers are added. Listener 2 is skipped both ways.
    /// </summary>
    public void clickBadgeAttributeBtn(GameObject badgeAddbtn)
    {
        bool isActiveSelf = badgeAttribute.gameObject.activeSelf;

        string[] strSpriteName = new string[2] { "iconAdd", "iconCut" };
        UISprite spriteClickBtn = badgeClickPtn.GetComponent<UISprite>();

        spriteClickBtn.spriteName = isActiveSelf ? strSpriteName[0] : strSpriteName[1];
        badgeAttribute.gameObject.SetActive(!isActiveSelf);
        if (isActiveSelf)
        {
            for (int i = 0; i < ClickListeners.Count; i++)
            {
                if (i == 2) continue;//前5个添加点击事件
                UIEventListener.Get(ClickListeners[i].gameObject).onClick -= clickBadgeTipsShow;
            }
            ClickShowTipPanel.gameObject.SetActive(false);

        }
        else
        {
            for (int i = 0; i < ClickListeners.Count; i++)
            {
                if (i == 2) continue;//前5个添加点击事件
                UIEventListener.Get(ClickListeners[i].gameObject).onClick += clickBadgeTipsShow;
            }
        }
    }

    /// <summary>
    /// Projects the panel's top-left and bottom-right world corners to screen space; screen y grows
    /// upward, so v1.y is the top and v2.y the bottom. The comparisons are strict, so a press
    /// exactly on an edge counts as outside.
    /// </summary>
    private bool isInClickBox(Vector3 pos)
    {
        Camera c = NGUITools.FindCameraForLayer(badgeAttribute.gameObject.layer);

        Bounds bs = NGUIMath.CalculateAbsoluteWidgetBounds(badgeAttribute);
        Vector3 v1 = c.WorldToScreenPoint(new Vector3(bs.min.x, bs.max.y));
        Vector3 v2 = c.WorldToScreenPoint(new Vector3(bs.max.x, bs.min.y));

        if (pos.x > v1.x && pos.x < v2.x && pos.y > v2.y && pos.y < v1.y)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// The first call only stores the tip panel's starting local position in posInit and shows
    /// nothing; later calls position the tip from that base, and clicks on objects not in
    /// ClickListeners hide it. Every call ends by recording the clicked object in objClick.
    /// </summary>
    public void clickBadgeTipsShow(GameObject clickTipsFlag)
    {
        if (objClick != null)
        {
            bool isBadgebtn = ClickListeners.Contains(clickTipsFlag.transform);
            if (!isBadgebtn)
            {
                ClickShowTipPanel.gameObject.SetActive(false);
            }
            else
            {
                // These arrays are indexed by the listener's position in ClickListeners, so their
                // entries must follow the listeners' order.
                LanguageKey[] TipsValues = new LanguageKey[5] {
            LanguageKey.BADGE_PREP_JINBIJIACHENG,
            LanguageKey.BADGE_PREP_JINGYANJIACHENG,
            LanguageKey.BADGE_PREP_ZHONGZHISHIJIANSUODUAN,
            LanguageKey.BADGE_PREP_ZHONGZHISHIJIANSUODUAN,
            LanguageKey.BADGE_PREP_XINGSHANGZHIJIACHENG };


                string[] idBadge = new string[5] {
            "1",
            "5",
            "4",
            "9",
            "8"
            };

                string[] imageName = new string[5] {
            "icon金币",
            "exp_icon_exp",
            "爱心",
            "沙漏",
            "星尚值 图标"};

                // This local index hides the class property of the same name.
                int index = ClickListeners.IndexOf(clickTipsFlag.transform);

                // Offsets the tip vertically by the listener's distance from the first listener;
                // for example, a listener at y -120 with the first at 0 places the tip 120 units
                // below posInit.
                float posy = ClickListeners[index].localPosition.y - ClickListeners[0].localPosition.y;

                ClickShowTipPanel.localPosition = posInit + new Vector3(0, posy, 0);
                ClickShowTipPanel.gameObject.SetActive(true);

                UILabel TipLabel = ClickShowTipPanel.gameObject.GetComponentInChildren<UILabel>();
                UISprite SpriteIcon = ClickShowTipPanel.Find("Icon").gameObject.GetComponent<UISprite>();

                SpriteIcon.spriteName = imageName[index];
                string str = UserMgr.getInstance.languageReader[TipsValues[index]];
                int valueTips = badgecsv.badgeAllAttributeValue[index];
                // Only entry 3 is shown as a percentage, so 15 becomes "15%"; the text is passed
                // as argument 0 to the localized format string.
                string value = index == 3 ? valueTips + "%" : valueTips.ToString();
                string strTips = string.Format(str, value);
                TipLabel.text = strTips;

            }
        }
        else if (objClick == null)
        {
            posInit = ClickShowTipPanel.localPosition;
        }
  
        objClick = clickTipsFlag;
    }

    #endregion

    #region 徽章相关请求
    /// <summary>
    ///徽章请求
    /// </summary>
    /// <param name="protocol"></param>
    /// <param name="args"></param>
    public void BadgeOperatorReq(int protocol, params object[] args)
    {
        // Every badge request in this class goes through here, with the protocol code and
        // arguments passed on unchanged.
        badgeSystem.SendMessage(protocol, args);
    }
    /// <summary>
    /// 徽章激活返回
    /// </summary>
    /// <param name="message"></param>
    public void Active_BADGEJIHUOACK(Message message)
    {
        // The selected id is passed along with the reply; 0 shows the localized success prompt and
        // any other value is only logged as an error.
        int state = badgeSystem.badgeActiveAck(message, badgeinfoId);

        if (state == 0)
        {
            string str = UserMgr.getInstance.languageReader[LanguageKey.BADGE_KEY_JIHUOCHENGGONG];
            PromptDlg.getInstance.initSimple(str, -250);

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("active is fail!");

        }

    }
    /// <summary>
    /// 徽章升级返回
    /// </summary>
    /// <param name="message"></param>
    public void UpGrade_BADGEUPACK(Message message)
    {
        // Both 0 and 20 count as success, and the badge list is re-sorted for the current style
        // before the prompt. The event is raised with the raw state in every case, so listeners
        // see failures too.
        int state = badgeSystem.badgeUpgrateAck(message, badgeinfoId);
        if (state == 0 || state == 20)
        {

            badgecsv.MakeBadgeOrder(badgecsv.selectTypeID);

            string str = UserMgr.getInstance.languageReader[LanguageKey.BADGE_KEY_SHENGJICHENGGONG];
            PromptDlg.getInstance.initSimple(str, -250);

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("upgrade is fail!");
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_UPGRADE_ACK, state); //通知徽章面板  当前群屏按钮不可用 
    }

    /// <summary>
    /// 徽章装备返回
    /// </summary>
    /// <param name="message"></param>
    public void Equip_BADGEUSEACK(Message message)
    {

        // On success the tick goes on the currently selected badge, so the selection must not
        // change between badgeEquipRemoveReq and this reply; the event fires whatever the state.
        int state = badgeSystem.badgeUseAck(message);
        if (state == 0)
        {
            badgecsv[badgeinfoId].badgeTickShow = BadgeTickEquip.TickShow;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_EQUIPUSE_ACK, state);
    }

    /// <summary>
    /// 徽章移除返回
    /// </summary>
    /// <param name="message"></param>
    public void Remove_BADGENOUSEACK(Message message)
    {
        // Marks removeBadgeId rather than the selection, because the removed badge can be the one
        // that was previously in the head slot.
        int state = badgeSystem.badgeNoUseAck(message);
        if (state == 0)
        {
            badgecsv[removeBadgeId].badgeTickShow = BadgeTickEquip.RemoveShow;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_REMOVEUSE_ACK, state);

    }
    /// <summary>
    /// 徽章汇总返回
    /// </summary>
    /// <param name="message"></param>
    public void GetAllInfo_BADGECHECKACK(Message message)
    {
        // Raises the event before setting HideSceneLoad.ShowScene, so listeners run first.
        int state = badgeSystem.badgeCheckAck(message);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_ALLINFOCHECK_ACK, state);
        HideSceneLoad.ShowScene = true;

    }



    #endregion
    /// <summary>
    /// 徽章结构体
    /// </summary>
    public class BadgeData
    {

    }
}
