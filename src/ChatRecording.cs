/*
 * Shows the voice-recording overlay in response to ChatManager events. Starting fades it in,
 * resets the loudness meter and runs a countdown slider; ending or cancelling fades it out and
 * stops the coroutines. Canceling swaps the icons and the notice text, and playback plays the clip
 * and tells ChatManager when it has stopped. While recording and visible, Update maps the loudness
 * to the meter's clip.
 */
using UnityEngine;
using System.Collections;

public class ChatRecording : MonoBehaviour
{
    [SerializeField]
    private UIPanelAlpha recordView;

    [SerializeField]
    private UIPanel loudness;

    [SerializeField]
    private UISprite m_SpriteSmile;

    [SerializeField]
    private UISprite m_SpriteClose;

    [SerializeField]
    private UISlider m_Slider;

    [SerializeField]
    private UILabel m_LblCancelNotice;

    /// <summary>
    /// The clip y values for a loudness ratio of 0 and of 1.
    /// </summary>
    [SerializeField]
    private float from;

    [SerializeField]
    private float to;

    private bool recording;

    void Awake()
    {
        if (recordView == null)
        {
            recordView = GetComponent<UIPanelAlpha>();
        }
        recordView.inactiveWhenHide = false;

        // Every handler subscribed here is removed in OnDestroy.
        Singleton<ChatManager>.instance.RecordStarted += HandleRecordStarted;
        Singleton<ChatManager>.instance.RecordEnded += HandleRecordEnded;
        Singleton<ChatManager>.instance.RecordPlay += HandleRecordPlay;
        Singleton<ChatManager>.instance.RecordCanceled += HandleRecordCanceled;
        Singleton<ChatManager>.instance.RecordCanceling += HandleRecordCanceling;
    }

    void Update()
    {
        // Example: with from 0 and to 100, a loudness ratio of 0.3 sets clip y to 30.
        if (recording && recordView.alpha > 0.5f)
        {
            Vector4 clipRange = loudness.clipRange;
            clipRange.y = Mathf.Lerp(from, to, Singleton<ChatRecordManager>.instance.loudnessRatio);
            loudness.clipRange = clipRange;
        }
    }

    void OnDestroy()
    {
        Singleton<ChatManager>.instance.RecordStarted -= HandleRecordStarted;
        Singleton<ChatManager>.instance.RecordEnded -= HandleRecordEnded;
        Singleton<ChatManager>.instance.RecordPlay -= HandleRecordPlay;
        Singleton<ChatManager>.instance.RecordCanceled -= HandleRecordCanceled;
        Singleton<ChatManager>.instance.RecordCanceling -= HandleRecordCanceling;
    }

    void HandleRecordStarted()
    {
        TweenAlpha alpha = TweenAlpha.Begin(recordView.gameObject, 0.2f, 1f);
        alpha.method = UITweener.Method.EaseIn;

        Vector4 clipRange = this.loudness.clipRange;
        clipRange.y = from;
        this.loudness.clipRange = clipRange;

        this.recording = true;

        m_SpriteSmile.alpha = 1;
        m_SpriteClose.alpha = 0;
        m_LblCancelNotice.text = UserMgr.getInstance.languageReader[LanguageKey.CHAT_VOICE_CANCEL];

        // The countdown ends VoiceLimitTime seconds from now.
        float endTime = Singleton<GlobalManager>.instance.VoiceLimitTime + Time.time;
        StartCoroutine(OnSliderStart(endTime));
    }

    void HandleRecordEnded()
    {
        TweenAlpha alpha = TweenAlpha.Begin(recordView.gameObject, 0.2f, 0f);
        alpha.method = UITweener.Method.EaseOut;

        this.recording = false;

        // Stops every coroutine on this component, including the countdown and any wait for
        // playback to stop.
        StopAllCoroutines();
    }

    void HandleRecordPlay(AudioClip audioClip)
    {
        GetComponent<AudioSource>().clip = audioClip;
        GetComponent<AudioSource>().Play();
        StartCoroutine(OnRecordStop());
    }

    void HandleRecordCanceling(bool value)
    {
        // Exactly one of the two icons is opaque: the close icon while canceling, the smile icon
        // otherwise.
        m_SpriteSmile.opaque = !value;
        m_SpriteClose.opaque = value;

        m_LblCancelNotice.text = value ? UserMgr.getInstance.languageReader[LanguageKey.CHAT_VOICE_CANCELING] : UserMgr.getInstance.languageReader[LanguageKey.CHAT_VOICE_CANCEL];
    }

    void HandleRecordCanceled()
    {
        HandleRecordEnded();
    }

    /// <summary>
    /// Checks each frame until the clip stops playing, then notifies ChatManager.
    /// </summary>
    IEnumerator OnRecordStop()
    {
        while (GetComponent<AudioSource>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        Singleton<ChatManager>.instance.OnRecordStop();
    }

    /// <summary>
    /// Moves the slider from 1 toward 0: with a limit of 60 and 15 seconds left it shows 0.25. When
    /// time runs out it resets to 1 and fires the voice-press event with false.
    /// </summary>
    IEnumerator OnSliderStart(float endTime)
    {
        float leftTime = endTime - Time.time;
        float voiceLimitTime = Singleton<GlobalManager>.instance.VoiceLimitTime;
        while (leftTime > 0)
        {
            leftTime = endTime - Time.time;
            m_Slider.sliderValue = leftTime / voiceLimitTime;
            yield return 1;
        }

        m_Slider.sliderValue = 1;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATNEWDIALOG_VOICE_PRESS, false);
    }
}
