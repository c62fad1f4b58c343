/*
 * Ladder match screen view. It shows up to two players' 3D roles in fixed slots, plus matching and
 * invite buttons, rank and a countdown to the season start or end. User actions (back, start or
 * cancel matching, invite, shop, leave) are raised as game events, and public setters take slot
 * numbers and states. Awake announces the view with LADDER_HUD_OPEN and asks for ladder tasks,
 * whose first refresh can open the task popup; OnDestroy raises LADDER_HUD_CLOSE, and
 * SetBeginTimeTip starts the countdown coroutine.
 */
using System;
using UnityEngine;
/// <summary>
/// 天梯赛界面
/// </summary>
public class StateLadder : BaseView
{
    public Transform[] slotTransform = new Transform[2];  //玩家位置
    /// <summary>
    /// Slot indexes here match those of slotTransform, m_RolePos and the invite buttons.
    /// </summary>
    private RoleGroup[] roleGroup = new RoleGroup[2];

    public GameObject m_backBtn;
    public UISprite m_gameTitleSprite;
    public GameObject m_pipeiing;
    public GameObject m_startPipei;
    public Animation m_matchGameing;
    public RoleShowRule my_roleShowRole;
    public UILabel countDownTimeLabel;

    [SerializeField]
    private UILadderLevel m_LadderLevel;        //段位显示
    [SerializeField]
    private GameObject m_OtherPipei;            //其他人正在匹配,此机器不允许取消匹配
    [SerializeField]
    private GameObject[] m_InviteCouple;        //邀请按钮
    [SerializeField]
    private Vector3[] m_RolePos;                //玩家位置           

    [SerializeField]
    UIEventListener m_ButtonLadderShop;         //房间商店

    [SerializeField]
    Popup m_TaskNoticePopup;

    [SerializeField]
    GameObject m_TaskRedPoint;

    [SerializeField]
    GameObject[] m_titleGO; // 个人 组队
    [SerializeField]
    Transform[] m_countTimePos; // 标题下 时间提示

