/// <summary>
/// Sends and decodes the network messages for changing the look of a user in a room. ChangeModelReq
/// sends a slot and an item code. ChangeModelAck turns the reply into an event for the purchase
/// controller. The broadcast handler rebuilds the target slot's change-model data in RoomData and
/// then raises a notify event. The end notice clears that slot's data and raises a room-user update
/// with the slot's current detail. Pop reads fields in sequence, so every handler must pop in
/// exactly the order the server writes them.
/// </summary>
public class TransfigurationMessage
{
	// 请求购买换装物品
	public static void ChangeModelReq (byte slot, int itemCode)
	{
		Singleton<ClientSocket>.instance.SendMessage(5000, 88, new object[]{slot, itemCode}); 
	}
	
	// 请求购买换装物品响应
	public static void ChangeModelAck (Message message)
	{
		message.Clear();
		int result = 0;
		int itemCode = 0;
		message.Pop<int>(ref result);
		// The event carries the item code only on success, so listeners may read a second argument
		// only when the result is 0.
		if(result == 0)
		{
			message.Pop<int>(ref itemCode);
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK, result, itemCode);
		}
		else
		{
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK, result);
		}
	}
	
		
	// 换装广播通知
	public static void ChangeModelBroadcastAck (Message message)
	{
		message.Clear();
		byte applyer = 0;
		byte targeter = 0;
		int time = 0;	
		int price = 0;
		byte changeType = 0;
		message.Pop<byte>(ref applyer);		
		message.Pop<byte>(ref targeter);	
		RoomData roomData = DataShortcut.M_RoomData;
		message.Pop<int>(ref time);
		message.Pop<int>(ref price);
		message.Pop<byte>(ref changeType);
		// The target's old items and ride invite are cleared before new items are added, so
		// afterwards the slot holds only this broadcast's items.
		roomData.ClearChangeModelData(targeter);
		roomData.ResetRideInvite(targeter);
		
		// 此次换装类型
		roomData.SetChangeModelType(targeter,changeType);
		// Type 1 carries a count followed by that many item and unique-id pairs. Any other type
		// carries exactly one pair.
		if(changeType == 1)
		{
			int count = 0;
			message.Pop<int>(ref count);
			for(int i = 0; i < count; i++)
			{
				int itemCode = 0;
				int uniqueId = 0;
				message.Pop<int>(ref itemCode).Pop<int>(ref uniqueId );		
				roomData.AddChangeModelItem(targeter, itemCode, uniqueId);
			}
		}
		else
		{
			int itemCode =0;
			int uniqueId = 0;
			message.Pop<int>(ref itemCode).Pop<int>(ref uniqueId );		
			roomData.AddChangeModelItem(targeter, itemCode, uniqueId);
		}
		// Both slot bytes are widened to int before they go to the event listeners.
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_NTF, (int)applyer,(int)targeter,time,price);
	}
	
	// 换装效果结束
	public static void ChangeModelEndNff (Message msg)
	{
		byte pos = 0;
		msg.Pop<byte>(ref pos);
		RoomData roomData = DataShortcut.M_RoomData;
		roomData.ClearChangeModelData(pos);
		UserDetail detail = roomData.GetUserDetailBySlot(pos);
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO,pos,detail);
	}
	
		
	
}
