/*
 * Drives a dance HUD: opening, bonus, success and unlock animations and a score progress bar.
 * Handlers registered in Awake on the DanceControl event channel react to dance start, role state
 * updates, end of notes and dance end. Scores are read from the JSON in danceData, where slots
 * maps the player's world nickname to a slot and roles[slot].score holds that slot's score. The
 * bonus step writes the raised score back and fires RefreshScores, and progress coroutines are
 * timed by the channel's realTime.
 */
using System.Collections;
using MyJSON;
using UnityEngine;

public class RiftGameUI : MonoBehaviour 
{
    /// <summary>
    /// Values are indices into items, so the order in the inspector must match.
    /// </summary>
    private enum ItemFlag
    {
        OthersHead,
        Panel,
        ScoreProgress,
        ScoreBonus,
    }

    /// <summary>
    /// Indices into animations; Unlock may be missing when the array has only three entries.
    /// </summary>
    private enum AnimationFlag
    {
        Opening,
        Success,
        Bonus,
        Unlock
    }

    private UIData _uiData = new UIData();
    private class UIData
    {
        public int score;
    }

    public Animation[] animations;
    public GameObject[] items;
    public string[] iconNames;
    public string[] extraFields;
    public GameObject[] extraItems;
    public float bonusTweenDelay = 1f;

    public string userHead
    {
        get
        {
            return DataShortcut.GetMyDetail().strHeadTime;
        }
    }

