/*
 * Drives the on-screen note row of a dance round through events on the shared
 * EventControl<DanceControl, int> hub. Awake registers the round-level handlers; InitData picks a
 * DanceNotesRevert or DanceNotesNormal sequence, which holds the pas list and indices this class
 * reads; StartNotes registers the per-beat handlers and EndNotes removes them again. Each
 * BuildNotes loads a note prefab, and its callback rebuilds one note object per key of the current
 * pas, centres the row and publishes timing rules through BuildNotesDone. NoteClick then lights
 * notes in order or resets the row on a wrong key, SpaceClick sends the hit count for judging, and
 * JudgeResult dims the panel and requests the next pas. Update keeps the progress tween and
 * heartbeat animation in phase with the beat.
 */
using MyJSON;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DanceNotes : EventBehaviour
{
    protected const int m_FINISHMOVE_COUNT = 3;
    /// <summary>
    /// Holds the pas list and the current and next indices. It is null until InitData runs, so the
    /// forwarding properties below and every build depend on InitData having been triggered first.
    /// </summary>
    protected DanceNotesAbstract danceNotesAbstract;

    protected int m_noteStep;
    /// <summary>
    /// Indexed by each value getNotesView returns, which for DanceNotesRevert can be a stored key
    /// plus 4.
    /// </summary>
    public string[] noteSpriteNames;
    /// <summary>
    /// Looked up by ItemFlag ordinal, so the element order here must match the declaration order of
    /// ItemFlag.
    /// </summary>
    public GameObject[] items;
    public string[] extraFields;
    public GameObject[] extraItems;
    /// <summary>
    /// Number of keys already matched in the current pas, which is also the index of the note the
    /// player must press next; -1 until the first build.
    /// </summary>
    protected int m_curHitNotesIndex = -1;
    protected int m_nextNoteIndex { get { return danceNotesAbstract.m_nextNoteIndex; } }
    protected int m_curNoteIndex { get { return danceNotesAbstract.m_curNoteIndex; } }
    protected List<DanceListManager.Pas> m_notes { get { return danceNotesAbstract.m_notes; } }

    /// <summary>
    /// Maps an ItemFlag to the items entry of the static container, so it only works after Awake
    /// has set NotesData.container.
    /// </summary>
    private class ItemInterator
    {
        public GameObject this[ItemFlag flag]
        {
            get
            {
                return NotesData.container.items[(int)flag];
            }
        }
    }

    /// <summary>
    /// container is static, so every ItemInterator reads from the DanceNotes instance that ran
    /// Awake most recently.
    /// </summary>
    private class NotesData
    {
        public static DanceNotes container = null;

        private UIGrid _noteGroup;
        /// <summary>
        /// Fetches the UIGrid once and caches it.
        /// </summary>
        public UIGrid noteGroup
        {
            get
            {
                if (_noteGroup == null)
                {
                    _noteGroup = itemInterator[ItemFlag.NoteGroup].GetComponent<UIGrid>();
                }
                return _noteGroup;
            }
        }
        /// <summary>
        /// Set in Awake from the grid's starting local position; each build moves the row and its
        /// background so their centres land here.
        /// </summary>
        public Vector3 noteGroupCenter = Vector3.zero;

        public List<GameObject> notes = new List<GameObject>();
        /// <summary>
        /// Song start time, used by Update as the origin of the beat phase.
        /// </summary>
        public float startNotesTime;
        public ItemInterator itemInterator = new ItemInterator();
    }

    /// <summary>
    /// Ordinals index the items array.
    /// </summary>
    private enum ItemFlag
    {
        Panel,
        NoteGroup,
        NoteGroup_Backgroud,
        NoteGroup_Mask,
        Note_Progress,
        Heart_Beat,
        Ball_Backgroud,
        NoteLevelTip,
        NoteLevelImage,
        NoteFinishMove,
        GreenhandGuide,
    }

    private ItemInterator _itemInterator { get { return _notesData.itemInterator; } }
    private DanceNotes _instance { get { return NotesData.container; } set { NotesData.container = value; } }
    private GameObject _notesGroupPanel { get { return _itemInterator[ItemFlag.NoteGroup]; } }
    private GameObject _notesPanel { get { return _itemInterator[ItemFlag.Panel]; } }
    private UIGrid _noteGroup { get { return _notesData.noteGroup; } }
    private Vector3 _noteGroupCenter { get { return _notesData.noteGroupCenter; } set { _notesData.noteGroupCenter = value; } }
    /// <summary>
    /// These accessors call GetComponent each time they are read rather than caching the component.
    /// </summary>
    private UISprite _noteGroupBg { get { return _itemInterator[ItemFlag.NoteGroup_Backgroud].GetComponent<UISprite>(); } }
    private UISprite _noteGroupMask { get { return _itemInterator[ItemFlag.NoteGroup_Mask].GetComponent<UISprite>(); } }
    protected UITweener _noteProgress { get { return _itemInterator[ItemFlag.Note_Progress].GetComponent<UITweener>(); } }
    /// <summary>
    /// Same object as _noteProgress: the tween and the ball sprite share the Note_Progress item.
    /// </summary>
    private UISprite _noteBall { get { return _itemInterator[ItemFlag.Note_Progress].GetComponent<UISprite>(); } }
    private UISprite _ballBackgroud { get { return _itemInterator[ItemFlag.Ball_Backgroud].GetComponent<UISprite>(); } }
    private UISprite _heartBeatImage { get { return _itemInterator[ItemFlag.Heart_Beat].GetComponent<UISprite>(); } }
    private UISprite _noteLevelImage { get { return _itemInterator[ItemFlag.NoteLevelImage].GetComponent<UISprite>(); } }
    private UISprite _notelevelTip { get { return _itemInterator[ItemFlag.NoteLevelTip].GetComponent<UISprite>(); } }
    private UISprite _noteFinishMove { get { return _itemInterator[ItemFlag.NoteFinishMove].GetComponent<UISprite>(); } }
    /// <summary>
    /// The heartbeat Animation sits on the same object as the Heart_Beat sprite.
    /// </summary>
    protected Animation _hearBeat { get { return _itemInterator[ItemFlag.Heart_Beat].GetComponent<Animation>(); } }
    private GameObject _greenhandGuide { get { return _itemInterator[ItemFlag.GreenhandGuide]; } }
    private List<GameObject> _notes { get { return _notesData.notes; } }

    protected float _startNotesTime { get { return _notesData.startNotesTime; } set { _notesData.startNotesTime = value; } }
    NotesData _notesData = new NotesData();

    private byte _danceMode
    {
        get
        {
            return EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte();
        }
    }

    /// <summary>
    /// Must run before any item accessor is read: it sets the static container that ItemInterator
    /// indexes, and the next line already goes through it.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _noteGroupCenter = _noteGroup.transform.localPosition;

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, InitData);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchNotes, SwitchNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartNotes, StartNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, EndNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.ChangeClickMode, ResetNotesClickMode);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SetProgressEnable, SetProgressEnable);
        // Publishes the saved click mode into the shared dance data.
        EventControl<DanceControl, int>.instance.SetDanceData("clickMode", DataShortcut.M_GetGameSettingData.M_ClickMode);
        // 三指模式不显示
        _clickMode = Singleton<GlobalManager>.instance.isThreeModeOpen && !ModelLocator.getInstance.byIsNewPlayerRoom ?
            (DanceUI.ClickMode)DataShortcut.M_GetGameSettingData.M_ClickMode : DanceUI.ClickMode.Thumb;
    }

    /// <summary>
    /// Destroys the live note objects, drops the prefab load callback and saves the click mode.
    /// </summary>
    void OnDestroy()
    {
        foreach (GameObject g in _notes)
        {
            DestroyImmediate(g.gameObject);
        }

        Singleton<AssetManager<GameObject>>.instance.Unload("Tradition (Dark_Ball)", OnNoteLoadFinish);
        // Same condition Awake used to read the setting, so a mode changed during the round
        // through ChangeClickMode is written back.
        if (Singleton<GlobalManager>.instance.isThreeModeOpen && !ModelLocator.getInstance.byIsNewPlayerRoom)
        {
            DataShortcut.M_GetGameSettingData.SetClickMode((int)_clickMode);
        }
    }

    /// <summary>
    /// The revert sequence is used only for online games outside blind and heartbeat modes, wedding
    /// rooms and ladder score mode, once the player's level reaches opposite_notes_open; every
    /// other case gets the normal sequence.
    /// </summary>
    protected virtual void InitData(params object[] args)
    {
        byte danceMode = EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte();
        if ((danceMode != (byte)DANCE_MODE.DANCEMODE_BLINDDANCE) &&
                   EventControl<DanceControl, int>.instance.onlineGame &&
                   DataShortcut.GetMyDatail().M_Level >= Singleton<GlobalManager>.instance.opposite_notes_open &&
                   DataShortcut.M_RoomData.M_RoomType != ROOM_TYPE.WEDDING && danceMode != (byte)DANCE_MODE.DANCEMODE_HEARTBEAT && !DataShortcut.M_LadderData.IsLadderScoreMode)//复写节奏关闭       
        {
            danceNotesAbstract = new DanceNotesRevert();
        }
        else
        {
            danceNotesAbstract = new DanceNotesNormal();
        }
        int song_notes = EventControl<DanceControl, int>.instance.GetDanceData("songNotes").ToInt() + 1;
        float song_BPM = EventControl<DanceControl, int>.instance.GetDanceData("songBPM").ToFloat();
        int song_difficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        // args[0] is a JSON string; sequenceSeed is optional.
        string danceNoteJson = (string)args[0];
        JsonData danceNoteJsonData = JsonMapper.ToObject(danceNoteJson);
        if (danceNoteJsonData.ContainsKey("sequenceSeed"))
        {
            // Seeding Unity's global generator makes DanceNotesRevert's later Random.Range picks
            // repeatable for the same seed, as long as nothing else draws from UnityEngine.Random
            // in between.
            UnityEngine.Random.seed = danceNoteJsonData["sequenceSeed"].ToInt();
        }
        danceNotesAbstract.InitData(song_difficulty, danceMode);
    }

    /// <summary>
    /// show true moves the hierarchy to layer 2D, false to TransparentFX.
    /// </summary>
    void SwitchNotes(params object[] args)
    {
        string dataString = (string)args[0];
        JsonData data = JsonMapper.ToObject(dataString);

        bool active = data["show"].ToBoolean();
        ChangeLayerTo(active ? "2D" : "TransparentFX");
    }

    void ChangeLayerTo(string layerName)
    {
        // Only the root's layer is compared, so if the root already matches, children are left
        // unchanged; GetComponentsInChildren includes the root and skips inactive children.
        if (this.gameObject.layer != LayerMask.NameToLayer(layerName))
        {
            Transform[] transforms = GetComponentsInChildren<Transform>();
            foreach (Transform t in transforms)
            {
                t.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }

    void StartNotes(params object[] args)
    {
        string dataString = (string)args[0];
        JsonData data = JsonMapper.ToObject(dataString);
        float oneBeatTime = data["oneBeatTime"].ToFloat();//time间隔
        // The tween lasts exactly one beat, so the modulo in Update wraps once per beat.
        _noteProgress.duration = oneBeatTime;
        // Speed scales inversely with beat length, e.g. oneBeatTime 0.5 gives speed 20; Update
        // also sets normalizedTime every frame.
        _hearBeat[_hearBeat.clip.name].speed = 10 / oneBeatTime;
        _startNotesTime = EventControl<DanceControl, int>.instance.GetDanceData("songStartTime").ToFloat();

        // Registered here rather than in Awake, so these six handlers respond only between
        // StartNotes and EndNotes.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotes, BuildNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.GetNotesReq, OnGetNotesReq);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NoteClick, NoteClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SpaceClick, SpaceClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NextNote, OnNextNote);
    }

    /// <summary>
    /// Replies with the level and name of the pas at the requested index, while the index field is
    /// replaced by the following index from GetNotesReq, which wraps to the loop point at the end
    /// of the list.
    /// </summary>
    void OnGetNotesReq(params object[] args)
    {
        string dataString = (string)args[0];
        JsonData data = JsonMapper.ToObject(dataString);
        int index = data["index"].ToInt();
        data["pasLvl"] = m_notes[index].pasLvl;
        data["pasName"] = m_notes[index].pasName;
        var ret = danceNotesAbstract.GetNotesReq(index);
        data["index"] = ret;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.GetNotesAck, data.ToJson());
    }

    /// <summary>
    /// Loading is asynchronous; the row is rebuilt in OnNoteLoadFinish.
    /// </summary>
    void BuildNotes(params object[] args)
    {
        // Sets the shared loader's folder before each load.
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "Tradition (Dark_Ball)", OnNoteLoadFinish);
    }
    private int[] tempViewNotes;
    /// <summary>
    /// Restores full visibility after JudgeResult dimmed the panel, then rebuilds the row for the
    /// current pas.
    /// </summary>
    void OnNoteLoadFinish(GameObject asset, params object[] args)
    {
        _notesPanel.SetActive(true);
        _noteGroupBg.gameObject.SetActive(true);
        _noteGroupMask.gameObject.SetActive(true);
        _notesGroupPanel.SetActive(true);
        _noteBall.alpha = 1;
        _ballBackgroud.alpha = 1;
        _heartBeatImage.alpha = 1;
        _noteLevelImage.alpha = 1;
        _notelevelTip.alpha = 1;
        _notelevelTip.gameObject.SetActive(true);
        _noteLevelImage.gameObject.SetActive(true);
        _noteFinishMove.gameObject.SetActive(false);

        // Old notes are set aside and destroyed only after the new ones exist; DestroyImmediate
        // removes them at once, so the Reposition below lays out only the new children.
        List<GameObject> old_notes = new List<GameObject>(_notes);
        _notes.Clear();

        DanceListManager.Pas pas = m_notes[m_curNoteIndex];
        DanceListManager.Pas nextPas = m_notes[m_nextNoteIndex];
        _noteLevelImage.spriteName = Math.Abs(pas.pasLvl).ToString();
        // A negative level marks a finish move: the finish-move sprite replaces the level image
        // and tip, and the level image is preloaded with the next pas's level. The note count is
        // the absolute value, e.g. -5 builds 5 notes.
        if (pas.pasLvl < 0)
        {
            _noteFinishMove.gameObject.SetActive(true);
            _noteLevelImage.gameObject.SetActive(false);
            _notelevelTip.gameObject.SetActive(false);
            if (nextPas != null)
            {
                _noteLevelImage.spriteName = Math.Abs(nextPas.pasLvl).ToString();
            }
        }

        // Stored so ResetNotes can restore the same sprites; for DanceNotesRevert each call makes
        // new random picks, so it is called once per build.
        tempViewNotes = danceNotesAbstract.getNotesView(m_curNoteIndex);

        // pas.notes and tempViewNotes need at least |pasLvl| entries.
        for (int i = 0; i < Math.Abs(pas.pasLvl); i++)
        {
            GameObject noteObj = Resource.LoadGameObject(asset, _noteGroup.gameObject, false);
            noteObj.name = "Note:" + i;
            if (_clickMode == DanceUI.ClickMode.ThreeFingers)
            {
                // Three-finger mode turns each note -90 degrees around z.
                noteObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
            // Prefab layout: child 0 is the key sprite, child 1 the hit animation.
            noteObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = noteSpriteNames[tempViewNotes[i]];
            UISpriteAnimation anima = noteObj.transform.GetChild(1).GetComponent<UISpriteAnimation>();
            anima.namePrefix = "0000";
            _notes.Add(noteObj);
        }
        foreach (GameObject g in old_notes)
        {
            DestroyImmediate(g.gameObject);
        }

        _noteGroup.Reposition();
        // Bounds are taken relative to the panel, and the grid is shifted by the gap to the stored
        // centre; e.g. centre x 0 and bounds centre x 40 move the grid by -40.
        Bounds noteBounds = NGUIMath.CalculateRelativeWidgetBounds(_notesPanel.transform, _noteGroup.transform, true);
        _noteGroup.transform.localPosition += _noteGroupCenter - noteBounds.center;

        // The background is the row's width plus 30, then re-centred the same way as the grid.
        _noteGroupBg.transform.localScale = new Vector3(noteBounds.size.x + 30, _noteGroupBg.transform.localScale.y, 1);
        _noteGroupBg.MakePixelPerfect();
        Bounds bgBounds = NGUIMath.CalculateRelativeWidgetBounds(_notesPanel.transform, _noteGroupBg.transform, true);
        _noteGroupBg.transform.localPosition += _noteGroupCenter - bgBounds.center;

        // The mask copies the background's placement and stays invisible until ResetNotes replays
        // its tween.
        _noteGroupMask.transform.localPosition = _noteGroupBg.transform.localPosition;
        _noteGroupMask.transform.localScale = _noteGroupBg.transform.localScale;
        _noteGroupMask.alpha = 0;

        m_curHitNotesIndex = 0;

        // Payload for BuildNotesDone; notes are joined with semicolons, e.g. [1, 3, 2] becomes
        // "1;3;2".
        JsonData jd = new JsonData();
        jd["level"] = pas.pasLvl;
        jd["pasName"] = pas.pasName;
        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0; i < pas.notes.Length; i++)
        {
            if (i != 0)
                strBuilder.Append(";");
            strBuilder.Append(pas.notes[i]);
        }
        jd["notes"] = strBuilder.ToString();
        //根据谱子的节拍长度变化
        if (pas.pasLvl < 0)
        {
            // Level 0 falls into the below-6 branch.
            jd["perfectTime"] = 4;
        }
        else if (pas.pasLvl < 6)
        {
            jd["perfectTime"] = 1;
        }
        else if (pas.pasLvl >= 6)
        {
            jd["perfectTime"] = 2;
        }
        //根据后面谱子的节拍长度变化
        if (pas.pasLvl < 0)
        {
            // punishmentCount depends on this level and the next: a finish move gives 3;
            // otherwise, e.g. current 7 with next -3 gives 5, and current 4 with next 8 gives 2.
            jd["punishmentCount"] = 3;
        }
        else if (pas.pasLvl < 6)
        {
            if (nextPas.pasLvl < 0)
            {
                jd["punishmentCount"] = 4;
            }
            else if (nextPas.pasLvl < 6)
            {
                jd["punishmentCount"] = 1;
            }
            else
            {
                jd["punishmentCount"] = 2;
            }
        }
        else
        {
            if (nextPas.pasLvl < 0)
            {
                jd["punishmentCount"] = 5;
            }
            else if (nextPas.pasLvl < 6)
            {
                jd["punishmentCount"] = 2;
            }
            else
            {
                jd["punishmentCount"] = 3;
            }
        }
        this.m_curHitNotesIndex = 0;
        // DancePause listens for this event to decide whether to pause.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.BuildNotesDone, jd.ToJson());
    }
    /// <summary>
    /// Set in Awake, changed through ChangeClickMode, saved in OnDestroy.
    /// </summary>
    DanceUI.ClickMode _clickMode;
    /// <summary>
    /// obj[0] is a boxed int; ThreeFingers rotates the existing notes to -90, any other mode back
    /// to 0.
    /// </summary>
    void ResetNotesClickMode(params object[] obj)
    {
        _clickMode = (DanceUI.ClickMode)(int)obj[0];
        float r = 0;
        if (_clickMode == DanceUI.ClickMode.ThreeFingers)
        {
            r = -90;
        }
        foreach (GameObject note in _notes)
        {
            note.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, r));
        }
    }

    /// <summary>
    /// Restores the sprites from tempViewNotes, stops the hit animations, replays the mask tween
    /// and makes the first note the target again.
    /// </summary>
    void ResetNotes()
    {
        DanceListManager.Pas pas = m_notes[m_curNoteIndex];

        for (int i = 0; i < Math.Abs(pas.pasLvl); i++)
        {
            UISpriteAnimation anim = _notes[i].transform.GetChild(1).GetComponent<UISpriteAnimation>();
            anim.isEnabled = false;
            _notes[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = noteSpriteNames[tempViewNotes[i]];
        }
        _noteGroupMask.SendMessage("Reset");
        _noteGroupMask.alpha = 0;
        _noteGroupMask.SendMessage("Play", true);
        m_curHitNotesIndex = 0;
    }

    /// <summary>
    /// The pressed key is compared with pas.notes, not with the possibly raised view value. Once
    /// all |pasLvl| keys match, further presses are ignored.
    /// </summary>
    void NoteClick(params object[] args)
    {
        string dataString = (string)args[0];
        JsonData data = JsonMapper.ToObject(dataString);

        int key = data["key_down"].ToInt();
        DanceListManager.Pas pas = m_notes[m_curNoteIndex];
        if (m_curHitNotesIndex < Math.Abs(pas.pasLvl))
        {
            if (key == pas.notes[m_curHitNotesIndex])
            {
                // Appends the digit 1 to the current sprite name, e.g. a name X becomes X1.
                _notes[m_curHitNotesIndex].transform.GetChild(0).GetComponent<UISprite>().spriteName =
                    _notes[m_curHitNotesIndex].transform.GetChild(0).GetComponent<UISprite>().spriteName + 1;

                UISpriteAnimation anim = _notes[m_curHitNotesIndex].transform.GetChild(1).GetComponent<UISpriteAnimation>();
                anim.Reset();
                anim.isEnabled = true;
                m_curHitNotesIndex++;
            }
            else
            {
                // A wrong key clears all progress on the row, not just the last note.
                ResetNotes();
            }
        }
    }

    /// <summary>
    /// 谱子输出成功时 直接转入 消息的流转交由judge类去处理
    /// </summary>
    /// <param name="args"></param>
    void SpaceClick(params object[] args)
    {
        JsonData data = new JsonData();
        // e.g. 3 of 5 keys matched sends notesHit 3 with notesLevel 5, or -5 for a finish move.
        data["notesHit"] = m_curHitNotesIndex;
        data["notesLevel"] = m_notes[m_curNoteIndex].pasLvl;
        data["revertKeysNum"] = danceNotesAbstract.GetRevertKeysNum(m_curNoteIndex);
        //触发判定事件
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NotesJudge, data.ToJson());
    }

    void JudgeResult(params object[] args)
    {
        // Dims the panel to half alpha and hides the row until the next build.
        _noteGroupBg.gameObject.SetActive(false);
        _noteGroupMask.gameObject.SetActive(false);
        _notesGroupPanel.SetActive(false);
        _noteBall.alpha = 0.5f;
        _ballBackgroud.alpha = 0.5f;
        _heartBeatImage.alpha = 0.5f;
        _notelevelTip.alpha = 0.5f;
        _noteLevelImage.alpha = 0.5f;
        _notelevelTip.gameObject.SetActive(true);
        _noteLevelImage.gameObject.SetActive(true);
        _noteFinishMove.gameObject.SetActive(false);

        // Read before NextNote fires, so this still points at the pas that follows the one just
        // judged.
        DanceListManager.Pas nextPas = m_notes[m_nextNoteIndex];
        if (nextPas != null)
        {
            _noteLevelImage.spriteName = Math.Abs(nextPas.pasLvl).ToString();
        }

        string dataString = (string)args[0];
        JsonData data = JsonMapper.ToObject(dataString);
        // args[0] must be JSON carrying a grade field.
        int resultGrade = data["grade"].ToInt();

        // Advances the sequence through OnNextNote.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NextNote);
    }

    void EndNotes(params object[] args)
    {
        _notesPanel.SetActive(false);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BuildNotes, BuildNotes);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.NoteClick, NoteClick);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SpaceClick, SpaceClick);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.GetNotesReq, OnGetNotesReq);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.NextNote, OnNextNote);
    }

    /// <summary>
    /// Moves the sequence's current and next indices forward.
    /// </summary>
    void OnNextNote(params object[] args)
    {
        danceNotesAbstract.OnNextNote();
    }

    void Update()
    {
        // Phase within the current beat, e.g. 2.3 s since start with a 0.5 s beat gives fTime 0.3
        // and factor 0.6.
        float fTime = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _noteProgress.duration;
        _noteProgress.tweenFactor = fTime / _noteProgress.duration;        
        _hearBeat[_hearBeat.clip.name].normalizedTime = fTime / _noteProgress.duration;
    }

    void SetProgressEnable(params object[] args)
    {
        // args[0] must be a boxed bool; DancePause toggles this around its pauses.
        _noteProgress.enabled = (bool)args[0];
    }
}
