/*
 * Handles the magic room view's events. It registers lifecycle and click handlers and sets the
 * fragment-compose and black-market state when the view initialises. On a black-market click it
 * requests entry, opens the market directly or shows a prompt with the time until opening.
 */
using System;
using UnityEngine;

public class MagicroomControl : BaseViewControl<MagicroomView>
{
	#region Implement BaseViewControl
	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.MAGICROOM_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.MAGICROOM_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.MAGICROOM_VIEW_CLOSE);
		AddCustomerEvent(GameEvent.MAGICROOM_BLACKMARKET_OPEN_ACK, SetBlackMarketOpenOrClose);
		AddSingleViewEvent(GameEvent.MAGICROOM_FRAGMENTCOMPOSE_CLICK, OnFragmentComposeGreyClick);
		AddSingleViewEvent(GameEvent.MAGICROOM_BLACKMARKET_CLICK, OnBlackMarketClick);
	}

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected void SetBlackMarketOpenOrClose(params object[] objs)
	{
		MagicroomData magicroomData = DataShortcut.M_MagicroomData;
		// objs[0] must be a boxed Int32 for this unboxing cast; 0 counts as open.
		Int32 isOpenAck = (Int32)objs[0];
		acn.SetBlackMarketOpend(isOpenAck == 0);
	}

	protected void OnFragmentComposeGreyClick(params object[] objs)
	{
		PromptDlg.getInstance.initSimple(LanguageKey.FRAGMENTCOMPOSE_CLOSE, -250f);
	}

	protected void OnBlackMarketClick(params object[] objs)
	{
		BlackMarketShopData blackmarketData = DataShortcut.M_BlackMarketData;
		if (blackmarketData.M_BlackMarketShopOpenResult == 0)
		{
			// When M_SystemRefleshTime is already behind Time.time, an entry request is sent
			// instead of opening directly.
			if (blackmarketData.M_SystemRefleshTime < Time.time)
			{
				BlackMarketShopMessage.OnBlackMarketEnterReq();
			}
			else
			{
				acn.OpenBlackMarketWidget();
			}
		}
		else
		{
			string promptStr;
			Int32 remainSeconds = blackmarketData.M_NextOpenTime;
			// The span equals remainSeconds, e.g. 90061 seconds gives 1 day, 1 hour and 1 minute;
			// -1 switches to the start-open prompt.
			TimeSpan leftTimeSpan = DateTime.Now.AddSeconds(remainSeconds) - DateTime.Now;
			if (remainSeconds == -1)
			{
				promptStr = UserMgr.getInstance.languageReader[LanguageKey.E_BLACKMARKET_START_OPEN];
			}
			else
			{
				promptStr = string.Format(UserMgr.getInstance.languageReader[LanguageKey.E_BLACKMARKET_NOT_OPEN], 
					leftTimeSpan.Days, leftTimeSpan.Hours, leftTimeSpan.Minutes);
			}
			PromptDlg.getInstance.initSimple(promptStr, -250f);
		}
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
		{
			MagicroomData magicroomData = DataShortcut.M_MagicroomData;
			acn.SetFragmentComposeOpened(Singleton<GlobalManager>.instance.M_ChipOpen);
			BlackMarketShopData blackmarketData = DataShortcut.M_BlackMarketData;
			// Same time check as in OnBlackMarketClick.
			if (blackmarketData.M_SystemRefleshTime < Time.time)
			{
				BlackMarketShopMessage.OnBlackMarketEnterReq();
			}
			else
			{
				acn.SetBlackMarketOpend(true);
			}
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("Magicroom View Missing!");
		}
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
	}
	#endregion
}
