using System.Collections.Generic;
using MyJSON;
using UnityEngine;

/// <summary>
/// Dance mode of the club (heartbeat) round: drives ClubGameUI and ClubNetwork on the beat clock
/// and judges the notes with the club points.
/// The order of the phases is read from the names of GlobalManager's club fields and their sum
/// clubOneMatchBeats: each dancer, in slot order, has a turn of a show (clubShowBeats), then a
/// match (clubOneMatchBeats: the choose, clubChooseBeats + clubChoosePasBeats, then the approve,
/// clubApproveBeats + clubApprovePasBeats), then its result (clubMatchResultBeats); the club phase
/// follows the last turn. The others choose the dancer who showed; the dancer approves a chooser.
/// In another dancer's show that dancer is a mine for this player: a hit costs its points times
/// clubMineMultiples.
/// </summary>
public class DanceClubMode : DanceMode
{
    private Dictionary<int, DanceRole> m_Roles = new Dictionary<int, DanceRole>();
    private List<int> m_Turns;
    // This player's approve buttons: the chooser of each, in the order they chose.
    private List<int> m_Choosers = new List<int>();
    // Choosers of the match not yet approved.
    private List<int> m_Waiting = new List<int>();
    private int m_Shower = -1;
    // Another dancer shows: the other side is a mine.
    private bool m_OnMine;

    private int _mySlot
    {
        get { return EventControl<DanceControl, int>.instance.GetDanceData("my_slot").ToInt(); }
    }

