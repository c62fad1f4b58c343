/*
 * Shows the monthly sign-in calendar, the reward popup and a help panel. Awake raises
 * DAILYSIGN_VIEW_OPEN with the view itself as argument, and OnDestroy raises the close event.
 * ShowView fills the month sprite, the signed-days text and the button layout, then rebuilds the
 * grid with one cell per day of the month. ShowGetRewardView opens the reward panel for today's
 * reward with the server's multiplier and refreshes all cells so the signed markers update.
 * GetReward either asks the server to sign or shows item tips.
 */
using UnityEngine;

public class DailySignView : BaseView
{
    public UISprite SpriteCurMonth;
    public GameObject PanelHelp;

    public UILabel LabelTotalSign;

    public GameObject PanelReward;
    public UILabel LabelReward;
    public ResourceLoad resourceReward;

    public GameObject RewardOK;
    public GameObject RewardVIP;
    public GameObject LabelVIP;

    public UIResourceGrid m_Grid;

    // Use this for initialization
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DAILYSIGN_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DAILYSIGN_VIEW_CLOSE);
    }

    void GetReward()
    {
        // touchIndex is zero-based, so +1 turns it into a day. Signing is requested only for today
        // while signs remain; any other cell instead shows tips for the item at selectionIndex.
        if (DataShortcut.M_DailySignData.CheckCanSignByDay(m_Grid.touchIndex + 1))
            CommunityHallMessage.MONTH_GIFT_GET_REWARD_REQ();
        else
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(DataShortcut.M_DailySignData.GetDailyInfoByDay(m_Grid.selectionIndex + 1).M_itemCode, "Notice", 0);
    }

    void OpenHelp()
    {
        SetGameObjectActive(PanelHelp, true);
    }

    void CloseHelp()
    {
        SetGameObjectActive(PanelHelp, false);
    }

    void CloseReward()
    {
        SetGameObjectActive(PanelReward, false);
    }

    public void ShowGetRewardView(int mulity)
    {
        SetGameObjectActive(PanelReward, true);
        

        // The VIP note shows only for players without membership when today's reward is a VIP
        // reward.
        LabelVIP.SetActive(DataShortcut.GetMyDetail().M_Membership == 0 && DataShortcut.M_DailySignData.GetNowDayDailyInfo().M_IsVip);

        // The text is the item name followed by today's reward amount multiplied by mulity, for
        // example " ×6".
        LabelReward.text = Singleton<ItemInformationManager>.instance[DataShortcut.M_DailySignData.GetNowDayDailyInfo().M_itemCode].itemName + DataShortcut.M_DailySignData.GetRewardNum(DataShortcut.M_DailySignData.M_CurDay, mulity);
        resourceReward.resourceName = DataShortcut.M_DailySignData.GetNowDayDailyInfo().M_itemCode.ToString();

        LabelTotalSign.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_DLG_GIFT_GET_REWARD_ACK_TIP1], DataShortcut.M_DailySignData.M_CurMonth, DataShortcut.M_DailySignData.M_CurDay);

        m_Grid.RefreshCells();
    }

    public void ShowView()
    {
        SpriteCurMonth.spriteName = DataShortcut.M_DailySignData.M_CurMonth.ToString();

        // The count excludes today until it is signed. With CurDay 5 and SignCnt 0 the text gets
        // 4; after signing it gets 5.
        LabelTotalSign.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_DLG_GIFT_GET_INGO_ACK_TIP], DataShortcut.M_DailySignData.M_CurMonth, DataShortcut.M_DailySignData.M_CurDay - (DataShortcut.M_DailySignData.M_SignCnt == 0 ? 1 : 0));

        if (DataShortcut.GetMyDetail().M_Membership == 0 && DataShortcut.M_DailySignData.GetNowDayDailyInfo().M_IsVip)
        {
            // A non-member on a VIP day sees two buttons side by side; otherwise only the OK
            // button shows, centred at x = 0.
            RewardOK.transform.localPosition = new Vector3(97.7f, RewardOK.transform.localPosition.y, RewardOK.transform.localPosition.z);
            RewardVIP.transform.localPosition = new Vector3(-85.4f, RewardVIP.transform.localPosition.y, RewardVIP.transform.localPosition.z);
            RewardVIP.SetActive(true);
        }
        else
        {
            RewardOK.transform.localPosition = new Vector3(0, RewardOK.transform.localPosition.y, RewardOK.transform.localPosition.z);
            RewardVIP.SetActive(false);
        }

        ShowRewardList();
        
    }

    public void ShowRewardList()
    {
        // The grid is reset before the new count is set, so every day cell is rebuilt.
        m_Grid.Reset();
        m_Grid.refreshCount = DataShortcut.M_DailySignData.GetDayCntOfCurMonth();
    }
}
