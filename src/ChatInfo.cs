/*
 * Holds one chat message and turns it into the display strings and skin names the chat views use.
 * Sender details come lazily from ChatUserInfoManager, keyed by nickname and server code, and
 * voice notes come from ChatRecordManager, keyed by recordID; both stay cached until those fields
 * change. direction picks whose data is shown: received messages use the sender's info, while sent
 * ones read the player's own detail for name, membership, avatar and dress items. Text is
 * assembled through HtmlWord into tagged markup, and sticker content is recognised by a leading
 * slash.
 */
using UnityEngine;
using System;

public class ChatInfo
{
	public int id;
	public int userIndex;
	public int gsCode;
	public string nickname = string.Empty;
	public byte colorID;
	public byte listBackID;
	public string content = string.Empty;
	public int recordID;
	public DateTime datetime;
	public int type;
	public int direction;

	private ChatUserInfo _chatUserInfo;
	private ChatRecord _chatRecord;
	public ChatUserInfo chatUserInfo
	{
		get
		{
			// Refetches when the cached entry belongs to someone else; nickname "abc" with gsCode
			// 3 looks up key "abc_3". The result can be null, which userInfoText, svip and photo
			// check for.
			if (_chatUserInfo == null || _chatUserInfo.nickname != nickname || _chatUserInfo.gsCode != gsCode)
			{
				string key = nickname + "_" + gsCode;
				_chatUserInfo = Singleton<ChatUserInfoManager>.instance[key];
			}
			return _chatUserInfo;
		}
		set { _chatUserInfo = value; }
	}

	public ChatRecord chatRecord
	{
		get
		{
			if (_chatRecord == null || _chatRecord.id != recordID)
			{
				// recordID 0 means the message has no voice note. The lookup key used here is
				// recordID.
				_chatRecord = recordID == 0 ? null : Singleton<ChatRecordManager>.instance[recordID];
			}
			return _chatRecord;
		}
		set { _chatRecord = value; }
	}

	public string datetimeString
	{
		get { return datetime.ToString("yyyy-MM-dd HH:mm"); }
	}

	public ChatInfoType chatInfoType
	{
		get { return (ChatInfoType)type; }
		set { type = (int)value; }
	}

	public ChatDirection chatDirection
	{
		get { return (ChatDirection)direction; }
		set { direction = (int)value; }
	}

	public bool receive
	{
		// direction 0 is received and 1 is sent; any other value makes both false.
		get { return direction == 0; }
	}

	public bool send
	{
		get { return direction == 1; }
	}

	public bool viewReceive
	{
		// Notices are laid out on the receiving side even when the player sent them; viewSend is
		// simply the opposite.
		get { return chatInfoType == ChatInfoType.NOTICE || receive; }
	}

	public bool viewSend
	{
		get { return !viewReceive; }
	}

	public byte svip
	{
		// Received messages take the badge level from the sender's info, or 0 when none is found;
		// sent ones use the player's own membership.
		get { return receive ? (chatUserInfo == null ? (byte)0 : chatUserInfo.svip) : (byte)DataShortcut.GetMyDetail().M_Membership; }
	}

	public bool svipFlag
	{
		get { return false; }
	}

	public bool specialListBack
	{
		// svipFlag is always false, so a special list background depends only on listBackID being
		// above zero.
		get { return svipFlag || listBackID > 0; }
	}

	public string listBackName
	{
		// listBackID 3 gives "listBack3"; 0 falls back to "VIP_Frame".
		get { return listBackID > 0 ? "listBack" + listBackID : "VIP_Frame"; }
	}

	public string photo
	{
		get { return receive ? (chatUserInfo == null ? string.Empty : chatUserInfo.photo) : DataShortcut.GetMyDatail().strHeadTime; }
	}

	public string sender
	{
		get { return receive ? nickname : DataShortcut.GetMyDatail().M_NickName; }
	}

	public string userInfoText
	{
		get
		{
			if (chatUserInfo == null)
			{
				return string.Empty;
			}
			return "<p>" + GetUserInfoProcessText() + "</p>";
		}
	}

	public string sendUserInfoText
	{
		get { return "<p>" + GetSendUserProcessText() + "</p>"; }
	}

