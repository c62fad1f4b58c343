/*
 * Controls the reward panel opened after a sign, resign or final-reward reply. It picks the title
 * from the reward type held in SevenDayGiftData and fills four reward slots for a day. After a
 * Today sign, confirm turns the panel into a preview of the next day's rewards. When the sent day
 * is 6 or more, confirm instead closes the panel and requests the final reward. Any other type
 * just closes on confirm.
 */
using UnityEngine;

public class SevenDayRewardControl : BaseViewControl<SevenDayRewardView> {

    public SevenDayRewardControl() {
    }

    protected override void OnInit() {
    }

    // 添加需处理的事件回调
    protected override void AddEvent() {
        AddOpenViewEvent(GameEvent.SEVENGIFTREWARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SEVENGIFTREWARD_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SEVENGIFTREWARD_CONFIRM, OnConfirmClick);
    }

    /// <summary>
    /// Only AllSign gets its own title; Today and Tomorrow both start with the Today title. It also
    /// sends HOGetItemsInfoReq with the array {1}, then fills the slots for M_DaySent.
    /// </summary>
    protected override void OnInitView(params object[] objs) {
        if(acn != null) {
            if(DataShortcut.M_SevenGiftRewardData.M_PanelRewardType == SevenDayGiftData.RewardType.AllSign){
                acn.SetAllSignTitle();
            }else{
                acn.SetTodayTitle();
            }
            BackPackMessage.HOGetItemsInfoReq(new int[]{1});
            SetRewardItemCodes(DataShortcut.M_SevenGiftRewardData.M_DaySent);
        }else{
            Singleton<LogManager>.instance.DebugLogError("SevenGiftReward View Missing!");
        }
    }

    protected override void OnUpdate() {
    }

    public override void Reset(){

    }

    /// <summary>
    /// Example: with Today and day sent 2, confirm switches the type to Tomorrow and shows day 3's
    /// rewards, and a second confirm falls to the else branch and closes. With day sent 6, confirm
    /// closes and requests the final reward, whose reply sets AllSign and reopens the panel.
    /// </summary>
    private void OnConfirmClick(params object[] objs){
        if(DataShortcut.M_SevenGiftRewardData.M_PanelRewardType == SevenDayGiftData.RewardType.Today){
            if(DataShortcut.M_SevenGiftRewardData.M_DaySent < 6){
                DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Tomorrow);
                acn.SetTomorrowTitle();
                SetRewardItemCodes(DataShortcut.M_SevenGiftRewardData.M_DaySent + 1);
            }else{
                acn.CloseRewardPanel();
                SevenDayGiftMessage.SevenDayGetRewardReq();
            }
        }else{
            acn.CloseRewardPanel();
        }
    }

    /// <summary>
    /// -1 means no day was clicked yet, so nothing is filled. Otherwise it reads all four slots,
    /// takes names from ItemInformationManager and descriptions from GetGiftDesc. A description can
    /// be null when an item has both limits set, and unfilled slots carry code 0.
    /// </summary>
    private void SetRewardItemCodes(int dayIndex){
        if(dayIndex == -1){
            return;
        }
        int[] itemCodes = new int[]{
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 0),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 1),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 2),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 3)};
        string[] itemNames = new string[]{Singleton<ItemInformationManager>.instance[itemCodes[0]].itemName,
                                        Singleton<ItemInformationManager>.instance[itemCodes[1]].itemName,
                                        Singleton<ItemInformationManager>.instance[itemCodes[2]].itemName,
                                        Singleton<ItemInformationManager>.instance[itemCodes[3]].itemName};
        string[] itemDescs = new string[]{DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 0),
                                        DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 1),
                                        DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 2),
                                        DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 3)};
        acn.SetReward(itemCodes, itemNames, itemDescs);
    }
}
