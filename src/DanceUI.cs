/*
 * Runs the in-dance HUD: song title and countdown, judge grade pop-ups, the ranking list, the
 * start card and the keyboard layout toggle. Widgets live in the items array at the positions
 * given by ItemFlag, and the ranks array holds one row per player. Row labels and grade children
 * are found by name on first use and cached in a UIData instance. Awake subscribes handlers to
 * EventControl dance events. Handlers read dance values either through GetDanceData or by parsing
 * the whole danceData JSON, and they report results back by triggering events whose payload is a
 * JSON string.
 */
using UnityEngine;
using MyJSON;
using System;
using System.Collections;
using System.Collections.Generic;


public class DanceUI : MonoBehaviour
{
    /// <summary>
    /// Lazy cache for child components looked up by name under the grade animation and the rank
    /// rows; each entry is filled the first time its property is read.
    /// </summary>
    class UIData
    {
        public UILabel[] roles;
        public UILabel[] scores;
        public UISprite gradeSprite;
        public UISprite comboXPurple;
        public TweenRoll gradeCombo;
    }

    /// <summary>
    /// Each value is the index of the matching object in items, so the inspector order of items
    /// must follow these numbers.
    /// </summary>
    enum ItemFlag
    {
        Panel = 0,
        SongTitle = 1,
        SongTime = 2,
        SongProgress = 3,
        SceneSwitch = 4,
        CameraSwitch = 5,
        GradeAnimate = 6,
        ButtonCondition = 7,
        PanelMarryCondition = 8,
        StartUI = 9,
        ButtonBack = 10,
        EffectSwitch = 11,
        ClickModeButton = 12,
    }

    /// <summary>
    /// The numeric value doubles as the mode button's sprite name ("0" or "1") and as the index
    /// into clickPanel.
    /// </summary>
    public enum ClickMode
    {
        Thumb,
        ThreeFingers
    }

    public GameObject[] items;
    public GameObject[] ranks;
    /// <summary>
    /// Not read by any of the methods shown here.
    /// </summary>
    public string [] extraFields;
    public GameObject[] extraItems;

    [SerializeField]
    private string[] gradeName = new string[] { "perfect", "great", "cool", "bad", "miss" };
    UIData _uiData = new UIData();

    [SerializeField]
    private Transform[] clickTrans;  //点击栏
    [SerializeField]
    private Transform[] defaultClickmodePos;  //默认两个手指时的位置
    [SerializeField]
    private Transform[] ThreeFingerclickmodePos;  //三个手指时的位置
    [SerializeField]
    private GameObject[] clickPanel;  //界面显示

    private ClickMode _clickMode;

    /// <summary>
    /// The mode button's sprite component, not the ClickMode value, which is stored in _clickMode.
    /// </summary>
    UISprite _ClickMode
    {
        get { return items[(int)ItemFlag.ClickModeButton].GetComponent<UISprite>(); }
    }

    GameObject _panel
    {
        get { return items[(int)ItemFlag.Panel]; }
    }

    UILabel _songTitle
    {
        get { return items[(int)ItemFlag.SongTitle].GetComponent<UILabel>(); }
    }

    UILabel _songTime
    {
        get { return items[(int)ItemFlag.SongTime].GetComponent<UILabel>(); }
    }

    UITweener _songProgress
    {
        get { return items[(int)ItemFlag.SongProgress].GetComponent<UITweener>(); }
    }

    UICheckbox _sceneSwitch
    {
        get { return items[(int)ItemFlag.SceneSwitch].GetComponent<UICheckbox>(); }
    }

    UICheckbox _effectSwitch
    {
        get { return items[(int)ItemFlag.EffectSwitch].GetComponent<UICheckbox>(); }
    }
    UICheckbox _cameraSwitch
    {
        get { return items[(int)ItemFlag.CameraSwitch].GetComponent<UICheckbox>(); }
    }

    GameObject _gradeAnimate
    {
        get { return items[(int)ItemFlag.GradeAnimate]; }
    }

    GameObject _buttonCondition
    {
        get { return items[(int)ItemFlag.ButtonCondition]; }
    }

    GameObject _panelMarryCondition
    {
        get { return items[(int)ItemFlag.PanelMarryCondition]; }
    }


    UISprite _gradeSprite
    {
        get 
        {
            if (_uiData.gradeSprite == null)
            {
                _uiData.gradeSprite = _gradeAnimate.transform.Find("GradeSprite").GetComponent<UISprite>();
            }
            return _uiData.gradeSprite;
        }
    }