    protected override void InitEventHandler()
    {
        base.InitEventHandler();
        EventControl<DanceControl, int>.instance.AddEventHanlder(RoleEvent.SignUp, RegisterRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.MatchChoose, MatchChoose);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ChooseResult, ChooseResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.MatchApprove, MatchApprove);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ApproveResult, ApproveResult);
    }

    protected override void OnStart()
    {
        EventControl<DanceControl, int>.instance.SetDanceData("my_slot", DataShortcut.M_RoomData.GetMySlot());
        EventControl<DanceControl, int>.instance.SetDanceData("club_group", JsonMapper.ToObject("[]"));
    }

    private void RegisterRole(object[] args)
    {
        m_Roles[JsonMapper.ToObject((string)args[0])["slot"].ToInt()] = (DanceRole)args[1];
    }

    protected override void OnBeatStart()
    {
        GlobalManager global = Singleton<GlobalManager>.instance;
        int show = global.clubShowBeats;
        int choose = global.clubChooseBeats + global.clubChoosePasBeats;
        int match = global.clubOneMatchBeats;
        int turnBeats = show + match + global.clubMatchResultBeats;
        if (m_Turns == null)
        {
            m_Turns = new List<int>();
            foreach (string slot in EventControl<DanceControl, int>.instance.GetDanceData("roles").Keys)
                m_Turns.Add(int.Parse(slot));
            m_Turns.Sort();
        }
        int turn = _beats / turnBeats;
        int beat = _beats % turnBeats;
        if (beat == 0 && turn > 0 && turn <= m_Turns.Count)
        {
            EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchResult);
            if (turn == m_Turns.Count)
                EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ClubStart);
        }
        if (turn >= m_Turns.Count)
            return;

        m_Shower = m_Turns[turn];
        bool mine = m_Shower == _mySlot;
        if (beat == 0)
        {
            m_OnMine = !mine;
            EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ShowStart);
            if (mine)
            {
                JsonData showData = new JsonData();
                showData["duration"] = show * _oneBeatTime;
                EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ShowMine, showData.ToJson());
            }
        }
        else if (beat == show)
        {
            m_OnMine = false;
            m_Choosers.Clear();
            m_Waiting.Clear();
            HideApproves();
            EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchStart);
            if (!mine)
                ChooseSwitch(true);
        }
        else if (beat == show + choose && !mine)
        {
            ChooseSwitch(false);
        }
        else if (beat == show + match)
        {
            // An approve that has not come within the approve beats fails.
            foreach (int chooser in m_Waiting)
            {
                JsonData failure = new JsonData();
                failure["slot"] = chooser;
                EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveFailure, failure.ToJson());
            }
            m_Waiting.Clear();
            if (mine)
                HideApproves();
        }
    }

    private void HideApproves()
    {
        JsonData approveData = new JsonData();
        approveData["approve_trigger"] = 0;
        approveData["show"] = false;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveSwitch, approveData.ToJson());
    }

    private void ChooseSwitch(bool show)
    {
        JsonData chooseData = new JsonData();
        chooseData["show"] = show;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseSwitch, chooseData.ToJson());
    }

    private string WorldName(int slot)
    {
        return EventControl<DanceControl, int>.instance.GetDanceData("roles")[slot.ToString()]["worldName"].ToString();
    }

    private JsonData Position(int slot)
    {
        Vector3 position = m_Roles.ContainsKey(slot) ? m_Roles[slot].transform.position : Vector3.zero;
        JsonData pos = new JsonData();
        pos["x"] = position.x;
        pos["y"] = position.y;
        return pos;
    }

    /// <summary>This player chooses the dancer who showed.</summary>
    private void MatchChoose(object[] args)
    {
        JsonData request = new JsonData();
        request["roleName"] = WorldName(m_Shower);
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseRequest, request.ToJson());
    }

    /// <summary>A chooser waits for the approve; this player, when chosen, gets an approve button at
    /// the chooser's place.</summary>
    private void ChooseResult(object[] args)
    {
        JsonData result = JsonMapper.ToObject((string)args[0]);
        int chooser = result["slot"].ToInt();
        m_Waiting.Add(chooser);
        if (result["choose_slot"].ToInt() == _mySlot && m_Choosers.Count < 3)
        {
            m_Choosers.Add(chooser);
            JsonData approveData = new JsonData();
            approveData["approve_trigger"] = m_Choosers.Count;
            approveData["show"] = true;
            approveData["pos"] = Position(chooser);
            EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveSwitch, approveData.ToJson());
        }
    }

    private void MatchApprove(object[] args)
    {
        int chooser = m_Choosers[JsonMapper.ToObject((string)args[0])["approve_trigger"].ToInt()];
        JsonData request = new JsonData();
        request["roleName"] = WorldName(chooser);
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveRequest, request.ToJson());
    }

    private void ApproveResult(object[] args)
    {
        JsonData result = JsonMapper.ToObject((string)args[0]);
        int chooser = result["choose_slot"].ToInt();
        m_Waiting.Remove(chooser);
        if (result["success"].ToBoolean())
            EventControl<DanceControl, int>.instance.TriggerEvent(ClubUIEvent.AddHearts, Position(chooser).ToJson());
    }

    /// <summary>
    /// Judges the hit as DanceScoreMode does, without combo, and scores it with the club points of
    /// its grade; on a mine (another dancer's show) they are taken off, times clubMineMultiples.
    /// </summary>
    protected override void NotesJudge(object[] args)
    {
        JsonData data = JsonMapper.ToObject((string)args[0]);
        int notesLevel = Mathf.Abs(data["notesLevel"].ToInt());
        float offset = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime - _oneBeatTime * 0.75f;
        int grade = (int)LEVEL_GRADE.LG_OUT_SIDE;
        _combo = 0;
        if (data["notesHit"].ToInt() == notesLevel)
        {
            m_lastPerfectTime = m_perfectTime;
            for (int i = 0; i != judageRange.Length; ++i)
            {
                if (offset > judageRange[i].x && offset < judageRange[i].y)
                {
                    grade = i;
                    break;
                }
            }
        }
        GlobalManager global = Singleton<GlobalManager>.instance;
        int[] points = { global.clubPrefectPoint, global.clubGreatPoint, global.clubCoolPoint, global.clubBadPoint, global.clubMissPoint };
        int score = m_OnMine ? -points[grade] * global.clubMineMultiples : points[grade];
        _judgeBeats = _beats;

        if (grade < (int)LEVEL_GRADE.LG_OUT_SIDE)
            EffectPlay("EffectPrefab", gradeEffects[grade]);
        if (m_curLevel < 0)
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 3;
        }
        else
        {
            m_levelStep = LEVEL_STEP.LS_NONE;
        }
        SoundPlay(new[] { "effect_p", "effect_g", "effect_c", "effect_b", "effect_m" }[grade]);

        JsonData judgeResult = new JsonData();
        judgeResult["grade"] = grade;
        judgeResult["combo"] = _combo;
        judgeResult["notesLevel"] = data["notesLevel"].ToInt();
        judgeResult["baseScore"] = score;
        judgeResult["unitScore"] = score;
        judgeResult["PasName"] = m_curPasName;
        judgeResult["UserName"] = DataShortcut.GetMyDatail().M_WorldNickName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.JudgeResult, judgeResult.ToJson());
    }
}
