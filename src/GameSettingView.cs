/*
 * Settings panel view. For most controls it does not change settings itself: clicks and slider
 * moves become GameEvents, and state comes back through the Refresh methods. The replay kit
 * buttons are the exception: they also write GameSettingData directly and then request
 * GAMESETTING_REFRESH. OnEnable announces the view and subscribes the click handlers, OnDestroy
 * announces the close and unsubscribes them, and the help panel closes through a PopupMask click.
 */
using UnityEngine;

public class GameSettingView : BaseView
{
    [SerializeField]
    private GameObject m_InviteOff = null;

    [SerializeField]
    private GameObject m_InviteOn = null;

    [SerializeField]
    private GameObject m_TipOn = null;

    [SerializeField]
    private GameObject m_TipOff = null;

    [SerializeField]
    private UIScrollBar m_ScrollBarMusic = null;

    [SerializeField]
    private UIScrollBar m_ScrollBarSoundEffect = null;

    [SerializeField]
    private UIEventListener m_BtnMusicBar = null;

    [SerializeField]
    private GameObject m_ReplayKitOff;

    [SerializeField]
    private GameObject m_ReplayKitOn;

    [SerializeField]
    private GameObject m_RePlayKitLabel;

    [SerializeField]
    private GameObject m_HelpButton;

    [SerializeField]
    private GameObject m_HelpPanel;

    [SerializeField]
    private UIEventListener m_ButtonCopy;

    [SerializeField]  UICheckbox[] m_CheckPlayerCountBtn = null;

    [SerializeField]
    private UICheckbox m_SrceenPlayerParticleOpen;

    [SerializeField]
    private UICheckbox m_SrceenPlayerParticleClose;

    void OnEnable()
    {
		// Passes this view as the event argument.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_VIEW_OPEN, this);

        // OnEnable runs on each activation, but the handlers are removed only in OnDestroy, so
        // each one is removed before it is added to keep one subscription after repeated enables.
        UIEventListener.Get(m_InviteOff.gameObject).onClick -= OnInviteOff;
        UIEventListener.Get(m_InviteOff.gameObject).onClick += OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick -= OnInviteOn;
        UIEventListener.Get(m_InviteOn.gameObject).onClick += OnInviteOn;
        UIEventListener.Get(m_TipOn.gameObject).onClick -= OnTipOn;
        UIEventListener.Get(m_TipOn.gameObject).onClick += OnTipOn;
        UIEventListener.Get(m_TipOff.gameObject).onClick -= OnTipOff;
        UIEventListener.Get(m_TipOff.gameObject).onClick += OnTipOff;
        UIEventListener.Get(m_ReplayKitOff).onClick -= OnRePlayKitOff;
        UIEventListener.Get(m_ReplayKitOff).onClick += OnRePlayKitOff;
        UIEventListener.Get(m_ReplayKitOn).onClick -= OnRePlayKitOn;
        UIEventListener.Get(m_ReplayKitOn).onClick += OnRePlayKitOn;
        UIEventListener.Get(m_HelpButton).onClick -= OnHelpButton;
        UIEventListener.Get(m_HelpButton).onClick += OnHelpButton;
        m_ButtonCopy.onClick -= OnCopyClick;
        m_ButtonCopy.onClick += OnCopyClick;
    }

    void OnDestroy()
    {
        // Also drops the MaskSelected handler, which is still attached if the view is destroyed
        // while the help panel is open.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_VIEW_CLOSE);

        UIEventListener.Get(m_InviteOff.gameObject).onClick -= OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick -= OnInviteOn;
        UIEventListener.Get(m_TipOn.gameObject).onClick -= OnTipOn;
        UIEventListener.Get(m_TipOff.gameObject).onClick -= OnTipOff;
        UIEventListener.Get(m_ReplayKitOff).onClick -= OnRePlayKitOff;
        UIEventListener.Get(m_ReplayKitOn).onClick -= OnRePlayKitOn;
        UIEventListener.Get(m_HelpButton).onClick -= OnHelpButton;
        m_ButtonCopy.onClick -= OnCopyClick;
        PopupMask.MaskSelected -= HideHelpPanel;
    }

    void Start()
    {
        // Assigned with = rather than +=, so any delegate already on onChange is replaced; the raw
        // scrollValue goes out with the event.
        m_ScrollBarMusic.onChange = OnMusicChangeDel  ;
        m_ScrollBarSoundEffect.onChange = OnSoundEffectChangeDel;
    }

