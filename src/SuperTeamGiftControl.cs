/*
 * Connects the super team gift view to game events: opening and closing the gift shop, sending a
 * gift request, handling the server acknowledgement and showing gift notices. A send click stores
 * the receiver's role name in the receiver field, and the acknowledgement handler later reads it
 * when it raises a local push in HelpPlay mode. On a successful acknowledgement the bag count for
 * the gift item drops by one and the view's cache is refreshed.
 */
using UnityEngine;

public class SuperTeamGiftControl : BaseViewControl<SuperTeamGiftView>
{
    SuperTeamGiftView view { get { return acn; } }
    private string receiver = string.Empty;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMGIFT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMGIFT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMGIFT_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SUPERTEAMGIFT_VIEW_OPEN_GIFTSHOP, OnGiftShopOpen);
        AddSingleViewEvent(GameEvent.SUPERTEAMGIFT_VIEW_CLOSE_GIFTSHOP, OnGiftShopClose);
        AddSingleViewEvent(GameEvent.SUPERTESMGIFT_VIEW_SEND_CLICK, OnSuperTeamGiftViewSendClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMGIFT_SEND_ACK, OnSuperTeamGiftSendAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMGIFT_SEND_PUSH, OnSuperTeamGiftSendPush);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (view != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamGift View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset() { }

    void OnGiftShopOpen(params object[] args)
    {
        view.OpenGiftShop();
    }

    void OnGiftShopClose(params object[] args)
    {
        view.CloseGiftShop();
    }

    void OnSuperTeamGiftViewSendClick(params object[] args)
    {
        // args[0] must be a boxed int goods ID. The receiver is the role at the current user
        // index, and its name is kept for the acknowledgement.
        int goodsId = (int)args[0];
        // The sender index is 1 in NormalPlay mode and 2 in any other mode, including HelpPlay.
        byte senderIndex = DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay ? (byte)1 : (byte)2;
        UGCRoleInfo role = DataShortcut.M_SuperTeamShowData.GetRoleInfo(DataShortcut.M_SuperTeamShowData.M_CurrentUserindex);
        receiver = role.M_RoleName;
        SuperGroupMessage.OnSGRoomSendGiftReq(goodsId, role.M_UserIndex, senderIndex, DataShortcut.M_SuperTeamShowData.M_TeamId);
    }

    void OnSuperTeamGiftSendAck(params object[] args)
    {
        // Expects the result code and then the goods ID. Zero means success, and ShowPromptDlg
        // receives every code.
        int iRet = (int)args[0];
        int goodsId = (int)args[1];

        MessageErrorHandler.ShowPromptDlg(iRet);

        // In HelpPlay the sender raises SUPERTEAMGIFT_SEND_PUSH locally. It passes its own
        // nickname, head time, head frame code, the stored receiver and the goods ID, in the order
        // OnSuperTeamGiftSendPush reads them.
        if (iRet == 0 && DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.HelpPlay)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_SEND_PUSH,
                DataShortcut.GetMyDatail().M_NickName, DataShortcut.GetMyDatail().strHeadTime,
                DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.HeadFrame), receiver, goodsId);
        }
        if (iRet == 0)
        {
            // Finds the bag entry by the shop item's code. The count is lowered only when it is
            // above zero, so it never goes negative: for example 3 becomes 2, and the view is
            // given 2.
            BagInformation bag = DataShortcut.M_BagData.GetBagInfoByItemcode(Singleton<ShopInformationManager>.instance[goodsId].itemCode);
            if (bag != null && (bag.GetTimes() > 0))
            {
                bag.SetTimes(bag.GetTimes() - 1);
                view.UpdateCache(goodsId, bag.GetTimes());
                view.DataChanged();
            }
        }
    }

    void OnSuperTeamGiftSendPush(params object[] args)
    {
        // Each argument is cast directly, so a wrong type or a missing argument throws before the
        // view is touched.
        string sUserName = (string)args[0];
        string sUserBet = (string)args[1];
        int iHeadFrameItemCode = (int)args[2];
        string receiver = (string)args[3];
        int iGoodsId = (int)args[4];
        view.AddGift(sUserName, sUserBet, iHeadFrameItemCode, receiver, iGoodsId);
    }
}
