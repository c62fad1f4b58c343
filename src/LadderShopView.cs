/*
 * A Unity view for the ladder shop that sends user actions out as GameEvent triggers through the
 * shared event singleton and lets outside code fill it through public setters. OnEnable attaches
 * every widget handler and announces the view opening, and OnDisable announces closing and
 * detaches the same handlers. The setters write the gold, diamond and credit labels, bind the
 * season list, and open or close the unlock popup. While the unlock popup or the multi-selection
 * filter panel is shown, it is registered with PopupMask. The filter panel closes from its confirm
 * button or from a coroutine that waits for PopupMask.selected.
 */
using System;
using System.Collections;
using UnityEngine;

public class LadderShopView : ShopBaseView
{
	[SerializeField]
	private UILabel m_LabelGold;

	[SerializeField]
	private UILabel m_LabelDiamond;

	[SerializeField]
	private UILabel m_LabelCredits;

	[SerializeField]
	private GameObject m_ObjPanelUnlock;

	[SerializeField]
	private UIEventListener m_ButtonClosePanelUnlock;

	[SerializeField]
	private LadderShopResCell m_UnlockItemCell;

	[SerializeField]
	private UILabel m_LabelUnlockDesc;

	[SerializeField]
	private UILabel m_LabelUnlockCredits;

	[SerializeField]
	private UILabel m_LabelUnlockItemName;

	[SerializeField]
	private UIEventListener m_ButtonUnlockConfirm;

	[SerializeField]
	private UIDataView m_DataViewSeasonCells;

	[SerializeField]
	private UIEventListener m_ButtonMultiSelection;

	[SerializeField]
	private GameObject m_ObjPanelMultiSelection;

	[SerializeField]
	private UIInput m_InputKeyword;

	[SerializeField]
	private UIEventListener m_ButtonClearKeyword;

	[SerializeField]
	private UICheckbox m_CheckboxUnlocked;

	[SerializeField]
	private UICheckbox m_CheckboxLocked;

	[SerializeField]
	private UICheckbox m_CheckboxPurchased;

	[SerializeField]
	private UICheckbox m_CheckboxNotPurchased;

	[SerializeField]
	private UIEventListener m_ButtonFilterConfirm;

	private void OnEnable()
	{
		// Each handler added here is removed one for one in OnDisable, so disabling and enabling
		// the object again does not stack duplicate subscriptions.
		m_ButtonMultiSelection.onClick += this.OnButtonMultiFilterClick;
		m_ButtonClosePanelUnlock.onClick += OnClosePanelUnlockClick;
		m_DataViewSeasonCells.ItemClicked += OnSeasonCellClick;
		m_ButtonUnlockConfirm.onClick += OnUnlockConfirmClick;
		m_InputKeyword.onSubmit += OnKeyWordInput;
		m_ButtonClearKeyword.onClick += OnClearKeywordClick;
		m_CheckboxUnlocked.onStateChange += OnCheckboxUnlock;
		m_CheckboxLocked.onStateChange += OnCheckboxLock;
		m_CheckboxPurchased.onStateChange += OnCheckboxPurchased;
		m_CheckboxNotPurchased.onStateChange += OnCheckboxNotPurchased;
		m_ButtonFilterConfirm.onClick += OnButtonFilterConfirmClick;
		// The open event carries this instance as its argument, and it is raised only after all
		// handlers are attached.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERSHOP_VIEW_OPEN, this);
	}

	private void OnDisable()
	{
		// The close event is raised first, while the handlers are still attached, and they are
		// detached afterwards.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERSHOP_VIEW_CLOSE);
		m_ButtonMultiSelection.onClick -= this.OnButtonMultiFilterClick;
		m_ButtonClosePanelUnlock.onClick -= OnClosePanelUnlockClick;
		m_DataViewSeasonCells.ItemClicked -= OnSeasonCellClick;
		m_ButtonUnlockConfirm.onClick -= OnUnlockConfirmClick;
		m_InputKeyword.onSubmit -= OnKeyWordInput;
		m_ButtonClearKeyword.onClick -= OnClearKeywordClick;
		m_CheckboxUnlocked.onStateChange -= OnCheckboxUnlock;
		m_CheckboxLocked.onStateChange -= OnCheckboxLock;
		m_CheckboxPurchased.onStateChange -= OnCheckboxPurchased;
		m_CheckboxNotPurchased.onStateChange -= OnCheckboxNotPurchased;
		m_ButtonFilterConfirm.onClick -= OnButtonFilterConfirmClick;
	}

	public void SetLabelGold(int goldCount)
	{
		m_LabelGold.text = goldCount.ToString();
	}

	public void SetLabelDiamond(int diamondCount)
	{
		m_LabelDiamond.text = diamondCount.ToString();
	}

	public void SetLabelCredits(int credits)
	{
		m_LabelCredits.text = credits.ToString();
	}

