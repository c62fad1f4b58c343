/*
 * Updates chat bubbles and head frames when events arrive. The bubble event carries a room slot,
 * the head frame event a nickname, and the hide event a bool. Each lookup reads the worn item code
 * of the matching dress-up type, giving 0 when no user detail exists. The view then gets that
 * item's icon, or the default for 0.
 */
using UnityEngine;
public class DressUpSpecificControl : BaseViewControl<DressUpSpecificView>
{
    const string DEFALUT_CHATBUBBLE = "ReceiveBoard";
    public DressUpSpecificControl()
    { }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.DRESSUPSPECIFIC_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.DRESSUPSPECIFIC_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DRESSUPSPECIFIC_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, OnRefreshChatBubble);
        AddSingleViewEvent(GameEvent.DRESSUPSPECIFIC_HEADFRAME_REFRESH, OnRefreshHeadFrame);
        AddSingleViewEvent(GameEvent.DRESSUPSPECIFIC_HEADEFFECT_HIDE, OnHideEffect);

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
        {
            Singleton<LogManager>.instance.DebugLogError("DressUpSpecific View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnRefreshChatExpression(params object[] objs)
    {
    }

    private void OnRefreshEntryRoom(params object[] objs)
    {
    }

    private void OnRefreshInforBG(params object[] objs)
    {

    }
    private void OnHideEffect(params object[] objs)
    {
        // The bool becomes the effect object's active state.
        acn.HideEffect((bool)objs[0]);
    }

    //头像框
    private void OnRefreshHeadFrame(params object[] objs)
    {
        int itemCode = GetItemCodeByDressType((string)objs[0], DressUpType.HeadFrame);
        if (itemCode == 0)
        {
            // "0" is the value the view treats as no frame effect.
            acn.UpdateHeadFrame("0");
        }
        else
        {
            acn.UpdateHeadFrame(Singleton<ItemInformationManager>.instance[itemCode].icon);
        }
    }

    //气泡
    private void OnRefreshChatBubble(params object[] objs)
    {
        int slot = (int)objs[0];
        // Slot -1 and slots above 3 are ignored.
        if (slot > 3 || slot == -1)
        {
            return;
        }
        int itemCode = GetRoomItemCodeByDressType(slot, DressUpType.ChatBubble);

        if (itemCode == 0)
        {
            acn.SetDefaultBubble(slot);
        }
        else
        {
            acn.UpdateChatBubble(slot, Singleton<ItemInformationManager>.instance[itemCode].icon);
        }
    }


    /// <summary>
    /// Resolves by room slot, while GetItemCodeByDressType resolves by nickname. Both return 0 when
    /// there is no user detail.
    /// </summary>
    private int GetRoomItemCodeByDressType(int slot, DressUpType dressType)
    {
        UserDetail userDetail = DataShortcut.M_RoomData.GetUserDetailBySlot(slot);
        if (userDetail != null)
            return userDetail.GetDressItemCodeByType(dressType);
        else
            return 0;
    }
    private int GetItemCodeByDressType(string username, DressUpType dressType)
    {
        UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(username);
        if (userDetail != null)
            return userDetail.GetDressItemCodeByType(dressType);
        else
            return 0;
    }
}
