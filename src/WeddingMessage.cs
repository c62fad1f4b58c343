/// <summary>
/// Wedding room requests and replies, under the MARRY_SYS_BASE major with the MARRY_SYS_BASE
/// minors. Each reply starts with an int result where a failure shows the general error; the
/// fields after it are listed at each Ack. The events go to WeddingControl.
/// </summary>
public class WeddingMessage
{
    static void Send(MARRY_SYS_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MARRY_SYS_BASE, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    static bool PopSuccess(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            Singleton<LogManager>.instance.DebugLog("Wedding reply " + msg.protocol + " result:" + result);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
        return result == 0;
    }

    /// <summary>
    /// Puts the named watcher into a guest slot, or takes them out of it.
    /// </summary>
    public static void MR_PULLIN_REQ(int slot, string nickName)
    {
        Send(MARRY_SYS_BASE.MR_PULLIN_REQ, (byte)slot, nickName);
    }

    /// <summary>
    /// result, room slot of the player (byte), 0 joined or 1 left (byte).
    /// </summary>
    public static void MR_PULLIN_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        byte slot = 0;
        byte inOut = 0;
        msg.Pop(ref slot).Pop(ref inOut);
        DataShortcut.M_WeddingData.SetCurrentJoinSlot(-1);
        Trigger(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, slot, inOut);
        Trigger(GameEvent.WEDDING_UPDATE_BUTTONS);
    }

    public static void MR_START_MARRY_REQ()
    {
        Send(MARRY_SYS_BASE.MR_START_MARRY_REQ);
    }

    /// <summary>
    /// result, countdown seconds before the ceremony (int); sent to everyone in the room.
    /// </summary>
    public static void MR_START_MARRY_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        int countDown = 0;
        msg.Pop(ref countDown);
        DataShortcut.M_WeddingData.SetCountDownTime(countDown);
        Trigger(GameEvent.WEDDING_BEGIN_COUNTDOWN, countDown);
    }

    /// <summary>
    /// Sent when the countdown runs out; the reply starts the ceremony.
    /// </summary>
    public static void MR_TIME_OVER_REQ()
    {
        Send(MARRY_SYS_BASE.MR_TIME_OVER_REQ);
    }

    public static void MR_TIME_OVER_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        DataShortcut.M_WeddingData.InitCountDownTime();
        Trigger(GameEvent.WEDDING_BEGIN);
    }

    public static void MR_END_REQ()
    {
        Send(MARRY_SYS_BASE.MR_END_REQ);
    }

    public static void MR_END_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        Trigger(GameEvent.WEDDING_END_REFASHUI);
    }

    public static void MR_BUY_HALLLIMIT_REQ()
    {
        Send(MARRY_SYS_BASE.MR_BUY_HALLLIMIT_REQ);
    }

    /// <summary>
    /// result, the room's new limit (int), the buyer's diamonds left (int).
    /// </summary>
    public static void MR_BUY_HALLLIMIT_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        int roomLimit = 0;
        int diamonds = 0;
        msg.Pop(ref roomLimit).Pop(ref diamonds);
        DataShortcut.M_RoomData.SetCurrentRoomLimit(roomLimit);
        UserDetail me = DataShortcut.GetMyDatail();
        me.AddDiamondCash(diamonds - me.M_DiamondCash);
        Trigger(GameEvent.WEDDING_REFASH_ROOM_LIMIT);
    }

    /// <summary>
    /// Buys and uses a wish item (or uses one held) in the room.
    /// </summary>
    public static void MR_USEITEM_REQ(int productID)
    {
        Send(MARRY_SYS_BASE.MR_USEITEM_REQ, productID);
    }

    /// <summary>
    /// result, the item code used. What it does in the room comes with MR_USEITEM_NTF.
    /// </summary>
    public static void MR_USEITEM_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        int itemCode = 0;
        msg.Pop(ref itemCode);
        Trigger(GameEvent.WEDDING_BUYITEMFINISH, itemCode);
    }

    /// <summary>
    /// Sent to everyone in the room, with no result: the user's nickname and the item code. A
    /// scene item changes the room's scene; a wish item plays its effect and adds its blessing.
    /// </summary>
    public static void MR_USEITEM_NTF(Message msg)
    {
        msg.Clear();
        string nickName = string.Empty;
        int itemCode = 0;
        msg.Pop(ref nickName).Pop(ref itemCode);
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        if (item != null && item.bigType == (int)ItemInformationManager.BigItemType.E_Scene)
        {
            DataShortcut.M_WeddingData.SetCurrentWeddingScene(itemCode);
            Trigger(GameEvent.WEDDING_USE_SCENE, itemCode);
        }
        else
        {
            Trigger(GameEvent.WEDDING_PLAYEFFECT, itemCode, nickName);
        }
    }

    /// <summary>
    /// result, item code and how many the player now holds (int): the bag count of a wish item
    /// after it was used.
    /// </summary>
    public static void MR_ITEM_STATUS_CHANGE_ACK(Message msg)
    {
        if (!PopSuccess(msg))
        {
            return;
        }
        int itemCode = 0;
        int times = 0;
        msg.Pop(ref itemCode).Pop(ref times);
        BagData bag = DataShortcut.M_BagData;
        bag.AddItemTimes(itemCode, times - bag.GetItemTimes(itemCode));
    }
}
