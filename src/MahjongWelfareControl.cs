/*
 * Controller for the welfare popup. On init it reads the player's claimed welfare count, the
 * player's coins and three global welfare settings. It formats the description and the reward
 * amount, and tells the view whether the get button is enabled. The get and close events pass
 * straight to the room message layer and the view.
 */
using UnityEngine;

public class MahjongWelfareControl : BaseViewControl<MahjongWelfareView> {
    protected override void OnInit(){
    }

    protected override void AddEvent(){
        AddCreateViewEvent(GameEvent.MAHJONGWELFARE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGWELFARE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGWELFARE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.MAHJONGWELFARE_GET_REQ, GetWelfareReq);
        AddSingleViewEvent(GameEvent.MAHJONGWELFARE_CLOSE_VIEW, CloseView);
    }

    protected override void OnCreateView(params object[] objs){

    }

    protected override void OnInitView(params object[] objs) {
        if (acn != null) {
            InitView();
        } else {
            Singleton<LogManager>.instance.DebugLogError("MahjongWelfare View Missing!");
        }
    }

    private void CloseView(params object[] objs){
        // The close event may arrive when no view is bound, so acn is checked first.
        if (acn != null) {
            acn.CloseView();
        }
    }

    private void InitView(){
        int times = DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes;
        long relaxNums = DataShortcut.GetMyDetail().M_RelaxationCoin;

        // 配置表中福利领取资格剩余次数、赠送乐豆=service需要达到的乐豆数、赠送乐豆最多活动数
        int floor = Singleton<GlobalManager>.instance.M_WelfareFloor;
        int time = Singleton<GlobalManager>.instance.M_WelfareTime;
        int reward = Singleton<GlobalManager>.instance.M_WelfareCount;
        // The smaller of the two counts, as text. Example: time 3 and times 5 give "3"; time 5 and
        // times 2 give "2".
        string str1 = time >= times?times.ToString():time.ToString();
        string desc = UserMgr.getInstance.languageReader[LanguageKey.MAHJONGWELFARE_DESC];
        // The language entry's placeholders receive the formatted reward, str1 and the configured
        // time, in that order.
        string desc2 = string.Format(UserMgr.getInstance.languageReader["MAHJONGWELFARE_DESC"],CommonUtil.ForMatCoinNumber(reward),str1.ToString(),time.ToString());
        string nums = "x" + CommonUtil.ForMatCoinNumber(reward);



        // The get button is enabled only when the player's coins are below floor and times is
        // still below time. Example: floor 1000, coins 500, time 3, times 1 gives true.
        if (floor > relaxNums && time > times){
            acn.SetView(desc2,nums,true);
        }else{
            acn.SetView(desc2,nums,false);
        }
    }

    // 前往福利
    private void GetWelfareReq(params object[] objs){
        MahjongRoomMsg.OnWelfareGetReq();
    }

    protected override void OnUpdate(){
    }

    public override void Reset(){
    }
}
