/*
 * Music player widget that turns button presses into GameEvents and shows the state a controller
 * sends back. It announces itself with MUSICPLAY_VIEW_OPEN on Awake and MUSICPLAY_VIEW_CLOSE when
 * destroyed. Play, next and previous all raise MUSICPLAY_PLAY_CLICK, with 0, 1 or -1. The panel
 * slides in and out through m_TweenPos, driven by the ishide flag.
 */
using UnityEngine;

public class MusicPlayView : BaseView
{
    /// <summary>
    /// Play types of MUSICPLAY_PLAY_CLICK for a place with its own music: Hotel pauses the
    /// background music while it plays, Entertainment resumes it.
    /// </summary>
    public enum MusicType
    {
        Hotel = 3,
        Entertainment = 4
    }

    [SerializeField]
    private UILabel m_songName;
    [SerializeField]
    private GameObject m_PlayBtn;

    [SerializeField]
    private GameObject m_PauseBtn;

    [SerializeField]
    private TweenPosition m_TweenPos;

    [SerializeField]
    private TweenRotationEx m_TweenRotation;

    [SerializeField]
    private GameObject m_OffBg;

    [SerializeField]
    private UIPanel m_NamePanel;

    /// <summary>
    /// True while the panel counts as hidden; SetMP3Pos flips it after each slide.
    /// </summary>
    private bool ishide = true;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_VIEW_OPEN, this);
        if (null != m_TweenPos)
        {
            // Plays the slide tween in reverse when the view loads.
            m_TweenPos.Play(false);
        }
    }

    void Start()
    {
        if(null != m_NamePanel)
        {
            m_NamePanel.gameObject.SetActive(true);
        }
    }

    public void SetSongName(string str)
    {
        if(null != m_songName)
        {
            m_songName.text = str;
        }
    }

    public void SetPlayBtnStatus(MusicPlayControl.MusicPlayStatus status)
    {
        // The play button shows while paused and the pause button otherwise. The disc rotation
        // runs only while the music is not paused.
        bool isplay = status == MusicPlayControl.MusicPlayStatus.Pause;
        if (null != m_PlayBtn)
        {
            m_PlayBtn.SetActive(isplay);
        }
        if (null != m_PauseBtn)
        {
            m_PauseBtn.SetActive(!isplay);
        }
        if(null != m_TweenRotation)
        {
            m_TweenRotation.enabled = !isplay;
        }
    }

    public void PlayMusic()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 0);
    }
    public void PlayNext()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 1);
    }

    public void PlayPre()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, -1);
    }

    public void PauseMusic()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK);
    }

    public void StopMusic()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_STOP_CLICK);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_VIEW_CLOSE);
    }

    public void SetMP3Pos()
    {
        // When ishide is true, the tween plays forward and the off background is hidden at once;
        // when it is false, the tween plays back. ishide then toggles, so successive calls
        // alternate.
        m_TweenPos.Play(ishide);
        if (ishide && null != m_OffBg)
        {
            m_OffBg.SetActive(false);
        }

        ishide = !ishide;
    }

    private void SetOffBgTrue()
    {
        if(null != m_OffBg)
        {
            // Shows the off background only while the panel counts as hidden.
            m_OffBg.SetActive(ishide);
        }
    }
}
