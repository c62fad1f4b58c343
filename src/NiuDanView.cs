/*
 * Runs the NiuDan screen under a Coin or Diamond type, for a One or Ten kind: money and cost
 * labels, a countdown label and a staged reveal of reward items. Button handlers do not act
 * directly. They fire GameEvents through the event singleton and set m_bCanClick, so later clicks
 * are refused until a Reset method clears it. Outside code answers through the public Refresh*,
 * PlayAnim, ShowAvatar and Reset methods. PlayAnim starts a coroutine that walks a list of DoAnim
 * stages. Each stage waits on an animation, a timer or a flag that another handler sets (OpenEgg,
 * OnClickSpecial, the reward callback) before the next stage starts. Effects are registered in
 * effectDic by OnEffectInitFinished, spawned from the "NiudanEffect" pool by PlayEffect, and kept
 * in delEffect until DespawnEffect returns them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NiuDanView : BaseView
{
    /// <summary>
    /// Local y positions for the ten-price label. SetCostIcon puts M_TenPrice at -239.2 when a
    /// diamond before-price is shown, and at -230 otherwise.
    /// </summary>
    private const float POSTENPRICE_DISCOUNT = -239.2f;

    private const float POSTENPRICE = -230f;

    /// <summary>
    /// Six sprites whose names InitMainUI builds from the type name, so the array needs at least
    /// six entries in that order.
    /// </summary>
    [SerializeField]
    private UISprite[] m_MainUI;

    [SerializeField]
    private GameObject[] M_GameObj;

    /// <summary>
    /// Indexed by card position. ResetRewardTen walks slots 0 to 9, and PlayAnimYield uses its
    /// running counter j here and in m_ItemConStarTen and M_TenAnimation, so all three arrays need
    /// an entry for every ShowTenAnim step.
    /// </summary>
    [SerializeField]
    private GameObject[] M_CardTen;

    [SerializeField]
    private ResourceLoad[] M_ResLoad;

    [SerializeField]
    private ItemContrainStar[] m_ItemConStarTen;

    /// <summary>
    /// Read only through the named properties below, which use fixed slots 0 to 15. The inspector
    /// order must match, and the array needs at least sixteen labels.
    /// </summary>
    [SerializeField]
    private UILabel[] m_UILabel;

    [SerializeField]
    private UISprite[] m_UISprite;

    /// <summary>
    /// One sprite per egg name in a Ten EggAnim stage. ResetEgg sets every entry back to
    /// "niudan00".
    /// </summary>
    [SerializeField]
    private UISprite[] m_TenEggSprite;

    /// <summary>
    /// Slots 0 to 3 back m_JiaZiAnim, m_CardOneAnim, m_SpecialCardAnim and m_MaskAnim.
    /// </summary>
    [SerializeField]
    private Animation[] m_Animation;

    [SerializeField]
    private Animation[] M_TenAnimation;

    [SerializeField]
    private TweenPosition m_TweenPao;

    /// <summary>
    /// Enabled only while the One-kind Jiazi animation plays in the BtnAnim stage, and disabled
    /// again when that wait ends.
    /// </summary>
    [SerializeField]
    private BoxCollider m_BGBoxCollider;

    [SerializeField]
    private RenderShow m_RenderShow;

    [SerializeField]
    private RoleShowRule m_ShowRule;

    /// <summary>
    /// Disabled at the start of every animation stage and re-enabled when that stage finishes, so
    /// it stays off while a stage is waiting.
    /// </summary>
    [SerializeField]
    private PopupClose m_PopupClose;

    [SerializeField]
    private GameObject m_GaiLvPanel;

    [SerializeField]
    private Popup m_GameHelpPopup;

    [SerializeField]
    private GameObject m_MainEffect;

    [SerializeField]
    private GameObject m_DataView;

    [SerializeField]
    private Popup m_HelpPopup;

    [SerializeField]
    private Popup m_ShopPopup;

    [SerializeField]
    private GameObject m_RewardObj;

    [SerializeField]
    private GridIntContents m_GridIntContents;

    [SerializeField]
    private ItemContrainStar m_ItemConStarOne;

    [SerializeField]
    private ItemContrainStar m_ItemConStarSpecial;

    [SerializeField]
    private Transform m_OneEggEffectParent;

    /// <summary>
    /// Indexed by egg position in PlayEggEffect, so it needs as many entries as a Ten draw has egg
    /// names.
    /// </summary>
    [SerializeField]
    private Transform[] m_TenEggEffectParent;

    [SerializeField]
    private Transform m_PaoEffectParent;

    [SerializeField]
    private Transform m_TenOpenEffectParent;

    [SerializeField]
    private Popup m_PopupRecharge;

    /// <summary>
    /// Cached in Awake. The countdown loop and every cost method read it, so Awake must run before
    /// Start.
    /// </summary>
    private NiuDanData m_data;

    private RoleGroup m_RoleGroup;

    /// <summary>
    /// Busy flag. True means a request has been sent and JudgeClick refuses further clicks.
    /// ResetClickActive, ResetData, ResetRewardOne and ResetRewardTen clear it.
    /// </summary>
    private bool m_bCanClick;

    /// <summary>
    /// True while the special item show is up. PlayAnimYield waits until OnClickSpecial or
    /// CloseSpecial clears it.
    /// </summary>
    private bool m_bSpecial;

    /// <summary>
    /// When true, the One-kind BtnAnim stage does not start the Jiazi animation; it only waits on
    /// one that is already playing. Every reward button handler and ResetData clear it.
    /// </summary>
    private bool m_bAgainBtnAnim;

    /// <summary>
    /// Egg sprite names for the current draw. PlayAnim replaces this with the caller's list.
    /// </summary>
    private List<string> m_EggName;

    /// <summary>
    /// Cleared by the EggAnim stage after the eggs are shown. The stage then waits until
    /// OpenEggCoroutine sets it back to true.
    /// </summary>
    private bool m_isOpenEgg;

    /// <summary>
    /// Guards OpenEgg so that repeated taps during the one-second open wait start only one
    /// OpenEggCoroutine.
    /// </summary>
    private bool m_isOpeningEgg;

    /// <summary>
    /// Set by SkipOneAnim. Polled each frame while the Jiazi animation plays, and reset to false
    /// when that animation starts.
    /// </summary>
    private bool m_isSkipOneAnim;

    /// <summary>
    /// Effect assets by name, filled by OnEffectInitFinished. PlayEffect indexes it directly, so an
    /// effect must be registered before it is played.
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Set by the callback given to ShowRewardItems. The BtnAnim stage polls it and clears it again
    /// so the next draw waits afresh.
    /// </summary>
    private bool m_IsRewardFinish;

    /// <summary>
    /// Every instance spawned by PlayEffect since the last DespawnEffect, which returns them all to
    /// the pool.
    /// </summary>
    private List<Transform> delEffect = new List<Transform>();

    /// <summary>
    /// Each property maps a fixed slot of a serialized array. Reordering the inspector arrays
    /// silently rebinds these names.
    /// </summary>
    private UILabel M_GCashLabel
    {
        get
        {
            return this.m_UILabel[0];
        }
    }

    private UILabel M_MCashLabel
    {
        get
        {
            return this.m_UILabel[1];
        }
    }

    private UILabel M_NCashLabel
    {
        get
        {
            return this.m_UILabel[2];
        }
    }

    private UILabel M_TimeLabel
    {
        get
        {
            return this.m_UILabel[3];
        }
    }

    private UILabel m_LeftFreeTime
    {
        get
        {
            return this.m_UILabel[4];
        }
    }

    private UILabel m_OneClickTip
    {
        get
        {
            return this.m_UILabel[5];
        }
    }

    private UILabel m_TenClickTip
    {
        get
        {
            return this.m_UILabel[6];
        }
    }

    private UILabel M_OnePrice
    {
        get
        {
            return this.m_UILabel[7];
        }
    }

    private UILabel M_TenPrice
    {
        get
        {
            return this.m_UILabel[8];
        }
    }

    private UILabel M_TenBeforePrice
    {
        get
        {
            return this.m_UILabel[9];
        }
    }

    private UILabel m_TimeLabel
    {
        get
        {
            return this.m_UILabel[10];
        }
    }

    private UILabel m_RewardOneItemName
    {
        get
        {
            return this.m_UILabel[11];
        }
    }

    private UILabel m_RewardOneBtnAgainCost
    {
        get
        {
            return this.m_UILabel[12];
        }
    }

    private UILabel m_RewardTenBtnAgainCost
    {
        get
        {
            return this.m_UILabel[13];
        }
    }

    private UILabel m_SpecialIconName
    {
        get
        {
            return this.m_UILabel[14];
        }
    }

    private UILabel m_QuanCount
    {
        get
        {
            return this.m_UILabel[15];
        }
    }

    /// <summary>
    /// m_Animation must hold at least four entries for these accessors.
    /// </summary>
    private Animation m_JiaZiAnim
    {
        get
        {
            return this.m_Animation[0];
        }
    }

    private Animation m_CardOneAnim
    {
        get
        {
            return this.m_Animation[1];
        }
    }

    private Animation m_SpecialCardAnim
    {
        get
        {
            return this.m_Animation[2];
        }
    }

    private Animation m_MaskAnim
    {
        get
        {
            return this.m_Animation[3];
        }
    }

    /// <summary>
    /// M_GameObj is read at slots 0 to 15, so it needs sixteen entries.
    /// </summary>
    private GameObject m_RewardOne
    {
        get
        {
            return this.M_GameObj[0];
        }
    }

    private GameObject m_RewardCardOne
    {
        get
        {
            return this.M_GameObj[1];
        }
    }

    private GameObject m_RewardOneButton
    {
        get
        {
            return this.M_GameObj[2];
        }
    }

    private GameObject m_OneButtonUI
    {
        get
        {
            return this.M_GameObj[3];
        }
    }

    private GameObject m_RewardTenEgg
    {
        get
        {
            return this.M_GameObj[4];
        }
    }

    private GameObject m_RewardTen
    {
        get
        {
            return this.M_GameObj[5];
        }
    }

    private GameObject m_RewardCardTen
    {
        get
        {
            return this.M_GameObj[6];
        }
    }

    private GameObject m_RewardTenButton
    {
        get
        {
            return this.M_GameObj[7];
        }
    }

    private GameObject m_SpecialShow
    {
        get
        {
            return this.M_GameObj[8];
        }
    }

    private GameObject m_SpecialPermanentAnim
    {
        get
        {
            return this.M_GameObj[9];
        }
    }

    private GameObject m_RewardOneEgg
    {
        get
        {
            return this.M_GameObj[10];
        }
    }

    private GameObject m_ButtonShare
    {
        get
        {
            return this.M_GameObj[11];
        }
    }

    private GameObject m_CoinRightBtn
    {
        get
        {
            return this.M_GameObj[12];
        }
    }

    private GameObject m_DiamondRightBtn
    {
        get
        {
            return this.M_GameObj[13];
        }
    }

    private GameObject m_NCashUI
    {
        get
        {
            return this.M_GameObj[14];
        }
    }

    private GameObject m_HelpBtn
    {
        get
        {
            return this.M_GameObj[15];
        }
    }

    /// <summary>
    /// m_UISprite is read at slots 0 to 13, so it needs fourteen entries.
    /// </summary>
    private UISprite m_OneIconCost
    {
        get
        {
            return this.m_UISprite[0];
        }
    }

    private UISprite m_OneQuanIconCost
    {
        get
        {
            return this.m_UISprite[1];
        }
    }

    private UISprite m_TenIconCost
    {
        get
        {
            return this.m_UISprite[2];
        }
    }

    private UISprite m_TenQuanIconCost
    {
        get
        {
            return this.m_UISprite[3];
        }
    }

    private UISprite m_GIconOne
    {
        get
        {
            return this.m_UISprite[4];
        }
    }

    private UISprite m_MIconOne
    {
        get
        {
            return this.m_UISprite[5];
        }
    }

    private UISprite m_GQuanIconOne
    {
        get
        {
            return this.m_UISprite[6];
        }
    }

    private UISprite m_MQuanIconOne
    {
        get
        {
            return this.m_UISprite[7];
        }
    }

    private UISprite m_GIconTen
    {
        get
        {
            return this.m_UISprite[8];
        }
    }

    private UISprite m_MIconTen
    {
        get
        {
            return this.m_UISprite[9];
        }
    }

    private UISprite m_QuanIconTen
    {
        get
        {
            return this.m_UISprite[10];
        }
    }

    private UISprite m_EggSprite
    {
        get
        {
            return this.m_UISprite[11];
        }
    }

    private UISprite m_Discount
    {
        get
        {
            return this.m_UISprite[12];
        }
    }

    private UISprite m_Quan
    {
        get
        {
            return this.m_UISprite[13];
        }
    }

    /// <summary>
    /// M_ResLoad needs two entries for these accessors.
    /// </summary>
    private ResourceLoad m_ItemResLoad
    {
        get
        {
            return this.M_ResLoad[0];
        }
    }

    private ResourceLoad m_SpecialItemIcon
    {
        get
        {
            return this.M_ResLoad[1];
        }
    }

    private void Awake()
    {
        // Announces the view with itself as the only event argument, so listeners can call its
        // public methods.
        this.m_data = DataShortcut.M_NiuDanData;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_VIEW_OPEN, new object[1] { this });
    }

    private void OnDisable()
    {
        // Fires on every disable, not only on destroy, so listeners see a close each time the
        // screen is hidden.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_VIEW_CLOSE, new object[1] { this });
    }

    private void OnDestroy()
    {
        // Drops any mask subscription left by ShowAvatar when no mask click came before the view
        // was destroyed.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
    }

    private System.Collections.IEnumerator Start()
    {
        // Yielding an int waits one frame. The countdown loop and the shop-create event then start
        // after the other components' first update.
        yield return 1;
        StartCoroutine(CountDownTimes());
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDANSHOP_VIEW_CREATE, new object[0]);
    }

    private System.Collections.IEnumerator CountDownTimes()
    {
        while (true)
        {
            // Coin and Diamond keep separate end times. Each branch either shows a countdown with
            // the one-button UI on, or shows a tip text with the time label on and the one-button
            // UI off.
            if (m_data.CurNiuDanType == NiuDanData.NiuDanType.Coin)
            {
                float gTime = m_data.M_EndGTime;
                // The countdown shows when no coin free times are left or the end time is still
                // positive. It shows even with no free times left, because CountDTimes only turns
                // an end time negative once it has passed.
                if (m_data.M_FreeGTimes <= 0 || gTime > 0f)
                {
                    m_LeftFreeTime.text = CountDTimes(NiuDanData.NiuDanType.Coin, gTime) + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_SHOW_TIME];
                    m_TimeLabel.gameObject.SetActive(false);
                    m_OneButtonUI.SetActive(true);
                }
                else
                {
                    // Shows the remaining against the total free coin times, e.g. 2 of 5 gives the
                    // tip text followed by "2/5".
                    m_LeftFreeTime.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_FORMAT_TIP1] + m_data.M_FreeGTimes + "/" + m_data.M_AllFreeGTimes;
                    m_TimeLabel.gameObject.SetActive(true);
                    m_OneButtonUI.SetActive(false);
                }
            }
            else
            {
                float mTime = m_data.M_EndMTime;
                // Diamond has no free-times counter. Only a positive end time keeps the countdown.
                if (mTime > 0f)
                {
                    m_LeftFreeTime.text = CountDTimes(NiuDanData.NiuDanType.Diamond, mTime) + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_SHOW_TIME];
                    m_TimeLabel.gameObject.SetActive(false);
                    m_OneButtonUI.SetActive(true);
                }
                else
                {
                    m_LeftFreeTime.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_FORMAT_TIP2];
                    m_TimeLabel.gameObject.SetActive(true);
                    m_OneButtonUI.SetActive(false);
                }
            }

            // Refreshes about three times a second for as long as the coroutine runs.
            yield return new WaitForSeconds(0.3f);
        }
    }

    private string CountDTimes(NiuDanData.NiuDanType type, float time)
    {
        // The remaining seconds are the end time minus Time.time, rounded up. For example, 90061
        // seconds gives 25 hours, 1 minute and 1 second, shown as "25:01:01"; hours are not
        // wrapped at 24.
        int num = Mathf.CeilToInt(time - Time.time);
        int num2 = num / 3600;
        int num3 = num / 60 % 60;
        int num4 = num % 60;
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        // Once the time has passed, the negative remainder is written back. For example, an end
        // time of 100 at Time.time 101.2 stores -1, so the next tick in CountDownTimes sees a
        // non-positive end time and switches to the tip branch.
        if (num < 0)
        {
            if (type == NiuDanData.NiuDanType.Coin)
            {
                m_data.M_EndGTime = num;
            }
            else
            {
                m_data.M_EndMTime = num;
            }
        }
        // Pads each part below 10 with a leading zero, so 5 seconds becomes "05".
        if (num4 < 10)
        {
            text2 = "0" + num4;
        }
        else
        {
            text2 = num4.ToString();
        }
        if (num3 < 10)
        {
            text = "0" + num3;
        }
        else
        {
            text = num3.ToString();
        }
        if (num2 < 10)
        {
            text3 = "0" + num2;
        }
        else
        {
            text3 = num2.ToString();
        }
        return text3 + ":" + text + ":" + text2;
    }

    public void InitMainUI(NiuDanData.NiuDanType type)
    {
        // The enum's name forms each sprite name, e.g. Coin gives "Coin_bg" and "Coin_qian", so
        // the atlas needs these names for every type.
        m_MainUI[0].spriteName = type + "_bg";
        m_MainUI[1].spriteName = type + "_hou";
        m_MainUI[2].spriteName = type + "_qian";
        m_MainUI[3].spriteName = type + "_biaoti";
        m_MainUI[4].spriteName = type + "_qiu";
        m_MainUI[5].spriteName = type + "_qianqiu";
        // The help button, the data view and the third money counter appear only for Diamond. The
        // two right-side buttons switch with the type.
        m_HelpBtn.SetActive((type == NiuDanData.NiuDanType.Diamond));
        m_CoinRightBtn.SetActive((type == NiuDanData.NiuDanType.Coin));
        m_DiamondRightBtn.SetActive((type == NiuDanData.NiuDanType.Diamond));
        m_DataView.SetActive((type == NiuDanData.NiuDanType.Diamond));
        m_NCashUI.SetActive((type == NiuDanData.NiuDanType.Diamond));
    }

    public void EffectSwitch(bool active)
    {
        m_MainEffect.SetActive(active);
    }

    public void CloseMask()
    {
        StartCoroutine(PlayMaskAnim());
    }

    private System.Collections.IEnumerator PlayMaskAnim()
    {
        // Waits half a second before playing the mask animation. It fires the help and effect-on
        // events only after the animation stops.
        yield return new WaitForSeconds(0.5f);
        m_MaskAnim.Play();
        while (m_MaskAnim.isPlaying)
        {
            yield return 1;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_OPEN_HELP, new object[0]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH, new object[1] { true });
    }

    private bool JudgeClick()
    {
        // Every gated action goes through this check. While a request is pending, it shows a
        // prompt and refuses the click.
        if (m_bCanClick)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return false;
        }
        return true;
    }

    private void OnClickOneBtn()
    {
        OnClickBtn(NiuDanData.NiuDanKind.One);
    }

    private void OnClickTenBtn()
    {
        OnClickBtn(NiuDanData.NiuDanKind.Ten);
    }

    private void OnClickBtn(NiuDanData.NiuDanKind kind)
    {
        if (JudgeClick())
        {
            // The flag is set before the event fires, so a second click in the same frame is
            // already refused.
            m_bCanClick = true;
            // The kind travels as a byte, so listeners must unpack it as a byte.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICK, new object[1] { (byte)kind });
        }
    }

    private void OnClickAgain()
    {
        if (JudgeClick())
        {
            m_bCanClick = true;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKAGAIN, new object[0]);
        }
    }

    private void OnSelectItem(object content, Transform trans)
    {
        if (JudgeClick())
        {
            // Unlike the draw buttons, a try-on leaves m_bCanClick as it is, so it can be
            // repeated.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_TRY_ON, new object[1] { content });
        }
    }

    public void ShowAvatar(RoleInfo roleInfo)
    {
        SetGameObjectActive(m_RenderShow.gameObject, true, string.Empty);
        // Removed first so repeated previews keep one subscription; the handler removes itself on
        // the first mask click, and OnDestroy releases it.
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        PopupMask.MaskSelected += OnAvatarMaskClick;
        // The first preview creates and links a role. Later previews only re-equip the current
        // parts on MAIN_ROLE_1 of the same role.
        if (m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
            m_RoleGroup.AllowScale();
        }
        else
        {
            m_RoleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar.GetCurParts());
        }
    }

    private void OnAvatarMaskClick()
    {
        PopupMask.MaskSelected -= OnAvatarMaskClick;
        SetGameObjectActive(m_RenderShow.gameObject, false, string.Empty);
        // The role is deleted here and m_RoleGroup is cleared, so the next ShowAvatar creates a
        // new role.
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
            m_RoleGroup = null;
        }
    }

    private void OpenEgg()
    {
        // A tap during the open wait is ignored until OpenEggCoroutine clears m_isOpeningEgg.
        if (!m_isOpeningEgg)
        {
            StartCoroutine(OpenEggCoroutine());
        }
    }

    private System.Collections.IEnumerator OpenEggCoroutine()
    {
        m_isOpeningEgg = true;
        // The opening effect and the egg that is hidden depend on the kind stored in NiuDanData,
        // not on the kind passed to PlayAnim.
        if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
        {
            PlayEffect(NiuDanEffectConfig.EFT_ONE_OPEN, m_OneEggEffectParent, Vector3.zero);
            yield return new WaitForSeconds(1f);
            m_RewardOneEgg.SetActive(false);
        }
        else
        {
            PlayEffect(NiuDanEffectConfig.EFT_TEN_OPEN, m_TenOpenEffectParent, Vector3.zero);
            yield return new WaitForSeconds(1f);
            m_RewardTenEgg.SetActive(false);
        }
        // The again-cost label is filled here, after the egg opens, so it reflects the quan counts
        // after the draw.
        RewardBtnAgainCost();
        m_isOpenEgg = true;
        m_isOpeningEgg = false;
    }

    private void SkipOneAnim()
    {
        // Only takes effect while the BtnAnim stage polls this flag during the Jiazi animation.
        m_isSkipOneAnim = true;
    }

    private void OnClickRewardOneOk()
    {
        m_bAgainBtnAnim = false;
        // ResetRewardOne does not reset egg sprites, so the One path calls ResetEgg itself.
        // ResetRewardTen already does.
        ResetRewardOne();
        ResetEgg();
    }

    private void OnClickRewardTenOk()
    {
        m_bAgainBtnAnim = false;
        ResetRewardTen();
    }

    private void OnClickRewardOneAgain()
    {
        m_bAgainBtnAnim = false;
        ResetRewardOne();
        ResetEgg();
        // The reset runs first because it clears m_bCanClick. Otherwise JudgeClick inside
        // OnClickAgain would refuse the repeat.
        OnClickAgain();
    }

    private void OnClickRewardTenAgain()
    {
        m_bAgainBtnAnim = false;
        // Same order as the One path: clear the busy flag, then request again.
        ResetRewardTen();
        OnClickAgain();
    }

    public void OpenHelpPopup()
    {
        if (JudgeClick())
        {
            // Turns the main effect off before the popup opens. ResetRewardOne, ResetRewardTen and
            // PlayMaskAnim fire the event that turns it back on.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH, new object[1] { false });
            m_HelpPopup.Open();
        }
    }

    public void OpenShopPopup()
    {
        if (JudgeClick())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH, new object[1] { false });
            m_ShopPopup.Open();
        }
    }

    private void OnClickSpecial()
    {
        // Clearing m_bSpecial is what releases the SpecialAnim and ShowSpecialOneAnim waits in
        // PlayAnimYield.
        m_bSpecial = false;
        m_SpecialPermanentAnim.SetActive(false);
        SetGameObjectActive(m_SpecialShow, false, string.Empty);
    }

    public void ResetClickActive()
    {
        // Also hides the reward root that matches the stored kind.
        m_bCanClick = false;
        RewardActive(false);
    }

    public void ResetData()
    {
        // Unlike ResetClickActive, this changes no UI. It only clears the three state flags.
        m_bCanClick = false;
        m_bSpecial = false;
        m_bAgainBtnAnim = false;
    }

    public void PopupPromptDlg(LanguageKey languageKey)
    {
        PromptDlg.getInstance.initSimple(languageKey, -250f);
    }

    public void RefreshMoney()
    {
        M_GCashLabel.text = DataShortcut.GetMyDatail().M_GoldCash.ToString();
        M_MCashLabel.text = DataShortcut.GetMyDatail().M_DiamondCash.ToString();
        M_NCashLabel.text = DataShortcut.GetMyDatail().M_NiudanCash.ToString();
    }

    public void RefreshQuan(string spriteName, string count)
    {
        m_Quan.spriteName = spriteName;
        m_QuanCount.text = count;
    }

    public void RefreshCostMoney(NiuDanData.NiuDanType type)
    {
        SetCostIcon(type);
        SetCostLabel(type);
    }

    public void RefreshTimeUI()
    {
        M_TimeLabel.text = Singleton<GlobalManager>.instance.M_NiuDanActivityTime;
    }

    public void RefreshItemList(List<int> itemList)
    {
        // The selection callback is set before the grid is reset with the new list. An empty list
        // sets refreshCount to 0.
        m_GridIntContents.resourceGrid.ItemSelected = OnSelectItem;
        m_GridIntContents.intContents = itemList;
        m_GridIntContents.resourceGrid.Reset();
        m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
    }

    public void PlayAnim(List<NiuDanData.DoAnim> doAnim, NiuDanData.NiuDanKind kind, List<string> eggName, bool isResolve)
    {
        if (m_EggName == null)
        {
            m_EggName = new List<string>();
        }
        else
        {
            m_EggName.Clear();
        }
        // The field now refers to the caller's list, so later changes to that list show up in the
        // egg stages.
        m_EggName = eggName;
        StartCoroutine(PlayAnimYield(doAnim, kind, isResolve));
    }

    public void RefreshRewardShow(bool active)
    {
        SetGameObjectActive(m_RewardObj, active, string.Empty);
    }

    private void ShowRewardCardOne(NiuDanData.ItemInfo info)
    {
        // -1 for days or times marks the value as unused. SelectContent builds the text from the
        // same values.
        m_ItemConStarOne.SetItemInfo(info.itemcode, info.nDays, info.nTimes, string.Empty, SelectContent);
        m_RewardCardOne.SetActive(true);
        m_RewardOne.SetActive(true);
    }

    private Animation ShowSpecial(NiuDanData.ItemInfo info)
    {
        m_ItemConStarSpecial.SetItemInfo(info.itemcode, info.nDays, info.nTimes, string.Empty, SelectContent);
        // Sets m_bSpecial and returns the card animation, so a caller can wait on the animation
        // and on the flag separately.
        m_bSpecial = true;
        SetGameObjectActive(m_SpecialShow, true, string.Empty);
        m_SpecialPermanentAnim.SetActive(true);
        m_SpecialCardAnim.Play();
        return m_SpecialCardAnim;
    }

    private void CloseSpecial()
    {
        m_bSpecial = false;
        m_SpecialPermanentAnim.SetActive(false);
        SetGameObjectActive(m_SpecialShow, false, string.Empty);
    }

    private System.Collections.IEnumerator PlayAnimYield(List<NiuDanData.DoAnim> doAnim, NiuDanData.NiuDanKind kind, bool isResolve)
    {
        // Position of the next Ten card. ShowTenAnim increments it, and SpecialAnim uses it to
        // show the item at that position.
        int j = 0;
        // Ten-card positions whose item has a non-zero resolveItemcode, collected for a later
        // ShowTenResolveAnim stage.
        List<int> resolveIndex = new List<int>();
        foreach (NiuDanData.DoAnim anim in doAnim)
        {
            // The share button is hidden at every stage start and shown again only by the stages
            // that end a reveal.
            m_ButtonShare.SetActive(false);
            Debug.LogError(anim);
            m_PopupClose.enabled = false;
            switch (anim)
            {
                case NiuDanData.DoAnim.BtnAnim:
                    if (kind == NiuDanData.NiuDanKind.One)
                    {
                        // When m_bAgainBtnAnim is set, no new Jiazi animation starts, and the loop
                        // below waits only on one already playing.
                        if (!m_bAgainBtnAnim)
                        {
                            m_JiaZiAnim["Niudan_Jiazi"].speed = 1f;
                            m_JiaZiAnim.Play();
                            m_isSkipOneAnim = false;
                            m_BGBoxCollider.enabled = true;
                        }
                        while (m_JiaZiAnim.isPlaying)
                        {
                            if (m_isSkipOneAnim)
                            {
                                // Skipping freezes the clip at its start instead of stopping it,
                                // then leaves the loop at once.
                                m_JiaZiAnim["Niudan_Jiazi"].speed = 0f;
                                m_JiaZiAnim["Niudan_Jiazi"].normalizedTime = 0f;
                                break;
                            }

                            yield return 1;
                        }
                        // The collider stays on only for the wait above, whether it ended normally
                        // or by a skip.
                        m_BGBoxCollider.enabled = false;
                    }
                    else
                    {
                        // The Ten kind has no skip. It runs the tween and two effects over a fixed
                        // 3.3 seconds (1.5 + 0.8 + 1).
                        m_TweenPao.enabled = true;
                        yield return new WaitForSeconds(1.5f);
                        PlayEffect(NiuDanEffectConfig.EFT_PAO, m_PaoEffectParent, Vector3.zero);
                        yield return new WaitForSeconds(0.8f);
                        PlayEffect(NiuDanEffectConfig.EFT_YANHUA, m_PaoEffectParent, Vector3.zero);
                        yield return new WaitForSeconds(1f);
                        m_TweenPao.Reset();
                        // After the reset, the tweened object is put back at local (0, -200, 0)
                        // for the next draw.
                        m_TweenPao.transform.localPosition = new Vector3(0, -200, 0);
                    }
                    System.Action act = () =>
                    {
                        m_IsRewardFinish = true;
                    };
                    // Both kinds then wait for the reward item system to call back before the next
                    // stage.
                    SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(act, true);
                    while (!m_IsRewardFinish)
                    {
                        yield return 1;
                    }
                    m_IsRewardFinish = false;
                    break;
                case NiuDanData.DoAnim.EggAnim:
                    // Set true and then false around the egg setup. The wait below ends only when
                    // OpenEggCoroutine sets it true after the player opens the egg.
                    m_isOpenEgg = true;
                    RefreshRewardShow(true);
                    if (kind == NiuDanData.NiuDanKind.One)
                    {
                        m_OneClickTip.alpha = 0;
                        m_RewardOneEgg.SetActive(true);
                        // Index -1 selects the single-egg effect parent. The One kind uses only
                        // the first egg name.
                        PlayEggEffect(-1, m_EggName[0]);
                        m_EggSprite.spriteName = m_EggName[0];
                        m_OneClickTip.alpha = 1;
                    }
                    else
                    {
                        m_TenClickTip.alpha = 0;
                        m_RewardTenEgg.SetActive(true);
                        // The egg count comes from the name list, which m_TenEggSprite and
                        // m_TenEggEffectParent must both cover.
                        for (int i = 0; i < m_EggName.Count; i++)
                        {
                            PlayEggEffect(i, m_EggName[i]);
                            m_TenEggSprite[i].spriteName = m_EggName[i];
                        }
                        m_TenClickTip.alpha = 1;
                    }
                    m_isOpenEgg = false;
                    while (!m_isOpenEgg)
                    {
                        yield return 1;
                    }
                    break;
                case NiuDanData.DoAnim.SpecialAnim:
                    // Shows the item at the current Ten position and holds every later stage until
                    // the player dismisses the special view.
                    ShowSpecial(m_data.RewardItemInfoList[j]);
                    while (m_bSpecial)
                    {
                        yield return 1;
                    }
                    break;
                case NiuDanData.DoAnim.ShowSpecialOneAnim:
                    // The special card plays first. The normal One card follows, and the stage
                    // ends only after the special view is dismissed and closed.
                    Animation animSpec = ShowSpecial(m_data.RewardItemInfoList[0]);
                    while (animSpec.isPlaying)
                    {
                        yield return 1;
                    }
                    ShowRewardCardOne(m_data.RewardItemInfoList[0]);
                    m_CardOneAnim.Play();
                    while (m_CardOneAnim.isPlaying)
                    {
                        yield return 1;
                    }
                    // When a resolve stage follows, the buttons stay hidden, because
                    // ShowOneResolveAnim shows them after its swap.
                    if (!isResolve)
                    {
                        m_RewardOneButton.SetActive(true);
                    }
                    while (m_bSpecial)
                    {
                        yield return 1;
                    }
                    CloseSpecial();
                    break;
                case NiuDanData.DoAnim.ShowOneAnim:
                    // Shows the reward root for the stored kind before filling the single card.
                    RewardActive(true);
                    ShowRewardCardOne(m_data.RewardItemInfoList[0]);
                    PlayEffect(NiuDanEffectConfig.EFT_ONE_CARD, m_CardOneAnim.transform, NiuDanEffectConfig.ONE_CARD_EFT_POS);
                    m_CardOneAnim.Play();
                    while (m_CardOneAnim.isPlaying)
                    {
                        yield return 1;
                    }
                    if (!isResolve)
                    {
                        m_RewardOneButton.SetActive(true);
                        m_ButtonShare.SetActive(true);
                    }
                    break;
                case NiuDanData.DoAnim.ShowTenAnim:
                    // The Ten reward root is shown only on the first card. Later cards reuse it.
                    if (j == 0)
                    {
                        m_RewardTen.SetActive(true);
                    }
                    RewardActive(true);
                    NiuDanData.ItemInfo itemInfo = m_data.RewardItemInfoList[j];
                    m_ItemConStarTen[j].SetItemInfo(itemInfo.itemcode, itemInfo.nDays, itemInfo.nTimes, string.Empty, SelectContent);
                    M_CardTen[j].SetActive(true);
                    // An item with both days and times at -1 gets the extra card effect.
                    if (itemInfo.nDays == -1 && itemInfo.nTimes == -1)
                    {
                        PlayEffect(NiuDanEffectConfig.EFT_TEN_CARD, M_CardTen[j].transform, NiuDanEffectConfig.TEN_CARD_EFT_POS);
                    }
                    M_TenAnimation[j].Play();
                    // Resolve positions are only recorded here. The swap happens in a later
                    // ShowTenResolveAnim stage.
                    if (itemInfo.resolveItemcode != 0)
                    {
                        resolveIndex.Add(j);
                    }
                    while (M_TenAnimation[j].isPlaying)
                    {
                        yield return 1;
                    }
                    j++;
                    // The buttons appear after the tenth card, unless a resolve stage will show
                    // them after its swap.
                    if (j >= 10 && !isResolve)
                    {
                        m_ButtonShare.SetActive(true);
                        m_RewardTenButton.SetActive(true);
                    }
                    break;
                case NiuDanData.DoAnim.ShowOneResolveAnim:
                    // The One resolve replaces the card's item with resolveItemcode and
                    // resolveTimes, with days -1, so SelectContent shows "×times".
                    itemInfo = m_data.RewardItemInfoList[0];
                    yield return new WaitForSeconds(1f);
                    PlayEffect(NiuDanEffectConfig.EFT_FENJIE, m_CardOneAnim.transform, Vector3.zero);
                    m_ItemConStarOne.SetItemInfo(itemInfo.resolveItemcode, -1, itemInfo.resolveTimes, string.Empty, SelectContent);
                    yield return new WaitForSeconds(0.5f);
                    m_RewardOneButton.SetActive(true);
                    m_ButtonShare.SetActive(true);
                    break;
                case NiuDanData.DoAnim.ShowTenResolveAnim:
                    yield return new WaitForSeconds(1f);
                    // Every recorded position gets the resolve effect and its new item in the same
                    // frame, after one shared one-second wait.
                    foreach (int index in resolveIndex)
                    {
                        itemInfo = m_data.RewardItemInfoList[index];
                        PlayEffect(NiuDanEffectConfig.EFT_FENJIE, M_CardTen[index].transform, NiuDanEffectConfig.TEN_CARD_EFT_POS);
                        m_ItemConStarTen[index].SetItemInfo(itemInfo.resolveItemcode, -1, itemInfo.resolveTimes, string.Empty, SelectContent);
                    }
                    yield return new WaitForSeconds(0.5f);
                    m_RewardTenButton.SetActive(true);
                    m_ButtonShare.SetActive(true);
                    break;
            }

            // Re-enabled here only after the stage's waits have finished.
            m_PopupClose.enabled = true;
        }
    }

    private void RewardActive(bool active)
    {
        // Chooses the reward root from the kind stored in NiuDanData.
        if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
        {
            m_RewardOne.SetActive(active);
        }
        else
        {
            m_RewardTen.SetActive(active);
        }
    }

    private void ResetEgg()
    {
        // Puts the single egg and all ten egg sprites back to the same "niudan00" name.
        m_EggSprite.spriteName = "niudan00";
        foreach (UISprite eggSprite in m_TenEggSprite)
        {
            eggSprite.spriteName = "niudan00";
        }
    }

    private void ResetRewardOne()
    {
        // Returns pooled effects first, then clears the busy flag so the next draw can be
        // requested.
        DespawnEffect();
        m_bCanClick = false;
        m_RewardCardOne.SetActive(false);
        m_RewardOneButton.SetActive(false);
        m_RewardOne.SetActive(false);
        RefreshRewardShow(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH, new object[1] { true });
    }

    private void ResetRewardTen()
    {
        DespawnEffect();
        m_bCanClick = false;
        // Always hides exactly ten cards, matching the count at which ShowTenAnim reveals the
        // buttons.
        for (int i = 0; i < 10; i++)
        {
            M_CardTen[i].SetActive(false);
        }
        m_RewardTenButton.SetActive(false);
        m_RewardTen.SetActive(false);
        ResetEgg();
        RefreshRewardShow(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH, new object[1] { true });
    }

    private void RewardBtnAgainCost()
    {
        // The One again-cost shows "1" when a quan will be used.
        string text = 1.ToString();
        switch (m_data.CurNiuDanType)
        {
            case NiuDanData.NiuDanType.Coin:
                if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
                {
                    // A positive coin quan count uses icon set 3 and "1"; otherwise icon set 1 and
                    // the coin price. For example, CoinQuanNum 0 with GCash 100 shows 100.
                    if (m_data.CoinQuanNum > 0)
                    {
                        SetCostIconAlpha(3);
                        m_RewardOneBtnAgainCost.text = text;
                    }
                    else
                    {
                        SetCostIconAlpha(1);
                        m_RewardOneBtnAgainCost.text = m_data.GCash.ToString();
                    }
                }
                else
                {
                    SetCostIconAlpha(5);
                    // Ten needs at least ten quan. For example, 12 shows "10"; 9 falls back to
                    // GetTenPrice. Icon set 5 makes the matching choice for the icon.
                    m_RewardTenBtnAgainCost.text = (m_data.CoinQuanNum >= 10) ? "10" : m_data.GetTenPrice();
                }
                break;
            case NiuDanData.NiuDanType.Diamond:
                if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
                {
                    if (m_data.DiamondQuanNum > 0)
                    {
                        SetCostIconAlpha(4);
                        m_RewardOneBtnAgainCost.text = text;
                    }
                    else
                    {
                        SetCostIconAlpha(2);
                        m_RewardOneBtnAgainCost.text = m_data.MCash.ToString();
                    }
                }
                else
                {
                    SetCostIconAlpha(6);
                    m_RewardTenBtnAgainCost.text = (m_data.DiamondQuanNum >= 10) ? "10" : m_data.GetTenPrice();
                }
                break;
        }
    }

    private string SelectContent(int itemCode, int days, int times)
    {
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
        // An unknown item code gives an empty name, but the suffixes are still added.
        string content = (itemInformation == null) ? string.Empty : Singleton<ItemInformationManager>.instance[itemCode].itemName;
        // -1 marks an unused value. Both -1 gives the name alone. Days 7 with times -1 gives "Name
        // 7" plus the language suffix. Days -1 with times 5 gives "Name ×5". Both set gives the
        // name alone.
        if (days == -1 && times == -1)
        {
        }
        else if (times == -1)
        {
            content = content + " " + days + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
        }
        else if (days == -1)
        {
            content = content + " ×" + times;
        }
        return content;
    }

    private void SetCostIcon(NiuDanData.NiuDanType type)
    {
        NiuDanData niuDanData = DataShortcut.M_NiuDanData;
        // Both cost icons switch by type, and each has a quan icon twin whose alpha the lines
        // below set.
        m_OneIconCost.spriteName = ((type == NiuDanData.NiuDanType.Coin) ? "G_Icon_Coin" : "G_Icon2_Diamond");
        m_TenIconCost.spriteName = ((type == NiuDanData.NiuDanType.Coin) ? "G_Icon_Coin" : "G_Icon2_Diamond");
        m_OneQuanIconCost.spriteName = ((type == NiuDanData.NiuDanType.Coin) ? "iconJinBiiNiuDanJuan" : "iconZuanShiNiuDanJuan");
        m_TenQuanIconCost.spriteName = ((type == NiuDanData.NiuDanType.Coin) ? "iconJinBiiNiuDanJuan" : "iconZuanShiNiuDanJuan");
        m_QuanIconTen.spriteName = ((type == NiuDanData.NiuDanType.Coin) ? "iconJinBiiNiuDanJuan" : "iconZuanShiNiuDanJuan");
        if (type == NiuDanData.NiuDanType.Coin)
        {
            M_TenPrice.transform.localPosition = new Vector3(M_TenPrice.transform.localPosition.x, -230f, M_TenPrice.transform.localPosition.z);
            // A single draw needs one quan and a ten draw needs ten, so each price shows either
            // the money icon or the quan icon. Alpha 0 hides the other.
            m_OneIconCost.alpha = ((niuDanData.CoinQuanNum > 0) ? 0 : 1);
            m_TenIconCost.alpha = ((niuDanData.CoinQuanNum >= 10) ? 0 : 1);
            m_OneQuanIconCost.alpha = ((niuDanData.CoinQuanNum <= 0) ? 0 : 1);
            m_TenQuanIconCost.alpha = ((niuDanData.CoinQuanNum >= 10) ? 1 : 0);
        }
        else
        {
            m_OneIconCost.alpha = ((niuDanData.DiamondQuanNum > 0) ? 0 : 1);
            m_TenIconCost.alpha = ((niuDanData.DiamondQuanNum >= 10) ? 0 : 1);
            m_OneQuanIconCost.alpha = ((niuDanData.DiamondQuanNum <= 0) ? 0 : 1);
            m_TenQuanIconCost.alpha = ((niuDanData.DiamondQuanNum >= 10) ? 1 : 0);
            // The discount mark and the lower price position are used only when a before-price
            // text exists and fewer than ten diamond quan are held.
            if (!string.IsNullOrEmpty(m_data.GetTenBeforePrice()) && m_data.DiamondQuanNum < 10)
            {
                m_Discount.alpha = 1f;
                M_TenPrice.transform.localPosition = new Vector3(M_TenPrice.transform.localPosition.x, -239.2f, M_TenPrice.transform.localPosition.z);
            }
            else
            {
                m_Discount.alpha = 0f;
                M_TenPrice.transform.localPosition = new Vector3(M_TenPrice.transform.localPosition.x, -230f, M_TenPrice.transform.localPosition.z);
            }
        }
    }

    private void SetCostLabel(NiuDanData.NiuDanType type)
    {
        M_TenBeforePrice.text = string.Empty;
        if (type == NiuDanData.NiuDanType.Coin)
        {
            M_OnePrice.text = ((m_data.CoinQuanNum > 0) ? "1" : m_data.GCash.ToString());
            // The coin ten price is nine times the single price, e.g. GCash 100 shows "900". Ten
            // or more quan shows "10".
            M_TenPrice.text = ((m_data.CoinQuanNum >= 10) ? "10" : (m_data.GCash * 9).ToString());
        }
        else
        {
            M_OnePrice.text = ((m_data.DiamondQuanNum > 0) ? "1" : m_data.MCash.ToString());
            M_TenPrice.text = ((m_data.DiamondQuanNum >= 10) ? "10" : m_data.GetTenPrice());
            // The before-price is cleared when quan will be used, so SetCostIcon's non-empty check
            // also depends on the quan count.
            M_TenBeforePrice.text = ((m_data.DiamondQuanNum >= 10) ? string.Empty : m_data.GetTenBeforePrice());
        }
    }

    private void SetCostIconAlpha(int index)
    {
        // Sets 1 to 4 choose exactly one of the four One again-cost icons. Sets 5 and 6 handle the
        // Ten icons by type and quan count.
        switch (index)
        {
            case 1:
                m_GIconOne.alpha = 1f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 2:
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 1f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 3:
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 1f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 4:
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 1f;
                break;
            case 5:
                m_MIconTen.alpha = 0f;
                // The Coin Ten set hides the diamond icon and shows the coin or quan icon, with
                // ten quan as the threshold.
                if (m_data.CoinQuanNum >= 10)
                {
                    m_GIconTen.alpha = 0f;
                    m_QuanIconTen.alpha = 1f;
                }
                else
                {
                    m_GIconTen.alpha = 1f;
                    m_QuanIconTen.alpha = 0f;
                }
                break;
            case 6:
                m_GIconTen.alpha = 0f;
                if (m_data.DiamondQuanNum >= 10)
                {
                    m_MIconTen.alpha = 0f;
                    m_QuanIconTen.alpha = 1f;
                }
                else
                {
                    m_MIconTen.alpha = 1f;
                    m_QuanIconTen.alpha = 0f;
                }
                break;
        }
    }

    private void OpenGaiLvPanel()
    {
        if (JudgeClick())
        {
            m_GaiLvPanel.SetActive(true);
        }
    }

    private void CloseGaiLvPanel()
    {
        m_GaiLvPanel.SetActive(false);
    }

    public void OpenGameHelp()
    {
        if (JudgeClick())
        {
            m_GameHelpPopup.Open();
        }
    }

    private void OnTipsClick()
    {
        if (JudgeClick())
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(17, "Notice", 0f);
        }
    }

    public void OnEffectInitFinished(GameObject asset, params object[] objs)
    {
        // The effect name arrives as the first extra argument and must be a string.
        string effectName = (string)objs[0];
        // The source asset is deactivated, then spawned once and despawned at once through the
        // pool, so the pool holds an instance before PlayEffect needs one.
        asset.SetActive(false);
        Transform pooledEffect = PoolManager.Pools["NiudanEffect"].Spawn(asset.transform);
        PoolManager.Pools["NiudanEffect"].Despawn(pooledEffect);
        // Dictionary.Add throws on a repeated name, so each effect is expected to be registered
        // only once.
        effectDic.Add(effectName, asset);
    }

    private void PlayEffect(string effectName, Transform parent, Vector3 pos)
    {
        // Indexing throws KeyNotFoundException if the effect was not registered by
        // OnEffectInitFinished.
        GameObject effectAsset = effectDic[effectName];
        Transform effect = PoolManager.Pools["NiudanEffect"].Spawn(effectAsset.transform);
        // Moved to the "Dialog1" layer, then parented with a local position and unit scale so it
        // follows its anchor.
        CommonUtil.ChangeLayer(effect, "Dialog1");
        effect.parent = parent;
        effect.localPosition = pos;
        effect.localScale = Vector3.one;
        effect.gameObject.SetActive(true);
        // Recorded so that DespawnEffect can return it, whichever reveal stage spawned it.
        delEffect.Add(effect);
    }

    private void PlayEggEffect(int index, string eggName)
    {
        string effectName = string.Empty;
        // Maps the three known egg sprite names to their effect keys.
        switch (eggName)
        {
            case "niudan01":
                effectName = NiuDanEffectConfig.EFT_LAN;
                break;
            case "niudan02":
                effectName = NiuDanEffectConfig.EFT_ZI;
                break;
            case "niudan03":
                effectName = NiuDanEffectConfig.EFT_CHENG;
                break;
        }
        // -1 selects the single-egg parent; any other index selects that Ten egg's parent.
        PlayEffect(effectName, (index != -1) ? m_TenEggEffectParent[index] : m_OneEggEffectParent, NiuDanEffectConfig.EGG_EFT_POS);
    }

    public void DespawnEffect()
    {
        // Each effect is hidden and moved back under the pool's transform before it is despawned,
        // so it no longer sits under a card.
        foreach (Transform effect in delEffect)
        {
            effect.gameObject.SetActive(false);
            effect.parent = PoolManager.Pools["NiudanEffect"].transform;
            PoolManager.Pools["NiudanEffect"].Despawn(effect);
        }
        // The list is emptied so the next draw starts with no tracked effects.
        delEffect.Clear();
    }

    private void OnRechargeBtnClick()
    {
        if (JudgeClick())
        {
            m_PopupRecharge.Open();
        }
    }
}
