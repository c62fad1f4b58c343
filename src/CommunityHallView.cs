/*
 * Unity view for the community hall. Awake and OnDestroy raise COMMUNITYHALL_VIEW_OPEN and
 * COMMUNITYHALL_VIEW_CLOSE with the view itself, which bracket the time CommunityHallControl can
 * drive it. The public methods show, hide or open popups on the controller's behalf. The sign-in
 * and activity popups depend on the user data's M_isGetSignInfoOnce flag, and opening either one
 * resets it.
 */
using System;
using UnityEngine;
/// <summary>
/// 社区对象上创建的View特有方法
/// </summary>
public class CommunityHallView : BaseView
{
    [SerializeField] private Popup m_BtnOneYear;
    [SerializeField] private GameObject m_OneYearObjs;
    [SerializeField] private Popup m_CheckInBtn;
    [SerializeField] private Popup m_ActivityBtn;

    public UISpriteAnimation M_saVIP;
    public UILabel M_ChannelName;
    [SerializeField]
    private GameObject m_LadderGSState;
    [SerializeField]
    private GameObject m_GeneralLadderGSState;
    //新手签到
    [SerializeField]
    private GameObject m_SevenGiftBtn;
    [SerializeField]
    private UITweener[] m_TweenSevenGiftIcon;
    [SerializeField]
    private Popup m_PopupSevenGift;

    [SerializeField]
    private GameObject m_CsTv;
    [SerializeField]
    private Popup m_NewActivity; 

    private ButtonEftRound _sevenGiftEftRound;

    private TweenScale m_ActivityTweenScale;

    private UnityEngine.Vector3 m_OneSize = new Vector3(14, 14, 1);
    private UnityEngine.Vector3 m_OtherSize = new Vector3(20, 14, 1);


    private ButtonEftRound m_SevenGiftEftRound
    {
        get
        {
            // Cached after the first successful GetComponent. If the button has no ButtonEftRound,
            // it is looked up again on every access.
            if (null == _sevenGiftEftRound)
            {
                _sevenGiftEftRound = m_SevenGiftBtn.GetComponent<ButtonEftRound>();
            }
            return _sevenGiftEftRound;
        }
    }
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYHALL_VIEW_OPEN, this);
    }

    void Start()
    {
        // The seven-day button starts hidden; the controller shows it once the seven-day info
        // reply arrives.
        m_SevenGiftBtn.SetActive(false);
        // The one-year activity objects are shown only while Activity_Switch is on.
        m_OneYearObjs.SetActive(Singleton<GlobalManager>.instance.Activity_Switch);

        //产品包数据
        DataShortcut.M_ProductData.Init();
    }

    public void OpenNewActivity()
    {
        Singleton<LogManager>.instance.DebugLog(System.DateTime.Now.ToString("yyyy-MM-dd"));
        // Opens the popup unless the stored SAVED_TIME string equals today's date in yyyy-MM-dd
        // form. Nothing in this class writes that key.
        var saveDate = PlayerPrefs.GetString("SAVED_TIME");
        var curDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        if (curDate != saveDate)
        {
            m_NewActivity.Open();
        }                
    }

    void OnDestroy()
    {
        //关闭场景的时候调用
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYHALL_VIEW_CLOSE, this);
    }

    public void ShowSevenGiftAni()
    {
        foreach (var tweenIcon in m_TweenSevenGiftIcon)
        {
            // Each tween is rewound before playing forward, so repeated calls restart the
            // animation.
            tweenIcon.Reset();
            tweenIcon.Play(true);
        }
    }

    public void RefreshChannel()
    {
        var detail = DataShortcut.GetMyDatail();
        var channalData = DataShortcut.M_ChannelData;
        //这里不能使用int类型的强转因为会出现1.6导致为1的情况
        M_saVIP.namePrefix = "vip" + detail.M_Membership;
        M_ChannelName.text = channalData.GetMyChannelName();
    }

    //one year activity
    //首先判断是否需要签到，如果不需要则直接接入活动
    public void OneYearCloseClicked()
    {
        // Same logic as OpenSignIn. With sign info received, the check-in popup opens if today can
        // still be signed, otherwise the activity popup opens. Either way the flag is reset, so a
        // second call does nothing until new sign info arrives; without sign info nothing opens.
        var data = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData();

        if (data.M_isGetSignInfoOnce 
            && DataShortcut.M_DailySignData.CheckCanSignByDay(DataShortcut.M_DailySignData.M_CurDay) )
        {
            data.ReSetIsGetSignInfoOnce();
            m_CheckInBtn.Open();
        }
        else if (data.M_isGetSignInfoOnce)
        {
            m_ActivityBtn.Open();
            data.ReSetIsGetSignInfoOnce();
        }
    }

    public void OpenSignIn()
    {
        var data = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData();

        if (data.M_isGetSignInfoOnce
            && DataShortcut.M_DailySignData.CheckCanSignByDay(DataShortcut.M_DailySignData.M_CurDay))
        {
            data.ReSetIsGetSignInfoOnce();
            m_CheckInBtn.Open();
        }
        else if (data.M_isGetSignInfoOnce)
        {
            m_ActivityBtn.Open();
            data.ReSetIsGetSignInfoOnce();
        }
    }

    public void OpenOneYearActivity() 
    { 
        m_BtnOneYear.Open(); 
    }

    public void RefreshLadderGSState(bool show)
    {
        m_LadderGSState.SetActive(show);
        // Exactly one of the two ladder state objects is active at a time.
        m_GeneralLadderGSState.SetActive(!show);
    }

    public void SevenGiftEnable(bool enable)
    {
        m_SevenGiftBtn.SetActive(enable);
        // Turns the round effect on or off together with the button; SevenGiftEffectEnable changes
        // only the effect.
        m_SevenGiftEftRound.enabled = enable;
    }

    public void SevenGiftEffectEnable(bool enable)
    {
        m_SevenGiftEftRound.enabled = enable;
    }

    public void OpenSevenGift()
    {
        m_PopupSevenGift.Open();
    }

    public void RefreshCsTvActive(bool active)
    {
        m_CsTv.SetActive(active);
    }

    public void OpenNewActivityPanel()
    {
        m_NewActivity.Open();
    }

    public void OpenActivityPanel()
    {
        m_ActivityBtn.Open();            
    }
}
