/*
 * Drives the club dance screen's pop-up animations and choice buttons from dance events. Awake
 * subscribes the handlers to the shared EventControl instance. Most handlers parse a JSON string
 * from args[0], compare slots with my_slot in the shared danceData, and then play one of the
 * animations or show, move or hide the choose and approve buttons. PlayAnimation activates the
 * target object, and unless told otherwise a coroutine deactivates it once playback stops. Button
 * handlers send choices back as events, and the new-teacher tip's closed state is kept as one byte
 * in a save file that Awake reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MyJSON;
using UnityEngine;

public class ClubGameUI : MonoBehaviour
{
    /// <summary>
    /// Read by AnimationFlag ordinal through the properties below, so the Inspector order must
    /// follow that enum: Show at 0 through ClubFailure at 8.
    /// </summary>
    public Animation[] animations;
    /// <summary>
    /// Read by ItemFlag ordinal: the choose button at 0, the three approve buttons at 1 to 3, the
    /// new-teacher tip at 4 and its checkbox object at 5.
    /// </summary>
    public GameObject[] items;
    /// <summary>
    /// Pool of heart pop-ups; AddHearts takes the first inactive one and its fade callback
    /// deactivates it again.
    /// </summary>
    public Transform[] addHearts;
    public string[] extraFields;
    public GameObject[] extraItems;

    private UIData _uiData = new UIData();

    private enum AnimationFlag
    {
        Show,
        Match,
        Club,
        MineShow,
        ChooseSuccess,
        ChooseFailure,
        MatchSuccess,
        ClubSuccess,
        ClubFailure
    }

    private enum ItemFlag
    {
        Choose,
        Approve1,
        Approve2,
        Approve3,
        NewTeacher,
        NewTeacherTrigger
    }

    private class UIData
    {
        public bool closeNewTeacher;
    }

    private Animation _show
    {
        get
        {
            return animations[(int) AnimationFlag.Show];
        }
    }

    private Animation _match
    {
        get
        {
            return animations[(int)AnimationFlag.Match];
        }
    }

    private Animation _club
    {
        get
        {
            return animations[(int)AnimationFlag.Club];
        }
    }

    private Animation _mineShow
    {
        get
        {
            return animations[(int)AnimationFlag.MineShow];
        }
    }

    private Animation _clubSuccess
    {
        get
        {
            return animations[(int) AnimationFlag.ClubSuccess];
        }
    }

    private Animation _clubFailure
    {
        get
        {
            return animations[(int) AnimationFlag.ClubFailure];
        }
    }

    private GameObject _chooseTrigger
    {
        get
        {
            return items[(int) ItemFlag.Choose];
        }
    }

    /// <summary>
    /// Builds a fresh list on each access. OnApproveClick's IndexOf still works because it compares
    /// the same GameObject references, giving 0 to 2.
    /// </summary>
    private List<GameObject> _approveTriggers
    {
        get
        {
            return new List<GameObject>
            {
                items[(int) ItemFlag.Approve1],
                items[(int) ItemFlag.Approve2],
                items[(int) ItemFlag.Approve3]
            };
        }
    }

    private GameObject _newTeacher
    {
        get
        {
            return items[(int) ItemFlag.NewTeacher];
        }
    }

    private UICheckbox _newTeacherTrigger
    {
        get
        {
            return items[(int) ItemFlag.NewTeacherTrigger].GetComponent<UICheckbox>();
        }
    }

    private bool _closeNewTeacher
    {
        get
        {
            return _uiData.closeNewTeacher;
        }

        set
        {
            _uiData.closeNewTeacher = value;
        }
    }

    /// <summary>
    /// Registers the handlers, then reads the save file. A first byte of 0x01 marks the tip as
    /// closed, and only when it is not closed is ShowTips hooked to the dance start. No file, or
    /// any other first byte, leaves the tip enabled.
    /// </summary>
    private void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ShowStart, ShowStart);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.MatchStart, MatchStart);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ClubStart, ClubStart);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ShowMine, ShowMine);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ChooseSwitch, ChooseSwitch);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ApproveSwitch, ApproveSwitch);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ApproveResult, ApproveResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ApproveFailure, ApproveFailure);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.MatchResult, MatchResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubUIEvent.AddHearts, AddHearts);
        if (File.Exists(Singleton<Config>.instance.clubDanceSaveFile))
            _closeNewTeacher = File.ReadAllBytes(Singleton<Config>.instance.clubDanceSaveFile)[0] == 0x01;
        if (!_closeNewTeacher)
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, ShowTips);
    }

    /// <summary>
    /// Shows the tip only when the player's nickname is a key in the slots map of the shared
    /// danceData, then schedules an automatic close after five seconds.
    /// </summary>
    private void ShowTips(params object[] args)
    {
        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        if (danceJsonData["slots"].ContainsKey(DataShortcut.GetMyDatail().M_NickName))
        {
            _newTeacher.SetActive(true);
            StartCoroutine(CloseNewTeacherCoroutine(5.0f));
        }
    }

    /// <summary>
    /// Measures elapsed time with the event hub's realTime and checks once per frame. After the
    /// duration it runs the same close path as the button, so the save file is written here too.
    /// </summary>
    private IEnumerator CloseNewTeacherCoroutine(float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        while (EventControl<DanceControl, int>.instance.realTime - time < duration)
        {
            yield return 1;
        }
        OnNewTeacherCloseClick();
    }

    private void ShowStart(params object[] args)
    {
        PlayAnimation(AnimationFlag.Show);
    }

    private void MatchStart(params object[] args)
    {
        PlayAnimation(AnimationFlag.Match);
    }

    private void ClubStart(params object[] args)
    {
        PlayAnimation(AnimationFlag.Club);
    }

    /// <summary>
    /// Plays MineShow without auto-hide so that it stays up for the duration in the event JSON. For
    /// example, a duration of 3.0 keeps it shown about three seconds before showMineEnd takes over.
    /// </summary>
    private void ShowMine(params object[] args)
    {
        string danceData = (string) args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        float duration = danceJsonData["duration"].ToFloat();
        PlayAnimation(AnimationFlag.MineShow, false);
        StartCoroutine(showMineEnd(duration));
    }

    /// <summary>
    /// After the wait, sets the Animation's default clip to the first state it enumerates and plays
    /// again with auto-hide. PlayAnimation skips an animation that is still playing, so this second
    /// play only starts if the first has ended.
    /// </summary>
    private IEnumerator showMineEnd(float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        while (EventControl<DanceControl, int>.instance.realTime - time < duration)
        {
            yield return 1;
        }
        IEnumerator enumerator = _mineShow.GetEnumerator();
        enumerator.MoveNext();
        _mineShow.clip = ((AnimationState) enumerator.Current).clip;
        PlayAnimation(AnimationFlag.MineShow);
    }

    /// <summary>
    /// A successful club where the local player is on either side plays MatchSuccess. Otherwise
    /// ChooseSuccess plays if the local player is the slot side. Example: my_slot 2, slot 2,
    /// choose_slot 5 and success false gives ChooseSuccess, while my_slot 5 with the same data
    /// plays nothing.
    /// </summary>
    private void ApproveResult(params object[] args)
    {
        string danceData = (string) args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        int slot = danceJsonData["slot"].ToInt();
        int chooseSlot = danceJsonData["choose_slot"].ToInt();
        bool success = danceJsonData["success"].ToBoolean();
        JsonData myDanceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int mySlot = myDanceJsonData["my_slot"].ToInt();
        if (success && (slot == mySlot || chooseSlot == mySlot))
            PlayAnimation(AnimationFlag.MatchSuccess);
        else if (slot == mySlot)
            PlayAnimation(AnimationFlag.ChooseSuccess);
    }

    /// <summary>
    /// Only the player whose slot equals the failing slot sees ChooseFailure.
    /// </summary>
    private void ApproveFailure(params object[] args)
    {
        string danceData = (string) args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        int slot = danceJsonData["slot"].ToInt();
        JsonData myDanceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int mySlot = myDanceJsonData["my_slot"].ToInt();
        if (slot == mySlot)
            PlayAnimation(AnimationFlag.ChooseFailure);
    }

    /// <summary>
    /// Reads club_group from the shared danceData, not from args. An empty list plays ClubFailure,
    /// and any pair plays ClubSuccess.
    /// </summary>
    private void MatchResult(params object[] args)
    {
        string danceData = EventControl<DanceControl, int>.instance.danceData;
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        PlayAnimation(danceJsonData["club_group"].Count == 0 ? AnimationFlag.ClubFailure : AnimationFlag.ClubSuccess);
    }

    private void ChooseSwitch(params object[] args)
    {
        string danceData = (string) args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        bool show = danceJsonData["show"].ToBoolean();
        _chooseTrigger.SetActive(show);
    }

    /// <summary>
    /// An approve_trigger of 0 applies show to all three approve buttons. Values 1 to 3 pick one
    /// button, so 2 selects items[2].
    /// </summary>
    private void ApproveSwitch(params object[] args)
    {
        string danceData = (string)args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        int approveTrigger = danceJsonData["approve_trigger"].ToInt();
        bool show = danceJsonData["show"].ToBoolean();
        if (approveTrigger == 0)
        {
            foreach (GameObject approve in _approveTriggers)
                approve.SetActive(show);
        }
        else
        {
            GameObject approve = _approveTriggers[approveTrigger - 1];
            // The optional pos is a point in the 3D scene. The 3D camera projects it to the
            // screen, and the 2D UI camera maps it back into its own world space. The result is
            // shifted 0.1 to the right and keeps the button's own depth.
            if (danceJsonData.ContainsKey("pos"))
            {
                float x = danceJsonData["pos"]["x"].ToFloat();
                float y = danceJsonData["pos"]["y"].ToFloat();
                Camera camera2D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
                Camera camera3D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
                Vector3 screenPos = camera3D.WorldToScreenPoint(new Vector3(x, y, 0));
                Vector3 worldPos = camera2D.ScreenToWorldPoint(screenPos);
                approve.transform.position = new Vector3(worldPos.x + 0.1f, worldPos.y, approve.transform.position.z);
            }
            approve.SetActive(show);
        }
    }

    /// <summary>
    /// Converts the event's 3D x and y into UI space the same way ApproveSwitch does, then shows
    /// one pooled heart labelled with the configured heart count.
    /// </summary>
    private void AddHearts(params object[] args)
    {
        string danceData = (string)args[0];
        JsonData danceJsonData = JsonMapper.ToObject(danceData);
        float x = danceJsonData["x"].ToFloat();
        float y = danceJsonData["y"].ToFloat();
        Camera camera2D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
        Camera camera3D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
        Vector3 screenPos = camera3D.WorldToScreenPoint(new Vector3(x, y, 0));
        Vector3 worldPos = camera2D.ScreenToWorldPoint(screenPos);
        foreach (Transform addHeart in addHearts)
        {
            // Takes only the first inactive heart; if every heart is active, nothing is shown for
            // this event.
            if (!addHeart.gameObject.activeInHierarchy)
            {
                NGUITools.SetActive(addHeart.gameObject, true);
                addHeart.GetComponentInChildren<UILabel>().param = Singleton<GlobalManager>.instance.clubMatchAddHearts.ToString();
                addHeart.position = new Vector3(worldPos.x, worldPos.y, addHeart.position.z);
                // The heart rises 160 local units over 1.5 seconds while an alpha tween fades it.
                // The alpha tween's finish callback deactivates the heart so it returns to the
                // pool.
                TweenPosition jump = TweenPosition.Begin(addHeart.gameObject, 1.5f, addHeart.localPosition + new Vector3(0, 160));
                jump.method = UITweener.Method.EaseOut;
                TweenAlpha alpha = TweenAlpha.Begin(addHeart.gameObject, 0.5f, 1f, 0f, 1f, tween =>
                    NGUITools.SetActive(addHeart.gameObject, false));
                alpha.method = UITweener.Method.EaseOut;
                break;
            }
        }
    }

    /// <summary>
    /// Hides the tip and overwrites the save file with one byte. The byte is 1 when the checkbox is
    /// checked, which Awake reads as closed next time, and 0 otherwise.
    /// </summary>
    private void OnNewTeacherCloseClick()
    {
        _newTeacher.SetActive(false);
        File.WriteAllBytes(Singleton<Config>.instance.clubDanceSaveFile, new[] {_newTeacherTrigger.isChecked ? (byte)1 : (byte)0});
    }

    private void OnChooseClick()
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchChoose);
        _chooseTrigger.SetActive(false);
    }

    private void OnNoChooseClick()
    {
        _chooseTrigger.SetActive(false);
    }

    /// <summary>
    /// Sends the clicked button's zero-based position as approve_trigger, then hides all three
    /// approve buttons.
    /// </summary>
    private void OnApproveClick(GameObject approveTrigger)
    {
        JsonData danceJsonData = new JsonData();
        danceJsonData["approve_trigger"] = _approveTriggers.IndexOf(approveTrigger);
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchApprove, danceJsonData.ToJson());
        foreach (GameObject approve in _approveTriggers)
            approve.SetActive(false);
    }

    private void PlayAnimation(AnimationFlag animationFlag, bool inactiveWhenPlayFinish = true)
    {
        PlayAnimation(animations[(int)animationFlag], inactiveWhenPlayFinish);
    }

    /// <summary>
    /// Does nothing when the animation is disabled or already playing, so repeated events don't
    /// restart it. When the parent has a UILayout, the parent is activated instead of the object
    /// itself. InactiveWhenPlayFinish makes the same choice when hiding.
    /// </summary>
    private void PlayAnimation(Animation animation, bool inactiveWhenPlayFinish = true)
    {
        if (animation.enabled && !animation.isPlaying)
        {
            if (animation.transform.parent != null && animation.transform.parent.GetComponent<UILayout>() != null)
                animation.transform.parent.gameObject.SetActive(true);
            else
                animation.gameObject.SetActive(true);
            animation.Play();
            if (inactiveWhenPlayFinish)
                StartCoroutine(InactiveWhenPlayFinish(animation));
        }
    }

    private IEnumerator InactiveWhenPlayFinish(AnimationFlag animationFlag)
    {
        return InactiveWhenPlayFinish(animations[(int) animationFlag]);
    }

    /// <summary>
    /// Polls once per frame until playback stops, then deactivates the same object that
    /// PlayAnimation activated.
    /// </summary>
    private IEnumerator InactiveWhenPlayFinish(Animation animation)
    {
        while (animation != null && animation.isPlaying)
            yield return 1;
        if (animation.transform.parent != null && animation.transform.parent.GetComponent<UILayout>() != null)
            animation.transform.parent.gameObject.SetActive(false);
        else
            animation.gameObject.SetActive(false);
    }
}
