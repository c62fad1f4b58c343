/*
 * Drives the super group screen by turning game events into SuperGroupMessage requests and pushing
 * DataShortcut.M_SuperGroupData into the view held in acn. OnCreateView stores which state to show
 * (last week, own group or another group), and OnInitView sends the request for that state; the
 * acknowledgement handlers then draw the widgets. m_LastWeekState tells later clicks (replay, big
 * flag, report, role slots) whether last week's data or the selected group's data is on screen.
 * m_RefreshSelf stops scene, reset and role events while the reward distribution view is open or a
 * self refresh is pending. Match countdown coroutines run on the view and, when they end, request
 * the player's own group again, which redraws the status and restarts the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperGroupControl : BaseViewControl<SuperGroupView>
{
    private CurSuperGroupState m_CurSuperGroupState;                                        //当前队伍详情类型
    private bool m_LastWeekState = false;                                                   //上周状态
    private bool m_RewardRequested = false;                                                 //奖励请求
    /// <summary>
    /// When true, OnRefreshScene, OnResetView and OnUpdateRole do nothing; set by OnRewardDisOpen
    /// and OnRefreshMatchStatus, cleared by OnRewardDisClose and OnSelfInfoAck.
    /// </summary>
    private bool m_RefreshSelf;
    /// <summary>
    /// -1 means not loaded yet; CheckTimeOut fills it from GlobalManager on its first call and
    /// compares it with seconds of Time.fixedTime.
    /// </summary>
    private int m_ExpireTime = -1;
    /// <summary>
    /// Time.fixedTime at which the last week request was last sent, the base for CheckTimeOut.
    /// </summary>
    private float m_StartTime;
    /// <summary>
    /// Time.time of the last one second tick given to the reward distribution data; -1 after Reset,
    /// so the first OnUpdate with matches ticks at once.
    /// </summary>
    private float timeStart = -1;

    public SuperGroupControl() {}

    protected override void OnInit()
    {
        DataShortcut.M_SuperGroupData.OnInitFlagData();
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERGROUP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERGROUP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUP_VIEW_CLOSE);

        // Handlers below read objs by position, so each depends on the argument order used by
        // whoever triggers that event.
        AddSingleViewEvent(GameEvent.SUPERGROUP_INIT_ACK, OnInitAck);
        AddSingleViewEvent(GameEvent.SUPERGROUP_LAST_WEEK_ACK, OnInitLastWeekAck);
        AddSingleViewEvent(GameEvent.SUPERGROUP_RESET_VIEW, OnResetView);
        AddSingleViewEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, OnUpdateRole);
        AddSingleViewEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, OnRemoveRole);
        AddSingleViewEvent(GameEvent.SUPERGROUP_MYGROUP_CLICK, OnMyGroupClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_SELF_ACK, OnSelfInfoAck);
        AddSingleViewEvent(GameEvent.SUPERGROUP_USERDETAIL_CLICK, OnUserDetailClick);
        AddSingleViewEvent(GameEvent.REWARDDISTRIBUTION_VIEW_OPEN, OnRewardDisOpen);
        AddSingleViewEvent(GameEvent.REWARDDISTRIBUTION_VIEW_CLOSE, OnRewardDisClose);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnGetUserDetailAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, OnCreateGroupAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_ACK, OnGroupInfoAck);
        AddSingleViewEvent(GameEvent.SUPERGROUP_REFRESH_SCENE, OnRefreshScene);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_CHANGE_APPELLATION, OnChangeAppellation);
        AddSingleViewEvent(GameEvent.SUPERGROUP_CURTAINANIM_FINISH, OnCurtainAnimFinish);
        AddSingleViewEvent(GameEvent.SUPERGROUP_APPLY_CLICK, OnApplyClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, OnApplyACK);
        AddSingleViewEvent(GameEvent.SUPERGROUP_TEAM_SHOW_SIGN_UP_CLICK, OnTeamShowSignUpClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_SIGN_UP_ACK, OnSGSignUpAck);
        AddSingleViewEvent(GameEvent.SUPERGROUP_GROUP_INFO_CLICK, OnMyGroupInfoClick);
        AddSingleViewEvent(GameEvent.REWARDDISTRIBUTION_GETALLREWARD_ACK, OnGetAllRewardsAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMFLAG_PHOTO_UPDATE, OnTeamFlagUpdate);
        AddSingleViewEvent(GameEvent.SUPERGROUP_TEAM_SHOW_SIGN_UP_RULE_CLICK, OnTeamShowSignUpRuleClick);
        AddSingleViewEvent(GameEvent.SUPERGROUP_SET_GROUP_STATUS, UpdateMyGroupStatus);
        AddSingleViewEvent(GameEvent.SUPERGROUP_REPLAY_CLICK, OnReplayClick);
        AddSingleViewEvent(GameEvent.SUPERGROUP_SHOW_LADDER_CLICK, OnShowLadderClick);
        AddSingleViewEvent(GameEvent.SUPERGROUP_TEAM_BIG_FLAG_CLICK, OnTeamBigFlagClick);
        AddSingleViewEvent(GameEvent.REPORT_POPUP_CLICK, OnPopupClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_SHOW_VIEW, OnShowSuperTeamTutorialView);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_GETPRIZE_ACK, OnGetPrizeAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The first argument is unboxed as int and converted to the state enum; OnInitView and
        // several handlers branch on it.
        m_CurSuperGroupState = (CurSuperGroupState)(int)objs[0];
        DataShortcut.M_StateRankData.ClearSuperTeamData();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[] { State.StateSuperGroup });
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the view instance; without it nothing is requested and only an error is logged.
        if(acn != null)
        {
            switch (m_CurSuperGroupState)
            {
                case CurSuperGroupState.LastWeekGroup:
                    SuperGroupMessage.OnSuperGroupInitReq();
                    break;

                case CurSuperGroupState.MyGroup:
                    SuperGroupMessage.OnSuperGroupSelfInitReq();
                    break;

                // For another group the rank, fashion manual and team shop buttons are hidden and
                // the group info view is drawn with false; OnGroupInfoAck fills it in when the
                // reply arrives.
                case CurSuperGroupState.OtherGroup:
                    int groupID = DataShortcut.M_SuperGroupData.GetSelectSuperGroupID();
                    SuperGroupMessage.OnSuperGroupInfoReq(groupID);
                    acn.HideRankBtn();
                    acn.HideFashionMaualBtn();
                    acn.HideTeamShopBtn();
                    acn.RefreshGroupInfoView(false);
                    break;
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperGroup View Missing!");
        }
    }

    /// <summary>
    /// Returns true on the first call while loading the expiry; after that, true only when more
    /// than m_ExpireTime seconds of fixed time have passed since m_StartTime. Example: expiry 60,
    /// start 100, fixedTime 161 gives true, 160 gives false.
    /// </summary>
    private bool CheckTimeOut()
    {
        if(-1 == m_ExpireTime)
        {
            m_ExpireTime = Singleton<GlobalManager>.instance.M_SuperGroupLastWeekOutTime;
            return true;
        }

        return Time.fixedTime - m_StartTime > m_ExpireTime;
    }

    protected override void OnUpdate()
    {
        if (acn == null)
            return;
        // While reward matches exist, the data is advanced by one second whenever at least a
        // second has passed. Example: timeStart 10.0 and Time.time 11.02 call SetMatchTimePast(1)
        // and set timeStart to 11.02.
        if (DataShortcut.M_RewardDistributionData.GetMatchCount() > 0)
        {
            float pasttime = Time.time - timeStart;
            if(pasttime >= 1)
            {
                DataShortcut.M_RewardDistributionData.SetMatchTimePast(1);
                timeStart = Time.time;
            }
        }
    }

    public override void Reset()
    {
        // Clearing this lets the next OnSelfInfoAck for a master request all rewards again.
        m_RewardRequested = false;
        timeStart = -1;
    }

    /// <summary>
    /// objs[0], when present, is the fashion manual red dot flag. With a last week group and the
    /// timeout passed, last week data is requested and drawn on its reply; otherwise
    /// OnInitLastWeekAck runs at once with one argument, so scene and roles are still drawn from
    /// cached data.
    /// </summary>
    private void OnInitAck(params object[] objs)
    {
        bool isMailTip = objs.Length > 0 ? (bool)objs[0] : false;
        if (DataShortcut.M_SuperGroupData.HasLastWeekGroup() && CheckTimeOut())
        {
            m_StartTime = Time.fixedTime;
            SuperGroupMessage.OnSuperGroupLastWeekReq();
        }
        else
        {
            OnInitLastWeekAck(new object[] { true });
        }
        acn.RefreshFashionMaualRedDot(isMailTip);
    }

    /// <summary>
    /// objs[0] is the result code; only a 0 result reads objs[2] for the red dot.
    /// </summary>
    private void OnGetPrizeAck(params object[] objs)
    {
        int nRet =(int)objs[0];
        if (0 == nRet)
        {
            acn.RefreshFashionMaualRedDot((bool)objs[2]);
        }
    }

    /// <summary>
    /// Switches to last week display: the flag makes later clicks read last week data, the view is
    /// reset and the widgets refilled. Group status shows GroupInfo only when the player has a
    /// group. Scene and roles are refreshed only when an argument was passed, and match status is
    /// skipped for another group's screen.
    /// </summary>
    private void OnInitLastWeekAck(params object[] objs)
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;

        m_LastWeekState = true;
        acn.Reset();

        string teamFlag = data.GetLastWeekTeamFlag();
        acn.ShowLastWeekWidget(data.HasLastWeekGroup(),  data.GetLastGroupName(),teamFlag);
        acn.RefreshMyGroupStatus(data.HasMyGroup()? GroupState.GroupInfo:GroupState.NONE, data.GetMatchStatus(), data.GetTeamStatus());
        acn.ShowRankScore(data.HasLastWeekTeamShowScore(), data.GetLastWeekTeamShowScore(), data.GetLastWeekTeamShowRank());
        if (objs.Length > 0)
        {
            OnRefreshScene(data.GetLastWeekSceneID());
            data.UpdateLastWeekRole();
        }
        
        if (m_CurSuperGroupState != CurSuperGroupState.OtherGroup)
        {
            acn.SetMatchStatus(DataShortcut.M_SuperGroupData.IsMating());
        }
        acn.RefreshMyGroupTipsBtn(false);
        acn.SetHelpStatus(data.IsHelp());
    }

    private void OnRewardDisOpen(params object[] objs)
    {
        m_RefreshSelf = true;
    }

    /// <summary>
    /// Closing reward distribution ends the pause on scene and role updates and refreshes the
    /// view's click state.
    /// </summary>
    private void OnRewardDisClose(params object[] objs)
    {
        m_RefreshSelf = false;
        acn.OnRefreshClickState();
    }

    /// <summary>
    /// Also called directly from OnInitLastWeekAck with a scene id; ignored while m_RefreshSelf is
    /// set.
    /// </summary>
    private void OnRefreshScene(params object[] objs)
    {
        int sceneID = (int)objs[0];
        if (!m_RefreshSelf)
        {
            acn.RefreshScene(sceneID);
        }
    }

    private void OnMyGroupClick(params object[] objs)
    {
        SuperGroupMessage.OnSuperGroupSelfInitReq();
    }

    /// <summary>
    /// Switches to own group display; objs[0] must be present. A master requests all rewards at
    /// most once until Reset, guarded by m_RewardRequested. Clearing m_RefreshSelf ends the pause
    /// begun by OnRefreshMatchStatus.
    /// </summary>
    private void OnSelfInfoAck(params object[] objs)
    {
        bool isMailTip = (bool)objs[0];
        m_LastWeekState = false;
        SuperGroupData data = DataShortcut.M_SuperGroupData;

        string teamFlag = data.GetSelectTeamFlag();
        acn.ShowMyGroupWidget(data.GetMyGroupName(),teamFlag);
        UpdateMyGroupStatus();
        if(DataShortcut.M_SuperGroupData.IsMaster() && !m_RewardRequested)
        {
            m_RewardRequested = true;
            SuperGroupMessage.SGGetAllRewardsReq();
        }

        acn.RefreshMyGroupTipsBtn(true);
        m_RefreshSelf = false;
        acn.RefreshFashionMaualRedDot(isMailTip);
    }

    /// <summary>
    /// Reached when a countdown ends: m_RefreshSelf blocks scene, reset and role events until
    /// OnSelfInfoAck clears it, then own group data is requested again.
    /// </summary>
    private void OnRefreshMatchStatus()
    {
        m_RefreshSelf = true;
        OnMyGroupClick();
    }

    /// <summary>
    /// Every coroutine on the view is stopped first, so only the countdown for the current status
    /// runs; a status not listed here leaves none running.
    /// </summary>
    private void MatchStartTime()
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        acn.SetHelpStatus(data.IsHelp());

        acn.StopAllCoroutines();
        switch (data.GetMatchStatus())
        {
            case SuperTeamMatchStatus.SignUp:
                // Match times are compared with whole seconds of Time.time. Example: filtrate time
                // 100 and Time.time 95.7 give 100 - 95 = 5 > 0, so the timer is shown.
                bool showSignUpStartTime = data.GetMatchFiltrateTime() - (int)Time.time > 0;
                acn.StartCoroutine(IEMatchTime(data.GetMatchFiltrateTime(), UserMgr.getInstance.languageReader["SUPERTEAM_MATCH_FILTRATE_TIME"]));
                acn.ShowMatchStartTime(showSignUpStartTime);
                break;
            case SuperTeamMatchStatus.DressUpStart:
            case SuperTeamMatchStatus.DressUp:
                bool showDressUpStartTime = data.GetMatchFiltrateTime() - (int)Time.time > 0;
                acn.StartCoroutine(IEMatchTime(data.GetMatchFiltrateTime(), UserMgr.getInstance.languageReader["SUPERTEAM_MATCH_READY_TIME"]));
                acn.ShowMatchStartTime(showDressUpStartTime);
                break;
            case SuperTeamMatchStatus.READY:
                bool showReadyStartTime = data.GetMatchFiltrateTime() - (int)Time.time > 0;
                acn.StartCoroutine(IEMatchTime(data.GetMatchFiltrateTime(), UserMgr.getInstance.languageReader["SUPERTEAM_MATCH_START_TIME"]));
                acn.ShowMatchStartTime(showReadyStartTime);
                break;
            // While matching there is no countdown and the match is shown as running.
            case SuperTeamMatchStatus.Matching:
                acn.ShowMatchStartTime(false);
                acn.SetMatchStatus(true);
                break;
            case SuperTeamMatchStatus.HELP:
                acn.ShowMatchStartTime(false);
                acn.SetMatchStatus(false);
                break;
            // For idle states a timer runs only when a next sign-up time text exists; the one
            // argument IEMatchTime just waits, and the label shows the fixed sign-up time string
            // from the data rather than a ticking value.
            case SuperTeamMatchStatus.None:
            case SuperTeamMatchStatus.Init:
            case SuperTeamMatchStatus.Reward:
            case SuperTeamMatchStatus.MatchEnd:
                string nextSignUpTime = data.GetMatchNextSignUpTime();
                if (!string.IsNullOrEmpty(nextSignUpTime))
                {
                    int signUpLeftTime = data.GetMatchSignUpTime() - (int)Time.time;
                    acn.StartCoroutine(IEMatchTime(data.GetMatchSignUpTime()));
                    acn.SetMatchStatus(false);
                    acn.ShowMatchStartTime(signUpLeftTime > 0);
                    string strSignUpTime = data.GetStrMatchSignUpTime();
                    acn.SetMatchStartTime(strSignUpTime);
                }
                break;
        }
    }

    /// <summary>
    /// Every 0.3 s writes the remaining time into the {0} slot of languageContent. TimeSpan prints
    /// whole days before a dot (90000 s gives 1.01:00:00), and the dot is swapped for localized
    /// text. After reaching 0 it waits 3 s and refreshes own group status; if the end time has
    /// already passed, the loop is skipped and only the 3 s wait remains.
    /// </summary>
    private IEnumerator IEMatchTime(int endtime,string languageContent)
    {
        float endTime = endtime;
        int leftTime = (int)(endTime - Time.time);
        while (leftTime > 0)
        {
            leftTime = (int)(endTime - Time.time);
            if (leftTime < 0)
            {
                leftTime = 0;
            }
            string strTime = new  System.TimeSpan(0, 0, leftTime).ToString();
            if (strTime.Contains("."))
            {
                strTime = strTime.Replace(".", UserMgr.getInstance.languageReader["LANGUUAGE_KEY_18"]);
            }
            string content = string.Format(languageContent, strTime);
            acn.SetMatchStartTime(content);
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(3);
        OnRefreshMatchStatus();
    }

    /// <summary>
    /// Waits until 3 s after endtime, then refreshes own group status. Example: endtime 200 and
    /// Time.time 150.4 give (int)49.6 + 3 = 52 s.
    /// </summary>
    private IEnumerator IEMatchTime(int endtime)
    {
        float endTime = endtime;
        int leftTime = (int)(endTime - Time.time) + 3;
        yield return new WaitForSeconds(leftTime);
        OnRefreshMatchStatus();
    }

    /// <summary>
    /// On result 0 the reward button shows the match count, and with matches timeStart is set so
    /// OnUpdate ticks from now.
    /// </summary>
    private void OnGetAllRewardsAck(params object[] objs)
    {
        int ret = (int)objs[0];
        if (ret == 0)
        {
            acn.SetButtonRewardState(DataShortcut.M_RewardDistributionData.GetMatchCount());
            if (DataShortcut.M_RewardDistributionData.GetMatchCount() > 0)
            {
                timeStart = Time.time;
            }
        }
    }

    /// <summary>
    /// This control is passed as owner so OnGetUserDetailAck can tell its own replies from other
    /// requests.
    /// </summary>
    private void OnUserDetailClick(params object[] objs)
    {
        string name = (string)objs[0];
        UserDetailTaskData data = new UserDetailTaskData();
        data.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, name, this, false, true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, new object[] { data });
    }

    /// <summary>
    /// Replies whose objs[1] is not this control, or with no names, are dropped. When objs[3] is
    /// true the detail popup opens; otherwise the first name's role is placed in the slot taken
    /// from last week or current group data, per m_LastWeekState, with that slot's appellation.
    /// </summary>
    private void OnGetUserDetailAck(params object[] objs)
    {

        List<string> names = (List<string>)objs[0];
        if(objs[1] != (object)this || names.Count == 0)
        {
            return;
        }
        bool onlyUpdateSkinAndFashion = objs.Length > 3 ? (bool)objs[3] : false;
        string nameStr = names[0];
        UserDetail detail = DataShortcut.M_UserData.GetUserDetail(nameStr);
        if (!onlyUpdateSkinAndFashion)
        {
        int slot = m_LastWeekState ? DataShortcut.M_SuperGroupData.GetLastWeekUserSlot(detail.userIndex) : DataShortcut.M_SuperGroupData.GetUserSlot(detail.userIndex);
        acn.CreateRole(slot, DataShortcut.M_UserData.GetRoleInfoByNickName(nameStr));
        acn.OnRefreshAppellation(slot, m_LastWeekState ? DataShortcut.M_SuperGroupData.GetLastWeekAppellation(slot) : DataShortcut.M_SuperGroupData.GetSelectAppellation(slot));
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE, new object[] { detail });
        }
    }

    /// <summary>
    /// Ignored while m_RefreshSelf is set, so a pending self refresh or open reward view keeps the
    /// current roles.
    /// </summary>
    private void OnResetView(params object[] objs)
    {
        if (!m_RefreshSelf)
        {
            acn.Reset();
            m_LastWeekState = false;   
        }
    }
    /// <summary>
    /// objs holds country id, group name and the player's new diamond amount. The new group is
    /// built locally with the player's own entry and an empty flag, so the screen updates without
    /// another request.
    /// </summary>
    private void OnCreateGroupAck(params object[] objs)
    {
        byte countryID = (byte)objs[0];
        string groupName = (string)objs[1];
        int curMoney = (int)objs[2];
        UserDetail myDetail = DataShortcut.GetMyDetail();
        myDetail.SetDiamondCash(curMoney);
        SuperGroupData data = DataShortcut.M_SuperGroupData;

        int groupID = data.GetMyGroupID();
        data.OnInitMyUserInfo(groupID);
        data.AddMyGroupInfo(countryID, myDetail.M_NickName, myDetail.userIndex, 1, string.Empty, 0,0, (byte)myDetail.M_Gender);
        acn.ShowMyGroupWidget(groupName, string.Empty);
        UpdateMyGroupStatus();
    }

    /// <summary>
    /// Also the SUPERGROUP_SET_GROUP_STATUS handler; its arguments are ignored. Always shows
    /// GroupInfo state and ends with MatchStartTime, which restarts the countdown.
    /// </summary>
    private void UpdateMyGroupStatus(params object[] objs)
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        acn.RefreshMyGroupStatus(GroupState.GroupInfo, data.GetMatchStatus(), data.GetTeamStatus());
        acn.RefreshMatchStatus(data.IsMaster(), data.GetMatchStatus(), data.GetTeamStatus(), data.GetMatchNextSignUpTime());
        acn.ShowRankScore(data.GetSelectGroup().M_TeamMatchScore > 0, data.GetSelectGroup().M_TeamMatchScore, data.GetSelectGroup().M_TeamMatchRank);
        acn.SetHelpStatus(data.IsHelp());
        
        MatchStartTime();
    }

    /// <summary>
    /// Requests the named member's details; OnGetUserDetailAck places the role. Nothing is
    /// requested while m_RefreshSelf is set.
    /// </summary>
    private void OnUpdateRole(params object[] objs)
    {
        string name = (string)objs[0];
        List<string> nameList = new List<string>();
        nameList.Add(name);
        if (!m_RefreshSelf)
        {
            UserDetailTaskData data = new UserDetailTaskData();
            data.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, name, this, false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, new object[] { data });
        }
    }

    private void OnRemoveRole(params object[] objs)
    {
        byte slot = (byte)objs[0];
        acn.RemoveRole(slot);
    }

    /// <summary>
    /// The apply button is offered only on another group's screen when the player has no group;
    /// countryID 0 is passed as the second flag.
    /// </summary>
    private void OnGroupInfoAck(params object[] objs)
    {
        byte countryID = (byte)objs[0];
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        
        string teamFlag = data.GetSelectTeamFlag();
        acn.ShowMyGroupWidget(data.GetMyGroupName(), teamFlag);
        acn.ShowRankScore(data.GetSelectGroup().M_TeamMatchScore > 0, data.GetSelectGroup().M_TeamMatchScore, data.GetSelectGroup().M_TeamMatchRank);
        acn.OnRefreshApplyState(m_CurSuperGroupState == CurSuperGroupState.OtherGroup && !data.HasMyGroup(), countryID == 0);
        acn.RefreshMyGroupTipsBtn(data.IsSelectMyGroup());
        acn.RefreshGroupInfoView(data.IsSelectMyGroup());
    }

    private void OnMyGroupInfoClick(params object[] objs)
    {
        bool isMaster = DataShortcut.M_SuperGroupData.IsMaster();
        acn.ShowMyGroupInfo(isMaster);
    }

    private void OnChangeAppellation(params object[] objs)
    {
        byte slotID = (byte)objs[0];
        string appellationLanKey = (string)objs[1];
        acn.OnRefreshAppellation(slotID, appellationLanKey);
    }

    private void OnCurtainAnimFinish(params object[] objs)
    {
        acn.OnRefreshClickState();
    }

    private void OnApplyClick(params object[] objs)
    {
        SuperGroupMessage.OnSuperGroupApplyReq(DataShortcut.M_SuperGroupData.GetSelectGroupID());
    }

    /// <summary>
    /// After an apply reply the apply state is redrawn with the second flag false.
    /// </summary>
    private void OnApplyACK(params object[] objs)
    {
        acn.OnRefreshApplyState(m_CurSuperGroupState == CurSuperGroupState.OtherGroup, false);
    }

    /// <summary>
    /// Only confirming the dialog sends the sign-up request, through OnTeamShowSignUpConfirmClick.
    /// </summary>
    private void OnTeamShowSignUpClick(params object[] objs)
    {
        string content = UserMgr.getInstance.languageReader["SUPERTEAMSHOW_SIGN_UP"];
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content, OnTeamShowSignUpConfirmClick, null);
    }

    private void OnTeamShowSignUpConfirmClick()
    {
        SuperGroupMessage.OnSGSignUpReq();
    }

    private void OnTeamShowSignUpRuleClick(params object[] objs)
    {
        string content = UserMgr.getInstance.languageReader["SUPERTEAMSHOW_SIGN_UP_RULE"];
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("title_SG_SignUpRule:TitleBG1", content,NoticeDlgState.STATE_OK_ONLY,null);
    }

    /// <summary>
    /// A zero code means success and shows nothing.
    /// </summary>
    private void MSGErrorCodeDialog(int nRet)
    {
        if (nRet != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet), -250f);
        }
    }

    /// <summary>
    /// Success redraws status and countdown; any other code shows its error text.
    /// </summary>
    private void OnSGSignUpAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        if (nRet == 0)
        {
            SuperGroupData data = DataShortcut.M_SuperGroupData;
            UpdateMyGroupStatus();
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    private void OnTeamFlagUpdate(params object[] objs)
    {
        string picName = (string)objs[0];
        acn.RefreshPhoto(picName);
    }

    /// <summary>
    /// The replay comes from last week or the current group per m_LastWeekState; an empty value
    /// shows a prompt, otherwise it becomes the file parameter of the sgrecord download path.
    /// </summary>
    private void OnReplayClick(params object[] objs)
    {
        string repalyUrl = string.Empty;
        if (m_LastWeekState)
        {
            repalyUrl = DataShortcut.M_SuperGroupData.GetLastWeekReplay();
        }
        else
        {
            repalyUrl = DataShortcut.M_SuperGroupData.GetGroupReplay();
        }
        if (string.IsNullOrEmpty(repalyUrl))
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["REPLAY_IS_NULL"], -250f);
            return;
        }
        SuperGroupMessage.SGPlaybackReq("download/sgrecord?file=" + repalyUrl);
    }

    private void OnShowLadderClick(params object[] objs)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["SUPERTEAM_SHOW_LADDER"], NoticeDlgState.STATE_OK_ONLY, null);
    }

    private void OnTeamBigFlagClick(params object[] objs)
    {
        string teamFlag = string.Empty;
        if (m_LastWeekState)
        {
            teamFlag = DataShortcut.M_SuperGroupData.GetLastWeekTeamFlag();
        }
        else
        {
            teamFlag = DataShortcut.M_SuperGroupData.GetSelectTeamFlag();
        }
        // Flag names starting with "Flag" are not opened in the big flag view.
        if(!teamFlag.StartsWith("Flag"))
        {
        acn.OpenBigFlag(teamFlag);
        }
    }

    /// <summary>
    /// Sends a report view request with type, team name, an id, name and flag, all from last week
    /// data or the selected group per m_LastWeekState; the id is the last week scene id or the
    /// selected group id.
    /// </summary>
    private void OnPopupClick(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLogError("=============== SuperGroupControl OnPopupClick Begin");
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        string teamName = m_LastWeekState ? data.GetLastGroupName() : data.GetSelectSuperGroupName();
        int sceneID = m_LastWeekState ? data.GetLastWeekSceneID() : data.GetSelectGroupID();
        string name = m_LastWeekState ? data.GetLastGroupName() : data.GetSelectSuperGroupName();
        string teamFlag = m_LastWeekState ? data.GetLastWeekTeamFlag() : data.GetSelectTeamFlag();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_VIEW_CREATE, new object[] { ReportType.SuperTeamFlag, teamName, sceneID, name, teamFlag });
        Singleton<LogManager>.instance.DebugLogError("=============== SuperGroupControl OnPopupClick End");
    }
    private void OnShowSuperTeamTutorialView(params object[] objs)
    {
        acn.OnShowSuperTeamTutorialView();
    }
}