    public string userHeadFrame
    {
        get
        {
            return DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.HeadFrame).ToString();
        }
    }
    public string username
    {
        get
        {
            return DataShortcut.GetMyDetail().M_NickName;
        }
    }
    public int userStar
    {
        get
        {
            return DataShortcut.GetMyDetail().GetAvatarStar();
        }
    }
    public string othersHead
    {
        get
        {
            return Singleton<RiftManager>.instance.misson == null ? string.Empty : Singleton<RiftManager>.instance.misson.head;
        }
    }

    public string othersIcon
    {
        get
        {
            // Empty when missionIndex is past the end of iconNames.
            return Singleton<RiftManager>.instance.missionIndex < iconNames.Length ? iconNames[Singleton<RiftManager>.instance.missionIndex] : string.Empty;
        }
    }
    public int othersStar
    {
        get
        {
            return Singleton<RiftManager>.instance.misson == null ? 0 : Singleton<RiftManager>.instance.misson.starFashion;
        }
    }
    public int targetScore
    {
        get
        {
            return Singleton<RiftManager>.instance.passingScore;
        }
    }

    private int _score
    {
        get
        {
            return _uiData.score;
        }
        set
        {
            _uiData.score = value;
        }
    }

    private Animation _opening
    {
        get
        {
            return animations[(int)AnimationFlag.Opening];
        }
    }

    private Animation _success
    {
        get
        {
            return animations[(int)AnimationFlag.Success];
        }
    }
    private Animation _bonus
    {
        get
        {
            return animations[(int)AnimationFlag.Bonus];
        }
    }

    private Animation _unlock
    {
        get
        {
            // Returns null when the array has no Unlock slot; ToScore checks for this before
            // playing it.
            return animations.Length > (int)AnimationFlag.Unlock ? animations[(int)AnimationFlag.Unlock] : null;
        }
    }

    private GameObject _othersHeadObject
    {
        get
        {
            return items[(int)ItemFlag.OthersHead];
        }
    }

    private GameObject _panel
    {
        get
        {
            return items[(int)ItemFlag.Panel];
        }
    }

    private UISlider _scoreProgress
    {
        get
        {
            return items[(int)ItemFlag.ScoreProgress].GetComponent<UISlider>();
        }
    }

    private TweenRoll _scoreBonus
    {
        get
        {
            return items[(int)ItemFlag.ScoreBonus].GetComponent<TweenRoll>();
        }
    }

    /// <summary>
    /// Each handler ignores its args and reads its data from the event channel or RiftManager
    /// instead.
    /// </summary>
    void Awake ()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, StartDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, RoleState);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, PlayBonusAnimation);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
    }

	void Start() {

	}

    void StartDance(params object[] args)
    {
        PlayAnimation(_opening);
        // Moves the bar to RiftManager's score over 0.2 seconds of dance time without triggering
        // the success animation.
        StartCoroutine(ToScore(Singleton<RiftManager>.instance.score, EventControl<DanceControl, int>.instance.realTime, 0.2f, false));
    }

    void RoleState(params object[] args)
    {
        // Looks up this player's slot by world nickname, then that slot's score; the bar restarts
        // only when the score has changed since the last update.
        JsonData jsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string slot = jsonData["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToString();
        int score = jsonData["roles"][slot]["score"].ToInt();
        if (_score != score)
        {
            StopCoroutine("ToScore");
            StartCoroutine(ToScore(score, EventControl<DanceControl, int>.instance.realTime, 0.2f));
            _score = score;
        }
    }

    void PlayBonusAnimation(params object[] args)
    {
        // Nothing happens unless the bonus is positive.
        if (Singleton<RiftManager>.instance.bonus > 0)
        {
            _scoreBonus.changeTo = Singleton<RiftManager>.instance.bonus;
            PlayAnimation(_bonus);
            StartCoroutine(PlayBonusTween(bonusTweenDelay));
        }
    }

    void EndDance(params object[] args)
    {
        _panel.SetActive(false);
    }

    void PlayAnimation(AnimationFlag animationFlag)
    {
        PlayAnimation(animations[(int)animationFlag]);
    }

    void PlayAnimation(Animation animation)
    {
        // Each animation plays once: the coroutine disables the Animation when it finishes, and a
        // disabled one is skipped here. Every animation except success is added to PopupMask while
        // it plays.
        if (animation.enabled && !animation.isPlaying)
        {
            if (animation != _success)
            {
                PopupMask.instance.Add(animation.transform, string.Empty);
            }
            animation.gameObject.SetActive(true);
            animation.Play();
            StartCoroutine(InactiveWhenPlayFinish(animation));
        }
    }

    IEnumerator PlayBonusTween(float delay)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        // Waits delay seconds of dance time, not frame time.
        while (EventControl<DanceControl, int>.instance.realTime - time < delay)
        {
            yield return 1;
        }
        // A speed equal to the clip length makes the success clip finish in about one second.
        _success[_success.clip.name].speed = _success.clip.length;
        // The counter tween and the bar share what is left of the bonus clip minus one second, so
        // both end together.
        float duration = _bonus.clip.length - _bonus[_bonus.clip.name].time - 1f;
        _scoreBonus.duration = duration;
        _scoreBonus.to = 0;
        _scoreBonus.Reset();
        _scoreBonus.Play(true);
        JsonData jsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string slot = jsonData["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToString();
        int score = jsonData["roles"][slot]["score"].ToInt();
        StartCoroutine(ToScore(score + Singleton<RiftManager>.instance.bonus, EventControl<DanceControl, int>.instance.realTime, duration));
        // The bonus is added to the stored score, so RefreshScores listeners and later RoleState
        // reads include it.
        jsonData["roles"][slot]["score"] = score + Singleton<RiftManager>.instance.bonus;
        EventControl<DanceControl, int>.instance.danceData = jsonData.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RefreshScores);
    }

    IEnumerator InactiveWhenPlayFinish(AnimationFlag animationFlag)
    {
        return InactiveWhenPlayFinish(animations[(int)animationFlag]);
    }
    IEnumerator InactiveWhenPlayFinish(Animation animation)
    {
        while (animation != null && animation.isPlaying)
        {
            yield return 1;
        }
        animation.enabled = false;
        animation.gameObject.SetActive(false);
        if (animation != _success)
        {
            PopupMask.instance.Remove(animation.transform);
        }
    }

    IEnumerator ToScore(int toScore, float startTime, float duration, bool showSuccess = true)
    {
        // The target score sits at 0.78 of the bar. Example: target 1000, RiftManager score 200
        // and toScore 600 give (400*0.78)/800 = 0.39. Once RiftManager's score reaches the target,
        // the base becomes 0.
        float from = _scoreProgress.sliderValue;
        int fromScore = Singleton<RiftManager>.instance.score < targetScore ? Singleton<RiftManager>.instance.score : 0;
        float to = Mathf.Clamp01((toScore - fromScore) * 0.78f / (targetScore - fromScore));
        bool unlocked = _scoreProgress.sliderValue > 0.78f;
        // The bar only moves forward; if to is at or below the current value nothing is animated,
        // though success can still play.
        while (_scoreProgress.sliderValue < to)
        {
            float deltaTime = EventControl<DanceControl, int>.instance.realTime - startTime;
            float factor = Mathf.Clamp01(deltaTime / duration);
            _scoreProgress.sliderValue = NGUIMath.Lerp(from, to, factor);
            // Unlock plays once the bar crosses 0.78, and only if it started at or below that
            // mark.
            if(!unlocked && _scoreProgress.sliderValue > 0.78f && _unlock != null)
            {
                _unlock.Play();
            }
            yield return 1;
        }
        // Success needs both the showSuccess flag and a score at or above the target.
        if (showSuccess && toScore >= targetScore)
        {
            PlayAnimation(_success);
        }
    }
}