    void Awake()
    {
        // Shop clicks are subscribed here and removed in OnDestroy; of the two task handlers,
        // CheckIsShowTaskNotice removes itself on its first call.
        m_ButtonLadderShop.onClick += OnButtonLadderShopClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_HUD_OPEN, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.LADDERTASK_REFRESH_ACK, CheckIsShowTaskNotice);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.LADDERTASK_REDPOINT_CHECK, CheckTaskRedPoint);

        // Requested after the handlers are added, so a refresh event raised in response finds them
        // in place.
        LadderMessage.OnLadderTaskReq();
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.LADDERTASK_REDPOINT_CHECK, CheckTaskRedPoint);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_HUD_CLOSE);
        m_ButtonLadderShop.onClick -= OnButtonLadderShopClick;

    }
    void LadderStateBack()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_STATE_BACK);
    }
    void ClickStartMatch()
    {
        // Start matching first raises the identify-code check event with the argument (byte)0
        // rather than starting matching directly.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_INDENTIFY_CHECK_START, (byte)0);
    }
    //取消匹配
    void OnCancelMatchClicked()
    {

        // Cancelling raises LADDER_START_MATCHING with false.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_START_MATCHING, false);
    }

    public void ClickInviteCoupleBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_CLICK_INVITE_COUPLE);
    }

    /// <summary>
    /// 设置该界面需要显示什么类型(个人赛、组队赛等)
    /// </summary>
    /// <param name="isCouplesGame"></param>
    public void SetHudUI(bool isCouplesGame)
    {

        SetLadderTitle(isCouplesGame);

    }


    // //0个人0队1排位 2扭蛋
    public void ShowTitle(int mode)
    {
        // Activates only the title whose index equals mode, then moves the countdown label under
        // the matching anchor at its origin; mode must be a valid index into both arrays.
        for (int i = 0; i < m_titleGO.Length; i++)
        {
            m_titleGO[i].SetActive(i == mode);
        }
        countDownTimeLabel.transform.SetParent(m_countTimePos[mode]);
        countDownTimeLabel.transform.localPosition = Vector3.zero;
    }
    //队伍模式还是个人模式。现在只有这两种模式
    public void SetLadderTitle(bool isCouplesGame)
    {
        if (isCouplesGame)
            m_gameTitleSprite.spriteName = "Icon_Qinglvsai";
        else
            m_gameTitleSprite.spriteName = "Icon_Gerensai";
    }


    //创建组队按钮
    public void SetInviteState(int slot, bool state)
    {
        m_InviteCouple[slot].SetActive(state);
    }
    //在这些位置上不放人物

    public void SetAllInviteFalse()
    {
        for (int i = 0; i < m_InviteCouple.Length; i++)
        {
            SetInviteState(i, false);
        }
    }
    #region 匹配状态
    /// <summary>
    /// 设置各个对战区匹配状态
    /// </summary>
    /// <param name="isMaster"></param>
    /// <param name="showMatching"></param>
    public void MatchState(bool isMaster, bool showMatching)
    {
        // The master sees exactly one of start or matching and never the other-matching hint; a
        // non-master sees neither button, only the hint while showMatching is true.
        if (isMaster)
        {
            m_startPipei.SetActive(!showMatching);
            m_pipeiing.SetActive(showMatching);
            m_OtherPipei.SetActive(false);
        }
        else
        {
            m_startPipei.SetActive(false);
            m_pipeiing.SetActive(false);
            m_OtherPipei.SetActive(showMatching);
        }
    }
    #endregion

    #region 段位显示
    /// <summary>
    /// 显示改组玩家的段位信息
    /// </summary>
    /// <param name="score"></param>
    /// <param name="rank"></param>
    public void ShowLevelPad(int score, int rank)
    {
        m_LadderLevel.SetLadderLevel(score, rank);
    }
    #endregion

    public void SetPosition(int slot)
    {
        // Assigns a world position taken from the serialized m_RolePos, not a local one.
        slotTransform[slot].position = m_RolePos[slot];
    }
    /// <summary>
    /// Any role already in the slot is destroyed first, so a slot holds one role at a time. The new
    /// role copies the slot's local position and rotation, moves to the "3D" layer, and the slot's
    /// invite button is hidden.
    /// </summary>
    public void CreatePlayerInfo(int slot, RoleInfo rInfo)
    {
        if (roleGroup[slot] != null)
        {
            UnityEngine.Object.Destroy(roleGroup[slot].gameObject);
        }

        //创建角色
        roleGroup[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRoles(rInfo, null, my_roleShowRole, true);

        //设置位置
        roleGroup[slot].transform.localPosition = slotTransform[slot].localPosition;

        Vector3 tempVec = slotTransform[slot].localPosition;
        Vector3 tempvec = slotTransform[slot].position;

        //设置角度
        roleGroup[slot].transform.localRotation = slotTransform[slot].localRotation;

        //修改层级
        roleGroup[slot].ChangeLayer("3D");

        //关闭邀请按钮
        SetInviteState(slot, false);

    }

    /// <summary>
    /// 删除指定slot的玩家，并且 显示该slot邀请按钮
    /// </summary>
    /// <param name="slot"></param>
    public void DestroyPlayerBySlot(int slot)
    {
        // A role is destroyed and the invite button shown again only when the slot has one; an
        // empty slot just logs an error.
        if (roleGroup[slot] != null)
        {
            UnityEngine.Object.Destroy(roleGroup[slot].gameObject);
            SetInviteState(slot, true);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("需要删除的人物为空,请联系开发." + "slot:\t" + slot);
        }
    }


    //重设位置
    public void SetRolePosition()
    {
        for (int i = 0; i < slotTransform.Length; i++)
        {
            // Resets every slot from m_RolePos, so m_RolePos needs at least as many entries as
            // slotTransform.
            slotTransform[i].position = m_RolePos[i];
        }
    }
    public void LeaveCurState()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_LEAVE_TEAM);
    }
    void OnButtonLadderShopClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_ROOMSHOP_CLICK);
    }
    /// <summary>
    /// Stores ceil(Time.time) as the start mark and the season's seconds left as reported now, then
    /// starts the countdown. The given tip shows until the first tick 0.3 seconds later.
    /// </summary>
    public void SetBeginTimeTip(bool isStart, string tip)
    {
        m_isStart = isStart;
        countDownTimeLabel.text = tip;
        _ini_Time = Mathf.CeilToInt(Time.time);
        _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime();
        StartCoroutine(FormatActivityTime());
    }


    int _ini_Time = 0;
    int _curUI_activityTime = 0;

    bool m_isStart = false; // 活动开启
    System.Collections.IEnumerator FormatActivityTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            // The test reads the value left by the previous tick, or the one from SetBeginTimeTip
            // on the first tick.
            if (_curUI_activityTime > 0)
            {
                int currentTime = Mathf.CeilToInt(Time.time);
                // Remaining seconds are the season's reported time left minus the whole seconds
                // elapsed since SetBeginTimeTip; for example, 3725 left with 5 elapsed gives 3720.
                _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime() - currentTime + _ini_Time;
                // Continuing the example, 3720 gives hour 1, minute 62 % 60 = 2 and second 0, so
                // "01:02:00"; hours are not wrapped, so 90000 gives "25:00:00".
                int hour = _curUI_activityTime / 3600;
                int minute = (_curUI_activityTime / 60) % 60;
                int second = _curUI_activityTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;
                // Each field below 10 gets a leading zero so it shows two digits.
                if (second < 10)
                {
                    secondTxt = "0" + second;
                }
                else
                {
                    secondTxt = second.ToString();
                }

                if (minute < 10)
                {
                    minuteTxt = "0" + minute;

                }
                else
                {
                    minuteTxt = minute.ToString();

                }

                if (hour < 10)
                {
                    hourTxt = "0" + hour;
                }
                else
                {
                    hourTxt = hour.ToString();
                }
                string activeTime = hourTxt + ":" + minuteTxt + ":" + secondTxt;


                // m_isStart picks the format: Ladder_Active_End1 while the activity runs,
                // Ladder_Active_Start before it.
                if (m_isStart)
                {
                    countDownTimeLabel.text = string.Format(
                                                            UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_End1],
                                                            activeTime);
                }
                else
                {
                    countDownTimeLabel.text = string.Format(
                                                            UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_Start],
                                                            activeTime);
                }
            }
            else
            {
                // On time-out the label is zeroed, a one-button notice appears whose OK returns to
                // the ladder panel, and the loop ends.
                countDownTimeLabel.text = "00:00:00";// 时间到
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.Ladder_Event_End],
                   NoticeDlgState.STATE_OK_ONLY, AcceptTimeOver);
                yield break;
            }
        }
    }

    void AcceptTimeOver()
    {
        //返回天梯主页
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadderPanel);
    }
    void OnHoWardrobeItemAck(Message msg)
    {

    }

    /// <summary>
    /// Runs once, because it unsubscribes itself before checking; it opens the task popup only when
    /// at least one task can be collected.
    /// </summary>
    void CheckIsShowTaskNotice(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.LADDERTASK_REFRESH_ACK, CheckIsShowTaskNotice);
        if (DataShortcut.M_LadderTaskData.GetCanGetTaskIndexs().Count > 0)
        {
            m_TaskNoticePopup.Open();
        }
    }

    void CheckTaskRedPoint(params object[] objs)
    {
        // The red point shows exactly when some task can be collected and hides otherwise.
        m_TaskRedPoint.SetActive(DataShortcut.M_LadderTaskData.GetCanGetTaskIndexs().Count > 0);
    }
}
