/*
 * Connects the daily sign-in view to game events by registering create, open and close view events
 * and two server acknowledgements. When the view initializes, it requests this month's sign-in
 * data. The month acknowledgement then makes the view draw itself. The reward acknowledgement
 * opens the reward panel, passing the multiplier carried in the first event argument.
 */
using UnityEngine;

public class DailySignControl : BaseViewControl<DailySignView>
{
    protected override void OnInit()
    {
    }
	
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.DAILYSIGN_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.DAILYSIGN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DAILYSIGN_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.GET_MONTH_SING_ACK, OnMonthSignAck);
        AddSingleViewEvent(GameEvent.DAILYSIGN_GETREWARD_ACK, OnGetRewardAck);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        // The request is sent only when acn is set; otherwise an error is logged and no data is
        // asked for.
        if (acn != null)
        {
            CommunityHallMessage.MONTH_GIFT_GET_INGO_REQ();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("DailySign View Missing!");
        }
    }

    // 签到数据下来了 更新view
    void OnMonthSignAck(params object[] objs)
    {
        acn.ShowView();
    }

    void OnGetRewardAck(params object[] objs)
    {
        // objs[0] must be a boxed int, or the cast throws.
        acn.ShowGetRewardView((int)objs[0]);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }
}
