/*
 * Forwards chat-related server replies to the ChatManager singleton, with one handler for each
 * kind of reply. Each handler passes the Message on unchanged and does no parsing of its own, so
 * all decoding and state changes happen in ChatManager.
 */
using UnityEngine;

public class ChatControl : SingletonBehaviour<ChatControl>
{
	private void OnXGDalabaAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGDalabaAck(message);
	}
	private void OnXGChatTAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGChatTAck(message);
	}
	private void OnRMChatTAck(Message message)
	{
		Singleton<ChatManager>.instance.OnRMChatTAck(message);
	}
	private void OnFamilyChatAck(Message message)
	{
		Singleton<ChatManager>.instance.OnFamilyChatAck(message);
	}
	private void OnXGUserInfoAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGUserInfoAck(message);
	}
	private void OnXGSendFlowerAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGSendFlowerAck(message);
	}
	private void OnRMTalkUploadAck(Message message)
	{
		// The only handler that adds an argument: it passes false as the second parameter of
		// OnRMTalkUploadAck.
		Singleton<ChatManager>.instance.OnRMTalkUploadAck(message, false);
	}
	private void OnXGPrivateTalkAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGPrivateTalkAck(message);
	}
	private void OnSHBuyItemAck(Message message)
	{
		Singleton<ChatManager>.instance.OnSHBuyItemAck(message);
	}
	private void OnXGFriendListAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGFriendListAck(message);
	}
	private void OnXGBothFriendAck(Message message)
	{
		// Forwards to OnXGBothFriendsAck, whose name is plural, unlike this handler's.
		Singleton<ChatManager>.instance.OnXGBothFriendsAck(message);
	}
	private void OnPrivateERRAck(Message message)
	{
		Singleton<ChatManager>.instance.OnPrivateERRAck(message);
	}
	private void OnXGOfflineMessageAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGOfflineMessageAck(message);
	}
	private void OnXGChatTOfflineResAck(Message message)
	{
		Singleton<ChatManager>.instance.OnXGChatTOfflineResAck(message);
	}

	/// <summary>
	/// 麻将run自动出牌计时器
	/// </summary>
	private void OnRMOutofAck(Message message)
	{
		Singleton<ChatManager>.instance.OnRMOutofAck(message);
	}
}
