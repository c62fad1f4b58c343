/*
 * Runs the battle dance mode. A note path chosen by song difficulty sets how many beats each note
 * lasts. At listed path positions, notes and keyboard are switched off so a provoke dance can
 * play, but only when both teams have players. In ladder score mode it also replaces note judging
 * with its own grading, scoring, sounds and result events. OnStart builds the beat path and
 * OnBeatStart advances it. ProvokeDance sets m_ProvokeFlag to 1 (pending), OnBeatTime raises
 * ProvokeDance at three quarters of a beat and sets 2, and the flag returns to 0 at the next
 * non-provoke note. While the flag is nonzero, OnBeatEndHandler replaces the base end-of-beat
 * handling.
 */
using System;
using System.Collections.Generic;
using MyJSON;

public class DanceBattleMode : DanceMode
{
    /// <summary>
    /// Starts at 1 and increases once per ladder-mode judgment; the value is sent with
    /// CheckSetScoreString.
    /// </summary>
    protected int m_StepCount = 1;


    #region audition task data
    private int _taskCnt
    {
        // Read from dance data on each access rather than cached.
        get { return EventControl<DanceControl, int>.instance.GetDanceData("ScoreTaskCount").ToInt(); }
    }
    private int _clickCnt = 0;
    #endregion

    #region provoke dance task
    private int m_NotePathLength;
    private int m_NoteLoopPoint;
    private List<int> m_ProvokeNoteIndexList = new List<int>();
    private List<int> m_NoteBeatPath = new List<int>();
    private int m_NoteIndex = 0;
    private int m_ProvokeFlag = 0;
    private int m_LastNoteBeats;
    #endregion

    protected override bool isAsync
    {
        get { return false; }
    }

    protected override void OnStart()
    {
        int songLevel = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        // Songs above difficulty 3 use set 5, others set 4; the same key selects both the battle
        // task row and the note path.
        int notesTaskSet = songLevel > 3 ? 5 : 4;

        DanceBattleCSVModel battleTaskmanager = Singleton<DanceBattleCSVManager>.instance[notesTaskSet];
        m_ProvokeNoteIndexList.AddRange(battleTaskmanager.pasLvList);


        DancePathManager.DancePathModel tempPathManager = Singleton<DancePathManager>.instance[notesTaskSet];
        List<int> noteList = Singleton<DancePathManager>.instance.GetNotesSeq(notesTaskSet);
        m_NotePathLength = noteList.Count;
        m_NoteLoopPoint = tempPathManager.loopPoint;

        // Maps each note to its length in beats: negative entries last 4, 0–5 last 1, and 6 and up
        // last 2. For example, the path [3, 7, -1] gives [1, 2, 4].
        foreach (var item in noteList)
        {
            if (item < 0)
                m_NoteBeatPath.Add(4);
            else if (item < 6)
                m_NoteBeatPath.Add(1);
            else
                m_NoteBeatPath.Add(2);
        }
    }

    protected override void OnBeatTime(int beats, float deltaTime, LEVEL_STEP levelStep)
    {
        if (m_ProvokeFlag == 1 && levelStep == LEVEL_STEP.LS_WAIT_FOR_HITTING)
        {
            // The provoke event fires once the beat is at least three quarters through, and only
            // while hitting is awaited.
            if (deltaTime / _oneBeatTime >= 0.75f)
            {
                EventControl<DanceControl, int>.instance.TriggerEvent(BattleEvent.ProvokeDance);
                _judgeBeats = beats;
                m_ProvokeFlag = 2;
            }
        }
    }

    protected override void OnBeatStart()
    {
        // The first note starts at once. A later note starts when the beats since the last note
        // are a multiple of the previous note's length: after a 2-beat note at beat 10, the next
        // starts at beat 12. The short-circuit keeps index -1 from being used.
        if (m_NoteIndex == 0 || (_beats - m_LastNoteBeats) % m_NoteBeatPath[GetNotePathIndex(m_NoteIndex - 1)] == 0)
        {
            ProvokeDance();
            m_NoteIndex++;
            m_LastNoteBeats = _beats;
        }
    }

    protected override bool OnBeatEndHandler(LEVEL_STEP levelStep)
    {
        if (levelStep == LEVEL_STEP.LS_WAIT_FOR_HITTING && m_ProvokeFlag != 0)
        {
            // While provoking, the beat is advanced here and the method returns true without
            // calling the base handler.
            GotoNextBeat();
            OnBeatEnd();
        }
        else
            return base.OnBeatEndHandler(levelStep);
        return true;
    }

    private void ProvokeDance()
    {
        int nowNoteNum = GetNotePathIndex(m_NoteIndex);
        // pasLvList holds one-based path positions, hence the +1.
        if (m_ProvokeNoteIndexList.Contains(nowNoteNum + 1))
        {
						// danceData is parsed again on every provoke check.
						var jsonObject = JsonMapper.ToObject(EventControl<DanceControl,int>.instance.danceData);
						var redTeam = jsonObject["red_team"];
						var blueTeam = jsonObject["blue_team"];
						//only provoke when both teams have players
						if(redTeam.Count != 0 && blueTeam.Count != 0)
						{
	            SwitchNotes(false);
	            KeyboardSwitch(false, true);
	            m_ProvokeFlag = 1;
						}
        }
        else if (m_ProvokeFlag != 0)
        {
            // Leaving a provoke position restores notes and keyboard, but only if provoke state
            // was set.
            SwitchNotes(true);
            KeyboardSwitch(true, true);
            m_ProvokeFlag = 0;
        }
    }

