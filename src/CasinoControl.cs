/*
 * Controller for the casino view: it subscribes to view lifecycle events, to request events that
 * forward to CasinoMessage, and to acknowledgement events that refresh acn. Initializing the view
 * sends the server data and login requests and turns effects off through EFFECT_ACTIVE; Reset
 * clears the casino data and turns effects back on.
 */
using UnityEngine;

public class CasinoControl : BaseViewControl<StateCasino>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.CASINO_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.CASINO_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CASINO_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.CASINO_LOGIN, LUCKDIAL_LOGIN_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_TURN_ONE, LUCKDIAL_TURN_ONE_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_TURN_TEN, LUCKDIAL_TURN_TEN_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_SERVERDATA, REQUEST_SERVERDATA);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_RANK, LUCKDIAL_RANK_REQ);

        // Acknowledgement handlers, each refreshing the parts of acn tied to its request.
        AddCustomerEvent(GameEvent.RECEVIE_MSG_LOGIN_ACK, LUCKDIAL_LOGIN_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_MYSELF_RANK_ACK, LUCKDIAL_MYSELF_RANK_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_TURN_ONE_ACK, LUCKDIAL_TURN_ONE_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_TURN_TEN_ACK, LUCKDIAL_TURN_TEN_ACK);


    }
    public override void Reset()
    {
        // Clearing the data and re-enabling effects undoes what OnInitView set.
        DataShortcut.M_CasinoData.Clear();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECT_ACTIVE, true);
    }
    /// <summary>
    /// 界面创建事件
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {

    }


    /// <summary>
    /// 界面创建事件
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // REQUEST_SERVERDATA asks for rank entries 1 to 5, gift log entries 1 to 3 and the
            // player's own rank; the login request follows.
            REQUEST_SERVERDATA();
            LUCKDIAL_LOGIN_REQ();
            acn.RefreshActiveRemindTime();

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECT_ACTIVE, false);

        }

    }

    protected override void OnUpdate()
    {

    }

    public  void LUCKDIAL_RANK_REQ(params object[] objs)
    {
        // objs must hold two boxed ints, begin then end, or the cast throws; the range is stored
        // in the casino data before the request goes out.
        int beginIndex= (int)objs[0];
        int endIndex = (int)objs[1];
        DataShortcut.M_CasinoData.SetRankData(beginIndex, endIndex);
        CasinoMessage.LUCKDIAL_RANK_REQ(beginIndex, endIndex);
    }

    public  void LUCKDIAL_GIFT_LOG_REQ(params object[] objs)
    {
        int beginIndex = (int)objs[0];
        int endIndex = (int)objs[1];
    
        CasinoMessage.LUCKDIAL_GIFT_LOG_REQ(beginIndex, endIndex);
    }

    public  void LUCKDIAL_MYSELF_RANK_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_MYSELF_RANK_REQ();
    }


    public void LUCKDIAL_MYSELF_RANK_ACK(params object[] objs)
    {
        acn.RefreshMyRankSelf();
    }

 

    /// <summary>
    /// Arguments are ignored; OnInitView calls this with none.
    /// </summary>
    public  void LUCKDIAL_LOGIN_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_LOGIN_REQ();
    }

    public void LUCKDIAL_LOGIN_ACK(params object[] objs)
    {
        // The login ack refreshes the entry panel and the turntable time, then the scene stage.
        acn.RefreshEnterPanel();
        acn.RefreshTurnTableTime();

        //开启场景中的小舞台
        acn.RefreshHideScene();
    }


    public  void LUCKDIAL_TURN_ONE_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_TURN_ONE_REQ();
    }

    public  void LUCKDIAL_TURN_ONE_ACK(params object[] objs)
    {
        // A single turn refreshes both the result and the turntable time.
        acn.RefreshTurnOne();
        acn.RefreshTurnTableTime();
    }

    public void LUCKDIAL_TURN_TEN_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_TURN_TEN_REQ();
    }
    public void LUCKDIAL_TURN_TEN_ACK(params object[] objs)
    {
        // Ten turns refresh the ten-turn result on acn.
        acn.RefreshTurnTen();
    }

    /// <summary>
    /// 刷新漩涡轮盘界面时，请求的服务器数据
    /// </summary>
    public  void REQUEST_SERVERDATA(params object[] objs)
    {

        //购买SE记录数据
        LUCKDIAL_RANK_REQ(1, 5);

        //赠送记录数据
        LUCKDIAL_GIFT_LOG_REQ(1, 3);

        //请求自己的SE购买数排名数据
        LUCKDIAL_MYSELF_RANK_REQ();
     
    }

}
