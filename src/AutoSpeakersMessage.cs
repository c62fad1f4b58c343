// 喇叭(自动发言输出文字)返回消息
using GameMessage.Private;

public class AutoSpeakersMessage
{
	/// <summary>
	/// 连接一条 全服 ，有限制间隔打印
	/// </summary>
	public static void XgAutoLabaReq(byte nType, int iSpeakersCount, string strSendingMessage)
	{
		// Sends type, count and stored message together with the user's bySendColor.
		ClientSocket.instance.SendMessage (700, 147, nType, iSpeakersCount, strSendingMessage, UserMgr.getInstance.bySendColor);
	}

	/// <summary>
	/// 喇叭列表，协议内容
	/// </summary>
	public static void AutoLabaListReq ()
	{
		ClientSocket.instance.SendMessage (700, 149);
	}

	/// <summary>
	/// 喇叭反馈
	/// </summary>
	/// <param name="message"></param>
	public static void XG_AUTO_AUTO_LABA_ACK (Message message)
	{
		message.Clear ();
		int error = 0;
		message.Pop<int> (ref error);

		// Only error 0 reduces the bag stock of item 900001 by the stored iSpeakersCount; the
		// event fires for every code.
		if (error == 0)
		{
			BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(900001);
			bInfo.AddTimes(-DataShortcut.M_AutoSpeakeresData.iSpeakersCount);
		}

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.AUTOSPEAKERS_MSG_AUTOLABA_ACK, error);
	}

	/// <summary>
	/// 喇叭列表，消息具体返回
	/// </summary>
	/// <param name="message"></param>
	public static void XG_AUTO_AUTO_LABA_LIST_ACK (Message message)
	{
		message.Clear ();
		int count = 0;
		string nick = string.Empty;
		byte vip = 0;
		int elapse = 0;
		byte isAddon = 0;
		int speakerCount = 0;
		string content = string.Empty;
		byte sendColor = 0;
		int userIndex = 0;

		message.Pop<int> (ref count);

		AutoSpeakersData asd = GameMainControl.instance.GetGameData().GetAutoSpeakersData();
		// A list reply replaces the whole queue instead of adding to it.
		asd.ClearData ();

		for (int i = 0; i < count; ++i)
		{
			// Fields must be read in this order: nick, user index, vip, elapse, add-on flag,
			// count, content, color; a mismatch shifts every later value.
			message.Pop<string> (ref nick)
				.Pop<int> (ref userIndex)
				.Pop<byte> (ref vip)
				.Pop<int> (ref elapse)
				.Pop<byte> (ref isAddon)
				.Pop<int> (ref speakerCount)
				.Pop<string> (ref content)
				.Pop<byte> (ref sendColor);

			// Only an isAddon of exactly 1 counts as set; the int elapse becomes a float.
			AutoSpeakersServerData assd = new AutoSpeakersServerData (nick, userIndex, vip, elapse, isAddon == 1, speakerCount, content, sendColor);
			asd.AddData (assd);
		}
	}

	/// <summary>
	/// 喇叭反馈，单条数据
	/// </summary>
	/// <param name="message"></param>
	public static void XG_AUTO_AUTO_LABA_ADDUSER_NTF (Message message)
	{
		string nick = string.Empty;
		byte vip = 0;
		int elapse = 0;
		byte isAddon = 0;
		int speakerCount = 0;
		string content = string.Empty;
		byte sendColor = 0;
		int userIndex = 0;

		message.Clear ();

		// Same record layout as the list reply.
		message.Pop<string> (ref nick)
				.Pop<int>(ref userIndex)
				.Pop<byte> (ref vip)
				.Pop<int> (ref elapse)
				.Pop<byte> (ref isAddon)
				.Pop<int> (ref speakerCount)
				.Pop<string> (ref content)
				.Pop<byte> (ref sendColor);

		AutoSpeakersServerData assd = new AutoSpeakersServerData (nick, userIndex, vip, elapse, isAddon == 1, speakerCount, content, sendColor);
		// Appends to the queue without clearing it, unlike the list reply.
		GameMainControl.instance.GetGameData().GetAutoSpeakersData().AddData (assd);
	}
}