	/// <summary>
	/// Fills the popup from the item code, which keys both the preview cell and the
	/// ItemInformationManager name lookup. It then shows the panel and registers it with PopupMask,
	/// and ClosePanelUnlock reverses both steps.
	/// </summary>
	public void OpenPanelUnlock(int itemCode, string desc, int credits)
	{
		m_UnlockItemCell.RefreshCell(itemCode);
		m_LabelUnlockDesc.text = desc;
		m_LabelUnlockCredits.text = credits.ToString();
		m_LabelUnlockItemName.text = Singleton<ItemInformationManager>.instance[itemCode].itemName;
		m_ObjPanelUnlock.SetActive(true);
		PopupMask.instance.Add(m_ObjPanelUnlock.transform, string.Empty);
	}

	public void ClosePanelUnlock()
	{
		m_ObjPanelUnlock.SetActive(false);
		PopupMask.instance.Remove(m_ObjPanelUnlock.transform);
	}

	public void SetSeasonCellCollection(LadderSeasonListCollection collection)
	{
		m_DataViewSeasonCells.DataCollection = collection;
	}

	/// <summary>
	/// Dispatches on the name of the clicked child transform and forwards content, cast to int, as
	/// the event argument. Names other than the three checked here are ignored, and the cast throws
	/// InvalidCastException if content is not a boxed int.
	/// </summary>
	protected override void OnCellClick(object content, Transform trans)
	{
		if (trans.name.Equals("ButtonCell"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)content);
		}
		else if (trans.name.Equals("ButtonBuy"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, (int)content);
		}
		else if (trans.name.Equals("ButtonUnlock"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LADDERUNLOCK_CLICK, (int)content);
		}
	}

	private void OnClosePanelUnlockClick(GameObject obj)
	{
		ClosePanelUnlock();
	}

	/// <summary>
	/// The popup is closed before the confirm event is raised, so the event carries no item data
	/// and its receivers must already know which item was offered.
	/// </summary>
	private void OnUnlockConfirmClick(GameObject obj)
	{
		ClosePanelUnlock();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_UNLOCKCONFIRM_CLICK);
	}

	private void OnButtonMultiFilterClick(GameObject obj)
	{
		ShowPanelFilter();
	}

	/// <summary>
	/// Only the "SeasonCell" message is handled. dataIndex selects the entry in the shop data's
	/// ladder season collection, and that entry's m_Season goes out with the change event.
	/// FILTER_CONFIRM follows, the same event the filter confirm button raises.
	/// </summary>
	private void OnSeasonCellClick(int cellIndex, int dataIndex, string message)
	{
		if (message.Equals("SeasonCell"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LADDERSEASON_CHANGE, DataShortcut.M_ShopData.GetLadderSeasonCollection().GetDataValueAt(dataIndex).m_Season);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
		}
	}

	private void OnKeyWordInput(string keyword)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, keyword);
	}

	/// <summary>
	/// Clearing empties the input field and raises the same search event with an empty keyword, so
	/// receivers see it as an empty search submit.
	/// </summary>
	private void OnClearKeywordClick(GameObject obj)
	{
		m_InputKeyword.text = string.Empty;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, string.Empty);
	}

	/// <summary>
	/// The four checkbox handlers forward the new state unchanged, and the view itself keeps no
	/// filter state.
	/// </summary>
	private void OnCheckboxUnlock(bool state)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_LADDERUNLOCK_CLICK, state);
	}

	private void OnCheckboxLock(bool state)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_LADDERLOCK_CLICK, state);
	}

	private void OnCheckboxPurchased(bool state)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, state);
	}

	private void OnCheckboxNotPurchased(bool state)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, state);
	}

	private void OnButtonFilterConfirmClick(GameObject obj)
	{
		HidePanelFilter();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
	}

	/// <summary>
	/// Shows the panel, masks it, and starts the CheckClose poll, which can hide the panel without
	/// the confirm button.
	/// </summary>
	private void ShowPanelFilter()
	{
		m_ObjPanelMultiSelection.SetActive(true);
		PopupMask.instance.Add(m_ObjPanelMultiSelection.transform, string.Empty);
		StartCoroutine(CheckClose());
	}

	/// <summary>
	/// yield return 1 resumes once per frame until PopupMask.selected becomes true, and the panel
	/// is then hidden.
	/// </summary>
	private IEnumerator CheckClose()
	{
		while (!PopupMask.selected)
		{
			yield return 1;
		}
		HidePanelFilter();
	}

	/// <summary>
	/// Reached from both the confirm button and the CheckClose poll, so it only hides the panel and
	/// removes it from PopupMask.
	/// </summary>
	private void HidePanelFilter()
	{
		m_ObjPanelMultiSelection.SetActive(false);
		PopupMask.instance.Remove(m_ObjPanelMultiSelection.transform);
		StopCoroutine(CheckClose());
	}
}
