/*
 * Runs a team show screen in three phases: a looping walk show, a curtain-call performance, and an
 * award sequence that replays each ranked team's curtain. Server acks and UI clicks reach the
 * handlers registered in AddEvent, while the end of a playback arrives through acn.OnPlayFinish.
 * Each phase adds and removes its own OnPlayFinish handler so only the intended next step runs.
 * Show timing (time past, time left, finish-action time) lives in
 * DataShortcut.M_SuperTeamShowData, and OnUpdate switches from walk show to curtain call once the
 * remaining time reaches the finish-action threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One group's score entry; OnRoomGetScoreAck receives a list of these.
/// </summary>
public class ScoreInfo
{
    public string m_groupName;
    public int m_score;
}

public class SuperTeamShowControl : BaseViewControl<SuperTeamShowView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOW_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_GETROOMSCOREACK, OnRoomGetScoreAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_CLICKAGREE_CLICK, OnClickAgreeClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_CLICKAGREE_ACK, OnClickAgreeAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_CLICKAGREE_BROAD, OnClickAgreeBroad);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_NEXTSHOW_ACK, OnNextShowAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_AWARDPOPUP_ACK, OnAwardsPopupAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_SHOWTOP_ACK, OnShowTop);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_PAIMINGANIM_FINISH, OnPlayPaiMingAnim);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOW_NEXTSHOWTRAILER_ACK, OnNextShowTrailerAck);
        AddSingleViewEvent(GameEvent.MSG_HEADFRAME_ACK, OnUserPhotoAck);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    /// <summary>
    /// This clip must exist on the Animation component of Camera.main, because PlayCurtainCamera
    /// indexes it directly.
    /// </summary>
    private const string curtainCameraAnim = "011_AllCamera";
    /// <summary>
    /// -1 means no performer has been shown yet, so the first index that is reported always counts
    /// as a change.
    /// </summary>
    private int currentUserIndex = -1;
    /// <summary>
    /// Seconds the walk show has run; OnUpdate compares it against M_TimeLeft and zeroes it when
    /// the curtain call starts.
    /// </summary>
    private float UpdateTime = 0;

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {

            BackPackMessage.OnGetItemsByTypeReq((int)BackPackItemType.MotionItem);
            if (DataShortcut.M_SuperTeamShowData.M_ShowStatus == ShowStatus.Awards)
            {
                SuperTeamShowMsg.OnAwardInfoReq();
            }
            else
            {
                // If the view opens after the finish-action window has begun, the walk show is
                // skipped and the curtain call plays straight away.
                if (DataShortcut.M_SuperTeamShowData.M_TimeLeft <= DataShortcut.M_SuperTeamShowData.M_FinishActionTime)
                {
                    // Moves TimePast so that it counts from the start of the curtain; e.g.
                    // TotalTime 300, FinishActionTime 60 and TimePast 270 give deltaTime 240 and
                    // TimePast 30, so the curtain is located 30 s in.
                    int deltaTime = DataShortcut.M_SuperTeamShowData.M_TotalTime - DataShortcut.M_SuperTeamShowData.M_FinishActionTime;
                    DataShortcut.M_SuperTeamShowData.SetTimePast(DataShortcut.M_SuperTeamShowData.M_TimePast - deltaTime);

                    PlayCurtainCall();
                }
                else
                {
                    OnLoadedData(objs);
                }
            }
            // Performer-change notifications; Reset removes this handler.
            acn.OnEventExcute += OnEventExcute;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_STOP_CLICK);
            OnClickAgreeBroad();
        }
        else
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShow View Missing!");
    }

    void OnAwardsPopupAck(params object[] objs)
    {
        acn.OpenAwards();
    }

    void OnNextShowAck(params object[] objs)
    {
        OnLoadedData();
        DataShortcut.M_SuperTeamShowData.M_AgreeNum = 0;
        OnClickAgreeBroad();
    }

    /// <summary>
    /// info is the performer index as text, and int.Parse throws if the text is not numeric. Work
    /// is done only when the index changes. In walk mode a cached photo is shown at once, and
    /// otherwise a request is sent whose MSG_HEADFRAME_ACK reply comes back through OnUserPhotoAck.
    /// </summary>
    void OnEventExcute(string info)
    {
        if (!string.IsNullOrEmpty(info))
        {
            int userIndex = int.Parse(info);
            if (currentUserIndex != userIndex)
            {
                currentUserIndex = userIndex;
                DataShortcut.M_SuperTeamShowData.M_CurrentUserindex = userIndex;
                if (DataShortcut.M_SuperTeamShowData.M_ShowMode == SuperTeamShowData.ShowMode.WalkShow)
                {
                    string userName = DataShortcut.M_SuperTeamShowData.GetRoleInfo(userIndex).M_RoleName;
                    string photoPath = DataShortcut.M_UserData.GetUserPhoto(userName);
                    if (photoPath == string.Empty)
                    {
                        UserMessage.UserHeadFrameReq(userName);
                    }
                    else
                        OnUserPhotoAck(0,userName, photoPath, DataShortcut.M_UserData.GetUserPhotoFrame(userName));
                }
            }
        }
    }

    void OnLoadedData(params object[] objs)
    {
        DataShortcut.M_SuperTeamShowData.M_ShowMode = SuperTeamShowData.ShowMode.WalkShow;

        acn.ShowNextShowTrailer(false);
        if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay)
        {
            //初始化队名显示
            acn.ShowCourtainCallUI();

        }
        else if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.HelpPlay)
        {
            acn.HideHelp();
        }
        else if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.BackPlay)
        {
            acn.HideBack();
        }
        acn.OpenMuBu();
        acn.LoadScene(DataShortcut.M_SuperTeamShowData.M_SceneID);
        acn.PlayerReload(DataShortcut.M_SuperTeamShowData.M_UGCShowInfo, true);
        // Finds the point inside the looping show, in milliseconds; e.g. TimePast 95 s and
        // M_Duration 30000 give 95000 % 30000 = 5000, and Locate(5). The later integer division
        // drops fractions of a second.
        int position = (DataShortcut.M_SuperTeamShowData.M_TimePast * 1000) % DataShortcut.M_SuperTeamShowData.M_UGCShowInfo.M_Duration;
        acn.Locate(position / 1000);
        acn.PlayEnterTitle(DataShortcut.M_SuperTeamShowData.M_TeamName);
        // PlayLoopShow restarts the show after each pass; OnUpdate and Reset remove it.
        acn.OnPlayFinish += PlayLoopShow;
        SetActive(true);
    }

    void PlayLoopShow()
    {
        Singleton<LogManager>.instance.DebugLogError("loop--------->");
        acn.PlayerReload(DataShortcut.M_SuperTeamShowData.M_UGCShowInfo, true);
        acn.Locate(0);
    }

    /// <summary>
    /// Takes the elapsed time off the time left and zeroes TimePast, so the curtain call starts
    /// from its beginning.
    /// </summary>
    void PlayCurtainCallAfterShow()
    {
        acn.OnPlayFinish -= PlayCurtainCallAfterShow;
        DataShortcut.M_SuperTeamShowData.SetTimeLeft(DataShortcut.M_SuperTeamShowData.M_TimeLeft - DataShortcut.M_SuperTeamShowData.M_TimePast);
        DataShortcut.M_SuperTeamShowData.SetTimePast(0);
        PlayCurtainCall();
    }

    void PlayCurtainCall()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_VIEW_CLOSE_GIFTSHOP);

        // Leaving WalkShow mode stops OnEventExcute from loading performer photos.
        DataShortcut.M_SuperTeamShowData.M_ShowMode = SuperTeamShowData.ShowMode.CurtainCallShow;
        acn.HodeCharacterIntro();
        acn.HideCourtainCallUI();
        acn.LoadScene(DataShortcut.M_SuperTeamShowData.M_SceneID);
        acn.PlayerReload(DataShortcut.M_SuperTeamShowData.M_UGCCurtainInfo, false);
        // TimePast serves as the seconds offset for both the performance and the camera clip.
        acn.Locate(DataShortcut.M_SuperTeamShowData.M_TimePast);
        PlayCurtainCamera(DataShortcut.M_SuperTeamShowData.M_TimePast);
        acn.OnPlayFinish += OnCurtainOver;
    }

    /// <summary>
    /// Requests the final scores and, in normal play only, the next show's trailer, whose ack
    /// arrives in OnNextShowTrailerAck.
    /// </summary>
    void OnCurtainOver()
    {
        acn.FinalScoreReq();
        if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay)
        {
            SuperTeamShowMsg.OnNextShowTrailerReq();
        }
        acn.OnPlayFinish -= OnCurtainOver;
    }

    void OnNextShowTrailerAck(params object[] objs)
    {
        int time = (int)objs[0];
        string groupName = (string)objs[1];
        acn.StartCoroutine(playNext(time, groupName));
    }

    /// <summary>
    /// Recomputes whole seconds left every 0.3 s and formats them as a TimeSpan, so 65 shows as
    /// 00:01:05. Because the cast truncates toward zero, the loop runs until about a second after
    /// endTime before hiding the trailer.
    /// </summary>
    IEnumerator playNext(int time, string groupName)
    {
        acn.ShowNextShowTrailer(true);
        acn.HodeCharacterIntro();
        float endTime = Time.time + time;
        int leftTime = time;
        while (leftTime >= 0)
        {
            leftTime = (int)(endTime - Time.time);
            string t2 = (new System.TimeSpan(0, 0, leftTime)).ToString();
            acn.SetNextShowTrailer(string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO6"], groupName, t2));
            yield return new WaitForSeconds(0.3f);
        }
        acn.ShowNextShowTrailer(false);
    }

    /// <summary>
    /// Argument order is error code, user name, photo path, frame id; a nonzero error code leaves
    /// the character panel unchanged.
    /// </summary>
    void OnUserPhotoAck(params object[] objs)
    {
        int errorCode = (int)objs[0];
        string userName = (string)objs[1];
        string path = (string)objs[2];
        int frameID = (int)objs[3];
        if (errorCode == 0)
        {
            acn.SetCharacterInfo(userName, path, frameID);
            acn.ShowCharacterInfo();
            acn.SetCharacterTeamName(DataShortcut.M_SuperTeamShowData.M_TeamName);
        }
    }

    /// <summary>
    /// Clamps the seek to the clip length, so a time of 35 on a 20 s clip starts at its last frame.
    /// </summary>
    void PlayCurtainCamera(float time)
    {
        Animation anim = Camera.main.GetComponent<Animation>();
        time = time > anim[curtainCameraAnim].length ? anim[curtainCameraAnim].length : time;
        anim[curtainCameraAnim].time = time;
        anim.Play(curtainCameraAnim);
    }

    void OnRoomGetScoreAck(params object[] objs)
    {
        List<ScoreInfo> scoreInfoList = (List<ScoreInfo>)objs[0];
        // The subtraction comparer sorts ascending, so with scores 30 and 80 the 30 comes first.
        // PadLeft(5) right-aligns scores of up to five digits.
        scoreInfoList.Sort((ScoreInfo a, ScoreInfo b) => { return a.m_score - b.m_score; });
        string scoreTip = string.Empty;
        for (int i = 0; i < scoreInfoList.Count; i++)
        {
            scoreTip = scoreTip + scoreInfoList[i].m_groupName + " " + UserMgr.getInstance.languageReader["LANGUUAGE_KEY_ASIA_183"] + scoreInfoList[i].m_score.ToString().PadLeft(5, ' ') + "\n\r";
        }
        acn.SetScoreTipLabel(scoreTip, true);
    }

    void OnClickAgreeClick(params object[] objs)
    {
        // The agree request, for the current performer's user index, is sent only once GetAgreeCD
        // exceeds the global cooldown; otherwise a prompt is shown.
        if (DataShortcut.M_SuperTeamShowData.GetAgreeCD() > Singleton<GlobalManager>.instance.superTeamAgreeCd)
        {
            SuperTeamShowMsg.OnRoomClickAgreeReq(DataShortcut.M_SuperTeamShowData.GetRoleInfo((int)DataShortcut.M_SuperTeamShowData.M_CurrentUserindex).M_UserIndex);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAM_AGREECD"], -250);//再点赞太猛了
        }
    }

    void OnClickAgreeAck(params object[] objs)
    {
    }

    void OnClickAgreeBroad(params object[] objs)
    {
        acn.SetAgreeNum(DataShortcut.M_SuperTeamShowData.M_AgreeNum);
    }

    protected override void OnUpdate()
    {
        UpdateTime += Time.deltaTime;
        // E.g. TimeLeft 120 and FinishActionTime 20 switch to the curtain call once UpdateTime
        // reaches 100 s. The loop handler is removed first so that the end of the curtain does not
        // restart the walk show.
        if (DataShortcut.M_SuperTeamShowData.M_TimeLeft - UpdateTime <= DataShortcut.M_SuperTeamShowData.M_FinishActionTime)
        {
            SetActive(false);
            acn.OnPlayFinish -= PlayLoopShow;
            DataShortcut.M_SuperTeamShowData.SetTimePast(0);
            PlayCurtainCall();
            UpdateTime = 0;
        }
    }

    /// <summary>
    /// Removes every OnPlayFinish and OnEventExcute handler this class may have added, so a
    /// reopened view cannot run stale steps. Non-normal playback is closed and set back to normal;
    /// normal play sends an exit request instead.
    /// </summary>
    public override void Reset()
    {
        acn.OnEventExcute -= OnEventExcute;
        acn.OnPlayFinish -= PlayCurtainCall;
        acn.OnPlayFinish -= PlayLoopShow;
        acn.OnPlayFinish -= PlayAwardFinish;
        acn.OnPlayFinish -= OnCurtainOver;
        if (DataShortcut.M_SuperTeamShowData.M_Playback != SuperTeamShowData.PlayMode.NormalPlay)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYBACK_CLOSE);
            DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.NormalPlay);
        }
        else
        {
            SuperTeamShowMsg.OnExitReq();
        }
        UpdateTime = 0;
        currentUserIndex = -1;
    }

    void OnPlayPaiMingAnim(params object[] objs)
    {
        acn.HideAwardUI();
        acn.PlayPaiMingAnim();
    }

    /// <summary>
    /// Rank index that counts down from the last team to 0, the champion; -1 means the sequence has
    /// not started.
    /// </summary>
    private int m_AwardPlayIndex = -1;
    void OnShowTop(params object[] objs)
    {
        acn.HideAwardUI();
        if (m_AwardPlayIndex == -1)
        {
            m_AwardPlayIndex = DataShortcut.M_SuperTeamShowScoreData.GetTeamCount() - 1;
        }
        acn.OpenMuBu();
        var data = DataShortcut.M_SuperTeamShowScoreData.GetRankByIndex(m_AwardPlayIndex);

        var _teamShowData = DataShortcut.M_SuperTeamShowData;

        // Rebuilds the show data from the rank entry. sex 1 maps to Gender 1 and every other value
        // to 0.
        _teamShowData.Reset();
        _teamShowData.InitCurrentShow(data.sceneId);
        for (int i = 0; i < data.motionInfo.Count; i++)
        {
            var info = data.motionInfo[i];
            _teamShowData.AddNewRole(i, info.memberId, info.nickName, (Gender)(info.sex == 1 ? 1 : 0), info.defaultAvatars,
                                          info.avatars, info.motions);
        }
        _teamShowData.AddCurtainShow(data.finishId);
        acn.LoadScene(data.sceneId);
        acn.PlayerReload(_teamShowData.M_UGCCurtainInfo, true);
        acn.PlayerPlay();
        acn.ShowAwardTip(m_AwardPlayIndex, data.teamName);
        PlayCurtainCamera(0);
        acn.OnPlayFinish += PlayAwardFinish;
    }

    /// <summary>
    /// At index 0 the award popup is scheduled, otherwise the next team plays after 10 s. The index
    /// is decremented after scheduling, so after the champion it returns to -1.
    /// </summary>
    void PlayAwardFinish()
    {
        acn.OnPlayFinish -= PlayAwardFinish;
        if (m_AwardPlayIndex == 0)//冠军显示后 弹排名奖励
        {
            acn.StartCoroutine(playAwardsTip());
        }
        else
        {
            acn.StartCoroutine(playNext());
        }
        m_AwardPlayIndex--;
    }

    IEnumerator playNext()
    {
        yield return new WaitForSeconds(10f);
        OnShowTop();
    }

    /// <summary>
    /// Opens the awards after 1 s, then after 60 s calls OnShowTop again; since the index is -1 by
    /// then, the sequence restarts from the last team.
    /// </summary>
    IEnumerator playAwardsTip()
    {
        yield return new WaitForSeconds(1f);
        OnAwardsPopupAck();
        yield return new WaitForSeconds(1 * 60);
        acn.StartCoroutine(playNext());
    }
}