    UISprite _comboXPurple
    {
        get
        {
            if (_uiData.comboXPurple == null)
            {
                _uiData.comboXPurple = _gradeAnimate.transform.Find("ComboXPurple").GetComponent<UISprite>();
            }
            return _uiData.comboXPurple;
        }
    }

    TweenRoll _gradeCombo
    {
        get
        {
            if (_uiData.gradeCombo == null)
            {
                _uiData.gradeCombo = _gradeAnimate.transform.Find("GradeCombo").GetComponent<TweenRoll>();
            }
            return _uiData.gradeCombo;
        }
    }

    UILabel[] _roles
    {
        get
        {
            if (_uiData.roles == null)
            {
                // Sized to ranks, so row i's name label sits at index i; each row needs a child
                // named "Name", or the lookup fails.
                _uiData.roles = new UILabel[this.ranks.Length];
                for (int i = 0; i != this.ranks.Length; ++i)
                {
                    var tmpTran = ranks[i].transform.Find("Name");
                    var label = tmpTran.GetComponent<UILabel>();
                    _uiData.roles[i] = label;
                }
            }
            return _uiData.roles;
        }
    }

    UILabel[] _scores
    {
        get
        {
            if (_uiData.scores == null)
            {
                // Mirrors _roles, using each row's "Score" child.
                _uiData.scores = new UILabel[this.ranks.Length];
                for (int i = 0; i != this.ranks.Length; ++i)
                {
                    var tmpTran = ranks[i].transform.Find("Score");
                    var label = tmpTran.GetComponent<UILabel>();
                    _uiData.scores[i] = label;
                }
            }
            return _uiData.scores;
        }
    }

    GameObject startUI
    {
        get { return items[(int)ItemFlag.StartUI]; }
    }

