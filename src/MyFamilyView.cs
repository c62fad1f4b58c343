/*
 * Displays the player's own family, including member list, summary labels, experience slider,
 * medal icon, notice, sign state and an apply marker, and forwards its button actions as game
 * events. Enabling and disabling announce the view open or closed, passing the view on open.
 * Refresh methods only set widget values, and the popup methods only open the panels; clicks raise
 * events and keep no state here.
 */
using UnityEngine;

public class MyFamilyView : BaseView
{
    [SerializeField]
    private UIDataView      m_DataView;
    [SerializeField]
    private UILabel         m_FamilyName;
    [SerializeField]
    private UILabel         m_MasterName;
    [SerializeField]
    private UILabel         m_Rank;
    [SerializeField]
    private UILabel         m_Level;
    [SerializeField]
    private UILabel         m_MemberCount;
    [SerializeField]
    private UILabel         m_Exp;
    [SerializeField]
    private UISlider        m_SliderExp;
    [SerializeField]
    private UISprite        m_Icon;
    [SerializeField]
    private UILabel         m_Notice;
    [SerializeField]
    private UILabel         m_Signing;
    [SerializeField]
    private UILabel         m_Signed;
    [SerializeField]
    private UISprite        m_SpriteApplyRed;
    [SerializeField]
    private GameObject      m_ChangeMedal;
    [SerializeField]
    private GameObject      m_ChangeNotice;
    [SerializeField]
    private UILabel         m_QuitText;
    [SerializeField]
    private UILabel         m_DismissText;

    [SerializeField]
    private Popup           m_PopupArpu;
    [SerializeField]
    private Popup           m_PopupApply;
    [SerializeField]
    private Popup           m_PopupManagerMent;

    void OnEnable()
    {
        // Passes itself so the receiver can call the refresh methods.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_VIEW_CLOSE);
    }

    public void OnRefreshDataView(FamilyUserColletion userCollection)
    {
        m_DataView.DataCollection = userCollection;
    }

    /// <summary>
    /// Rank and level are formatted here, while member count and experience arrive as ready-made
    /// text.
    /// </summary>
    public void OnRefreshWidget(string familyName, string masterName, int rank, int level, string memberCount, 
        string exp, float sliderExp, string medal, string notice, bool isMaster)
    {
        m_FamilyName.text = familyName;
        m_MasterName.text = masterName;
        m_Rank.text = rank.ToString();
        m_Level.text = level.ToString();

        m_MemberCount.text = memberCount;
        m_Exp.text = exp;

        m_SliderExp.sliderValue = sliderExp;
        OnRefreshMedal(medal);
        OnRefreshNotice(notice);

        // Only the master sees the medal and notice edit controls.
        m_ChangeMedal.SetActive(isMaster);
        m_ChangeNotice.SetActive(isMaster);

        // Exactly one of the quit and dismiss texts is visible: the master sees dismiss, anyone
        // else sees quit.
        m_QuitText.alpha = isMaster ? 0F : 1F;
        m_DismissText.alpha = isMaster ? 1F : 0F;
    }

    public void OnRefreshNotice(string notice)
    {
        m_Notice.text = notice;
    }

    public void OnRefreshMedal(string medal)
    {
        m_Icon.spriteName = medal;
    }

    public void OnRefreshSignState(bool sign)
    {
        // Signed and signing labels swap by alpha, so one is always visible and the other
        // transparent.
        m_Signing.alpha = sign ? 0F : 1F;
        m_Signed.alpha = sign ? 1F : 0F;
    }

    public void OnRefreshApplyRedState(bool showApplyRed)
    {
        // The apply marker is hidden by alpha, not by deactivating its object.
        m_SpriteApplyRed.alpha = showApplyRed ? 1F : 0F;
    }

    void OnFamilySignClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_SIGN_CLICK);
    }

    void OnQuitFamilyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_QUIT_CLICK);
    }

    /// <summary>
    /// Leaving the family sends the player back to the previous main scene.
    /// </summary>
    public void OnLeaveFamily()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN);
    }

    void OnArpuClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_ARPU_CLICK);
    }

    void OnApplyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_APPLY_LIST_CLICK);
    }

    void OnManagerClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_MANAGER_CLICK);
    }

    public void OnOpenArpu()
    {
        m_PopupArpu.Open();
    }

    public void OnOpenApply()
    {
        m_PopupApply.Open();
    }

    public void OnOpenManager()
    {
        m_PopupManagerMent.Open();
    }

    /// <summary>
    /// Both ordering actions only raise events; sorting the member list happens wherever those
    /// events are handled.
    /// </summary>
    void OrderByDuty()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_ORDER_BY_DUTY_CLICK);
    }

    void OrderByDonate()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILY_ORDER_BY_DONATE_CLICK);
    }
}
