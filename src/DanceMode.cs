/*
 * Runs one dance round on the client. It registers handlers on the EventControl<DanceControl, int>
 * bus, and Update walks a five-state _step machine from the ready cue through note play to the end
 * of the song, timed by the bus's passTime. At each beat boundary OnBeatEnd moves m_levelStep
 * between building notes, waiting for a hit, showing a pass, punishment and finish moves.
 * NotesJudge grades the hit timing against judageRange, keeps the combo and score, and broadcasts
 * a JudgeResult, while RoleState plays per-role effects. All output leaves as JSON strings through
 * TriggerEvent, and subclasses hook in through the virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJSON;

public class DanceMode : MonoBehaviour {

    /// <summary>
    /// Round state grouped behind the protected properties below. judgeBeats starts at -1, so on
    /// the first judge _beats - _judgeBeats is one more than the beat count.
    /// </summary>
    private class ModeData {
        public bool onlooker = false;
        public int step = 0;
        public int beatStep = 0;
        public float startNotesTime;
        public float oneBeatTime;
        public int beats = 0;
        public int judgeBeats = -1;
        public int combo = 0;
    }

    private ModeData _modeData = new ModeData ();

    protected bool _onlooker {
        get { return _modeData.onlooker; }
        set { _modeData.onlooker = value; }
    }
    protected int _step {
        get { return _modeData.step; }
        set { _modeData.step = value; }
    }
    protected int _beatStep {
        get { return _modeData.beatStep; }
        set { _modeData.beatStep = value; }
    }
    protected float _startNotesTime {
        get { return _modeData.startNotesTime; }
        set { _modeData.startNotesTime = value; }
    }
    protected float _oneBeatTime {
        get { return _modeData.oneBeatTime; }
        set { _modeData.oneBeatTime = value; }
    }
    protected int _beats {
        get { return _modeData.beats; }
        set { _modeData.beats = value; }
    }
    protected int _judgeBeats {
        get { return _modeData.judgeBeats; }
        set { _modeData.judgeBeats = value; }
    }
    protected int _combo {
        get { return _modeData.combo; }
        set { _modeData.combo = value; }
    }

    /// <summary>
    /// Both read back the bytes Awake stores on the dance bus, so they are meaningful only after
    /// Awake has run.
    /// </summary>
    protected byte _danceType {
        get { return EventControl<DanceControl, int>.instance.GetDanceData ("danceType").ToByte (); }
    }
    protected byte _danceMode {
        get { return EventControl<DanceControl, int>.instance.GetDanceData ("danceMode").ToByte (); }
    }

    /// <summary>
    /// True only when the stored danceMode is 0. When it is false, OnBeatEnd forces a space click
    /// on a waiting beat and sends NextNote when punishment ends.
    /// </summary>
    protected virtual bool isAsync {
        get { if (_danceMode == 0) return true; return false; }
    }

    public string[] extraFields;
    public GameObject[] extraItems;

    protected int m_curLevel;
    protected string m_curPasName = string.Empty;
    protected string curPasName {get { return m_curPasName; } set { m_curPasName = value; }}

    /// <summary>
    /// Judge grades in the order of the judge windows; LG_OUT_SIDE (4) is a miss.
    /// </summary>
    protected enum LEVEL_GRADE {
        LG_PERFECT = 0,
        LG_GREAT,
        LG_COOL,
        LG_BAD,
        LG_OUT_SIDE
    }

    /// <summary>
    /// Phase of the current note group. NotesJudge and BuildNotesDone set it, and OnBeatEnd counts
    /// it down once per beat.
    /// </summary>
    protected enum LEVEL_STEP {
        LS_NONE = 0,
        LS_WAIT_FOR_HITTING,
        LS_SHOW_PAS,
        LS_PUNISHMENT,
        LS_FINISH_MOVE
    }

    /// <summary>
    /// Indexed by _danceType in StartDance. A player whose slot is at or above the entry watches
    /// instead of dancing; for example, type 1 seats only slots 0 and 1.
    /// </summary>
    [SerializeField]
    private int[] maxRoles = new int[] { 4, 2, 4 };
    /// <summary>
    /// Offsets in seconds from the 0.75 point of a beat, checked in order with strict bounds. The
    /// windows overlap, so the first match wins: an offset of 0.05 is grade 0, and exactly 0.0
    /// falls to grade 1.
    /// </summary>
    [SerializeField]
    protected Vector2[] judageRange = new Vector2[] {
        new Vector2(0.0f, 0.1f),
        new Vector2(-0.1f, 0.23f),
        new Vector2(-0.23f, 0.41f),
        new Vector2(-0.41f, 0.54f)
    };
    /// <summary>
    /// Multiplier for grades 0..3 in CalculateBaseScore.
    /// </summary>
    [SerializeField]
    private float[] scoreFactors = new float[] {
        1.5f,
        1.0f,
        0.7f,
        0.3f
    };
    /// <summary>
    /// Indexed by notesLevel - 1, so note levels 1 to 10 map onto these ten values.
    /// </summary>
    [SerializeField]
    private float[] noteGroupValue = new float[] {
        1f,
        1.5f,
        2f,
        2.5f,
        3f,
        4f,
        5f,
        6f,
        7f,
        8f
    };

    /// <summary>
    /// Effect per grade 0..3. A miss (grade 4) plays none.
    /// </summary>
    [SerializeField]
    protected string[] gradeEffects = new string[] {
        "perfectEft",
        "greatEft",
        "coolEft",
        "badEft"
    };
    /// <summary>
    /// Indexed by the key_down value in OnKeyClick.
    /// </summary>
    [SerializeField]
    private string[] keyEffects = new string[] {
        "note_c_b",
        "note_c_r",
        "note_c_y",
        "note_c_g",
        "baozha"
    };

	private int m_punishmentCount;
    protected int m_pasCount;

	private int m_finishMoveLevel;
	private int m_finishMoveCountDown;

    private bool m_canHit;

    /// <summary>
    /// m_perfectTime comes from each BuildNotesDone. m_lastPerfectTime keeps the value from the
    /// previous full hit and is the beat gap beyond which the combo resets.
    /// </summary>
    protected int m_perfectTime;
    protected int m_lastPerfectTime;
    protected int m_nextBuildTime;

    protected LEVEL_STEP m_levelStep;
    /// <summary>
    /// NPC note state: m_npcNoteIndex is echoed back in GetNotesReq, m_hasBeat lets the 0.75 point
    /// count once per beat, and m_curNotesLen counts beats until the next request.
    /// </summary>
    protected int m_npcNoteIndex;
    protected bool m_hasBeat;
    protected int m_curNotesLen;

    /// <summary>
    /// Five values read once in Start and indexed by revertKeysNum when scoring, so that index must
    /// stay within 0..4.
    /// </summary>
    List<float> antibondList;

	void Awake(){
		Singleton<ClientSocket>.instance.waitingClose = true;
		InitEventHandler();

		// mega_flag is 2 for world rooms; otherwise it is 1 or 0 from the room's mega server
		// check.
		RoomData roomData = DataShortcut.M_RoomData;
		bool megaFlag = roomData.IsMegaServerMode(roomData.M_DanceMode);
		EventControl<DanceControl, int>.instance.SetDanceData("danceType", (byte)roomData.M_RoomType);
		EventControl<DanceControl, int>.instance.SetDanceData("danceMode", (byte)roomData.M_DanceMode);
		if (roomData.isWorldRoom ()){
			EventControl<DanceControl, int>.instance.SetDanceData("mega_flag", 2);
		}
		else{
			EventControl<DanceControl, int>.instance.SetDanceData("mega_flag", (byte)(megaFlag ? 1 : 0));
		}
        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ANTIPLUG_CLEAR_DATA);
	}
		
	/// <summary>
	/// Note and space clicks always reach OnKeyClick. OnNoteClick and OnSpaceClick are added on top
	/// of it only while notes play.
	/// </summary>
	protected virtual void InitEventHandler(){
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.PreloadFinish, InitDance);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.StartDance, StartDance);

		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.NoteClick, OnKeyClick);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.SpaceClick, OnKeyClick);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.NotesJudge, NotesJudge);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.RoleState, RoleState);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.BuildNotesDone, OnBuildNotesDone);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.GetNotesAck, OnGetNoteAck);
		EventControl<DanceControl, int>.instance.AddEventHanlder (DanceEvent.PlayBingo, PlayBingo);
    }

	void Start(){
		_startNotesTime = EventControl<DanceControl, int> .instance.GetDanceData ("songStartTime").ToFloat ();
		// Example: 120 BPM gives 240 / 120 = 2 seconds, the beat unit for all beat math below.
		_oneBeatTime = BPM2BeatTime(EventControl<DanceControl, int>.instance.GetDanceData("songBPM").ToFloat());

        int songDiff = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        m_finishMoveLevel = (songDiff < 2) ? 6 : 9;

		JsonData pushData = new JsonData();
		pushData["OneBeatTime"] = _oneBeatTime;
		pushData["StartNotesTime"] = _startNotesTime;
		// Publishes the timing so other listeners on the bus share the same beat grid.
		EventControl<DanceControl, int> .instance.TriggerEvent (DanceEvent.PushData, pushData.ToJson ());

		// 捕获反作弊数据
		antibondList = new List<float> ();
		for (int i = 0; i < 5; ++i){
			antibondList.Add (Singleton<GlobalManager>.instance.getAntibond (i));
		}
		
		OnStart ();
	}

	protected virtual void OnStart(){
	}
		
	void Update () {
		// Nothing advances until the bus reports that the dance has started.
		if (!EventControl<DanceControl, int>.instance.startDance) return;

		float endTime = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat();
		// _step 0 cues ReadyGo 6 s before the notes. Step 1 starts the notes at _startNotesTime.
		// Step 2 runs beats until 5 s before songEndTime. Step 3 waits for the end and sends
		// EndDance. Step 4 does nothing.
		switch (_step) {
		case 0:
			if (EventControl<DanceControl, int> .instance.passTime > _startNotesTime - 6f) {
				EffectPlay ("Data/ReadyGo", "ReadyGoNew");
				SoundPlay("ready");
				_step = 1;
			}
			break;
		case 1:
			if (EventControl<DanceControl, int>.instance.passTime > _startNotesTime) {               
                // Onlookers only get OnlookerSet. Dancers get the note start, the per-note click
                // handlers and their first note group.
                if (_onlooker) {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.OnlookerSet);
                } else {
				    JsonData notesData = new JsonData();
				    notesData["oneBeatTime"] = _oneBeatTime;
				    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartNotes, notesData.ToJson());
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayStep);

				    EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NoteClick, OnNoteClick);
				    EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SpaceClick, OnSpaceClick);

				    _beatStep = 1;
                    m_levelStep = LEVEL_STEP.LS_NONE;

                    buildNotes();
                }

				_step = 2;

				OnBeatStart();
			}
			break;
		case 2:
			// Example with a 2 s beat: 5.6 s after the notes start gives beats 2 and deltaTime
			// 1.6, a ratio of 0.8, which is past the 0.75 point.
			int beats = (int)((EventControl<DanceControl, int>.instance.passTime - _startNotesTime) / _oneBeatTime);
			float deltaTime = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime;

            if (!_onlooker) {
                Singleton<AllPMgr>.instance.update();
                // From 0.75 of each beat until the beat ends, this fires on every frame, not once.
                if (deltaTime / _oneBeatTime >= 0.75) {
                    if (Singleton<AllPMgr>.instance.isOn()) {
                        Singleton<AllPMgr>.instance.space();
                    }
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.IsPPoint);
                }
            }

            OnBeatTime (beats, deltaTime, m_levelStep);
            
            // On a beat change, OnBeatEnd runs for the beat just passed before _beats moves on.
            // OnBeatStart is skipped in the last 5 s.
            if (_beats != beats){               
                OnBeatEnd ();

                _beats = beats;

                if (EventControl<DanceControl, int>.instance.passTime < endTime - 5f) {
                    OnBeatStart();                           
                }
            }


			// Inside the last 5 s, dancers stop taking note input, and step 3 keeps the round
			// alive until endTime itself.
			if (EventControl<DanceControl, int>.instance.passTime > endTime - 5f) {
                if (!_onlooker) {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.EndNotes);
				    EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.NoteClick, OnNoteClick);
				    EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SpaceClick, OnSpaceClick);
                } else {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.OnlookerEnd);
                }

				SoundPlay("AllDanceWin_family");
				_step = 3;
			}

			break;
		case 3:
			if (EventControl<DanceControl, int> .instance.passTime > endTime) {
				EventControl<DanceControl, int>.instance.TriggerEvent (DanceEvent.EndDance);
				KeyboardSwitch (false);
				_step = 4;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Releases the socket hold set in Awake.
	/// </summary>
	void OnDestroy(){
		Singleton<ClientSocket>.instance.waitingClose = false;
	}

    protected virtual float BPM2BeatTime(float bpm){
        return 240f / bpm;
    }

	/// <summary>
	/// Each new note group resets the level data and opens the hitting window. A negative level
	/// marks a showtime group, so AllPMgr receives its absolute value.
	/// </summary>
	void OnBuildNotesDone(object[] args){
		string danceData = (string)args [0];
		JsonData danceDataJ = JsonMapper.ToObject (danceData);
		m_curLevel = danceDataJ["level"].ToInt ();
		m_curPasName = danceDataJ["pasName"].ToString ();
		m_punishmentCount = danceDataJ["punishmentCount"].ToInt ();
        m_perfectTime = danceDataJ["perfectTime"].ToInt();
        m_nextBuildTime = m_perfectTime;
        m_levelStep = LEVEL_STEP.LS_WAIT_FOR_HITTING;

        Singleton<AllPMgr>.instance.changeNotes(Mathf.Abs(m_curLevel));
	}

    /// <summary>
    /// Asks for the next notes and shows the keys. m_levelStep stays unchanged until BuildNotesDone
    /// sets LS_WAIT_FOR_HITTING.
    /// </summary>
    private void buildNotes() {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.BuildNotes);
        KeyboardSwitch(true);
        m_canHit = true;
		_beatStep = 2;
    }

    /// <summary>
    /// On the first frame past 0.75 of a beat, m_curNotesLen drops by one; at zero or below, the
    /// next NPC notes are requested with the stored index. m_hasBeat blocks further counts until
    /// OnBeatEnd clears it.
    /// </summary>
    protected virtual void OnBeatTime(int beats, float deltaTime, LEVEL_STEP levelStep) {
        if (deltaTime/_oneBeatTime >= 0.75 && !m_hasBeat) {
            --m_curNotesLen;
            if (m_curNotesLen <= 0) {
                JsonData danceData = new JsonData();
                danceData["index"] = m_npcNoteIndex;
                EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.GetNotesReq, danceData.ToJson());
            }
            m_hasBeat = true;
        }
    }

    protected virtual void OnBeatStart() {
    }

    /// <summary>
    /// Onlookers only clear the beat flag. Otherwise a subclass may claim the beat through
    /// OnBeatEndHandler; if it returns false, the switch advances m_levelStep by one beat.
    /// </summary>
    protected virtual void OnBeatEnd() {
        if (_onlooker) { m_hasBeat = false; return; }

        if (!OnBeatEndHandler(m_levelStep)) {
            switch (m_levelStep) {
            case LEVEL_STEP.LS_NONE:
                buildNotes();
                break;
            case LEVEL_STEP.LS_WAIT_FOR_HITTING:
                // In non-async mode, an unhit group is forced through as a space click, and then
                // the beat end is run again to act on the resulting step.
                if (!isAsync) {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SpaceClick);
                    OnBeatEnd();
                }

                break;
            // Example: after a hit on a negative level, m_pasCount 3 keeps the pass showing for
            // three beat ends before LS_NONE builds new notes.
            case LEVEL_STEP.LS_SHOW_PAS:
    			--m_pasCount;
    			if(m_pasCount <= 0){
                    m_levelStep = LEVEL_STEP.LS_NONE;
    			}
                break;
            // Punishment lasts m_punishmentCount beats from BuildNotesDone. Only the non-async
            // mode sends NextNote when it ends.
            case LEVEL_STEP.LS_PUNISHMENT:
                --m_punishmentCount;
    			if(m_punishmentCount <= 0){
    				m_levelStep = LEVEL_STEP.LS_NONE;

                    if (!isAsync) {
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NextNote);
                    }
    			}
    
                break;
            // A finish move lasts the 3 beats that NotesJudge sets after a miss on a negative
            // level.
            case LEVEL_STEP.LS_FINISH_MOVE:
    			--m_finishMoveCountDown;
    			if(m_finishMoveCountDown <= 0){
    				m_levelStep = LEVEL_STEP.LS_NONE;
    			}
                break;
            }
        }

        m_hasBeat = false;
    }

    /// <summary>
    /// Return true to skip the base step handling for this beat; m_hasBeat is still cleared
    /// afterwards.
    /// </summary>
    protected virtual bool OnBeatEndHandler(LEVEL_STEP levelStep) {
        return false;
    }

    /// <summary>
    /// This helper and the ones below pack their arguments into a JSON object and send it on the
    /// bus; the listeners do the actual work.
    /// </summary>
    protected void SwitchNotes(bool show){
		JsonData notesData = new JsonData();
		notesData["show"] = show;
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchNotes, notesData.ToJson());
	}

    protected void KeyboardSwitch(bool show, bool layer = false){
        JsonData keyboardData = new JsonData();
        keyboardData["show"] = show;
        keyboardData["layer"] = layer;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchKeyboard, keyboardData.ToJson());
    }

    protected void SwapCamera(int toCamera) {
        JsonData cameraData = new JsonData();
        cameraData["toCamera"] = toCamera;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CameraSwap, cameraData.ToJson());
    }

    protected void EffectPlay(string effectFolder, string effectName) {
		JsonData effectData = new JsonData();
		effectData["effectFolder"] = effectFolder;
		effectData["effectName"] = effectName;
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayEffect, effectData.ToJson());
    }

	protected void SoundPlay(string soundName){
		JsonData soundData = new JsonData();
		soundData["soundName"] = soundName;
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlaySound, soundData.ToJson());
	}

	void InitDance(object[] args){
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitDance);
	}

	/// <summary>
	/// The seat comes from danceData slots keyed by the player's nickname, and a missing nickname
	/// makes an onlooker. The flag is written back into the shared danceData so later listeners see
	/// it.
	/// </summary>
	void StartDance(object[] args){
        SwapCamera(1);

        JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        if(danceData["slots"].ContainsKey(DataShortcut.GetMyDatail().M_WorldNickName)){           
            int slot = danceData["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToInt();
            _onlooker = slot >= maxRoles[_danceType];
        }
        else{
            _onlooker = true;
        }

        danceData["onlooker"] = (bool)_onlooker;
        EventControl<DanceControl, int>.instance.danceData = danceData.ToJson();

        KeyboardSwitch(!_onlooker);
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CheckLooker);
    }
	
	void OnNoteClick(object[] args) {
	}
	
	/// <summary>
	/// A space press ends hitting for this group: m_canHit is cleared and the keys are hidden.
	/// </summary>
	void OnSpaceClick(object[] args) {
        m_canHit = false;
        KeyboardSwitch(false);
	}

	/// <summary>
	/// args[0] is JSON carrying key_down, and args[1] is the pressed key object. A burst plays at
	/// the key's position only when the object is given, but the input always goes to AllPMgr.
	/// </summary>
	void OnKeyClick(object[] args){
		if(args.Length == 0) return;

        string danceInputData = (string)args [0];
        GameObject key = (GameObject)args [1];

        JsonData danceInputDataJData = JsonMapper.ToObject (danceInputData);
        
        int keyDown = danceInputDataJData["key_down"].ToInt();

        if(key != null){
            JsonData effectData = new JsonData();
            effectData["effectFolder"] = "Data";
            effectData["effectName"] = keyEffects[keyDown];

            JsonData posdata = new JsonData();
            posdata["x"] = key.transform.position.x;
            posdata["y"] = key.transform.position.y;
            posdata["z"] = key.transform.position.z;
            effectData["pos"] = posdata;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayEffect, effectData.ToJson());
        }
		Singleton<AllPMgr>.instance.inputKey(keyDown, key);
    }

    /// <summary>
    /// A full hit needs notesHit equal to the absolute notesLevel. Any other count is a miss that
    /// resets the combo.
    /// </summary>
    protected virtual void NotesJudge(object[] args) {
        string notesJudgeResult = (string)args [0];
        JsonData notesJudgeResultJData = JsonMapper.ToObject (notesJudgeResult);
        
        int notesHit = notesJudgeResultJData["notesHit"].ToInt();
        
        int notesLevel = notesJudgeResultJData["notesLevel"].ToInt();
        int absNotesLevel = Mathf.Abs(notesJudgeResultJData["notesLevel"].ToInt());
        int revertKeysNum =  notesJudgeResultJData["revertKeysNum"].ToInt ();

        int grade = 4;
        float baseScore = 0f;
        float unitScore = 0f;

        // Offset from the 0.75 point of the current beat. Example with a 2 s beat: 1.55 s into the
        // beat gives 1.55 - 1.5 = 0.05, which is the perfect window.
        float dancetime = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime - _oneBeatTime * 0.75f;

        if (notesHit == absNotesLevel) {
            // The combo breaks when more beats have passed since the last judge than the previous
            // group's perfectTime. m_lastPerfectTime is updated only after this comparison.
            if (_beats - _judgeBeats > m_lastPerfectTime) {
                _combo = 0;
            }
            m_lastPerfectTime = m_perfectTime;

            for (int i = 0; i != judageRange.Length; ++i) {
                var range = judageRange [i];
                if (dancetime > range.x && dancetime < range.y) {
                    grade = i;
                    // Perfect raises the combo and any other grade resets it. If no window
                    // matches, grade stays 4 and both scores stay 0.
                    _combo = grade == 0 ? ++_combo : 0;
                    baseScore = CalculateBaseScore(grade, absNotesLevel, _combo, revertKeysNum);
                    unitScore = baseScore + CalculateExtraScore(grade, absNotesLevel, _combo);
                    break;
                }
            }
            _combo = grade == 4 ? 0 : _combo;
        } else {
            _combo = 0;
        }


        _judgeBeats = _beats;
        _beatStep = 0;

        if (grade < 4) {
            EffectPlay("EffectPrefab", gradeEffects [grade]);
        }

        // Combo 2 plays combo2, 5 plays Five_Combo, and 10, 15 and so on play excellent; each of
        // these also swaps to camera 7.
        string strCB = null;
        if (_combo == 2)
            strCB = "combo2";
        else if (_combo == 5)
            strCB = "Five_Combo";
        else if (_combo > 0 && _combo % 5 == 0)
            strCB = "excellent";

        if (!string.IsNullOrEmpty(strCB)) {
            SoundPlay(strCB);
            SwapCamera(7);
        }

        // A miss on a negative level starts a 3-beat finish move, and any other miss starts
        // punishment. A hit on a negative level shows the pass for 3 beats, levels 0..5 build the
        // next notes at once, and levels 6 and up show the pass for 1 beat.
        if (grade == 4) {
            if (m_curLevel < 0) {
                m_levelStep = LEVEL_STEP.LS_FINISH_MOVE;
                m_finishMoveCountDown = 3;
            } else {
                m_levelStep = LEVEL_STEP.LS_PUNISHMENT;
            }
        } else if (m_curLevel < 0) {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 3;
        } else if (m_curLevel < 6) {
            m_levelStep = LEVEL_STEP.LS_NONE;
        } else {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 1;
        }

        _beatStep = 1;

        // The perfect sound steps with the combo: 1 plays p1, 2 plays p2, and 3 or more plays p3.
        switch (grade) {
        case 0:
            if (_combo == 1) {
                SoundPlay("effect_p1");
            } else if (_combo == 2) {
                SoundPlay("effect_p2");
            } else {
                SoundPlay("effect_p3");
            }
            break;
        case 1:
            SoundPlay("effect_g");
            break;
        case 2:
            SoundPlay("effect_c");
            break;
        case 3:
            SoundPlay("effect_b");
            break;
        case 4:
            SoundPlay("effect_m");
            break;
        default:
            break;
        }

        // Scores are truncated to int, and notesLevel keeps its sign so RoleState can detect
        // showtime.
        JsonData roleStateData = new JsonData();
        roleStateData["grade"] = grade;
        roleStateData["combo"] = _combo;
        roleStateData["notesLevel"] = notesJudgeResultJData["notesLevel"].ToInt();
        roleStateData["baseScore"] = (int)baseScore;
        roleStateData["unitScore"] = (int)unitScore;
        roleStateData["PasName"] = m_curPasName;
        roleStateData ["UserName"] = DataShortcut.GetMyDatail ().M_WorldNickName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.JudgeResult, roleStateData.ToJson());
    }

    /// <summary>
    /// Example: notesLevel 3 and grade 1 give 100 × (2 + antibondList[revertKeysNum]) × 1.0.
    /// </summary>
    protected virtual float CalculateBaseScore(int grade, int notesLevel, int combo, int revertKeysNum) {
        float antiBond = antibondList[revertKeysNum];
        return 100f * (noteGroupValue [notesLevel - 1] + antiBond) * scoreFactors [grade];
    }

    /// <summary>
    /// Here the extra score depends only on the combo.
    /// </summary>
    protected virtual float CalculateExtraScore(int grade, int notesLevel, int combo) {
        return Singleton<ComboScoreManager>.instance.GetScore(combo);
    }

	/// <summary>
	/// Names on the NPC list are ignored. Other roles get the grade counter and a star, the local
	/// player also gets a P effect chosen by combo, and a non-miss on a negative level adds the
	/// showtime effect.
	/// </summary>
	void RoleState(object[] args){
		string roleStateData = (string)args [0];
		JsonData roleStateDataJData = JsonMapper.ToObject (roleStateData);

		string roleName = roleStateDataJData["UserName"].ToString ();

		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		if(danceData.ContainsKey("npc") && danceData["npc"].Contains(roleName)) return;

		int grade= roleStateDataJData["grade"].ToInt ();
		int combo = roleStateDataJData["combo"].ToInt ();

		PlayGradeEffect (roleName, grade, combo);
		PlayRoleEffect (roleName, "EffectPrefab", "perfectstar", new Vector3 (0.0f, 0.78f), null);

		if(roleName == DataShortcut.GetMyDatail().M_WorldNickName){
			if(combo == 1){
                PlayRoleEffect(roleName, "EffectPrefab/notesP", "P_01", new Vector3(0.0f, 0.0f), null);
            }else if(combo == 2){
                PlayRoleEffect(roleName, "EffectPrefab/notesP", "P_02", new Vector3(0.0f, 0.0f), null);
            }else if(combo > 2){
                PlayRoleEffect(roleName, "EffectPrefab/notesP", "P_03", new Vector3(0.0f, 0.0f), null);
            }
        }

        if(roleStateDataJData["notesLevel"].ToInt() < 0 && grade < 4) {
            PlayRoleEffect(roleName, "EffectPrefab/notesP", "p_04_showtime", new Vector3(0.0f, 0.0f), null);
        }
	}

	void PlayBingo(object[] args){
		string bingoData = (string)args[0];
		JsonData bingoDataJData = JsonMapper.ToObject(bingoData);

		string nickName = bingoDataJData["nickName"].ToString();

		PlayBingoEffect(nickName);
		PlayRoleEffect (nickName, "EffectPrefab", "perfectstar", new Vector3 (0.0f, 0.78f), null);
	}

    /// <summary>
    /// The callback configures the spawned effect: ForwardValue is disabled, it faces the 3D
    /// camera, and it rolls to the grade and combo. Combo 1 is shown as 0.
    /// </summary>
    protected virtual void PlayGradeEffect(string roleName, int grade, int combo) {
        PlayRoleEffect(roleName, "EffectPrefab", "PerfectTimes", new Vector3(0.0f, 0.78f), delegate(object[] callBackArgs) {
            GameObject roleEffect = (GameObject)callBackArgs[0];
            ForwardValue forwardValue = roleEffect.GetComponent<ForwardValue>();
            forwardValue.enabled = false;
            LookAtTarget lookAtTarget = roleEffect.GetComponent<LookAtTarget>();
            lookAtTarget.target = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D")).transform;
            TweenRollPerfectSP perfectSP = roleEffect.GetComponentInChildren<TweenRollPerfectSP>();
            perfectSP.grade = grade;
            if (combo == 1) {
                perfectSP.from = 0;
                perfectSP.to = 0;
            } else {
                perfectSP.from = combo;
                perfectSP.to = combo;
            }
            perfectSP.duration = 2f;
        });
    }

	/// <summary>
	/// Uses the same counter display, with the grade slot set to bingo (5 by default) and the count
	/// at 0.
	/// </summary>
	protected virtual void PlayBingoEffect(string roleName, int bingo = 5){
		PlayRoleEffect (roleName, "EffectPrefab", "PerfectTimes", new Vector3 (0.0f, 0.9f), delegate(object[] callBackArgs) {
			GameObject roleEffect = (GameObject)callBackArgs[0];
			ForwardValue forwardValue = roleEffect.GetComponent<ForwardValue>();
			forwardValue.enabled = false;
			LookAtTarget lookAtTarget = roleEffect.GetComponent<LookAtTarget>();
			lookAtTarget.target = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D")).transform;
			TweenRollPerfectSP perfectSP = roleEffect.GetComponentInChildren<TweenRollPerfectSP>();
			perfectSP.grade = bingo;
			perfectSP.from = 0;
			perfectSP.to = 0;
			perfectSP.duration = 2f;
		});

	}

	/// <summary>
	/// Only when a callback is given does the payload carry call_back and the callback travel with
	/// the event, so the listener can return the spawned object as callBackArgs[0].
	/// </summary>
	private void PlayRoleEffect(string roleName, string effectFolder, string effectName, Vector3 offset, EventCallBack eventCallBack = null, bool unload = true){
		JsonData roleEffectData = new JsonData();
		roleEffectData["roleName"] = roleName;
		roleEffectData["effectFolder"] = effectFolder;
		roleEffectData["effectName"] = effectName;
		JsonData posdata = new JsonData();
		posdata["x"] = offset.x;
		posdata["y"] = offset.y;
		posdata["z"] = offset.z;
		roleEffectData["offset"] = posdata;
        roleEffectData["unload"] = unload;

        if(eventCallBack != null){
            roleEffectData["call_back"] = 1;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleEffect, roleEffectData.ToJson(), eventCallBack);
        }
        else{
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleEffect, roleEffectData.ToJson());
        }
	}

	/// <summary>
	/// Acts only in rooms with an NPC list. It stores the index for the next GetNotesReq and sets
	/// the beats until the next request (4 for a negative pasLvl, 1 for 0..5, 2 for 6 and up). It
	/// then sends a zero-score RoleState for each NPC.
	/// </summary>
	private void OnGetNoteAck(object[] args) {
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);

		if (!danceData.ContainsKey ("npc")) return;

		string getNotesAck = (string)args [0];
		JsonData getNotesAckJData = JsonMapper.ToObject (getNotesAck);
		m_npcNoteIndex = getNotesAckJData ["index"].ToInt ();
		int pasLvl = getNotesAckJData ["pasLvl"].ToInt ();
		string pasName = getNotesAckJData ["pasName"].ToString();

		if (pasLvl < 0) {
			m_curNotesLen = 4;
		} else if (pasLvl < 6) {
			m_curNotesLen = 1;
		} else {
			m_curNotesLen = 2;
		}

		int npcCount = danceData["npc"].Count;
		for (int i = 0; i != npcCount; ++i) {
			JsonData roleStateData = new JsonData();
			roleStateData["grade"] = 0;
			roleStateData["combo"] = 0;
			roleStateData["notesLevel"] = pasLvl;
			roleStateData["baseScore"] = 0;
			roleStateData["unitScore"] = 0;
			roleStateData["PasName"] = pasName;
			roleStateData ["UserName"] = danceData["npc"][i].ToString ();
			EventControl<DanceControl, int>.instance.TriggerEvent (DanceEvent.RoleState, roleStateData.ToJson ());
		}
	}

	/// <summary>
	/// Picks the same m_levelStep as a hit in NotesJudge, then asks for the next note.
	/// </summary>
	protected void GotoNextBeat(){
		if (m_curLevel < 0) {
			m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
			m_pasCount = 3;
		} else if (m_curLevel < 6) {
			m_levelStep = LEVEL_STEP.LS_NONE;
		} else {
			m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
			m_pasCount = 1;
		}
		EventControl<DanceControl, int>.instance.TriggerEvent (DanceEvent.NextNote);
	}
}
