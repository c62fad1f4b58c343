/*
 * Request senders and response handlers for wardrobe suits. Each ack clears the message and pops
 * fields in the server's order. Every ack except the list ack reads an int result first. It pops
 * the payload only when that result is 0, and otherwise shows the localized error. Successful acks
 * change the collection in WardrobeData and call AcceptMyWardrobeChange. Some also raise events
 * for the UI. A successful use ack also re-equips the player's avatar from the received item list.
 */
using System.Collections.Generic;

public class WardrobeMessage
{
	/// <summary>
	/// 请求
	/// </summary>
	public static void OnSuitListReq()
	{
		Singleton<ClientSocket>.instance.SendMessage(26500, 0, new object[0]);
	}
	
	/// <summary>
	/// 响应
	/// </summary>
	public static void OnSuitListAck(Message msg)
	{
		msg.Clear();
		byte suit = 0;
		byte unlockCount = 0;
		// The header is the slot in use followed by the unlocked count; after it come unlockCount pairs of
		// slot and name.
		msg.Pop<byte>(ref suit).Pop<byte>(ref unlockCount);
		
		// Clears the old rows first, so the rebuilt list does not append to them.
		DataShortcut.M_WardrobeData.Reset ();
		
		DataShortcut.M_WardrobeData.GetMyWardrobeCollection().UnlockCount = unlockCount;
		
		// Always builds M_WardrobeMaxCount rows; rows at or past unlockCount stay locked and read nothing
		// more from the message.
		for(int index = 0; index < Singleton<GlobalManager>.instance.M_WardrobeMaxCount; index ++)
		{
			string name = string.Empty;
			bool   isused  = false;
			bool   isunlock = false;
			
			byte slot = 0;
			if(index < unlockCount)
			{
				// Rows are filled in message order. The popped slot only decides the used flag:
				// with suit 1 and pairs (0,"A"),(1,""), row 1 is the used one.
				msg.Pop<byte>(ref slot).Pop<string>(ref name);
				isused = (suit == slot);
				isunlock = true;
			}
			
			// Only the first locked row can be unlocked. With unlockCount 2, rows 0 and 1 are unlocked and
			// row 2 is the one offered.
			bool enableunlock = index == unlockCount;
			// An empty name becomes the localized default numbered from 1, so row 0 shows number
			// 1.
			name = name == string.Empty ? string.Format(UserMgr.getInstance.languageReader[LanguageKey.WARDROBE_DEFAULT_NAME], index+1) : name;
			DataShortcut.M_WardrobeData.AddMyWardrobeInfo(name,isused,isunlock, enableunlock);
		}
		// A single accept follows once all rows are built.
		DataShortcut.M_WardrobeData.AcceptMyWardrobeChange ();
		Singleton<GameEventControl>.instance.TriggerEvent (GameEvent.WARDROBE_SUIT_LIST_ACK);
	}
	
	/// <summary>
	/// 请求
	/// </summary>
	public static void OnSuitSlotUnlockReq(byte slot)
	{
		Singleton<ClientSocket>.instance.SendMessage(26500, 2, new object[]{slot});
	}
	
	/// <summary>
	/// 响应
	/// </summary>
	public static void OnSuitSlotUnlockAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop<int>(ref result);
		if(result == 0)
		{
			byte slot = 0;
			int cash = 0;
			// Slot comes before the new cash value. The diamond cash is overwritten with the
			// received value.
			msg.Pop<byte>(ref slot).Pop<int>(ref cash);
			DataShortcut.M_WardrobeData.GetMyWardrobeCollection().UnLockWardrobe(slot);
			DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
			DataShortcut.GetMyDatail().SetDiamondCash(cash);
		}
		else
		{
			PromptDlg.getInstance.initSimple (MessageErrorHandler.GetErrorString (result),"Notice");
		}
	}
	
	/// <summary>
	/// 请求
	/// </summary>
	public static void OnSuitUseReq(byte slot)
	{
		Singleton<ClientSocket>.instance.SendMessage(26500, 6, new object[]{slot});
	}
	
	/// <summary>
	/// 响应
	/// </summary>
	public static void OnSuitUseAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop<int>(ref result);
		if(result == 0)
		{
			byte slot = 0;
			int itemCount = 0;
			msg.Pop<byte>(ref slot).Pop<int>(ref itemCount);
			DataShortcut.M_WardrobeData.GetMyWardrobeCollection().UseWardrobe(slot);
			DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
			UserDetail detail = DataShortcut.GetMyDatail();
			
            IList<int> itemIdList = detail.GetAvatarInfo().GetEquipItems();
			
			//清除之前的形象状态

			foreach(int itemId in itemIdList)
			{
				DataShortcut.M_BagData.SetItemEquipState(itemId,  0);
			}
			
			detail.GetAvatarInfo().EquipDefaultAvatar();
			
			// Each of itemCount codes is popped, marked equipped, and equipped with its bag
			// quality and effect.
			for(int index = 0; index < itemCount; index ++)
			{
				int itemCode = 0;
				msg.Pop<int>(ref itemCode);
				DataShortcut.M_BagData.SetItemEquipState(itemCode,  1);
				detail.EquipItem(itemCode,DataShortcut.M_BagData.GetItemQuality(itemCode),DataShortcut.M_BagData.GetEffectCode(itemCode));
			}

			//通知背包刷新
			Singleton<GameEventControl>.instance.TriggerEvent (GameEvent.BACKPACK_REFRESHFILTER);
		}
		else
		{
			PromptDlg.getInstance.initSimple (MessageErrorHandler.GetErrorString (result),"Notice");
		}
		// Raised on both success and failure, with the result, so the UI can react either way.
		Singleton<GameEventControl>.instance.TriggerEvent (GameEvent.WARDROBE_SUIT_USE_ACK, result);
	}
	
	/// <summary>
	/// 请求
	/// </summary>
	public static void OnSuitModifynameReq(byte slot, string newname)
	{
		Singleton<ClientSocket>.instance.SendMessage(26500, 8, new object[]{slot, newname});
	}
	
	/// <summary>
	/// 响应
	/// </summary>
	public static void OnSuitModifynameAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop<int>(ref result);
		if(result == 0)
		{
			byte slot = 0;
			string newname = string.Empty;
			msg.Pop<byte>(ref slot).Pop<string>(ref newname);
			// Uses the same default-name rule as the list ack, numbering slot 0 as 1.
			newname = newname == string.Empty ? string.Format(UserMgr.getInstance.languageReader[LanguageKey.WARDROBE_DEFAULT_NAME], slot+1) : newname;
			DataShortcut.M_WardrobeData.GetMyWardrobeCollection().RenameWardrobe(slot, newname);
			DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
			Singleton<GameEventControl>.instance.TriggerEvent (GameEvent.WARDROBE_SUIT_MODIFYNAME_ACK);
			PromptDlg.getInstance.initSimple (UserMgr.getInstance.languageReader[LanguageKey.WARDROBE_RENAME_SUCCESS], -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple (MessageErrorHandler.GetErrorString (result),"Notice");
		}
	}
}
