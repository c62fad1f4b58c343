/*
 * Connects the menu view to the game events that carry red-dot data. When the view opens, it sends
 * one server request for each menu area flagged in the view's M_IsSendReq. The replies come back
 * as events, and their handlers set that area's dot and count and then recompute the total. When
 * UserMgr.ShieldState is 1, the refresh events are not registered and all dots are hidden instead.
 * Each handler unboxes its arguments by position, so senders must pass them in that order and with
 * those types.
 */
using UnityEngine;

public class MenuControl : BaseViewControl<MenuView>
{
    protected override void OnInit()
    {
        Singleton<LogManager>.instance.DebugLogWarning(" MenuControl - OnInit");
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MENU_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MENU_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MENU_VIEW_CLOSE);

        // With ShieldState 1 the refresh handlers are never registered, so later refresh events do
        // nothing here. The create, open and close events above are still added.
        if (UserMgr.getInstance.ShieldState == 1)
        {
            return;
        }
        AddSingleViewEvent(GameEvent.MENU_STATU_REFRESH, new EventHandler(OnRefreshViewAck));
        AddSingleViewEvent(GameEvent.MENU_STATU_VIP_REFRESH, new EventHandler(OnRefreshVipAck));
        AddSingleViewEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG, new EventHandler(OnRefreshActivityNewFlag));
        AddSingleViewEvent(GameEvent.ACTIVITY_HAVE_REWARD_ACK, new EventHandler(OnRefreshActivityAck));
        AddSingleViewEvent(GameEvent.MENU_TASK_REFRESH, new EventHandler(OnRefreshTaskAck));
        AddSingleViewEvent(GameEvent.SOCIAL_ATTENTION_REFRESH_RED_DOT, new EventHandler(OnRefreshAttentionRedDot));
        AddSingleViewEvent(GameEvent.DAILYSIGN_VIEW_REDPOINT, new EventHandler(OnRefreshDailySignRedPoint));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            if (UserMgr.getInstance.ShieldState == 1)
            {
                acn.HideAllRedPoint();
                return;
            }

            // Mail, gift and achievement counts all arrive in one mail-state reply, so a single
            // request covers any of the three flags.
            if (NeedSend(MenuType.Achievement) || NeedSend(MenuType.Mail) || NeedSend(MenuType.Gift))
            {
                MenuMessage.RequestMailState();
            }

            if (NeedSend(MenuType.VIP))
            {
                RechargeMessage.OnGetRechargeVipInfoReq();
            }

            if (NeedSend(MenuType.Activity))
            {
                ActivityMessage.OnActivityGetListReq();
                ActivityMessage.OnActivityHavaRewardReq();
            }

            if (NeedSend(MenuType.Task))
            {
                MenuMessage.RequestTaskRedPoint();
            }
            if (NeedSend(MenuType.Friend))
            {
                // The friend count is already held locally, so the handler is called directly with
                // no arguments instead of asking the server.
                OnRefreshAttentionRedDot();
            }

            if (NeedSend(MenuType.DailySign))
            {
                CommunityHallMessage.MONTH_GIFT_GET_INGO_REQ();
            }

            Singleton<LogManager>.instance.DebugLogWarning(" MenuControl - OnInitView");
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Menu View Missing!");
        }
    }

    /// <summary>
    /// Last activity count received. It is kept so that a refresh event with no arguments redraws
    /// the previous value.
    /// </summary>
    private int m_activityCount = 0;

    private bool NeedSend(MenuType menuType)
    {
        // The enum's int value is the array index, so MenuType values must stay below the view's
        // 9-slot array length.
        return acn.M_IsSendReq[(int) menuType];
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 重置
    /// </summary>
    public override void Reset()
    {
    }

    #region OnEvent

    /// <summary>
    /// 服务端消息返回
    /// </summary>
    /// <param name="objs"></param>
    void OnRefreshViewAck(params object[] objs)
    {
        // Arguments are unboxed as int in the order RespondMailState sends them: unread, read,
        // gift, finished tasks, achievements. A differently boxed type throws
        // InvalidCastException. Only the unread, gift and achievement counts are shown.
        int mailUnRead = (int) objs[0];
        int mailRead = (int) objs[1];
        int giftCount = (int) objs[2];
        int taskOverCount = (int) objs[3];
        int getCount = (int) objs[4];

        acn.SetPointAndCount(mailUnRead, MenuType.Mail);
        acn.SetPointAndCount(giftCount, MenuType.Gift);
        acn.SetPointAndCount(getCount, MenuType.Achievement);
        acn.SetTotalCount();
    }

    /// <summary>
    /// 任务状态刷新
    /// </summary>
    /// <param name="objs"></param>
    void OnRefreshTaskAck(params object[] objs)
    {
        byte have = (byte) objs[0];
        byte activity = (byte) objs[1];

        // If either flag is 1, the task dot shows with count 1; if both are 0, it is hidden.
        acn.SetPointAndCount(have == 1 || activity == 1 ? 1 : 0, MenuType.Task);
        acn.SetTotalCount();
    }

    void OnRefreshActivityNewFlag(params object[] objs)
    {
        acn.ActivityNewFlag(DataShortcut.M_ActivityData.InitNewFlag());
    }

    /// <summary>
    /// 刷新VIP领取红点
    /// </summary>
    /// <param name="objs"></param>
    void OnRefreshVipAck(params object[] objs)
    {
        acn.SetPointAndCount(DataShortcut.M_VipRechargeData.GetRewardCount(), MenuType.VIP);
        acn.SetTotalCount();
    }

    void OnRefreshActivityAck(params object[] objs)
    {
        if (objs.Length > 0)
        {
            // The argument is unboxed as byte, so the sender must box a byte here.
            m_activityCount = (byte) objs[0];
        }
        acn.SetPointAndCount(m_activityCount, MenuType.Activity);
        acn.SetTotalCount();
    }

    void OnRefreshAttentionRedDot(params object[] objs)
    {
        acn.SetPointAndCount(Singleton<ChatUserListManager>.instance.M_UnreadPrivateMessageCount, MenuType.Friend);
        acn.SetTotalCount();
    }

    /// <summary>
    /// 判断有无需要领取的每日签到奖励
    /// </summary>
    void OnRefreshDailySignRedPoint(params object[] objs)
    {
        // No SetTotalCount call follows, so the total changes only when another handler recomputes
        // it.
        acn.SetPointAndCount((bool) objs[0] ? 1 : 0, MenuType.DailySign);
    }

    #endregion
}
