/// <summary>
/// The bag's requests and replies: the wardrobe (Major.HO_BASE) and the newer item messages
/// (Major.NEW_ITEMS_BASE). Replies fill DataShortcut.M_BagData (and the ride and fly-chip data)
/// and raise the bag's events.
/// </summary>
public class BackPackMessage
{
    private static void Send(HO_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.HO_BASE, (int)minor, args);
    }

    private static void Send(NEW_ITEMS_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_ITEMS_BASE, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    /// <summary>
    /// Reads count item records into the bag. A record: int item code, int times, byte expired,
    /// string date, byte equipped, int quality, int effect item code, int remind time, int reserve
    /// time, int use time. Items the item table doesn't know are read past and not kept.
    /// </summary>
    internal static void ReadItems(Message msg, int count)
    {
        BagData bagData = DataShortcut.M_BagData;
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            int times = 0;
            byte expired = 0;
            string date = string.Empty;
            byte equiped = 0;
            int quality = 0;
            int effectItemCode = 0;
            int remindTime = 0;
            int reserverTime = 0;
            int useTime = 0;
            msg.Pop(ref itemCode).Pop(ref times).Pop(ref expired).Pop(ref date).Pop(ref equiped).Pop(ref quality)
                .Pop(ref effectItemCode).Pop(ref remindTime).Pop(ref reserverTime).Pop(ref useTime);
            ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
            if (info == null)
            {
                continue;
            }
            bagData.AddItem(itemCode, info.smallType, times, expired, date, info.itemName, info.minLevel, equiped, quality,
                effectItemCode, remindTime, reserverTime, useTime);
        }
    }

    /// <summary>
    /// Sets how many of an item are held: 0 takes it out of the bag, -1 is held for good; an item
    /// not in the bag is added (when the item table knows it).
    /// </summary>
    internal static void SetItemTimes(int itemCode, int times)
    {
        BagData bagData = DataShortcut.M_BagData;
        BagInformation bagInfo = bagData.GetBagInfoByItemcode(itemCode);
        if (bagInfo != null)
        {
            bagInfo.SetTimes(times);
        }
        else if (times != 0 && Singleton<ItemInformationManager>.instance[itemCode] != null)
        {
            bagData.AddItemTimes(itemCode, times);
        }
    }

    /// <summary>
    /// Reads count pairs of item code and the times now held.
    /// </summary>
    internal static void ReadItemTimes(Message msg, int count)
    {
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            int times = 0;
            msg.Pop(ref itemCode).Pop(ref times);
            SetItemTimes(itemCode, times);
        }
    }

    #region wardrobe

    /// <summary>
    /// Asks for the worn items owned.
    /// </summary>
    public static void HOWardRobeReq()
    {
        Send(HO_BASE.HO_WARDROBE_REQ);
    }

    /// <summary>
    /// short count, then the item records; they replace the worn items in the bag.
    /// </summary>
    public static void HO_WARDROBE_ACK(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        DataShortcut.M_BagData.ClearAvatarItems();
        ReadItems(msg, count);
        Trigger(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
    }

    /// <summary>
    /// Asks for the props owned.
    /// </summary>
    public static void HoWardRobeItemReq()
    {
        Send(HO_BASE.HO_WARDROBE_ITEM_REQ);
    }

    /// <summary>
    /// short count, then the item records; they replace the props in the bag.
    /// </summary>
    public static void HO_WARDROBEITEM_ACK(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        DataShortcut.M_BagData.ClearPropItems();
        ReadItems(msg, count);
        Trigger(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK);
    }

    /// <summary>
    /// Asks for the items of one big type.
    /// </summary>
    public static void OnGetItemsByTypeReq(int bigType)
    {
        Send(HO_BASE.HO_ITEM_BIG_TYPE_REQ, (byte)bigType);
    }

    /// <summary>
    /// byte big type, short count, then the item records; the lists rebuilt on the wardrobe reply
    /// are rebuilt on this one too.
    /// </summary>
    public static void GetItemsByTypeAck(Message msg)
    {
        msg.Clear();
        byte bigType = 0;
        short count = 0;
        msg.Pop(ref bigType).Pop(ref count);
        ReadItems(msg, count);
        Trigger(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, (int)bigType);
    }

    /// <summary>
    /// Asks for the records of the given items.
    /// </summary>
    public static void HOGetItemsInfoReq(int[] itemCodes)
    {
        object[] args = new object[itemCodes.Length + 1];
        args[0] = (short)itemCodes.Length;
        for (int i = 0; i < itemCodes.Length; i++)
        {
            args[i + 1] = itemCodes[i];
        }
        Send(NEW_ITEMS_BASE.NEW_ITEMS_ITEMSINFO_REQ, args);
    }

    /// <summary>
    /// short count, then the item records.
    /// </summary>
    public static void HOGetItemsInfoAck(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        ReadItems(msg, count);
        Trigger(GameEvent.BACKPACK_GET_ITEMS_ACK);
    }

    #endregion

    #region use

    /// <summary>
    /// Uses, puts on or takes off an item: count is how many of a prop to use; for a worn item
    /// it is what the caller asks (the bag sends 1, a shop 0 after buying).
    /// </summary>
    public static void HODblClickReq(int itemCode, int count)
    {
        Send(HO_BASE.HO_DBLCLICK_REQ, itemCode, count);
    }

    /// <summary>
    /// int result; on 0: int item code, byte equipped (1 when now worn), int times left. A worn or
    /// dress-up item changes what the player wears.
    /// </summary>
    public static void MSG_HO_DBLCLICK_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int itemCode = 0;
            byte equiped = 0;
            int times = 0;
            msg.Pop(ref itemCode).Pop(ref equiped).Pop(ref times);
            BagData bagData = DataShortcut.M_BagData;
            bagData.SetItemEquipState(itemCode, equiped);
            ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
            UserDetail detail = DataShortcut.GetMyDetail();
            if (info != null && info.bigType == (byte)AvatarType.Avatar)
            {
                AvatarInfo avatar = detail.GetAvatarInfo();
                if (equiped == 1)
                {
                    avatar.EquipItem(itemCode, bagData.GetItemQuality(itemCode), bagData.GetEffectCode(itemCode));
                }
                else
                {
                    avatar.UnEquipItem(itemCode);
                }
                Trigger(GameEvent.BACKPACK_AVATAR_CHANGE);
            }
            else
            {
                // A dress-up item (head frame, bubble ...) is now the one worn in its category.
                if (equiped == 1)
                {
                    detail.AddDressItemCode(itemCode);
                }
                SetItemTimes(itemCode, times);
            }
        }
        Trigger(GameEvent.BACKPACK_DBLCLICK_ACK, result);
    }

    /// <summary>
    /// int result of using an anniversary item.
    /// </summary>
    public static void OnOneYearUseAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.BACKPACK_ONEYEAR_USE, result);
    }

    /// <summary>
    /// The server used items on its own: byte count, then pairs of item code and times left.
    /// </summary>
    public static void OnItemUseNTF(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        ReadItemTimes(msg, count);
        Trigger(GameEvent.BACKPACK_REFRESHITEMLIST);
    }

    #endregion

    #region compose

    /// <summary>
    /// Composes the ride licence of a ride from its material.
    /// </summary>
    public static void OnItemsCompositeRideReq(int matItemCode, int rideItemCode)
    {
        Send(HO_BASE.HO_ITEM_COMPOSITE_RIDE_REQ, matItemCode, rideItemCode);
    }

    /// <summary>
    /// int result, int ride item code; on 0 the ride now has its licence, then byte count and
    /// pairs of item code and times left.
    /// </summary>
    public static void OnItemsCompositeRideAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int rideItemCode = 0;
        msg.Pop(ref result).Pop(ref rideItemCode);
        if (result == 0)
        {
            byte count = 0;
            msg.Pop(ref count);
            ReadItemTimes(msg, count);
            DataShortcut.M_RideCompositeData.AddRideLicense(rideItemCode);
        }
        Trigger(GameEvent.RIDECOMPOSITE_ACK, result, rideItemCode);
    }

    /// <summary>
    /// Composes one item of a star recipe; isMax asks for the highest chance (more material).
    /// </summary>
    public static void OnItemsCompositeItemReq(int itemCode, bool isMax)
    {
        Send(HO_BASE.HO_ITEM_COMPOSTAR_ITEM_REQ, itemCode, (byte)(isMax ? 1 : 0));
    }

    /// <summary>
    /// int result, byte state (0 when the composition failed and the material was lost), int item
    /// code; on 0 then byte count and pairs of item code and times left.
    /// </summary>
    public static void OnItemsCompositeItemAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte state = 0;
        int itemCode = 0;
        msg.Pop(ref result).Pop(ref state).Pop(ref itemCode);
        if (result == 0)
        {
            byte count = 0;
            msg.Pop(ref count);
            ReadItemTimes(msg, count);
        }
        Trigger(GameEvent.STARCOMPOSE_SINGLE_COMPOSE_ACK, result, state, itemCode);
    }

    /// <summary>
    /// Composes a recipe count times.
    /// </summary>
    public static void OnItemsAllCompositeItemReq(int itemCode, int count)
    {
        Send(HO_BASE.HO_ITEM_ALLCOMPOSTAR_ITEM_REQ, itemCode, count);
    }

    /// <summary>
    /// int result; on 0 byte count and pairs of item code and times left.
    /// </summary>
    public static void OnItemsAllCompositeItemAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            byte count = 0;
            msg.Pop(ref count);
            ReadItemTimes(msg, count);
        }
        Trigger(GameEvent.STARCOMPOSE_ALL_COMPOSE_ACK, result);
    }

    #endregion

    #region effects and evolution

    /// <summary>
    /// Inlays an effect into a worn item.
    /// </summary>
    public static void OnInsetEffectOPReq(int avatarItemCode, int effectItemCode)
    {
        Send(NEW_ITEMS_BASE.NEW_ITEMS_AVTAR_EFFECT_OP_REQ, avatarItemCode, effectItemCode);
    }

    /// <summary>
    /// int result, int item code, int effect item code; on 0 the item carries the effect and one
    /// effect item is used.
    /// </summary>
    public static void OnInsetEffectOPAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int avatarItemCode = 0;
        int effectItemCode = 0;
        msg.Pop(ref result).Pop(ref avatarItemCode).Pop(ref effectItemCode);
        if (result == 0)
        {
            BagData bagData = DataShortcut.M_BagData;
            BagInformation bagInfo = bagData.GetBagInfoByItemcode(avatarItemCode);
            if (bagInfo != null)
            {
                bagInfo.SetEffectCode(effectItemCode);
            }
            bagData.ReduceItemTimes(effectItemCode, 1);
        }
        Trigger(GameEvent.EFFECTEXTRACT_INSET_ACK, result);
    }

    /// <summary>
    /// Evolves a worn item into its next level.
    /// </summary>
    public static void NewItemAvatarEvloveReq(int itemCode)
    {
        Send(NEW_ITEMS_BASE.NEW_ITEMS_AVTAR_EVOLVE_REQ, itemCode);
    }

    /// <summary>
    /// int result, int new item code; on 0 then the new item's record.
    /// </summary>
    public static void NewItemAvatarEvloveAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int itemCode = 0;
        msg.Pop(ref result).Pop(ref itemCode);
        if (result == 0)
        {
            ReadItems(msg, 1);
        }
        Trigger(GameEvent.AVATAREVOLUTION_NEW_ITEM_EVOLVE_ACK, result, itemCode);
    }

    #endregion

    #region flight licences

    /// <summary>
    /// short count, then the ride item codes that have their licence.
    /// </summary>
    public static void FLIGHT_LICENSE_GET_ALL_ACK(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        RideCompositeData data = DataShortcut.M_RideCompositeData;
        data.Reset();
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            msg.Pop(ref itemCode);
            data.AddRideLicense(itemCode);
        }
    }

    /// <summary>
    /// Upgrades a wing or ride with fly chips.
    /// </summary>
    public static void FLIGHT_LICENSE_UPGRADE_REQ(int itemCode)
    {
        Send(NEW_ITEMS_BASE.NEW_ITEMS_FLIGHT_LICENSE_UPGRADE_REQ, itemCode);
    }

    /// <summary>
    /// int result; on 0: int chips left, int upgraded item code, int diamonds left. A failure shows
    /// its error.
    /// </summary>
    public static void FLIGHT_LICENSE_UPGRADE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
            return;
        }
        int chipCount = 0;
        int itemCode = 0;
        int diamond = 0;
        msg.Pop(ref chipCount).Pop(ref itemCode).Pop(ref diamond);
        SetItemTimes(ItemHelper.ITEMCODE_FLYCHIP, chipCount);
        Trigger(GameEvent.FLYCHIPUP_UP_ACK, chipCount, itemCode, diamond);
    }

    #endregion
}
