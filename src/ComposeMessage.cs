/// <summary>
/// Sends compose requests to the server and decodes the matching acknowledgements into ComposeData,
/// then raises a GameEvent so views can refresh. Every ack pops its fields in the exact order the
/// server writes them. Each handler raises its event even when the error code is non-zero, and the
/// result handlers pass the error and protocol along with it. A successful refresh ack immediately
/// requests the reward info again, so OnComposeRewardGetInfoAck rebuilds the product list.
/// </summary>
public class ComposeMessage {
    /// <summary>
    /// All compose requests share the same major protocol value and differ only by the OTHER_BASE
    /// minor code.
    /// </summary>
    private static void SendMessage(OTHER_BASE minor_protocol, params object[] args) {
        Singleton<ClientSocket>.instance.SendMessage(5000, (int)minor_protocol, args);
    }
    public static void OnComposeRefreshReq() {
        SendMessage(OTHER_BASE.COMPOSE_REFRESH_REWARD_REQ);
    }
    public static void OnComposeGetRewardReq() {
        // Both this and OnComposeCompelectAllTaskReq act on whichever product ComposeData
        // currently stores as selected.
        SendMessage(OTHER_BASE.COMPOSE_GET_REWARD_REQ, DataShortcut.M_ComposeData.M_SelectProductID);
    }
    public static void OnComposeRewardGetInfoReq() {
        SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
    }
    public static void OnComposeCompelectAllTaskReq() {
        SendMessage(OTHER_BASE.COMPOSE_COMPLETE_ALL_TASK_REQ, DataShortcut.M_ComposeData.M_SelectProductID);
    }


    public static void OnComposeRewardGetInfoAck(Message message) {
        message.Clear();
        ComposeData ComposeData = DataShortcut.M_ComposeData;
        int nextRefreshTime = 0;
        int nextRefreshCost = 0;
        int error = 0;
        int productNum = 0;
        int productID = 0;
        int rewardID = 0;
        int currentCount = 0;
        int weight = 0;
        int conditionType = 0;
        int conditionTypeNum = 0;
        int state = 0;
        int level = 0;
        string sRefreshTime = string.Empty;
        // The header fields come before the product count and must be popped in this order.
        message.Pop(ref error).Pop(ref nextRefreshCost).Pop(ref nextRefreshTime).Pop(ref sRefreshTime);
        ComposeData.SetRefreshCostAndTime(nextRefreshCost, sRefreshTime);
        message.Pop(ref productNum);
        // There are always three product slots. Slots below productNum each take eight ints from
        // the message and the rest are reset. For example productNum=2 fills slots 0 and 1 and
        // resets slot 2, and a count above 3 still reads only three.
        for (int index = 0; index < 3; index++) {
            if (index < productNum) {
                ComposeData.ComposeProductInfo ComposeProduct = ComposeData.GetComposeProductByIndex(index);
                message.Pop(ref productID).Pop(ref rewardID).Pop(ref currentCount).Pop(ref weight)
                    .Pop(ref conditionType).Pop(ref conditionTypeNum).Pop(ref state).Pop(ref level);
                ComposeProduct.SetInfoOnGetRewardInfoAck(productID, rewardID, currentCount, weight, conditionType, conditionTypeNum, state, level);

            } else ComposeData.ResetComposeInfo(index);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_REWARD_GET_INFO_INFO);
    }

    public static void OnComposeGetRewardAck(Message message) {
        message.Clear();
        ComposeData ComposeData = DataShortcut.M_ComposeData;
        int error = 0;
        message.Pop(ref error);
        if (error == 0) {
            int productID = 0;
            message.Pop(ref productID);
            // An unknown product id only logs an error: local state stays unchanged, but the event
            // still fires.
            if (ComposeData.IsComposeProductsContainId(productID))
                ComposeData.SetProductState(productID, ComposeData.ComposeState.Received);
            else
                Singleton<LogManager>.instance.DebugLogError("Compose Error(5039): PID " + productID + " DONT EXIST");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_GET_REWARD_ACK, error, message.protocol);
    }

    public static void OnComposeCompleteAllTaskAck(Message message) {
        message.Clear();
        int error = 0;
        message.Pop(ref error);
        if (error == 0) {
            int productID = 0;
            message.Pop(ref productID);
            ComposeData composeData = DataShortcut.M_ComposeData;
            if (composeData.IsComposeProductsContainId(productID)) {
                ComposeData.ComposeProductInfo Product = composeData.GetComposeProductByProductId(productID);
                ComposeInformationModel.ComposeInformation ComposeInformation = Singleton<ComposeInformationModel>.instance[productID];
                // Each progress entry is set to its configured target, the first param of that
                // condition row, so every condition shows as met.
                int length = Product.GetProgressLength();
                for (int index = 0; index < length; index++) {
                    Product.SetProgress(index, ComposeInformation.GetParam(index));
                }
                Product.SetState(ComposeData.ComposeState.Completed);
                // Currency is deducted locally. The price is always taken from diamonds, and
                // costValue is taken as well, from gold when costKey is 1 or from diamonds when it
                // is 2; any other key adds no extra cost. These key values match the gold and
                // diamond item codes that ComposeShopData uses.
                DataShortcut.GetMyDatail().AddDiamondCash(-ComposeInformation.price);
                switch (ComposeInformation.costKey)
                {
                    case 1:
                        DataShortcut.GetMyDatail().AddGoldCash(-ComposeInformation.costValue);
                        break;
                    case 2:
                        DataShortcut.GetMyDatail().AddDiamondCash(-ComposeInformation.costValue);
                        break;
                }
            }
            else
                Singleton<LogManager>.instance.DebugLogError("Compose Error(5069): PID " + productID + " DONT EXIST");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_COMPELECT_ALL_TASK_ACK, error, message.protocol);
    }

    public static void OnComposeRefreshAck(Message message) {
        int nextRefreshTime = 0;
        string sRefreshTime = string.Empty;
        ComposeData ComposeData = DataShortcut.M_ComposeData;
        message.Clear();
        int error = 0;
        message.Pop(ref error);
        if (error == 0) {
            message.Pop(ref nextRefreshTime).Pop(ref sRefreshTime);
            // The new refresh time is stored before the info request goes out, so the later info
            // ack overwrites it with the server's values.
            ComposeData.SetRefreshCostAndTime(nextRefreshTime, sRefreshTime);
            OnComposeRewardGetInfoReq();
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_REFRESH_TIME_ACK, error, message.protocol);
    }
}
