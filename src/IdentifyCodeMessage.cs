/// <summary>
/// Sends the list and check requests and parses their replies. Both requests pass the same first
/// SendMessage argument and differ in the second, followed by the use type and, for the check, the
/// pass or fail value. The list reply holds a return code, the use type and a result. When the
/// result is 1, it continues with a round count and, for each round, the required index, a
/// shown-item count and that many int item codes; these replace the IdentifyCodeData contents
/// before the show event fires. Any other result fires the success event directly. A nonzero return
/// code in either reply only shows the error prompt.
/// </summary>
public class IdentifyCodeMessage
{
    public IdentifyCodeMessage()
    {

    }

	public static void sendIdentifyCodeList(byte eType)
	{
		Singleton<ClientSocket>.instance.SendMessage(24200, 0, eType);
	}

	public static void sendIdentifyCodeCheck(byte eType, byte nResult)
	{
		Singleton<ClientSocket>.instance.SendMessage(24200, 2, eType, nResult);
	}

	public static void MSGErrorCodeDialog(int nRet)
	{
		if (nRet != 0)
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet), -250f);
		}
	}

	public static void onMessageIdentifyListAck(Message ackMsg)
	{
		int retCode = 0;
		ackMsg.Pop(ref retCode);
		if (retCode == 0)
		{
			byte eType = 0;
			byte nResult = 0;
			ackMsg.Pop(ref eType).Pop(ref nResult);

			if (nResult == 1)
			{
				IdentifyCodeData data = DataShortcut.M_IdentifyCodeData;
				data.Clear();
				data.setUseType(eType);

				byte itemDataLength = 0;
				ackMsg.Pop(ref itemDataLength);
				for (byte i = 0; i < itemDataLength; i++)
				{
					byte needShowLength = 0;
					int itemCode = 0;
					byte needSelectIndex = 0;
					ackMsg.Pop(ref needSelectIndex).Pop(ref needShowLength);

					IdentifyCodeData.OneIdentifyItemsCode oneData = new IdentifyCodeData.OneIdentifyItemsCode();
					oneData.setSelectItem(needSelectIndex);

					for (byte j = 0; j < needShowLength; j++)
					{
						ackMsg.Pop(ref itemCode);
						oneData.addShowItem(itemCode);
					}
					data.addItem(oneData);

				}
				Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_IDENTIFYITEMS_SHOW);
			}
			else
			{
				Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_CHECKSUCESS, eType);
			}
		}
		else
		{
			MSGErrorCodeDialog(retCode);
		}
	}

	public static void onMessageIdentifyCheckAck(Message msg)
	{
		int retCode = 0;
		msg.Pop(ref retCode);
		if (retCode == 0)
		{
			byte eType = 0;
			msg.Pop(ref eType);
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_CHECKSUCESS, eType);
		}
		else
		{
			MSGErrorCodeDialog(retCode);
		}
	}

}