	public string chatInfoText
	{
		get
		{
			// A message with no text but with a voice record shows the record's state instead of
			// content.
			if (string.IsNullOrEmpty(content) && chatRecord != null)
			{
				switch (chatRecord.chatRecordState)
				{
					case ChatRecordState.None:
						return HtmlWord.ProcessSystemText("/ld", svip, true, 4);
					case ChatRecordState.InProgress:
						return HtmlWord.ProcessSystemText("/jz", svip, true, 4);
					case ChatRecordState.Success:
						string thiefString = string.Empty;
						// One space per second of audio widens the bubble: a 3-second received
						// note becomes "/vo" plus three spaces plus 3", while a sent one puts the
						// time first and ends with "/vor".
						var length = chatRecord.longthSec;
						for (int i = 0; i != length; i++)
						{
							thiefString += " ";
						}
						var timeString = length + "\"";
						var voiceString = receive ? "/vo" + thiefString + timeString : timeString + thiefString + "/vor";
						return HtmlWord.ProcessSystemText(voiceString, svip, true, 0);
					case ChatRecordState.Error:
						return HtmlWord.ProcessSystemText("/er", svip, true, 4);
				}
			}
			return "<p>" + GetChatInfoProcessText() + "</p>";
		}
	}

	public string headFrame
	{
		get { return receive ? chatUserInfo.headframe.ToString() : DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.HeadFrame).ToString(); }
	}

	public string chatBubble
	{
		get
		{
			// A bubble code of 0 means no bubble item. Received messages then show "default2"; own
			// messages show "default2" only when laid out as received, such as notices, and
			// "default" otherwise.
			if (receive)
				return chatUserInfo.chatbubble == 0 ? "default2" : chatUserInfo.chatbubble.ToString();
			var bubbleCode = DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.ChatBubble);
			return (bubbleCode == 0) ? (viewReceive ? "default2" : "default") : bubbleCode.ToString();
		}
	}

	public Color chatBubbleColor
	{
		get
		{
			// Colour keys follow the bubble code; with no bubble item the key is "0", except for
			// own messages laid out as received, which use "1".
			if (receive)
				return chatUserInfo.chatbubble == 0 ? Singleton<DressUpColorModel>.instance.GetColor("0") : Singleton<DressUpColorModel>.instance.GetColor(chatUserInfo.chatbubble.ToString());
			var bubbleCode = DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.ChatBubble);
			return bubbleCode == 0 ? ((viewReceive) ? Singleton<DressUpColorModel>.instance.GetColor("1") : Singleton<DressUpColorModel>.instance.GetColor("0")) : Singleton<DressUpColorModel>.instance.GetColor(bubbleCode.ToString());
		}
	}

	public string chatBubbleCorner
	{
		get
		{
			// With a bubble item the corner sprite is its code plus "e", so 1205 gives "1205e";
			// without one it is "Empty".
			if (receive)
				return chatUserInfo.chatbubble == 0 ? "Empty" : chatUserInfo.chatbubble.ToString() + "e";
			var bubbleCode = DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.ChatBubble);
			return bubbleCode == 0 ? "Empty" : bubbleCode + "e";
		}
	}

	public string defaultChatBubble
	{
		get
		{
			// The reverse of the corner: the default corner sprite appears only when there is no
			// bubble item, and "Empty" is used otherwise.
			if (receive)
				return chatUserInfo.chatbubble == 0 ? "default2e" : "Empty";
			var bubbleCode = DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.ChatBubble);
			return (bubbleCode == 0) ? ((viewReceive) ? "default2e" : "defaulte") : "Empty";
		}
	}

	public string text
	{
		get
		{
			// Builds a one-line summary; when the user text is empty, only the message body is
			// shown.
			var userInfoText = GetUserInfoProcessText();
			if (string.IsNullOrEmpty(userInfoText))
			{
				return "<p single=1>" + GetChatInfoProcessText() + "</p>";
			}

			string chatInfoText = string.Empty;
			// Voice notes are summarised by a fixed language string, and full-size stickers by
			// their name in brackets, falling back to the generic emoji tag when hasName is false.
			if (string.IsNullOrEmpty(content) && chatRecord != null)
			{
				chatInfoText = UserMgr.getInstance.languageReader[LanguageKey.CHAT_VOICE_MSG];
			}
			else
			{
				ChatEmojiInfo emojiInfo = GetAnimatedStickers();
				if (emojiInfo != null)
				{
					string alias = UserMgr.getInstance.languageReader[LanguageKey.LANGUAGE_CHAT_EMOJI_TAG];
					if (emojiInfo.hasName)
					{
						alias = emojiInfo.name;
					}
					chatInfoText = "[" + alias + "]";
				}
				else
				{
					chatInfoText = GetChatInfoProcessText();
				}
			}




			// Private and flower lines separate name and body with two non-breaking spaces instead
			// of a colon.
			var split = (chatInfoType == ChatInfoType.PRIVATE || chatInfoType == ChatInfoType.FLOWER) ? "&nbsp;&nbsp;" : ":";
			if (chatInfoType == ChatInfoType.FLOWER)
			{
				chatInfoText = "<effect name=encoding>" + chatInfoText + "</effect>";
			}
			return "<p single=1>" + userInfoText + split + chatInfoText + "</p>";
		}
	}

	public string fullText
	{
		get
		{
			string userInfoText = string.Empty;
			string systemText = string.Empty;
			string suffixString = string.Empty;
			string colorString = chatInfoType == ChatInfoType.NOTICE ? ChatManager.speaker_chat_board_color : ChatManager.normal_chat_board_color;
			// For private, couple and GS messages, a received line gets a tip after the name and a
			// sent line gets a tip before it; other types use GetSendUserProcessText, so sent
			// lines show the player's own name.
			if (chatInfoType == ChatInfoType.PRIVATE || chatInfoType == ChatInfoType.COUPLE || chatInfoType == ChatInfoType.GS)
			{
				if (receive)
				{
					suffixString = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHAT_DLG_CHAT_TIP1];
				}
				else
				{
					systemText = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHAT_DLG_SEND_WORD_TIP1];
				}
				userInfoText = GetUserInfoProcessText(colorString);
			}
			else
			{
				userInfoText = GetSendUserProcessText(colorString);
			}

			string chatInfoText = GetChatInfoProcessText();
			// Content that is only a full-size sticker aligns the paragraph to the top.
			var prefixString = OnlyAnimatedStickers() ? "<p VALIGN='TOP'>" : "<p>";
			return prefixString + systemText + userInfoText + suffixString + ":" + chatInfoText + "</p>";
		}
	}

	public string fullAllText
	{
		get
		{
			string userInfoText = string.Empty;
			string systemText = string.Empty;
			string suffixString = string.Empty;
			string colorString = chatInfoType == ChatInfoType.NOTICE ? ChatManager.speaker_chat_board_color : ChatManager.normal_chat_board_color;
			if (chatInfoType == ChatInfoType.PRIVATE || chatInfoType == ChatInfoType.COUPLE || chatInfoType == ChatInfoType.GS)
			{
				if (receive)
				{
					suffixString = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHAT_DLG_CHAT_TIP1];
				}
				else
				{
					systemText = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHAT_DLG_SEND_WORD_TIP1];
				}
				userInfoText = GetUserInfoProcessText(colorString);
			}
			else
			{
				userInfoText = GetSendUserProcessText(colorString);
			}

			// Same layout as fullText, with the channel title and colour from
			// GetUserInfoPreProcessText placed before everything else.
			string preUserInfoText = GetUserInfoPreProcessText();
			string chatInfoText = GetChatInfoProcessText();
			var prefixString = OnlyAnimatedStickers() ? "<p VALIGN='TOP'>" : "<p>";
			return prefixString + preUserInfoText + systemText + userInfoText + suffixString + ":" + chatInfoText + "</p>";
		}
	}

	public bool M_ShowAttention
	{
		get
		{
			// Messages from the player's own server are checked against M_SocialData and all
			// others against M_GSSocialData; the follow option shows only for receive-side
			// messages from non-friends.
			SocialData data = (gsCode == Singleton<ServerManager>.instance.M_MyGSCode) ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
			bool isFriend = data.FriendContains(userIndex);
			return viewReceive && !isFriend;
		}
	}

	/// <summary> 显示回赠标签 </summary>
	public bool M_ShowReSendFlower { get { return viewReceive && DataShortcut.M_SocialData.FriendContains(userIndex) && DataShortcut.M_SocialData.ContansReceiveFlowerUser(userIndex); } }

	private bool OnlyAnimatedStickers()
	{
		// Content "/abc" looks up the emoji whose shortcut is "abc"; the result is true only when
		// the emoji is found and is not a picture-text mixed entry.
		if (content.StartsWith("/"))
		{
			ChatEmojiInfo info = Singleton<ChatEmojiModel>.instance.GetEmojiInfo(content.Substring(1));
			if (info != null)
			{
				return !info.pictureTextMixed;
			}
		}
		return false;
	}

	private ChatEmojiInfo GetAnimatedStickers()
	{
		if (content.StartsWith("/"))
		{
			ChatEmojiInfo info = Singleton<ChatEmojiModel>.instance.GetEmojiInfo(content.Substring(1));
			if (info != null && !info.pictureTextMixed)
			{
				return info;
			}
		}
		return null;
	}

	public ChatEmojiPackInfo GetAnimatedStickersPack()
	{
		if (content.StartsWith("/"))
		{
			ChatEmojiInfo info = Singleton<ChatEmojiModel>.instance.GetEmojiInfo(content.Substring(1));
			if (info != null && !info.pictureTextMixed)
			{
				// The emoji's packCode is the key into ChatEmojiPackModel.
				return Singleton<ChatEmojiPackModel>.instance[info.packCode];
			}
		}
		return null;
	}

	private string GetUserInfoProcessText()
	{
		return GetUserInfoProcessText(string.Empty);
	}

	private string GetUserInfoProcessText(string colorString)
	{
		var svip = string.Empty;
		var vip = string.Empty;
		// Badges are skipped only for a system message whose nickname is the system title; every
		// system message then takes the system colour, overriding colorString.
		if (chatInfoType != ChatInfoType.SYSTEM || nickname != ChatManager.system_chat_title)
		{
			if (chatUserInfo != null)
			{
				svip = ChatManager.FormatSVipString(chatUserInfo.svip);
				vip = ChatManager.FormatVipString(chatUserInfo.vip);
			}
		}

		if (chatInfoType == ChatInfoType.SYSTEM)
		{
			colorString = ChatManager.system_chat_color;
		}

		return HtmlWord.ProcessText(svip + nickname + vip, colorString, false);
	}

	private string GetUserInfoPreProcessText()
	{
		var info = string.Empty;
		var color = string.Empty;
		// Types not listed here give an empty title and colour.
		switch (chatInfoType)
		{
			case ChatInfoType.ROOM:
				info = ChatManager.room_chat_title;
				color = ChatManager.room_chat_color;
				break;
			case ChatInfoType.FAMILY:
				info = ChatManager.family_chat_title;
				color = ChatManager.family_chat_color;
				break;
			case ChatInfoType.PRIVATE:
			case ChatInfoType.COUPLE:
				info = ChatManager.private_chat_title;
				color = ChatManager.private_chat_color;
				break;
			case ChatInfoType.GS:
				info = ChatManager.gs_chat_title;
				color = ChatManager.gs_chat_color;
				break;
		}
		return HtmlWord.ProcessText(info, color, false);
	}

	private string GetSendUserProcessText()
	{
		return GetSendUserProcessText(string.Empty);
	}

	private string GetSendUserProcessText(string colorString)
	{
		// Received messages use the stored nickname and sender info; sent ones rebuild the name
		// and badges from the player's own detail.
		if (receive)
		{
			return GetUserInfoProcessText(colorString);
		}
		string nickname = DataShortcut.GetMyDetail().M_NickName;
		string svip = ChatManager.FormatSVipString(DataShortcut.GetMyDetail().M_Membership);
		string vip = ChatManager.FormatVipString(DataShortcut.GetMyDetail().M_VIPLevel);
		return HtmlWord.ProcessText(svip + nickname + vip, colorString, false);
	}

	private string GetChatInfoProcessText()
	{
		// System content is returned as is, without HtmlWord processing.
		if (chatInfoType == ChatInfoType.SYSTEM)
		{
			return content;
		}

		// colorID 1 picks the family first colour; any other value passes an empty processor.
		var htmlProcessor = colorID == 1 ? Singleton<GlobalManager>.instance.chatFamilyFirstColor : string.Empty;
		return HtmlWord.ProcessText(content, svip, htmlProcessor, false, 4);
	}
}