    void OnMusicChangeDel(UIScrollBar sb)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, sb.scrollValue);
    }

    void OnSoundEffectChangeDel(UIScrollBar sb)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_SOUNDEFFECT_VOLUME, sb.scrollValue);
    }

    /// <summary>
    /// Always shows exactly one widget of the pair.
    /// </summary>
    public void RefreshInviteWidgets(bool isOn)
    {
        m_InviteOff.SetActive(!isOn);
        m_InviteOn.gameObject.SetActive(isOn);
    }

    public void RefreshTipWidgets(bool isOn)
    {
        m_TipOff.SetActive(!isOn);
        m_TipOn.SetActive(isOn);
    }

    public void ShowHelpPanel()
    {
        m_HelpPanel.SetActive(true);
        PopupMask.instance.Add(m_HelpPanel.transform,string.Empty);
        // The mask click closes the panel; removing first and HideHelpPanel unsubscribing itself
        // keep repeated opens from stacking handlers.
        PopupMask.MaskSelected -= HideHelpPanel;
        PopupMask.MaskSelected += HideHelpPanel;
    }

    void OnCopyClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_COPY_CLICK);
    }

    void HideHelpPanel()
    {
        m_HelpPanel.SetActive(false);
        PopupMask.instance.Remove(m_HelpPanel.transform);
        PopupMask.MaskSelected -= HideHelpPanel;
    }

    public void RefreshReplayKitWidgets(bool isOn)
    {
        m_ReplayKitOff.SetActive(!isOn);
        m_ReplayKitOn.SetActive(isOn);
    }

    /// <summary>
    /// Hides both replay kit toggles together with their label and the help button.
    /// </summary>
    public void HideReplayKitWidgets()
    {
        m_ReplayKitOff.SetActive(false);
        m_ReplayKitOn.SetActive(false);
        m_RePlayKitLabel.SetActive(false);
        m_HelpButton.SetActive(false);
    }

    #region UI event
    void OnInviteOff(GameObject go)
    {
        // Invite Off sends 0 and Invite On sends 1, while the tip pair below sends the reverse:
        // Tip Off sends 1 and Tip On sends 0.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, 0);
    }

    void OnInviteOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, 1);
    }

    void OnTipOff(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, 1);
    }

    void OnTipOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, 0);
    }

    void OnRePlayKitOff(GameObject go)
    {
        // Off is the widget shown while the feature is off, so clicking it turns the feature on.
        // The steps run in order: the state event, then persisting the value, then the refresh
        // request.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPLAYKIT_STATE_CHANGE,true);
        DataShortcut.M_GetGameSettingData.SetReplayKitIsOn(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_REFRESH);
    }

    void OnRePlayKitOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPLAYKIT_STATE_CHANGE, false);
        DataShortcut.M_GetGameSettingData.SetReplayKitIsOn(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_REFRESH);
    }

    void OnHelpButton(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_HELP_STATE_CHANGE, true);
    }

    /// <summary>
    /// Levels 0, 1 and 2 match the Low, Mid and High handlers; an index past the array end is
    /// skipped, but a negative one would throw.
    /// </summary>
    public void RefreshPlayerCountLevel(int level)
    {
        if (m_CheckPlayerCountBtn != null && m_CheckPlayerCountBtn.Length > level)
        {
            m_CheckPlayerCountBtn[level].isChecked = true;
        }
    }

    /// <summary>
    /// Only a change to checked sends an event, so a box becoming unchecked sends nothing.
    /// </summary>
    void OnCheckPlayerCountBtnLow(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_PLAYER_COUNT_BTN_CLICK,0);
        }
    }

    void OnCheckPlayerCountBtnMid(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_PLAYER_COUNT_BTN_CLICK, 1);
        }
    }

    void OnCheckPlayerCountBtnHigh(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_PLAYER_COUNT_BTN_CLICK,2);
        }
    }

    /// <summary>
    /// Only the matching box is set to checked; if either reference is null, the refresh is
    /// skipped.
    /// </summary>
    public void RefreshSrceenPlayerParticleShow(bool show)
    {
        if (m_SrceenPlayerParticleOpen != null && m_SrceenPlayerParticleClose != null)
        {
            if (show)
            {
                m_SrceenPlayerParticleOpen.isChecked = true;
            }
            else
            {
                m_SrceenPlayerParticleClose.isChecked = true;
            }
        }
    }

    void OnCheckParticleOpen(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_PARTICLE_BTN_CLICK, true);
        }
    }
    
    void OnCheckParticleClose(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_PARTICLE_BTN_CLICK, false);
        }
    }
    #endregion
}