    GameObject _buttonBack
    {
        get { return items[(int)ItemFlag.ButtonBack]; }
    }

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.TimePass, TimePass);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, PlayMusic);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerSet, OnlookerSet);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScores, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartNotes, StartNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleShowStart, ShowStartUI);



        // 如果收到timepass事件后才挂事件，那么第一个timepass就会丢失，所以此处默认关闭
        _sceneSwitch.enabled = false;
        _cameraSwitch.enabled = false;
        _effectSwitch.enabled = false;



    }


    void Start()
    {
        _songTitle.text = EventControl<DanceControl, int>.instance.GetDanceData("songTitle").ToString();

        // A flag value of exactly 1 means checked; any other value leaves the box unchecked.
        _sceneSwitch.startsChecked = (EventControl<DanceControl, int>.instance.GetDanceData("scene_flag").ToInt() == 1);
        _cameraSwitch.startsChecked = (EventControl<DanceControl, int>.instance.GetDanceData("camera_flag").ToInt() == 1);
        _effectSwitch.startsChecked = (EventControl<DanceControl, int>.instance.GetDanceData("effectHide").ToInt() == 1);


        _sceneSwitch.enabled = true;
        _cameraSwitch.enabled = true;
        _effectSwitch.enabled = true;

        byte danceType = EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte();
        if (danceType == 1)  // 求婚
        {
            _buttonCondition.SetActive(true);
        }
        else // 非求婚
        {
            _buttonCondition.SetActive(false);
        }


        // The saved click mode is applied only when the three-finger option is enabled and the
        // room is not a new-player room; otherwise the layout set in the scene stays in place.
        if (Singleton<GlobalManager>.instance.isThreeModeOpen && !ModelLocator.getInstance.byIsNewPlayerRoom)
        {
            _clickMode = (ClickMode)EventControl<DanceControl, int>.instance.GetDanceData("clickMode").ToInt();
            ResetClickKeyBoard(_clickMode);
        }

        // The mode button stays hidden until StartNotes, which shows it only when the three-finger
        // option is on.
        this._ClickMode.gameObject.SetActive(false);
    }

    void StartNotes(object[] args)
    {
        this._ClickMode.gameObject.SetActive(Singleton<GlobalManager>.instance.isThreeModeOpen);
    }

    void PlayMusic(object[] args)
    {
        // The progress tween is set to finish one second before the song's end time.
        _songProgress.duration = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat() - 1f;
        _songProgress.Play(true);
    }

    void TimePass(object[] args)
    {
        // Once the panel is hidden, the countdown stops updating.
        if (_panel.activeInHierarchy)
        {
            float songEndTime = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat();
            // Truncates to whole seconds. For example, an end time of 125.7 and 10.2 seconds
            // elapsed give 115, which displays as "01:55" after the hours part is cut off by
            // Substring(3).
            int countdown = (int)(songEndTime - EventControl<DanceControl, int>.instance.passTime);
            // The panel is hidden only when the truncated remainder equals 0 on a TimePass event.
            if (countdown == 0)
            {
                _panel.SetActive(false);
            }
            else
            {
                TimeSpan ts = new TimeSpan(0, 0, countdown);
                _songTime.text = ts.ToString().Substring(3);
            }
        }
    }

    void OnlookerSet(object[] args)
    {
        bool onlooker = EventControl<DanceControl, int>.instance.GetDanceData("onlooker").ToBoolean();
        // The back button is only ever shown here; EndDance is what hides it again.
        if (onlooker)
        {
            _buttonBack.SetActive(onlooker);
        }
    }

    /// <summary>
    /// 场景开关
    /// </summary>
    void OnSceneSwitch(bool hide)
    {
        JsonData temp = new JsonData();
        // The checkbox reports "hide", so the value is inverted into "show" before the SwitchScene
        // event is triggered.
        temp["show"] = !hide;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchScene, temp.ToJson());
    }

    /// <summary>
    /// 摄像机开关
    /// </summary>
    void OnCameraSwitch(bool stop)
    {
        JsonData temp = new JsonData();
        // Inverted the same way: a checked box (stop) sends play = false.
        temp["play"] = !stop;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchCamera, temp.ToJson());
    }

    /// <summary>
    /// 动作特效 开关
    /// </summary>
    /// <param name="hide"></param>
    void OnAvatarEffectSwitch(bool hide)
    {
        JsonData temp = new JsonData();
        // Unlike the other two switches, this value is passed through without inversion.
        temp["effectHide"] = hide;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchAvatarEffect, temp.ToJson());
    }


    /// <summary>
    /// 返回大厅按钮点击
    /// </summary>
    void OnBackLobbyClick()
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceLeave);
    }


    void JudgeResult(object[] args)
    {
        // Expects args[0] to be a JSON string with integer "grade" and "combo" fields. A grade
        // outside the gradeName range throws.
        string json = (string)args[0];
        JsonData data = JsonMapper.ToObject(json);

        int grade = data["grade"].ToInt();
               int combo = data["combo"].ToInt();

        _gradeAnimate.SetActive(true);
        _gradeSprite.spriteName = gradeName[grade];
        if (combo > 1)
        {
            _gradeCombo.changeTo = combo;
            // Single-digit combos sit at x 257, and combos of 10 or more move right to 306 to make
            // room for the extra digit.
            _gradeCombo.transform.localPosition = combo < 10 ? new Vector3(257, -46) : new Vector3(306, -46);
        }

        // All combo digit sprites and the purple multiplier are hidden for a combo of 0 or 1, so
        // only the grade shows.
        foreach (var left in _gradeCombo.GetComponentsInChildren<UISprite>())
        {
            left.alpha = combo > 1 ? 1 : 0;
        }
        _comboXPurple.alpha = combo > 1 ? 1 : 0;

        _gradeAnimate.GetComponent<Animation>().Play();
        // Each judge result starts its own watcher; whichever one sees the animation stopped
        // deactivates the pop-up.
        StartCoroutine(DisableWhenPlayFinish());
    }

    /// <summary>
    /// Polls once per frame and hides the grade pop-up once its Animation is no longer playing.
    /// </summary>
    IEnumerator DisableWhenPlayFinish()
    {
        while (_gradeAnimate.GetComponent<Animation>().isPlaying)
        {
            yield return 1;
        }

        _gradeAnimate.SetActive(false);
    }

    /// <summary>
    /// 按分数排序之后刷新，如果把粉和蓝分开排序，按队伍进行排序
    /// </summary>
    void SortScores(object[] args)
    {
        string danceData = EventControl<DanceControl, int>.instance.danceData;
        JsonData danceJson = JsonMapper.ToObject(danceData);
        // Without "slots" there is nothing to rank, so no row or event changes.
        if (!danceJson.ContainsKey("slots")) return;

        if (danceJson.ContainsKey("red_team") && danceJson.ContainsKey("blue_team"))
        {
            var redTeam = danceJson["red_team"];
            var blueTeam = danceJson["blue_team"];
            var roles = danceJson["roles"];
            List<int> sortlist = new List<int>();
            // Team mode interleaves the rows: row 2i shows the i-th red member and row 2i+1 the
            // i-th blue member, so rows stay paired by team position rather than sorted by score.
            for (int i = 0; i != ranks.Length / 2; ++i)
            {
                int rednIndex = i * 2;
                int redSlot = RefreshTeam(rednIndex, roles, redTeam);
                // RefreshTeam returns the role id, or -1 for an empty row, and these values are
                // sent below under "slot" in row order.
                sortlist.Add(redSlot);
                int blueIndex = i * 2 + 1;
                int blueSlot = RefreshTeam(blueIndex, roles, blueTeam);
                sortlist.Add(blueSlot);
            }

            JsonData posJsonData = new JsonData();
            JsonData arryContent = new JsonData();
            for (int i = 0; i < sortlist.Count; i++)
            {
                JsonData temp = new JsonData();
                int _slot = sortlist[i];
                temp["slot"] = _slot;
                arryContent.Add(temp);
            }
            posJsonData["content"] = arryContent;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SortScoreResort, posJsonData.ToJson());

        }
        else
        {

            List<KeyValuePair<int, string>> sortlist = new List<KeyValuePair<int, string>>();
            // Each slot value is a role key; the pair keeps the score as Key and the display name
            // as Value.
            foreach (KeyValuePair<string, SimpleJSON.JSONNode> slots in danceJson["slots"])
            {
                SimpleJSON.JSONNode _value = slots.Value;
                JsonData role = danceJson["roles"][_value.Value];
                int score = role["score"].ToInt();
                string name = string.Empty;
                // World rooms show "worldName" and all other rooms show "name"; the same choice is
                // made in RefreshTeam.
                if (DataShortcut.M_RoomData.isWorldRoom())
                {
                    name = role["worldName"].ToString();
                }
                else
                {
                    name = role["name"].ToString();
                }

                sortlist.Add(new KeyValuePair<int, string>(score, name));
            }

            if (DataShortcut.M_RoomData.M_DanceMode == DANCE_MODE.DANCEMODE_SCORE)
            {
                int targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
                // Target-score mode ranks by closeness to the target. For example, with a target
                // of 1000, scores 950, 1100 and 800 (distances 50, 100, 200) rank in that order.
                sortlist.Sort((x, y) => Mathf.Abs(targetScore - x.Key) - Mathf.Abs(targetScore - y.Key));
            }
            else
            {
                // All other modes rank by score, highest first.
                sortlist.Sort((x, y) => Math.Sign(y.Key - x.Key));
            }

            
            int index = 0;
            foreach (KeyValuePair<int, string> it in sortlist)
            {
                // Assumes ranks has at least as many rows as there are slots; otherwise the index
                // runs past the arrays.
                _roles[index].text = it.Value;
                _scores[index].text = it.Key.ToString();
                ranks[index].SetActive(true);
                ++index;
            }

            // Hides leftover rows so players who left don't stay on screen.
            for (; index != ranks.Length; ++index)
            {
                ranks[index].SetActive(false);
            }

            // 角色们换位置
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwapRolePosition);

            // 发送新位置
            JsonData posJsonData = new JsonData();
            JsonData arryContent = new JsonData();
            for (int i = 0; i < sortlist.Count; i++)
            {
                JsonData temp = new JsonData();
                // New slots are looked up by display name, in the sorted order, after
                // SwapRolePosition has fired.
                int _slot = EventControl<DanceControl, int>.instance.GetDanceSlot(sortlist[i].Value);
                temp["slot"] = _slot;
                arryContent.Add(temp);
            }
            posJsonData["content"] = arryContent;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SortScoreResort, posJsonData.ToJson());
        }
    }

    // 0-7
    int RefreshTeam(int rankIndex, JsonData rolesData, JsonData teamData)
    {
        // Rows 2i and 2i+1 both map to team entry i; the row's parity decides which team's list
        // the caller passes in.
        int index = rankIndex / 2;
        // A team with fewer members than row pairs leaves the extra rows hidden and returns -1.
        if (index < teamData.Count)
        {
            int roleid = teamData[index].ToInt();
            string guid = roleid.ToString();
            if (rolesData.ContainsKey(guid))
            {
                var roleData = rolesData[guid];
                _scores[rankIndex].text = roleData["score"].ToString();

                if (DataShortcut.M_RoomData.isWorldRoom())
                {
                    _roles[rankIndex].text = roleData["worldName"].ToString();
                }
                else
                {
                    _roles[rankIndex].text = roleData["name"].ToString();
                }
                ranks[rankIndex].SetActive(true);
                return roleid;
            }
            else
            {
                ranks[rankIndex].SetActive(false);
                return -1;
            }
        }
        else
        {
            ranks[rankIndex].SetActive(false);
            return -1;
        }
    }

    void EndDance(object[] args)
    {
        _panel.SetActive(false);
        _buttonCondition.SetActive(false);
        // 婚礼条件界面
        CloseMarryCondition();

        foreach (var item in ranks)
        {
            item.SetActive(false);
        }

        _buttonBack.SetActive(false);

		// Hides the whole mode button object, then also sets the GameObject of the UISprite found
		// on it inactive.
		items[(int)ItemFlag.ClickModeButton].SetActive(false);
        _ClickMode.gameObject.SetActive(false);
    }

    private void OpenMarryCondition()
    {
        _panelMarryCondition.SetActive(true);
    }

    private void CloseMarryCondition()
    {
        _panelMarryCondition.SetActive(false);
    }


    void ShowStartUI(params object[] obj)
    {
        // Runs only when the first argument's text is "0"; any other value leaves the start card
        // untouched.
        if (!obj[0].ToString().Equals("0"))
        {
            return;
        }
      
        JsonData danceMusicData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string songTitle = danceMusicData["songTitle"].ToString();
        // The BPM is rounded to a whole number, so 128.6 is shown as "129".
        string BMP = danceMusicData["songBPM"].ToFloat().ToString("f0");
        int difficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        byte modeByte = EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte();


        startUI.SetActive(true);
        startUI.transform.GetChild(0).FindChild("Song").FindChild("LabelSongName").gameObject.GetComponent<UILabel>().text = songTitle;
        startUI.transform.GetChild(0).FindChild("BMP").FindChild("LabelBMPValue").gameObject.GetComponent<UILabel>().text = BMP;
        startUI.transform.GetChild(0).FindChild("Mode").FindChild("SpriteMode").gameObject.GetComponent<UISprite>().spriteName = GetSpriteNameByGameMode(modeByte);
        // Turns on SpriteStar1 up to the difficulty, capped at five stars; a difficulty of 0 or
        // less shows none.
        for (int i = 1; i <= difficulty && i <= 5; ++i)
        {
            startUI.transform.GetChild(0).FindChild("Grade").FindChild("SpriteStar" + i).gameObject.SetActive(true);
        }
    }

    string GetSpriteNameByGameMode(byte danceMode)
    {
        string temp = string.Empty;

        // Modes 0, 1, 2 and 4 have their own sprites; 3 and any other value fall through to the
        // last sprite.
        if (danceMode == (byte)0)
        {
            temp = "MoShi_ZiYouMoShi";
        }
        else if (danceMode == (byte)1)
        {
            temp = "MoShi_TongBuMoShi";
        }
        else if (danceMode == (byte)2)
        {
            temp = "MoShi_QingLvMoShi";
        }
        else if (danceMode == (byte)4)
        {
            temp = "MoShi_MuBiaoFen";
        }
        else
        {
            temp = "MoShi_DouWuMoShi";
        }

        return temp;
    }


    public void HideStartUI()
    {
        startUI.SetActive(false);
    }

    #region 切换按键模式

    void ChangeClickMode()
    {
        // Toggles between the two modes, applies the layout, then sends the new mode as the
        // ChangeClickMode event argument.
        _clickMode = _clickMode == ClickMode.ThreeFingers ? ClickMode.Thumb : ClickMode.ThreeFingers;
        ResetClickKeyBoard(_clickMode);

        // 切换
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.ChangeClickMode, _clickMode);
    }

    void ResetClickKeyBoard(ClickMode clickMode)
    {
        // Returns early when the mode button has no UISprite component.
        if (_ClickMode == null) return;
        _ClickMode.spriteName = ((int)clickMode).ToString();
        if (clickMode == ClickMode.ThreeFingers)
        {
            for (int i = 0; i < clickTrans.Length; i++)
            {
                // Click bar i is reparented to anchor i, so each anchor array must have at least
                // as many entries as clickTrans. Both layouts reset position and apply the same
                // 45° Z rotation.
                clickTrans[i].SetParent(ThreeFingerclickmodePos[i]);
                clickTrans[i].localPosition = Vector3.zero;
                clickTrans[i].localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            }
        }
        else
        {
            for (int i = 0; i < clickTrans.Length; i++)
            {
                clickTrans[i].SetParent(defaultClickmodePos[i]);
                clickTrans[i].localPosition = Vector3.zero;
                clickTrans[i].localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            }
        }
        // Deactivating and then activating forces the chosen panel's disable and enable callbacks
        // to run again, even when it was already active.
        clickPanel[(int)clickMode].SetActive(false);
        clickPanel[(int)clickMode].SetActive(true);
    }

    #endregion
}
