/*
 * Drives the player gift-count panel. On init it seeds GiftData's level keys, and it turns a tab
 * click into a count-list request for the selected user. When the reply arrives, it writes the
 * high, middle and low counts of the returned gift type into the view, or shows an error prompt.
 */
using UnityEngine;

/// <summary>
/// 玩家个人信息界面管理器
/// </summary>
public class PlayerGiftControl : BaseViewControl<PlayerGiftView>
{
    protected override void OnInit()
    {
        // TopInit must run before any reply arrives so the count getters find all three level
        // keys.
        DataShortcut.M_GiftData.TopInit();
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.PLAYERGIFT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.PLAYERGIFT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.PLAYERGIFT_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SEND_PRESENT_COUNT_LIST_CLICK, OnSendPresentCountListClick);
        AddSingleViewEvent(GameEvent.SEND_PRESENT_COUNT_LIST_ACK, OnSendPresentCountListAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
            Singleton<LogManager>.instance.DebugLogError("PlayerGift View Missing!");
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnSendPresentCountListClick(params object[] objs)
    {
        // objs[0] comes from PlayerGiftView: true for the send tab, false for the receive tab.
        bool flag = (bool)objs[0];
        UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
        GiftMessage.SendPresentCountListReq(userDetail.M_NickName, userDetail.userIndex, flag);
    }

    private void OnSendPresentCountListAck(params object[] objs)
    {
        int errCode = (int)objs[0];
        // type echoes the byte read in SendPresentCountListAck, so the shown counts belong to
        // whatever type the server returned.
        byte type = (byte)objs[1];
        if (errCode == 0)
        {
            GiftData giftData = DataShortcut.M_GiftData;
            acn.RefreshGiftCount(giftData.GetHighCount((GiftType)type), giftData.GetMidCount((GiftType)type), giftData.GetLowCount((GiftType)type));
        }
        else
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errCode), -250f);
    }
}
