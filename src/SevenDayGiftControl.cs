/*
 * Controls the seven-day sign-in gift panel, turning view clicks into requests and server replies
 * into panel updates. A sign or resign click first records the clicked day in SevenDayGiftData as
 * the day sent. The sign request then goes out at once, while resign first pops a confirmation
 * showing the cost and sends only on confirm. Each reply handler accepts pending collection
 * changes, sets which reward type to show, and opens the reward panel. That panel later reads
 * M_DaySent and the reward type set here.
 */
using UnityEngine;

public class SevenDayGiftControl : BaseViewControl<SevenDayGiftView> {

    public SevenDayGiftControl() {
    }

    protected override void OnInit() {
    }

    // 添加需处理的事件回调
    protected override void AddEvent() {
        AddOpenViewEvent(GameEvent.SEVENDAYGIFT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SEVENDAYGIFT_SIGN_CLICK, OnSignClick);
        AddSingleViewEvent(GameEvent.SEVENDAYGIFT_RESIGN_CLICK, OnResignClick);
        AddSingleViewEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, OnItemClick);

        AddSingleViewEvent(GameEvent.SEVENDAY_SIGN_ACK, OnSignAck);
        AddSingleViewEvent(GameEvent.SEVENDAY_RESIGN_ACK, OnResignAck);
        AddSingleViewEvent(GameEvent.SEVENDAY_GETREWARD_ACK, OnGetRewardAck);
    }

    protected override void OnInitView(params object[] objs) {
        if(acn != null) {
            acn.SetListData(DataShortcut.M_SevenGiftRewardData.GetGiftListDataCollection());
        }else{
            Singleton<LogManager>.instance.DebugLogError("SevenDayGift View Missing!");
        }
    }


    protected override void OnUpdate() {
    }

    public override void Reset(){

    }

    /// <summary>
    /// objs[0] is the data index sent by the view. Storing it before the request matters because
    /// the sign reply handler marks M_DaySent as signed.
    /// </summary>
    private void OnSignClick(params object[] objs){
        int cellIndex = (int)objs[0];
        DataShortcut.M_SevenGiftRewardData.SetDaySent(cellIndex);
        SevenDayGiftMessage.SevenDaySignReq(cellIndex);
    }

    /// <summary>
    /// The tip formats that day's GetResignCost into the localized text; nothing is sent unless the
    /// player confirms.
    /// </summary>
    private void OnResignClick(params object[] objs){
        int cellIndex = (int)objs[0];
        DataShortcut.M_SevenGiftRewardData.SetDaySent(cellIndex);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
            string.Empty, 
            string.Format(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_RESIGN_TIP], 
                DataShortcut.M_SevenGiftRewardData.GetResignCost(cellIndex)), 
            OnConfirmResign);
    }

    /// <summary>
    /// Reads the day back from M_DaySent at confirm time rather than capturing it, so another sign
    /// or resign click before confirming changes which day is resigned.
    /// </summary>
    private void OnConfirmResign(){
        SevenDayGiftMessage.SevenDayAddSignReq(DataShortcut.M_SevenGiftRewardData.M_DaySent);
    }

    /// <summary>
    /// objs[1] is the item slot 0 to 3 within the clicked day; the item code for that day and slot
    /// is shown as a tip.
    /// </summary>
    private void OnItemClick(params object[] objs){ 
        int cellIndex = (int)objs[0];
        int index = (int)objs[1];
        int nod = DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(cellIndex, index);
        ItemInformationManager.ItemInformation itemInfo1 = Singleton<ItemInformationManager>.instance[nod];
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(nod, "Notice");
    }

    /// <summary>
    /// These handlers run for every result code, since the message layer raises the event on
    /// failure too. Each one calls AcceptDataChanges so the list takes up states the parser already
    /// set. A sign reply selects Today.
    /// </summary>
    private void OnSignAck(params object[] objs){
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Today);
        acn.ShowPanelReward();
    }

    /// <summary>
    /// Tomorrow is handled like any non-Today type by SevenDayRewardControl, so confirm on that
    /// panel only closes it.
    /// </summary>
    private void OnResignAck(params object[] objs){
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Tomorrow);
        acn.ShowPanelReward();
    }

    /// <summary>
    /// AllSign makes the reward panel use the all-sign title.
    /// </summary>
    private void OnGetRewardAck(params object[] objs){
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.AllSign);
        acn.ShowPanelReward();
    }
}
