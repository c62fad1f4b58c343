/*
 * Runs the item-picking check. A start event sends the list request for a use type. The list reply
 * fills IdentifyCodeData and triggers the show event. Each pick is compared with the current
 * round's required index, and the final pass or fail is sent to the server. A confirmed result
 * starts ladder matching for use type 0, or sends the rift start request for use type 1.
 */
using System.Collections.Generic;

public class IdentifyCodeControl : BaseViewControl<IdentifyCodeView>
{
	protected override void OnInit()
	{

	}

	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.IDENTIFYCODE_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.IDENTIFYCODE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.IDENTIFYCODE_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.IDENTIFYCODE_VIEW_INDENTIFY_CHECK_START, startIdentifyCodes);
		AddSingleViewEvent(GameEvent.IDENTIFYCODE_VIEW_IDENTIFYITEMS_SHOW, showIdentifyItems);
		AddSingleViewEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH, oneCheckFinish);
		AddSingleViewEvent(GameEvent.IDENTIFYCODE_VIEW_CHECKSUCESS, checkCodesSucess);
	}

	void checkCodesSucess(params object[] objs)
	{
		// The use type comes from the check reply or the list reply; values other than 0 and 1 do
		// nothing.
		byte use = (byte)objs[0];
		if (use == 0)
		{
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.LADDER_START_MATCHING, true);
		}
		else if (use == 1)
		{
			Singleton<RiftManager>.instance.OnTuiTuStartReq();
		}
	}

	void oneCheckFinish(params object[] objs)
	{
		acn.hideDialog();
		byte selectIdx = (byte)objs[0];
		IdentifyCodeData data = DataShortcut.M_IdentifyCodeData;
		IdentifyCodeData.OneIdentifyItemsCode itemCode = data.getCurrItems();
		// A correct pick ends the check at once with OK. A wrong pick moves on to the next round,
		// and a wrong pick on the last round sends Fail.
		if (itemCode.getSelectItemIdx() == selectIdx)
		{
			startIdentifyCodeCheck((byte)0x01);
		}
		else
		{
			if (data.isEndCheck())
			{
				startIdentifyCodeCheck((byte)0x00);
			}
			else
			{
				data.nextCheck();
				showIdentifyItems();
			}
		}
	}

	void startIdentifyCodeCheck(params object[] objs)
	{
		IdentifyCodeData data = DataShortcut.M_IdentifyCodeData;
		// objs[0] must be a boxed byte, because it is unboxed as byte before the enum cast.
		IdentifyCodeData.EIdentifyCodeCheck type = (IdentifyCodeData.EIdentifyCodeCheck)(byte)objs[0];
		IdentifyCodeMessage.sendIdentifyCodeCheck(data.getUseType(), (byte)type);
	}

	void startIdentifyCodes(params object[] objs)
	{
		byte type = (byte)objs[0];
		IdentifyCodeMessage.sendIdentifyCodeList(type);
	}


	void showIdentifyItems(params object[] objs)
	{
		IdentifyCodeData data = DataShortcut.M_IdentifyCodeData;

		IdentifyCodeData.OneIdentifyItemsCode itemCode = data.getCurrItems();
		byte selectIdx = itemCode.getSelectItemIdx();
		List<int> showList = itemCode.getShowItems();

		// The title names the item at the required index, so selectIdx must lie within showList.
		// Small types of 100 or more are reduced by 100 before the key lookup, so 105 and 5 share
		// one description.
		short smallType = Singleton<ItemInformationManager>.instance[showList[selectIdx]].smallType;
		if (smallType >= 100)
		{
			smallType -= 100;
		}

		string strItemName = Singleton<IdentifyCodeKeyMgr>.instance[smallType].desc;

		string strShowTxt = string.Empty;
		if (data.getUseType() == 0x00)
		{
			strShowTxt = UserMgr.getInstance.languageReader[LanguageKey.IDENTIFY_CODE_SELECT_TITLE_LM];
		}
		else
		{
			strShowTxt = UserMgr.getInstance.languageReader[LanguageKey.IDENTIFY_CODE_SELECT_TITLE_RIFT];
		}
		string txt = string.Format(strShowTxt, strItemName);

		acn.setSelectItem(txt);

		// The size must be set before setPosAvatar, which picks its slot group from it.
		acn.setShowSize((byte)showList.Count);
		for (int i = 0; i < showList.Count; i++)
		{
			acn.setPosAvatar(i, showList[i]);
		}
		acn.showDialog();
	}

	protected override void OnCreateView(params object[] objs)
	{
		
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
		{
			
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("IdentifyCode View Missing!");
		}
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
		
	}
}
