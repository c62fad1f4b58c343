/*
 * Drives the super-team show info dialog. Opening it sends a match-enter request, and the
 * acknowledgement fills up to three team slots in the view and starts a countdown coroutine on it.
 * The coroutine writes remaining and elapsed seconds into SuperTeamShowInfoDailogData, whose
 * setters raise change events only when a value differs. The controller turns those events into
 * minute counts for the view, and once time runs out outside the rewarding phase it sends the
 * match-enter request again. Selecting a team asks to enter that team's room, and the room
 * acknowledgement switches the game to the super-team show state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperTeamShowInfoDailogControl : BaseViewControl<SuperTeamShowInfoDailogView>
{
    int m_TimeLeft;
    /// <summary>
    /// Elapsed seconds copied from the data when the acknowledgement arrives; the countdown adds
    /// its own running time to this base.
    /// </summary>
    int m_TimePast;
    float timer = 0;

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_BUTTONTEAM_CLICK, OnButtonTeamClick);
        AddSingleViewEvent(GameEvent.SGMATCHEnNTERAck, OnMatchEnterAck);
        AddCustomerEvent(GameEvent.SG_ENTERROOM_ACK, OnSGEnterRoomAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_TIMELEFT_CHANGE, OnTimeLeftChange);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_TIMEPAST_CHANGE, OnTimePastChange);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            SuperGroupMessage.SGMatchEnterReq();
        }
        else
        {
            LogManager.instance.DebugLogError("SuperTeamShowInfoDailog View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Polls every 0.3 seconds, but the data setters ignore unchanged values, so listeners see
    /// about one change per second. The remaining time is truncated toward zero. With time 120 it
    /// reports 120 down to 0 and then -1, and the loop stops only after -1 has been written,
    /// roughly a second past endTime.
    /// </summary>
    IEnumerator playNext(int time)
    {
        float beginTime = Time.time;
        float endTime = beginTime + time;
        int leftTime = time;

        while (leftTime >= 0)
        {
            leftTime = (int) (endTime - Time.time);
            DataShortcut.M_SuperTeamShowInfoDailogData.SetTimeLeft(leftTime);
            // Uses the base copied into m_TimePast rather than the data's M_TimePast, which this
            // same call keeps updating. Adding the live value would count elapsed time again on
            // each tick.
            DataShortcut.M_SuperTeamShowInfoDailogData.SetTimePast((int)(Time.time - beginTime) + m_TimePast);
            yield return new WaitForSeconds(0.3f);
        }
    }
    public override void Reset()
    {
    }

    void OnMatchEnterAck(params object[] objs)
    {
        int result = (int)objs[0];

        if (result == 0)
        {
            timer = 0;
            m_TimeLeft = DataShortcut.M_SuperTeamShowInfoDailogData.M_TimeLeft;
            m_TimePast = DataShortcut.M_SuperTeamShowInfoDailogData.M_TimePast;
            // Stopping every coroutine on the view first keeps a single countdown running when the
            // acknowledgement arrives again, such as after OnTimeLeftChange re-sends the request.
            acn.StopAllCoroutines();
            acn.StartCoroutine(playNext(m_TimeLeft));
            acn.SetScreen(DataShortcut.M_SuperTeamShowInfoDailogData.M_CurScreen);

            SuperTeamShowInfoDailogData data = DataShortcut.M_SuperTeamShowInfoDailogData;

            // Slots 0 to Count-1 get team data, and the remaining slots up to 2 are hidden. For
            // example, two teams fill slots 0 and 1 and hide slot 2. The view skips indexes past
            // its arrays, so teams beyond those arrays are not drawn.
            int showTeamCount = 0;
            for ( ;showTeamCount < data.M_TeamInfos.Count;showTeamCount++)
            {
                acn.SetTeamInfoEnable(showTeamCount,true);
                acn.SetTeamIcon(showTeamCount, data.M_TeamInfos[showTeamCount].M_TeamIcon);
                acn.SetTeamName(showTeamCount, data.M_TeamInfos[showTeamCount].M_TeamName);
                acn.SetTeamScore(showTeamCount, data.M_TeamInfos[showTeamCount].M_Score);
                acn.SetTeamMembers(showTeamCount, data.M_TeamInfos[showTeamCount].M_TeamMembers);
                acn.SetTeamAudienceCount(showTeamCount,data.M_TeamInfos[showTeamCount].M_AudienceCount);
            }

            for (; showTeamCount < 3;showTeamCount++)
            {
                acn.SetTeamInfoEnable(showTeamCount, false);
            }
            
        }
        else
        {
            // Any non-zero result is turned into an error string, and the team slots and countdown
            // are left as they were.
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");          
        }
    }

    void OnButtonTeamClick(params object[] objs)
    {
        int index = (int)objs[0];
        // The button index is used directly as a position in M_TeamInfos, so the buttons and the
        // teams must be in the same order.
        SuperGroupMessage.SGEnterRoomReq(DataShortcut.M_SuperTeamShowInfoDailogData.M_TeamInfos[index].M_TeamID);
    }

    void OnSGEnterRoomAck(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateSuperTeamShow);
    }

    void OnTimeLeftChange(params object[] objs)
    {
        int time = (int) objs[0];
        // Remaining seconds round up to whole minutes: 61 seconds shows 2, 60 shows 1, and 0 or -1
        // show 0.
        int minuteLeft = (int) Math.Ceiling((time/60f));
        acn.SetTimeLeft(minuteLeft,DataShortcut.M_SuperTeamShowInfoDailogData.M_TimeState);

        // At zero or below the dialog asks for fresh match data, except during the rewarding
        // phase. Both the 0 and the -1 ticks of the countdown reach this check.
        if (time <= 0 &&
            DataShortcut.M_SuperTeamShowInfoDailogData.M_TimeState != SuperTeamShowInfoDailogData.TimeState.Rewarding)
        {
            SuperGroupMessage.SGMatchEnterReq();
        }
    }

    void OnTimePastChange(params object[] objs)
    {
        int time = (int) objs[0];
        // Elapsed seconds round down, so 119 seconds shows 1 minute.
        int minutePast = time/60;
        acn.SetTimePast(minutePast, DataShortcut.M_SuperTeamShowInfoDailogData.M_TimeState);
    }
}

/// <summary>
/// Keeps the timing, screen number, phase and team list that the dialog controller reads. The two
/// time setters also serve as the countdown's event source.
/// </summary>
public class SuperTeamShowInfoDailogData : BaseData
{
    #region 成员变量
    int m_TimeLeft;
    int m_TimePast;
    byte m_curScreen;
    List<TeamInfo> m_TeamInfos = new List<TeamInfo>(); 
    TimeState m_TimeState;

    public enum TimeState
    {
        Showing,
        LastShow,
        Rewarding,
        NotStart,
    }
    #endregion

    public int M_TimeLeft
    {
        get { return m_TimeLeft; }
    }

    public int M_TimePast
    {
        get { return m_TimePast; }
    }

    public TimeState M_TimeState
    {
        get { return m_TimeState; }
    }

    public List<TeamInfo> M_TeamInfos
    {
        get { return m_TeamInfos; }
    }

    public byte M_CurScreen
    {
        get { return m_curScreen; }
    }

    public void SetCurScreen(byte screen)
    {
        m_curScreen = screen;
    }

    public void SetTimePast(int time)
    {
        // Comparing first means repeated writes of the same second raise no event.
        if (m_TimePast != time)
        {
            m_TimePast = time;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_TIMEPAST_CHANGE, m_TimePast);
        }
    }

    public void SetTimeLeft(int time)
    {
        if (m_TimeLeft != time)
        {
            m_TimeLeft = time;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_TIMELEFT_CHANGE, m_TimeLeft);
        }
    }

    public void SetIsNextMatchTime(byte isNextTime)
    {
        // The byte maps to TimeState by declaration order: 0 Showing, 1 LastShow, 2 Rewarding, 3
        // NotStart. Any other value is stored as an unnamed TimeState.
        m_TimeState = (TimeState) isNextTime;
    }

    public TeamInfo GetTeamInfo(int teamID)
    {
        // Searches the list in order and returns the first team with the id, or null when none
        // matches.
        foreach (TeamInfo teamInfo in m_TeamInfos)
        {
            if (teamInfo.M_TeamID == teamID)
            {
                return teamInfo;
            }
        }

        return null;
    }

    public void AddTeamInfo(TeamInfo teamInfo)
    {
        m_TeamInfos.Add(teamInfo);
    }

    public void ClearTeamInfos()
    {
        m_TeamInfos.Clear();
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Holds one team's display data. Only the id is set at construction; the member list starts
    /// empty and grows through AddTeamMember.
    /// </summary>
    public class TeamInfo
    {

        #region Member Variables
        int m_TeamID;
        string m_TeamName;
        string m_TeamIcon;
        int m_Score;
        int m_AudienceCount;
        List<string> m_MemberNames = new List<string>(); 
        #endregion

        public TeamInfo(int teamID)
        {
            m_TeamID = teamID;
        }

        public void SetTeamName(string name)
        {
            m_TeamName = name;
        }

        public void SetTeamIcon(string teamIcon)
        {
            m_TeamIcon = teamIcon;
        }

        public void SetTeamScore(int score)
        {
            m_Score = score;
        }

        public void SetAudienceCount(int count)
        {
            m_AudienceCount = count;
        }

        public void AddTeamMember(string memberName)
        {
            m_MemberNames.Add(memberName);
        }

        public int M_AudienceCount
        {
            get { return m_AudienceCount; }
        }

        public int M_TeamID
        {
            get { return m_TeamID; }
        }

        public string M_TeamName
        {
            get { return m_TeamName; }
        }

        public string M_TeamIcon
        {
            get { return m_TeamIcon; }
        }


        public int M_Score
        {
            get { return m_Score; }
        }

        public List<string> M_TeamMembers
        {
            // Returns the list itself, so the caller shares it with any later AddTeamMember calls.
            get { return m_MemberNames; }
        }
    }
}