    private int GetNotePathIndex(int noteIndex)
    {
        if (noteIndex < 0)
            return -1;
        // Indices before the loop point map to themselves, and later ones wrap back to
        // loopPoint-1. With length 10 and loopPoint 3, index 9 stays 9 and index 10 becomes 2.
        // C#'s sign-keeping remainder keeps indices 0 and 1 unchanged.
        return (noteIndex - (m_NoteLoopPoint - 1)) % (m_NotePathLength - (m_NoteLoopPoint - 1)) + m_NoteLoopPoint - 1;
    }

    protected override void PlayGradeEffect(string roleName, int grade, int combo)
    {
        // In ladder score mode the base grade effect is suppressed; NotesJudge plays its own.
        if (!DataShortcut.M_LadderData.IsLadderScoreMode)
            base.PlayGradeEffect(roleName, grade, combo);
    }

    protected override void NotesJudge(object[] args)
    {
        if (!DataShortcut.M_LadderData.IsLadderScoreMode)
        {
            base.NotesJudge(args);
            return;
        }
        string edata = (string)args[0];
        JsonData jData = JsonMapper.ToObject(edata);
        int notesHit = jData["notesHit"].ToInt();
        int notesLevel = jData["notesLevel"].ToInt();
        int absNotesLevel = Math.Abs(jData["notesLevel"].ToInt());
        int revertKeyNum = jData["revertKeysNum"].ToInt();
        int grade = (int)DanceMode.LEVEL_GRADE.LG_OUT_SIDE;
        float baseScore = 0;
        float unitScore = 0;
        // This is the offset from the hit point at three quarters of each beat: negative means
        // early, positive means late. For a 0.5 s beat with 0.4 s into the beat, it is 0.4 − 0.375
        // = 0.025.
        float timeDistance = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime - _oneBeatTime * 0.75f;

        // Combo is reset on every judgment, so scoring always uses combo 0.
        _combo = 0;
        // Timing is graded only when every required key was hit; otherwise the grade stays
        // out-side with zero score.
        if (notesHit == absNotesLevel)
        {
            m_lastPerfectTime = m_perfectTime;

            for (int i = 0; i != judageRange.Length; ++i)
            {
                UnityEngine.Vector2 range = judageRange[i];
                // The first range strictly containing the offset gives the grade index, so range
                // order decides any overlap.
                if (timeDistance > range.x && timeDistance < range.y)
                {
                    grade = i;
                    baseScore = CalculateBaseScore(grade, absNotesLevel, _combo, revertKeyNum);
                    unitScore = baseScore + CalculateExtraScore(grade, absNotesLevel, _combo);
                    break;
                }
            }
        }
        _judgeBeats = _beats;
        _beatStep = 0;
        // DanceScoreMgr can replace the computed grade before effects and sounds use it.
        grade = Singleton<DanceScoreMgr>.instance.SelectNowGrade(grade);
					_clickCnt++;
        if (grade < (int)LEVEL_GRADE.LG_OUT_SIDE)
            EffectPlay("EffectPrefab", gradeEffects[grade]);
        // A negative level shows a pas for 3 counts. Otherwise every _taskCnt-th click shows one,
        // for example clicks 4, 8 and 12 when the count is 4. The modulo needs ScoreTaskCount to
        // be nonzero.
        if (m_curLevel < 0)
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 3;
        }
        else if (_clickCnt % _taskCnt == 0)
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 1;
        }
        else
            m_levelStep = LEVEL_STEP.LS_NONE;

        _beatStep = 1;
        // play source
        switch ((DanceMode.LEVEL_GRADE)grade)
        {
            case LEVEL_GRADE.LG_PERFECT:
                SoundPlay("effect_p");
                break;
            case LEVEL_GRADE.LG_GREAT:
                SoundPlay("effect_g");
                break;
            case LEVEL_GRADE.LG_COOL:
                SoundPlay("effect_c");
                break;
            case LEVEL_GRADE.LG_BAD:
                SoundPlay("effect_b");
                break;
            case LEVEL_GRADE.LG_OUT_SIDE:
                SoundPlay("effect_m");
                break;
        }
				// The same JSON result goes to both the judge-result and score-string events, with
				// scores truncated to int.
				JsonData jdata = new JsonData();
				jdata["grade"] = (int)grade;
				jdata["combo"] = _combo;
				jdata["notesLevel"] = jData["notesLevel"].ToInt();
				jdata["baseScore"] = (int)baseScore;
				jdata["unitScore"] = (int)unitScore;
				jdata["PasName"] = m_curPasName;
				jdata["UserName"] = DataShortcut.GetMyDatail().M_WorldNickName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.JudgeResult, jdata.ToJson());
				EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RefreshScoreStringData, jdata.ToJson());
				m_StepCount++;
				Singleton<LogManager>.instance.DebugLogError("LS_NONE Step Cnt : " + m_StepCount);

				EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CompleteScoreStringData);
				EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CheckSetScoreString, m_StepCount);
    }
}
