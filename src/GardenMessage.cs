/// <summary>
/// Sends the garden requests and parses their replies. Each request goes out on message group 700
/// with its own sub-id. Each reply handler pops fields in the exact order the server writes them,
/// updates the shared garden data on success, and then raises a game event so views can redraw. A
/// result of 0 means success, and replies that carry a result raise their event with it whether or
/// not it succeeded.
/// </summary>
public class GardenMessage
{
    public static void OnGardenInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 43);
    }

    public static void OnGardenInfoAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        ushort count = 0;
        // The result code comes first, and the slot count follows only when it is 0.
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            msg.Pop<ushort>(ref count);
            DataShortcut.M_GardenData.SetTotalSlotCount(count);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_INFO_ACK, result);
    }


    public static void OnGardenFlowerInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 47);
    }

    public static void OnGardenFlowerInfoAck(Message msg)
    {

        msg.Clear();
        int size = 0;
        byte end = 0;
        // Layout: entry count, then per entry a ushort slot, int item code and int countdown, then
        // a trailing end byte.
        msg.Pop<int>(ref size);
        GardenData data = DataShortcut.M_GardenData;
        // Each packet adds its entries to the flower count, which the garden info reply cleared,
        // so a list spread over several packets counts them all.
        data.SetFlowerCount(data.M_FlowerCount + size);
        for (int i = 0; i < size; i++)
        {
            ushort slot = 0;
            int itemCode = 0;
            int cutDown = 0;
            msg.Pop<ushort>(ref slot).Pop<int>(ref itemCode).Pop<int>(ref cutDown);


            data.AddGarderDataInfo(slot, itemCode, cutDown);
         
        }

        // An end byte of 0 marks the last packet. Only then are open slots filled in and the list
        // event raised, so the event fires once, after the whole list has arrived.
        msg.Pop<byte>(ref end);
        if (end == 0)
        {
            data.SetOpenSlotItemCode();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_FLOWER_INFO_ACK);
        }



       

    }



    public static void OnGardenSlotBuyReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 59);
    }

    public static void OnGardenSlotBuyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            ushort count = 0;
            ushort slot = 0;
            // The reply gives the new slot count before the bought slot's number.
            msg.Pop<ushort>(ref count).Pop<ushort>(ref slot);
            DataShortcut.M_GardenData.BuyGarderDataInfo(slot, count);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_BUY_SLOT_ACK, result);

    }

    public static void OnGardenFlowerGetReq(int itemCode)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 49, itemCode);
    }

    public static void OnGardenFlowerGetAck(Message msg)
    {
        int result = 0;
        ushort slot = 0;
        int itemCode = 0;
        int cutTime = 0;
        msg.Clear();
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            msg.Pop<ushort>(ref slot).Pop<int>(ref itemCode).Pop<int>(ref cutTime);
            // Records the new slot entry and raises the flower count by one, and the backpack
            // event follows so bag-based displays reload.
            DataShortcut.M_GardenData.AddGarderDataInfo(slot, itemCode, cutTime);
            DataShortcut.M_GardenData.AddFlowerCount();

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_FLOWER_GET_ACK, result);
    }

    public static void OnGardenHarvestFlowerReq(ushort slot)
    {
        Singleton<ClientSocket>.instance.SendMessage(700,
               90, slot);
    }

    public static void OnGardenHarvestFlowerAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        ushort slot = 0;
        int itemCode = 0;
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            msg.Pop<ushort>(ref slot).Pop<int>(ref itemCode);
            // Removes the slot's entry from the garden data, then asks the backpack to reload.
            DataShortcut.M_GardenData.RemoveGarderDataInfo(slot);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_HAVEST_FLOWER_ACK, result);
    }
}
