/*
 * Drives the fashion manual screen. On view init it requests manual and achievement data; the acks
 * fill the level and experience bar, the achievement counters and a two-page spread of level
 * rewards. curLevel tracks the spread being viewed, and SetPageContent derives leftPageLevel and
 * rightPageLevel from it. Those two fields are what the claim buttons send. The prize ack shows a
 * reward summary, and reward-state change events from the data class redraw the spread for the
 * level they carry.
 */
using System;

/// <summary>
/// 时装手册的控制类，处理手册界面等
/// </summary>
public class FashionMaualControl : BaseViewControl<FashionMaualView>
{
    #region member fields
    /// <summary>
    /// 当前页等级
    /// </summary>
    private int curLevel;
    /// <summary>
    /// Level shown on the left page, reset by every SetPageContent call; the left claim button
    /// requests this level's prize.
    /// </summary>
    private int leftPageLevel;
    /// <summary>
    /// Always leftPageLevel + 1; the right claim button requests this level, and the next-page
    /// check looks one past it.
    /// </summary>
    private int rightPageLevel;
    #endregion

    #region initialize
    protected override void OnInit()
    {

    }
    #endregion

    #region event handlers
    /// <summary>
    /// Every handler below is reached only through these game events, so a new button or ack needs
    /// a registration here.
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FASHIONMAUAL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FASHIONMAUAL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FASHIONMAUAL_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_FASHIONMANUAL_ACK, SGFashionManualAck);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_ACHIEVEMENT_ACK, SGAchievementAck);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_NEXTPAGE_CLICK, OnNextPageClick);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_PREPAGE_CLICK, OnPrePageClick);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_GETREWARDLEFT_CLICK, OnLeftRewardClick);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_GETREWARDRIGHT_CLICK, OnRightRewardClick);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_GETPRIZE_ACK, OnGetPrizeAck);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_REWARDLEVEL_CHANGE, OnRewardStateChange);
        AddSingleViewEvent(GameEvent.FASHIONMANUAL_HELP_CLICK, OnHelpClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    /// <summary>
    /// Both requests go out only when the view exists; otherwise only an error is logged and the
    /// screen stays unfilled.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            SuperGroupMessage.SGFashionManualReq();
            SuperGroupMessage.SGAchievementReq();
        }
        else
            Singleton<LogManager>.instance.DebugLogError("FashionMaual View Missing!");
    }

    protected override void OnUpdate()
    {

    }
    #endregion
    #region helpers
    public override void Reset()
    {
    }

    private void SGFashionManualAck(params object[] objs)
    {
        // objs[0] is a result code: 0 fills the screen, and any other value is turned into an
        // error string shown in a prompt.
        int result = (int)objs[0];
        if (result == 0)
        {
            curLevel = DataShortcut.M_FashionMaualData.M_Level;//当前识令等级
            int curExp = DataShortcut.M_FashionMaualData.M_Exp;//当前识令经验
            // M_Exp is stored relative to the current level's threshold (see
            // FashionMaualData.SetCurrentLevel), so the bar's maximum is the gap to the next
            // threshold, e.g. thresholds 100 and 250 give a maximum of 150.
            if (Singleton<FashionBookRewardModel>.instance.ContainsKey(curLevel + 1))//如果不是最高级
            {
                acn.SetLevelExp(curLevel, curExp, Singleton<FashionBookRewardModel>.instance[curLevel + 1].m_Exp - Singleton<FashionBookRewardModel>.instance[curLevel].m_Exp);
            }
            else
            {
                // With no row for the next level, this is the top level, and the bar is drawn full
                // by passing the level's threshold as both value and maximum.
                acn.SetLevelExp(curLevel, Singleton<FashionBookRewardModel>.instance[curLevel].m_Exp, Singleton<FashionBookRewardModel>.instance[curLevel].m_Exp);
            }
            SetPageContent(curLevel);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    /// <summary>
    /// objs is not read, so the labels are refreshed from whatever the data object holds when the
    /// ack event fires.
    /// </summary>
    private void SGAchievementAck(params object[] objs)
    {
        var model = DataShortcut.M_FashionMaualData;

        acn.SetLabelGetLike(model.m_GetLike.ToString());
        acn.SetLabelScore(model.m_Score.ToString());
        acn.SetLabelGetGift(model.m_GetGift.ToString());
        acn.SetLabelGetBarrage(model.m_GetBarrage.ToString());
        acn.SetLabelDressupSel(model.m_DecoSelected.ToString());
        acn.SetGroupMemver(model.m_GroupMember.ToString());
        acn.SetLabelChampion(model.m_GetChampion.ToString());
        acn.SetLabelSecondPlace(model.m_GetSecondPlace.ToString());
        acn.SetLabelThirdPlace(model.m_GetThirdPlace.ToString());
        acn.SetLabelPurchasedScene(model.m_PurchasedScene.ToString());
        acn.SetLabelPurchasedMotion(model.m_PurchasedMotion.ToString());
        acn.SetSendGift(model.m_SendGift.ToString());
        acn.SetSendLike(model.m_SendLike.ToString());
        acn.SetLabelVIPSeat(model.m_VIPSeat.ToString());
        acn.SetLabelMark(model.m_Mark.ToString());
        acn.SetLabelSendBarrage(model.m_SendBarrage.ToString());
    }

    /// <summary>
    /// 设置页面显示内容，左右两页
    /// </summary>
    /// <param name="level"></param>
    private void SetPageContent(int level)
    {
        int myLevel = DataShortcut.M_FashionMaualData.M_Level;//用户等级
        // Snaps any level to the odd level that opens its spread: level 4 gives pages 3 and 4, and
        // level 5 gives pages 5 and 6.
        leftPageLevel = level % 2 == 1 ? level : level - 1;
        rightPageLevel = leftPageLevel + 1;
        acn.SetPageNum(leftPageLevel);
        // A page is filled only when the table has a row for its level; otherwise no setter is
        // called for that side.
        if (Singleton<FashionBookRewardModel>.instance.keys.Contains(leftPageLevel))
        {
            FashionBookRewardInfo oneInfo = Singleton<FashionBookRewardModel>.instance[leftPageLevel];
            int oneProductID = oneInfo.GetRewardProduct(DataShortcut.GetMyDetail().M_Gender);
            ShopInformationManager.ShopInformation oneShopInfo = Singleton<ShopInformationManager>.instance[oneProductID];
            ItemInformationManager.ItemInformation oneItemInfo = Singleton<ItemInformationManager>.instance[oneShopInfo.itemCode];
            // UNREACH while the player's level is below the page level; otherwise REACH_GOT or
            // REACH_NOT_GOT depending on whether that level is in the claimed list.
            acn.SetRewardLeft(leftPageLevel, oneShopInfo.itemCode, oneItemInfo.itemName, oneItemInfo.tips,
                (myLevel < leftPageLevel) ? FashionMaualView.RewardState.UNREACH : (DataShortcut.M_FashionMaualData.IdRewardGot(leftPageLevel) ? FashionMaualView.RewardState.REACH_GOT : FashionMaualView.RewardState.REACH_NOT_GOT));
            // The star soul ID is looked up as an item only to get its display name for the extra
            // reward line.
            ItemInformationManager.ItemInformation oneExtraItemInfo = Singleton<ItemInformationManager>.instance[oneInfo.m_StarSoulID];
            acn.SetExtraRewardLeft(oneInfo.m_GoldCount, oneExtraItemInfo.itemName, oneInfo.m_StarSoulCount);
        }
        if (Singleton<FashionBookRewardModel>.instance.keys.Contains(rightPageLevel))
        {
            FashionBookRewardInfo twoInfo = Singleton<FashionBookRewardModel>.instance[rightPageLevel];
            int twoProductID = twoInfo.GetRewardProduct(DataShortcut.GetMyDatail().M_Gender);
            ShopInformationManager.ShopInformation twoShopInfo = Singleton<ShopInformationManager>.instance[twoProductID];
            ItemInformationManager.ItemInformation twoItemInfo = Singleton<ItemInformationManager>.instance[twoShopInfo.itemCode];
            acn.SetRewardRight(rightPageLevel, twoShopInfo.itemCode, twoItemInfo.itemName, twoItemInfo.tips,
                (myLevel < rightPageLevel) ? FashionMaualView.RewardState.UNREACH : (DataShortcut.M_FashionMaualData.IdRewardGot(rightPageLevel) ? FashionMaualView.RewardState.REACH_GOT : FashionMaualView.RewardState.REACH_NOT_GOT));
            ItemInformationManager.ItemInformation twoExtraItemInfo = Singleton<ItemInformationManager>.instance[twoInfo.m_StarSoulID];
            acn.SetExtraRewardRight(twoInfo.m_GoldCount, twoExtraItemInfo.itemName, twoInfo.m_StarSoulCount);
        }
        // Previous is hidden only on the spread starting at level 1. Next is shown when the table
        // has a row past the right page, e.g. right page 6 needs level 7.
        acn.SetButtonPrePageActive(leftPageLevel != 1);
        acn.SetButtonNextPageActive(Singleton<FashionBookRewardModel>.instance.ContainsKey(rightPageLevel + 1));
    }

    /// <summary>
    /// 上一页
    /// </summary>
    /// <param name="objs"></param>
    private void OnPrePageClick(params object[] objs)
    {
        // Steps back one spread while the result stays above 0; SetPageContent re-snaps it to the
        // odd left level, so curLevel 4 becomes 2 and shows pages 1 and 2.
        if (curLevel - 2 > 0)
        {
            curLevel = curLevel - 2;
            SetPageContent(curLevel);
        }
    }
    /// <summary>
    /// 下一页
    /// </summary>
    /// <param name="objs"></param>
    private void OnNextPageClick(params object[] objs)
    {
        // 检查是否有下一页
        if (Singleton<FashionBookRewardModel>.instance.ContainsKey(rightPageLevel + 1))
        {
            // A step of 2 from either level of a spread lands in the next spread, e.g. curLevel 4
            // (pages 3–4) becomes 6 and shows pages 5–6.
            curLevel = curLevel + 2;
            SetPageContent(curLevel);
        }
    }
    /// <summary>
    /// 左侧领取奖励
    /// </summary>
    /// <param name="objs"></param>
    private void OnLeftRewardClick(params object[] objs)
    {
        // Sent whatever the page's reward state is; only the result code in the prize ack decides
        // what the player sees.
        SuperGroupMessage.SGFashionManualGetPrizeReq(leftPageLevel);
    }
    /// <summary>
    /// 右侧领取奖励
    /// </summary>
    /// <param name="objs"></param>
    private void OnRightRewardClick(params object[] objs)
    {
        SuperGroupMessage.SGFashionManualGetPrizeReq(rightPageLevel);
    }

    /// <summary>
    /// 收到领取奖励请求结果
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetPrizeAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            // On success objs[1] is the claimed level, cast as a byte, and it is used as the key
            // into the reward table.
            byte level = (byte)objs[1];
            string msg = string.Empty;
            FashionBookRewardInfo info = Singleton<FashionBookRewardModel>.instance[level];
            UnityEngine.Debug.Log("level = " + level);
            // Builds a three-line summary: gold count, star soul count, then the gender-specific
            // product with m_RewardCount, separated by newlines.
            msg = msg + CommonUtil.GetRewardMessage(1, 0, info.m_GoldCount) + '\n';
            msg = msg + CommonUtil.GetRewardMessage(info.m_StarSoulID, 0, info.m_StarSoulCount) + '\n';
            msg = msg + CommonUtil.GetRewardMessage(info.GetRewardProduct(DataShortcut.GetMyDatail().M_Gender), info.m_RewardCount);
            PromptDlg.getInstance.initSimple(msg, "Notice");
        }
        else
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
    }

    /// <summary>
    /// 识令等级变化 等级奖励可领取状态变化
    /// </summary>
    /// <param name="objs"></param>
    private void OnRewardStateChange(params object[] objs)
    {
        // FashionMaualData.SetRewardState raises this event with the level first, so the spread
        // containing that level is redrawn with its new claim state.
        int level = (int)objs[0];
        SetPageContent(level);
    }
    #endregion

    /// <summary>
    /// 点击帮助按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnHelpClick(params object[] objs)
    {
        // The help text comes from the language table under a fixed key and is shown with an empty
        // title.
        string content = UserMgr.getInstance.languageReader["SUPERTEAM_SHOP_HELP_CONTENT5"];
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(string.Empty, content, "Notice");
    }
}
