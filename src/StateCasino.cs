/*
 * Runs a prize-wheel screen whose spins, highlights and table changes are replayed from the
 * CasinoData entries in turnInfoList. The public Refresh methods read CasinoData to redraw prices,
 * tickets, progress bar, rank and countdowns, and two of them start the single or ten-spin roll. A
 * single spin goes from the roll's end event through TurnOneOver, a rank light or blink,
 * OneCartoonBlinkOver and ClickOverOneCartoon; a change to the Gold table plays the star effect
 * and then an item-drop tween chain. A ten spin goes from CartoonTenOver through alternating
 * LocateTenLight and lightCartoonOver calls that step ten_RollIndex through the list, and ends in
 * turnTenLightOver; a screen tap skips ahead. Button colliders are turned off when a spin starts
 * and back on when its sequence ends. The string-named coroutines must be started by name because
 * the skip handler stops them by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StateCasino : BaseView
{

    /// <summary>
    /// Found by tag on every access, so an object tagged "Waiting" with at least one child must
    /// exist whenever LateUpdate runs.
    /// </summary>
    private GameObject PanelWaitting
    {
        get
        {
            return GameObject.FindWithTag("Waiting").transform.GetChild(0).gameObject;
        }
    }

    public GameObject tenWordTip;
    public StateCasinoTurnRoll rollOne;
    public StateCasinoTurnRoll rollTen;

    public GameObject exchangeOneObject;
    public GameObject exchangeTenObject;
    public UILabel exchangeCountLabel;

    public GameObject rollTableSkin;
    public GameObject starLight;
    public Animation starLightAnimation;

    public UISprite startLight_Sprite;
    public TweenAlpha startLight_TweenAlpha;

    /// <summary>
    /// Tells WaitAndPrint which spin started the gold effect: true makes it read turnInfoList[0]
    /// and start the item drop, false makes it read the entry at ten_RollIndex.
    /// </summary>
    private bool _isTurnOneParticle = true;

    /// <summary>
    /// Delay before each ten-spin highlight starts and again before it is cleared, so each step
    /// lasts about twice this value.
    /// </summary>
    public float lightTenGapTime = 1f;

    /// <summary>
    /// How long a rank 2 or 3 light stays on after a single spin before the result is shown.
    /// </summary>
    public float lightOneSpecialGapTime = 1f;

    /// <summary>
    /// Total length of the gold star effect; the table turns gold turnToGold_ShiftTime seconds in,
    /// e.g. with 4 and 1.5 the switch comes after 1.5 s and the effect ends 2.5 s later.
    /// </summary>
    public float particleWaitTime = 4f;
    public float turnToGold_ShiftTime = 1.5f;

    public TweenRoll turnOneCost;
    public TweenRoll turnTenCost;

    public UISprite turnOneFree;
    public GameObject turnOneFreeBg;
    public GameObject turnTenCountObject;



    public GameObject[] rewardsArray;
    public UILabel[] rewardsLabelArray;
    public GameObject[] rewardLightsArray;
    public ResourceLoad[] rollTableIcon;
    public UISprite[] rollTableGridBg;


    public GameObject lightObject;
    public GameObject[] Rank2LightArray;
    public GameObject[] Rank3LightArray;



    public TweenPosition[] winnerGridTweenArray;

    public UIButtonTween[] winnerGridButtonTween;
    public TweenScale[] dropIconTween;

    /// <summary>
    /// Position in itemDiffrentBetween of the icon whose drop tween is playing; itemDropHabdle
    /// advances it and resets it to 0 after the last icon.
    /// </summary>
    public int dropIconIndex = 0;
    public UIButtonTween turnLight;
    public TweenPosition blinkTween;

    public AnimationCurve roolTableCurve;

    public UITexture bgRight;
    public UITexture bgLeft;
    public UITexture bgRight_Gold;
    public UITexture bgLeft_Gold;
    public UISprite frontCircle;
    public UISprite backCircle;

    public UISprite rectBgRight;
    public UISprite rectBgLeft;
    public UISprite centerStar;
    public UISprite bg2;
    public bool steeperCurves = false;
    public BoxCollider rankDetailBtn;
    public BoxCollider imageButtonOne;
    public BoxCollider imageButtonTen;
    public BoxCollider addBtn;
    public BoxCollider returnButton;

    public GameObject particleStar;
    public UISprite[] skin;
    public GameObject[] goldBorders;

    private int cur_gridIndex = 0;

    public float timeDelta = 0;//时间特效
    public float offset = 0;

    private int tatalGrid = 0;//基Scene中格子总数

    public int laps = 11;

    public GameObject winOneDialog;
    public GameObject winTenDialog;
    public GameObject rankDetailDialog;
    public StateCasinoWinOne winOneScript;
    public StateCasinoWinTen winTenScript;

    private bool isPause = true;

    public UISlider sliderBar;
    public UILabel barWordTip;
    public float factor = 0.5f;
    public float totalTime = 7f;

    public UILabel mCash;
    public UILabel myRanking;
    public UILabel myNickName;
    public UILabel myCount;

    public UILabel remindTime;
    public UILabel activeRemideTime;
    /// <summary>
    /// Holds the padded cooldown text while the free-spin cooldown runs, and "0" once it has
    /// reached zero.
    /// </summary>
    public string remindTimeString = "";

    public GameObject m_Tips;

    /// <summary>
    /// Totals for a Normal and a Gold table, read once in Start; SetRightBar uses them as the
    /// progress bar's denominator.
    /// </summary>
    private int _commonTableTimes = 0;
    private int _GoldTableTimes = 0;



    /// <summary>
    /// Both countdowns measure elapsed time from _ini_Time, which only RefreshTurnTableTime sets.
    /// </summary>
    private int _curUI_remainTime;
    private int _curUI_activityTime;
    private int _ini_Time;

    /// <summary>
    /// Index into turnInfoList during ten-spin playback; LocateTenLight reads the entry here for
    /// the bar and then the next entry for the winning grid.
    /// </summary>
    private int ten_RollIndex = 1;

    /// <summary>
    /// Stays true until the first bar preview; while true, a preview for spendsTimes 0 to 2 uses
    /// the current table type instead of next_tableType.
    /// </summary>
    private bool isFirstClick = true;

    /// <summary>
    /// Original skin sprite names, cached so RefreshTurnTableType can add or drop the gold suffix
    /// without it building up.
    /// </summary>
    private string[] skinNames;
    public string skinGoldSuffix = "_Gold";



    /// <summary>
    /// Fills skinNames before any RefreshTurnTableType call can read it, after announcing the
    /// opened view with this instance.
    /// </summary>
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_VIEW_OPEN, this);


        skinNames = new string[skin.Length];

        for (int i = 0; i != skin.Length; i++)
        {
            UISprite sprite = skin[i];
            skinNames[i] = sprite.spriteName;
        }

    }

    /// <summary>
    /// Subscribes to the roll and dialog events that drive both spin sequences; OnDestroy removes
    /// the same four handlers.
    /// </summary>
    void Start()
    {
        _commonTableTimes = Singleton<GlobalManager>.instance.commonTableTimes;
        _GoldTableTimes = Singleton<GlobalManager>.instance.goldTableTimes;

        // The single and ten-spin prices become the target values of the two cost tweens.
        turnOneCost.changeTo = Singleton<GlobalManager>.instance.casinoZhuanpanPrice;
        turnTenCost.changeTo = Singleton<GlobalManager>.instance.casinoZhuanpanConprice;

        rollOne.turnCartoonOver += TurnOneOver;
        rollTen.turnCartoonOver += CartoonTenOver;

        winOneScript.ClickWinOneCartoon += ClickOverOneCartoon;
        winTenScript.ClickTenCartoonOver += ClickCartoonTenHandle;
    }


    /// <summary>
    /// Announces the closed view and unsubscribes, so the rolls and dialogs no longer call into
    /// this object.
    /// </summary>
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_VIEW_CLOSE, this);

        rollOne.turnCartoonOver -= TurnOneOver;
        rollTen.turnCartoonOver -= CartoonTenOver;

        winOneScript.ClickWinOneCartoon -= ClickOverOneCartoon;
        winTenScript.ClickTenCartoonOver -= ClickCartoonTenHandle;
    }

    /// <summary>
    /// Hands the waiting panel to the socket every frame; it looks the panel up by tag each time.
    /// </summary>
    void LateUpdate()
    {
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaitting);
    }

    /// <summary>
    /// Arguments are ignored; only the static scene flag is set.
    /// </summary>
    public void RefreshHideScene(params object[] objs)
    {
        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// Redraws the whole panel from turnInfoList[0], so the list must have at least one entry.
    /// </summary>
    public void RefreshEnterPanel(params object[] objs)
    {

        var tableInfo = GetCasinoData().turnInfoList[0];
        RefreshTurnTableType(tableInfo.tableType);
        SetAllRoolTableIcon(tableInfo.tableType);
        SetRightBar(tableInfo.spendsTimes, tableInfo.tableType);

        RefreshCash(DataShortcut.GetMyDatail().M_DiamondCash);
        RefreshExchangeItemCount();
    }

    public void RefreshMyRankSelf(params object[] objs)
    {
        SetMyRankInfo(GetCasinoData().rank_self_ranking, GetCasinoData().rank_self_nickName, GetCasinoData().rank_self_cost);
    }

    /// <summary>
    /// The preview runs first, turning off the buttons and showing the next spin's bar value; when
    /// the roll finishes, its event calls TurnOneOver.
    /// </summary>
    public void RefreshTurnOne(params object[] objs)
    {
        CartoonOnePreView();
        rollOne.StartOnce();
    }

    /// <summary>
    /// Resets ten-spin state and turns off the buttons before the roll; when it finishes, its event
    /// calls CartoonTenOver.
    /// </summary>
    public void RefreshTurnTen(params object[] objs)
    {
        StartTen();
        rollTen.StartOnce();
    }

    public void RefreshCash(int m)
    {
        mCash.text = m.ToString();
    }

    /// <summary>
    /// A positive updateTime means the free spin is cooling down: the countdown label and the free
    /// background show, the free marker hides, and a ticket (one or more) replaces the price.
    /// </summary>
    public void RefreshTurnTableTime(params object[] objs)
    {

        _curUI_remainTime = GetCasinoData().updateTime;

        if (_curUI_remainTime > 0)
        {
            if (!remindTime.gameObject.activeSelf)
            {
                remindTime.gameObject.SetActive(true);
            }

            if (turnOneFree.gameObject.activeSelf)
            {
                turnOneFree.transform.gameObject.SetActive(false);
            }

            if (!turnOneFreeBg.gameObject.activeSelf)
            {
                turnOneFreeBg.transform.gameObject.SetActive(true);
            }

            if (SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData().exchangeItemCount >= 1)
            {
                exchangeOneObject.SetActive(true);
                turnOneCost.transform.gameObject.SetActive(false);
            }
            else
            {
                if (!turnOneCost.gameObject.activeSelf)
                {
                    turnOneCost.transform.gameObject.SetActive(true);
                }
            }
        }

        // Time rounded up to whole seconds, e.g. 12.3 becomes 13; the countdowns subtract later
        // rounded times from this base.
        _ini_Time = Mathf.CeilToInt(Time.time);

        // Each call starts another loop; a non-positive time makes its first tick mark the free
        // spin as ready.
        StartCoroutine(FormatDiamondUpdateTime());

    }

    /// <summary>
    /// Normal and Gold swap background alphas and sprite names; any other type leaves them as they
    /// are and uses no suffix.
    /// </summary>
    private void RefreshTurnTableType(CasinoData.TurnTableType type)
    {
        string suffix = string.Empty;

        if (type == CasinoData.TurnTableType.Normal)
        {
            bgRight.alpha = 1;
            bgLeft.alpha = 1;
            bgRight_Gold.alpha = 0;
            bgLeft_Gold.alpha = 0;
            backCircle.spriteName = "houjing";
            rectBgRight.spriteName = "jdtdiban";
            rectBgLeft.spriteName = "jdtdiban";
            bg2.spriteName = "bg2";
            suffix = string.Empty;
        }
        else if (type == CasinoData.TurnTableType.Gold)
        {
            bgRight.alpha = 0;
            bgLeft.alpha = 0;
            bgRight_Gold.alpha = 1;
            bgLeft_Gold.alpha = 1;
            backCircle.spriteName = "houjing_Gold";
            rectBgRight.spriteName = "jdtdiban_Gold";
            rectBgLeft.spriteName = "jdtdiban_Gold";
            bg2.spriteName = "bg2_Gold";
            suffix = skinGoldSuffix;
        }


        // Names are rebuilt from the cache, so a cached name X becomes X_Gold on a Gold table and
        // back to X on Normal.
        for (int i = 0; i != skin.Length; i++)
        {
            UISprite sprite = skin[i];
            sprite.spriteName = skinNames[i] + suffix;
        }

        // Gold borders show only on a Gold table.
        foreach (GameObject obj in goldBorders)
        {
            obj.SetActive(type == CasinoData.TurnTableType.Gold);
        }

    }
    /// <summary>
    /// Turns the five button colliders off during animations so no new spin request, rank view, add
    /// or leave can interrupt them.
    /// </summary>
    private void SetButtonColliderState(bool state)
    {
        rankDetailBtn.enabled = state;
        imageButtonOne.enabled = state;
        imageButtonTen.enabled = state;
        addBtn.enabled = state;
        returnButton.enabled = state;
    }

    /// <summary>
    /// Fills a localized template with the current and total counts; any table type but Normal or
    /// Gold gives an empty string.
    /// </summary>
    private string RefreshTableTip(CasinoData.TurnTableType curTableType, int curTimes, int totalTimes)
    {
        string format = string.Empty;

        if (curTableType == CasinoData.TurnTableType.Normal)
        {
            format = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_NORMAL], curTimes, totalTimes);

        }
        else if (curTableType == CasinoData.TurnTableType.Gold)
        {
            format = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_GOLD], curTimes, totalTimes);
        }
        return format;
    }

    /// <summary>
    /// The notice has only an OK button, and its callback leaves the screen.
    /// </summary>
    public void ShowOutDialog(params object[] objs)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("", UserMgr.getInstance.languageReader[LanguageKey.CASINO_ENDNOTICE], NoticeDlgState.STATE_OK_ONLY,
        OnClickBackStateCommunityHall,
         false, "", null, null);
    }

    private CasinoData GetCasinoData()
    {
        return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
    }

    /// <summary>
    /// Starts the event countdown; it uses the _ini_Time baseline set by RefreshTurnTableTime.
    /// </summary>
    public void RefreshActiveRemindTime(params object[] objs)
    {
        _curUI_activityTime = GetCasinoData().activeRemindTime;

        StartCoroutine(FormatActivityTime());
    }

    /// <summary>
    /// Chooses between tickets, price and free marker from the ticket count and the cooldown state;
    /// whatever RefreshTurnTableTime and the countdown last set must already be in place.
    /// </summary>
    public void RefreshExchangeItemCount()
    {
        exchangeCountLabel.text = GetCasinoData().exchangeItemCount.ToString();


        if (GetCasinoData().exchangeItemCount >= 1)
        {
            // While the free spin is ready only its marker shows; during the cooldown the ticket
            // replaces the price.
            if (turnOneFree.gameObject.activeSelf)
            {
                exchangeOneObject.SetActive(false);
                turnOneCost.gameObject.SetActive(false);
            }
            else
            {
                exchangeOneObject.SetActive(true);
                turnOneCost.gameObject.SetActive(false);
            }
            // With 9 or more tickets, the ten-spin ticket option replaces the ten-spin count.
            if (GetCasinoData().exchangeItemCount >= 9)
            {
                exchangeTenObject.SetActive(true);
                turnTenCountObject.SetActive(false);
            }
            else
            {
                exchangeTenObject.SetActive(false);
                turnTenCountObject.SetActive(true);
            }
        }
        else
        {
            exchangeOneObject.SetActive(false);
            exchangeTenObject.SetActive(false);
            turnTenCountObject.SetActive(true);

            // Without tickets, a visible cooldown label means the price shows; otherwise the free
            // spin is offered.
            if (remindTime.gameObject.activeSelf)
            {
                turnOneCost.gameObject.SetActive(true);
                turnOneFree.gameObject.SetActive(false);
            }
            else
            {
                turnOneFree.gameObject.SetActive(true);
                turnOneCost.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Only opens the rank dialog; the spin buttons below just raise requests, and the roll starts
    /// when RefreshTurnOne or RefreshTurnTen is called.
    /// </summary>
    public void OnClickRankDetail()
    {
        rankDetailDialog.SetActive(true);
    }

    public void OnClickOnceTable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_TURN_ONE);
    }

    public void OnClickTenTable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_TURN_TEN);
    }

    public void OnAddGoldClick()
    {

    }

    /// <summary>
    /// Ticks every 0.3 s and shows the event's remaining time as padded hh:mm:ss; hours are not
    /// wrapped, so 100 or more hours show three digits.
    /// </summary>
    IEnumerator FormatActivityTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);

            if (_curUI_activityTime > 0)
            {

                var currentTime = Mathf.CeilToInt(Time.time);

                // Remaining time is recomputed, not decremented, e.g. activeRemindTime 3725 with 5
                // s elapsed since the baseline gives 3720.
                _curUI_activityTime = GetCasinoData().activeRemindTime - currentTime + _ini_Time;

                // Split into parts, e.g. 3725 gives 1 hour, 2 minutes and 5 seconds, shown as
                // "01:02:05".
                int hour = _curUI_activityTime / 3600;

                int minute = _curUI_activityTime / 60 % 60;

                int second = _curUI_activityTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;


                if (second < 10)
                {
                    secondTxt = "0" + second;
                }
                else
                {
                    secondTxt = second.ToString();
                }

                if (minute < 10)
                {
                    minuteTxt = "0" + minute;
                }
                else
                {
                    minuteTxt = minute.ToString();
                }

                if (hour < 10)
                {
                    hourTxt = "0" + hour;
                }
                else
                {
                    hourTxt = hour.ToString();
                }

                string activeTime = hourTxt + ":" + minuteTxt + ":" + secondTxt;

                activeRemideTime.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_ENDWARNING], activeTime);

            }
            else
            {
                // Once the event time runs out, the end dialog is raised once and the countdown
                // ends; its only button leaves the screen.
                activeRemideTime.text = "00:00:00";

                ShowOutDialog();
                yield break;
            }
        }

    }

    /// <summary>
    /// Same 0.3 s countdown for the free-spin cooldown, but this loop never ends by itself.
    /// </summary>
    IEnumerator FormatDiamondUpdateTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);

            if (_curUI_remainTime > 0)
            {
                var currentTime = Mathf.CeilToInt(Time.time);

                // Remaining cooldown equals updateTime minus the whole seconds elapsed since the
                // baseline, e.g. 600 - 21 + 13 = 592.
                _curUI_remainTime = GetCasinoData().updateTime - currentTime + _ini_Time;

                int hour = _curUI_remainTime / 3600;

                int minute = _curUI_remainTime / 60 % 60;

                int second = _curUI_remainTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;


                if (second < 10)
                {
                    secondTxt = "0" + second;
                }
                else
                {
                    secondTxt = second.ToString();
                }

                if (minute < 10)
                {
                    minuteTxt = "0" + minute;
                }
                else
                {
                    minuteTxt = minute.ToString();
                }

                if (hour < 10)
                {
                    hourTxt = "0" + hour;
                }
                else
                {
                    hourTxt = hour.ToString();
                }

                remindTimeString = hourTxt + ":" + minuteTxt + ":" + secondTxt;

                remindTime.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_FREECD], remindTimeString);
            }
            else
            {
                // Runs on every tick once the cooldown has reached zero, so the free-ready state
                // is applied again every 0.3 s.
                remindTimeString = "0";

                remindTime.gameObject.SetActive(false);
                turnOneFree.transform.gameObject.SetActive(true);
                turnOneFreeBg.SetActive(false);
                turnOneCost.transform.gameObject.SetActive(false);
                exchangeOneObject.transform.gameObject.SetActive(false);
            }
        }

    }

    //Depth的设置
    void setRollTableZ(bool isUp)
    {
        if (isUp)
        {
            rollTableSkin.transform.localPosition = new Vector3(rollTableSkin.transform.localPosition.x, rollTableSkin.transform.localPosition.y, -16f);
        }
        else
        {
            rollTableSkin.transform.localPosition = new Vector3(rollTableSkin.transform.localPosition.x, rollTableSkin.transform.localPosition.y, 0f);
        }

    }

    /// <summary>
    /// Sets the sprite alpha of each icon listed in itemDiffrentBetween.
    /// </summary>
    public void SetRollTableDiffIconAlpha(int alpha)
    {
        int currentIconIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];

        foreach (int iconIndex in Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween)
        {
            rollTableIcon[iconIndex].GetComponentInChildren<UISprite>().alpha = alpha;
        }
    }

    /// <summary>
    /// Normal uses the first rollTableIcon.Length model keys and Gold the next block, e.g. with 12
    /// icons Gold reads keys 12 to 23; each grid gets the item code as its icon and the rank as its
    /// background.
    /// </summary>
    public void SetAllRoolTableIcon(CasinoData.TurnTableType tableType)
    {
        if (tableType == CasinoData.TurnTableType.Normal)
        {
            for (int i = 0; i < rollTableIcon.Length; i++)
            {
                var item = Singleton<StateCasinoBonusCSVModel>.instance[Singleton<StateCasinoBonusCSVModel>.instance.keys[i]];

                rollTableIcon[i].resourceName = item.myItemCode.ToString();

                rollTableGridBg[i].spriteName = item.rank.ToString();

                UILabel itemNumberLabel = rewardsLabelArray[i];

                string itemName = Singleton<ItemInformationManager>.instance[item.myItemCode].itemName;

                // Items with a shop product and no times limit show a duration text: a fixed text
                // when productDaysLimit is -1, else the day count plus a suffix; every other item
                // shows "*" and its number.
                if (item.productID != -1)
                {
                    var shopItem = Singleton<ShopInformationManager>.instance[item.productID];

                    if (shopItem.timesLimit == -1)
                    {
                        if (item.productDaysLimit == -1)
                        {
                            itemNumberLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
                        }
                        else
                        {
                            itemNumberLabel.text = item.productDaysLimit + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
                        }
                    }
                    else
                    {
                        itemNumberLabel.text = "*" + item.number;
                    }
                }
                else
                {
                    itemNumberLabel.text = "*" + item.number;
                    
                }
            }
        }
        else if (tableType == CasinoData.TurnTableType.Gold)
        {
            for (int i = 0; i < rollTableIcon.Length; i++)
            {
                var item = Singleton<StateCasinoBonusCSVModel>.instance[Singleton<StateCasinoBonusCSVModel>.instance.keys[i + rollTableIcon.Length]];

                rollTableIcon[i].resourceName = item.myItemCode.ToString();

                rollTableGridBg[i].spriteName = item.rank.ToString();

                UILabel itemNumberLabel = rewardsLabelArray[i];

                string itemName = Singleton<ItemInformationManager>.instance[item.myItemCode].itemName;

                if (item.productID != -1)
                {
                    var shopItem = Singleton<ShopInformationManager>.instance[item.productID];

                    if (shopItem.timesLimit == -1)
                    {
                        if (item.productDaysLimit == -1)
                        {
                            itemNumberLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
                        }
                        else
                        {
                            itemNumberLabel.text = item.productDaysLimit + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
                        }
                    }
                    else
                    {
                        itemNumberLabel.text = "*" + item.number;
                    }
                }
                else
                {
                    itemNumberLabel.text = "*" + item.number;
                }
            }
        }

    }

    public void SetOneRollTableIcon(int iconIndex, string iconName)
    {
        rollTableIcon[iconIndex].resourceName = iconName;
    }

    /// <summary>
    /// Starts the star effect at full alpha and a fixed scale, then lets WaitAndPrint switch the
    /// table and end the effect.
    /// </summary>
    void PlayParticleStar()
    {
        particleStar.SetActive(true);
        starLight.SetActive(true);
        starLight.transform.localScale=new Vector3(448f, 436f, 1f);
        startLight_Sprite.alpha = 1;
        startLight_TweenAlpha.Reset();
        startLight_TweenAlpha.Play(true);

        starLightAnimation.Play();

        StartCoroutine(WaitAndPrint(particleWaitTime));
    }

    /// <summary>
    /// Waits turnToGold_ShiftTime, switches the bar and table to Gold, waits for the rest of the
    /// particle time, then hides the effect.
    /// </summary>
    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(turnToGold_ShiftTime);

        CasinoData casinoData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();

        if (_isTurnOneParticle)
        {
            // Single spins take the bar from entry 0; ten spins take it from the entry that
            // triggered the change.
            SetRightBar(casinoData.turnInfoList[0].spendsTimes, casinoData.turnInfoList[0].next_tableType);
        }
        else
        {
            SetRightBar(casinoData.turnInfoList[ten_RollIndex].spendsTimes, casinoData.turnInfoList[ten_RollIndex].next_tableType);
        }
        RefreshTurnTableType(CasinoData.TurnTableType.Gold);
        SetAllRoolTableIcon(CasinoData.TurnTableType.Gold);

        yield return new WaitForSeconds(particleWaitTime - turnToGold_ShiftTime);

        particleStar.SetActive(false);
        starLight.SetActive(false);
        starLightAnimation.Stop();

        // A false isTurnOneAck resumes the ten-spin highlight loop that paused for this effect.
        if (!casinoData.isTurnOneAck)
        {
            StartCoroutine("LocateTenLightCoroutine");
        }

        if (_isTurnOneParticle)
        {
            StartItemDropTween();
        }
    }

    /// <summary>
    /// Float division, e.g. 3 of 10 gives 0.3; a total of 0 gives an infinite or NaN value rather
    /// than an exception. The tip text takes its table type from turnInfoList[0].next_tableType,
    /// not from the caller.
    /// </summary>
    public void SetRightBarInfo(int hasTimes, int totalTimes)
    {
        sliderBar.sliderValue = (float)hasTimes / (float)totalTimes;

        barWordTip.text = RefreshTableTip(GetCasinoData().turnInfoList[0].next_tableType, hasTimes, totalTimes);
    }
    /// <summary>
    /// Table types other than Normal and Gold give a total of 0.
    /// </summary>
    public void SetRightBar(int hasTimes, CasinoData.TurnTableType turnTableType)
    {
        int totalTimes = 0;

        if (turnTableType == CasinoData.TurnTableType.Normal)
        {
            totalTimes = _commonTableTimes;
        }
        else if (turnTableType == CasinoData.TurnTableType.Gold)
        {
            totalTimes = _GoldTableTimes;
        }

        SetRightBarInfo(hasTimes, totalTimes);
    }

    public void OnClickBackStateCommunityHall()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN);
    }

    /// <summary>
    /// Shows the bar one step ahead, e.g. spendsTimes 2 on the first click of a Normal table with
    /// 10 total shows 3 of 10, then refreshes cash and tickets and turns off the buttons.
    /// </summary>
    private void CartoonOnePreView()
    {
        CasinoData casinoData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
        {
            var tableInfo = casinoData.turnInfoList[0];

            if (tableInfo.spendsTimes == 0 || tableInfo.spendsTimes == 1 || tableInfo.spendsTimes == 2)
            {
                if (isFirstClick)
                {
                    SetRightBar(tableInfo.spendsTimes + 1, tableInfo.tableType);
                }
                else
                {
                    SetRightBar(tableInfo.spendsTimes + 1, tableInfo.next_tableType);
                }
            }
            else
            {
                SetRightBar(tableInfo.spendsTimes + 1, tableInfo.next_tableType);
            }

            isFirstClick = false;

            RefreshCash(DataShortcut.GetMyDatail().M_DiamondCash);

            RefreshExchangeItemCount();
            SetButtonColliderState(false);

        }
    }

    /// <summary>
    /// Entry 1 holds the single spin's result; ranks 2 and 3 light their grid and clear it after
    /// lightOneSpecialGapTime, while rank 1 plays the blink tween instead.
    /// </summary>
    void TurnOneOver()
    {
        CasinoData.TrunTableInfo tableInfo = GetCasinoData().turnInfoList[1];
        int itemIndex = tableInfo.itemCode;
        int winnerRank = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(tableInfo.winnerGrid, tableInfo.tableType);
  
        int winnerGrid = GetCasinoData().turnInfoList[1].winnerGrid;

        turnLight.resetOnPlay=true;
        turnLight.Play(true);

        if (winnerRank > 1)
        {
            if (winnerRank == 2)
            {
                Rank2LightArray[winnerGrid].gameObject.SetActive(true);
            }
            else if (winnerRank == 3)
            {
                Rank3LightArray[winnerGrid].gameObject.SetActive(true);
            }
            // Started by name so the ten-spin skip handler can stop it; ranks above 3 light
            // nothing but still reach this call.
            StartCoroutine("TurnOneRankLightOverCoroutine");
        }
        else
        {
            blinkTween.Reset();
            blinkTween.Play(true);
        }
    }

    IEnumerator TurnOneRankLightOverCoroutine()
    {
        yield return new WaitForSeconds(lightOneSpecialGapTime);
        TurnOneRankLightOver();
    }

    /// <summary>
    /// Clears the same rank light TurnOneOver turned on, found again from entry 1, then goes on to
    /// the result.
    /// </summary>
    void TurnOneRankLightOver()
    {
        CasinoData.TrunTableInfo tableInfo = GetCasinoData().turnInfoList[1];
		int itemIndex = tableInfo.itemCode;
        int winnerGridRank = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(tableInfo.winnerGrid, tableInfo.tableType);

        int winnerGrid = GetCasinoData().turnInfoList[1].winnerGrid;
        if (winnerGridRank == 2)
        {
            Rank2LightArray[winnerGrid].gameObject.SetActive(false);
        }
        else if (winnerGridRank == 3)
        {
            Rank3LightArray[winnerGrid].gameObject.SetActive(false);
        }

        OneCartoonBlinkOver();
    }

    public void OneCartoonLightOver()
    {
        Singleton<LogManager>.instance.DebugLog("OneCartoonLightOver");
    }

    /// <summary>
    /// With isTurnOneAck set, the win dialog opens and its click event later calls
    /// ClickOverOneCartoon; otherwise that step runs at once.
    /// </summary>
    public void OneCartoonBlinkOver()
    {
        if (GetCasinoData().isTurnOneAck)
        {
            winOneDialog.SetActive(true);
        }
        else
        {
            ClickOverOneCartoon();
        }
    }

    /// <summary>
    /// A change to Gold plays the star effect, and the item drop then turns the buttons back on;
    /// any other change redraws the table at once; either way the server data is requested
    /// afterwards.
    /// </summary>
    public void ClickOverOneCartoon()
    {

        CasinoData.TrunTableInfo tableInfo = GetCasinoData().turnInfoList[0];


        if (tableInfo.tableType != tableInfo.next_tableType)
        {
            if (tableInfo.next_tableType == CasinoData.TurnTableType.Gold)
            {
                _isTurnOneParticle = true;
                PlayParticleStar();
            }
            else
            {
                RefreshTurnTableType(tableInfo.next_tableType);
                SetAllRoolTableIcon(tableInfo.next_tableType);
                SetRightBar(tableInfo.spendsTimes, tableInfo.next_tableType);
                BeginLightTen();
            }
        }
        else
        {
            BeginLightTen();
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_SERVERDATA);
    }

    /// <summary>
    /// Index 0 makes the first ten-spin step read the bar from entry 0.
    /// </summary>
    void StartTen()
    {
        ten_RollIndex = 0;
        SetButtonColliderState(false);

        RefreshCash(DataShortcut.GetMyDatail().M_DiamondCash);

        RefreshExchangeItemCount();
    }

    /// <summary>
    /// From here a screen tap skips the remaining highlights; the first step runs without delay.
    /// </summary>
    void CartoonTenOver()
    {
        ten_RollIndex = 0;
        turnLight.gameObject.SetActive(false);
        tenWordTip.SetActive(true);
        UICamera.meetScreen += MyClickTenCartoonHandle;

        LocateTenLight();
    }

    /// <summary>
    /// Stops the step coroutines by name and then every coroutine on this object, which also ends
    /// both countdowns and any pending gold switch.
    /// </summary>
    void MyClickTenCartoonHandle()
    {
        StopCoroutine("LocateTenLightCoroutine");
        StopCoroutine("lightCartoonOverCoroutine");

        particleStar.SetActive(false);
        starLight.SetActive(false);

        StopAllCoroutines();
        // Points at the second-to-last entry, e.g. 9 when the list holds 11; ClickCartoonTenHandle
        // later redraws the table from entry 0.
        ten_RollIndex = GetCasinoData().turnInfoList.Count - 2;

        turnTenLightOver();

    }

    /// <summary>
    /// Ten-spin playback continues only while isTurnOneAck is false; otherwise the buttons come
    /// back on.
    /// </summary>
    void BeginLightTen()
    {
        if (!GetCasinoData().isTurnOneAck)
        {
            StartCoroutine("LocateTenLightCoroutine");
        }
        else
        {
            SetButtonColliderState(true);
        }
    }

    /// <summary>
    /// Started and stopped by name, which Unity requires for StopCoroutine with a string.
    /// </summary>
    IEnumerator LocateTenLightCoroutine()
    {
        yield return new WaitForSeconds(lightTenGapTime);
        LocateTenLight();
    }

    //10连的活动灯光
    void LocateTenLight()
    {
        CasinoData.TrunTableInfo curTableInfo = GetCasinoData().turnInfoList[ten_RollIndex];

        if (curTableInfo.spendsTimes == 0 || curTableInfo.spendsTimes == 1 || curTableInfo.spendsTimes == 2)
        {
            if (isFirstClick)
            {
                SetRightBar(curTableInfo.spendsTimes + 1, curTableInfo.tableType);
            }
            else
            {
                SetRightBar(curTableInfo.spendsTimes + 1, curTableInfo.next_tableType);
            }
        }
        else
        {
            SetRightBar(curTableInfo.spendsTimes + 1, curTableInfo.next_tableType);
        }

        isFirstClick = false;


        ten_RollIndex++;
        int winnerGrid = 0;


        winnerGrid = GetCasinoData().turnInfoList[ten_RollIndex].winnerGrid;


        // Rank here is looked up with the previous entry's next_tableType, the table that is
        // showing.
        int winnerGridRank = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(winnerGrid, curTableInfo.next_tableType);

        GameObject lightObject = rewardLightsArray[winnerGrid].gameObject;

        //强调
        if (!lightObject.activeSelf)
        {
            lightObject.SetActive(true);
            winnerGridButtonTween[winnerGrid].resetOnPlay = true;
            winnerGridButtonTween[winnerGrid].Play(true);
        }
        else
        {
            winnerGridButtonTween[winnerGrid].resetOnPlay = true;
            winnerGridButtonTween[winnerGrid].Play(true);
        }

        //光
        if (winnerGridRank == 1)
        {
            winnerGridTweenArray[winnerGrid].Reset();
            winnerGridTweenArray[winnerGrid].Play(true);
        }
        else if (winnerGridRank == 2)
        {
            Rank2LightArray[winnerGrid].gameObject.SetActive(true);
        }
        else if (winnerGridRank == 3)
        {
            Rank3LightArray[winnerGrid].gameObject.SetActive(true);
        }

        // Each highlight schedules its own end, which either starts the next step or finishes.
        StartCoroutine("lightCartoonOverCoroutine");

    }

    IEnumerator lightCartoonOverCoroutine()
    {
        yield return new WaitForSeconds(lightTenGapTime);
        lightCartoonOver();
    }
    //10连的一次灯光结束
    public void lightCartoonOver()
    {
        CasinoData casinoData = GetCasinoData();
        CasinoData.TrunTableInfo tableInfo = casinoData.turnInfoList[ten_RollIndex];
        int winnerGrid = GetCasinoData().turnInfoList[ten_RollIndex].winnerGrid;
        int winnerGridRank = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(winnerGrid, tableInfo.tableType);

        if (winnerGridRank == 2)
        {
            Rank2LightArray[winnerGrid].gameObject.SetActive(false);
        }
        else if (winnerGridRank == 3)
        {
            Rank3LightArray[winnerGrid].gameObject.SetActive(false);
        }
        SetRightBar(tableInfo.spendsTimes, tableInfo.next_tableType);
        Singleton<LogManager>.instance.DebugLog("lightCartoonOver index:  " + ten_RollIndex);
        if (ten_RollIndex < casinoData.turnInfoList.Count - 1)
        {
            // A Gold change pauses the loop for the star effect, which resumes it through
            // WaitAndPrint; other changes redraw and continue at once.
            if (casinoData.turnInfoList[ten_RollIndex].tableType != casinoData.turnInfoList[ten_RollIndex].next_tableType)
            {
                if (tableInfo.next_tableType == CasinoData.TurnTableType.Gold)
                {
                    _isTurnOneParticle = false;
                    PlayParticleStar();
                }
                else
                {
                    ResetRollTableInfo();

                }
            }
            else
            {
                LocateTenLight();
            }

        }
        else
        {
            turnTenLightOver();



        }
    }

    /// <summary>
    /// Redraws the table for the new type and clears the reward lights, since the grid icons
    /// change, before the next step.
    /// </summary>
    private void ResetRollTableInfo()
    {
        CasinoData data = GetCasinoData();

        RefreshTurnTableType(data.turnInfoList[ten_RollIndex].next_tableType);
        SetAllRoolTableIcon(data.turnInfoList[ten_RollIndex].next_tableType);

        foreach (GameObject lightObject in rewardLightsArray)
        {
            lightObject.SetActive(false);
        }
        LocateTenLight();
    }

    /// <summary>
    /// Removes the tap handler so later taps do nothing, clears the highlights and opens the
    /// ten-spin result dialog.
    /// </summary>
    void turnTenLightOver()
    {
        UICamera.meetScreen -= MyClickTenCartoonHandle;
        tenWordTip.SetActive(false);
        foreach (GameObject rewardLight in rewardLightsArray)
        {
            rewardLight.SetActive(false);
        }
        lightObject.gameObject.SetActive(true);
        winTenDialog.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs after the ten-spin dialog is dismissed: syncs the table and bar to entry 0, turns the
    /// buttons back on and requests fresh server data.
    /// </summary>
    public void ClickCartoonTenHandle()
    {
        CasinoData.TrunTableInfo tableInfo = GetCasinoData().turnInfoList[0];

        RefreshTurnTableType(tableInfo.next_tableType);
        SetAllRoolTableIcon(tableInfo.next_tableType);
        SetRightBar(tableInfo.spendsTimes, tableInfo.next_tableType);

        SetButtonColliderState(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_SERVERDATA);


    }

    /// <summary>
    /// Raises the table, moves the current drop icon one unit down in z and plays its tween.
    /// </summary>
    void StartItemDropTween()
    {
        setRollTableZ(true);
        int currentIconIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];
       
        

        TweenScale curTween = dropIconTween[currentIconIndex];
        curTween.transform.localPosition = new Vector3(curTween.transform.localPosition.x, curTween.transform.localPosition.y, curTween.transform.localPosition.z - 1);
        curTween.Reset();
        curTween.Play(true);
    }

    /// <summary>
    /// Moves the icon back by one unit to undo the shift from StartItemDropTween, then starts the
    /// next icon or ends the chain.
    /// </summary>
    public void itemDropHabdle()
    {

     
        int currentIconIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];

        TweenScale curTween = dropIconTween[currentIconIndex];

      
        curTween.transform.localPosition = new Vector3(curTween.transform.localPosition.x, curTween.transform.localPosition.y, curTween.transform.localPosition.z + 1);

        dropIconIndex++;

        
        if (dropIconIndex < Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween.Count)
        {
            StartItemDropTween();
        }
        else
        {
            // After the last icon the table is lowered, the buttons come back on and the index
            // returns to 0 for the next drop.
            setRollTableZ(false);
            SetButtonColliderState(true);

            dropIconIndex = 0;
            Singleton<LogManager>.instance.DebugLog("ItemDropTween over !!!!!!");
        }


    }
    //设置自己的排行信息
    public void SetMyRankInfo(int myRankingValue, string myNickNameValue, int myCountValue)
    {
        if (myRankingValue <= 50)
        {
            myRanking.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_MYRANK], myRankingValue);
        }
        else
        {
            myRanking.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_NORANK]);
        }

        myNickName.text = myNickNameValue.ToString();
        myCount.text = myCountValue.ToString();
    }

    /// <summary>
    /// Shows the tips panel; OnTipsCloseClick hides it again.
    /// </summary>
    private void OnTipsClick()
    {
        m_Tips.SetActive(true);
    }

    private void OnTipsCloseClick()
    {
        m_Tips.SetActive(false);
    }
}
