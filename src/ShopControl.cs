/*
 * Runs a shop screen: it wires game events to handlers, keeps the filter, price-sort and try-on
 * state, and pushes results to a view of type T. Filter checkboxes only change conditions on a
 * GameItemFilter. The list is rebuilt only when FILTER_CONFIRM or a gender click runs
 * OnFilterFinish, which sorts the filtered item codes by price and hands them to the view. Try-on
 * state (shown gender, preview avatar, selected item code) lives in the shared
 * DataShortcut.M_ShopData, so clicks, revert and reset all edit that one object. Buy, batch-buy
 * and send acks refresh ticket counts and money on success, and all four acks pass their result
 * code to virtual hooks. OnInitView must run before the handlers, since it creates the filter and
 * stores the shop data reference.
 */
using System;
using System.Collections.Generic;

public abstract class ShopControl<T> : BaseViewControl<T> where T : ShopBaseView
{
	T view { get { return acn; } }
	/// <summary>
	/// AvatarType._Last is the value the constructor and Reset both fall back to.
	/// </summary>
	protected AvatarType avatarTypeSel;

	protected bool[] playerPartSel;

	protected SortPrice sortPrice;

	protected bool[] productQuality;

	protected bool[] productMember;

	protected bool[] recommondType;

	protected string keyWord;

	/// <summary>
	/// Counts of the small and big deduction items in the bag; ResetMyTicketCount reloads them
	/// after a successful purchase.
	/// </summary>
	protected int m_MyTicketTenCount;

	protected int m_MyTicketHundredCount;

	protected ProductType productType;

	/// <summary>
	/// The two price checkboxes are kept separately so each handler can work out sortPrice from
	/// both states.
	/// </summary>
	protected bool priceCheap;

	protected bool priceExpensive;

	protected List<int> itemsInList;

	protected int itemCodeSelected;

	protected ShopItemInfo itemInfoBuySingle;

	protected int deductionType;

	protected int deductionCount;

	protected BuyType buyType;

	/// <summary>
	/// Assigned only in OnInitView, so Reset and OnListCellClick, which use it, need OnInitView to
	/// have run first.
	/// </summary>
	private ShopData m_ShopData;

	/// <summary>
	/// Created in OnInitView; every filter handler writes conditions into it, and GetResult()
	/// supplies the item codes for OnFilterFinish.
	/// </summary>
	protected GameItemFilter itemFilter;

	/// <summary>
	/// The arrays start all false here; Reset later sets every entry to true. Their sizes (30, 3,
	/// 6, 4) fix the number of flags each one holds.
	/// </summary>
	protected ShopControl()
	{
		avatarTypeSel = AvatarType._Last;
		playerPartSel = new bool[30];
		recommondType = new bool[3];
		sortPrice = SortPrice.None;
		productQuality = new bool[6];
		productMember = new bool[4];
		keyWord = string.Empty;
	}

	/// <summary>
	/// Registers every shared handler first, then calls OnAddShopEvent so a subclass can add its
	/// own events.
	/// </summary>
	protected override void AddEvent()
	{
		AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyItemAck);
		AddSingleViewEvent(GameEvent.SHOP_SHBATCHBUY_ACK, OnBatchbuyAck);
		AddSingleViewEvent(GameEvent.SHOP_SHSENDITEM_ACK, OnSendItemAck);
		AddSingleViewEvent(GameEvent.SHOP_SHBILL_ACK, OnBillAck);
		AddSingleViewEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, OnBtnGenderClick);
		AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, OnListCellClick);
		AddSingleViewEvent(GameEvent.SHOP_REVERT_CLICK, OnBtnRevertClick);
		AddSingleViewEvent(GameEvent.SHOP_ITEMDETAIL_CLICK, OnCellItemDetailClick);
		AddSingleViewEvent(GameEvent.SHOP_EXIT_CLICK, OnExitClick);
		AddSingleViewEvent(GameEvent.SHOP_PRICECHEAP_CLICK, OnCheckBoxPriceCheap);
		AddSingleViewEvent(GameEvent.SHOP_PRICEEXPENSIVE_CLICK, OnCheckBoxPriceExpensive);
		AddSingleViewEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, OnCheckBoxQuality);
		AddSingleViewEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, OnCheckBoxMember);
		AddSingleViewEvent(GameEvent.SHOP_SEARCH_SUBMIT, OnKeywordInput);
		AddSingleViewEvent(GameEvent.SHOP_SEARCH_CLEAR, ClearKeyWord);
		AddSingleViewEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, OnCheckboxPurchasedClick);
		AddSingleViewEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, OnCheckboxNotPurchasedClick);
		AddSingleViewEvent(GameEvent.SHOP_PRODUCTRECOMMOND_CLICK, OnCheckBoxRecommond);
		AddSingleViewEvent(GameEvent.SHOPFILTERGENDER_CLICK, OnCheckBoxGender);
		AddSingleViewEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, OnItemTypeClick);
		AddSingleViewEvent(GameEvent.SHOPFILTERITEMTYPEALL_CLICK, OnItemTypeAllClick);
		AddSingleViewEvent(GameEvent.SHOPFILTERITEMTYPECLOTH_CLICK, OnItemTypeClothClick);
		AddSingleViewEvent(GameEvent.SHOPFILTERITEMTYPEDECO_CLICK, OnItemTypeDecorationClick);
		AddSingleViewEvent(GameEvent.SHOPFILTERITEMTYPEDMATERIAL_CLICK, OnItemTypeMaterialClick);
		AddSingleViewEvent(GameEvent.SHOP_PRODUCTDISCOUNT_CLICK, OnCheckBoxDiscount);
		AddSingleViewEvent(GameEvent.SHOP_PRODUCTNOTFORSALE_CLICK, OnCheckBoxNotForSale);
		AddSingleViewEvent(GameEvent.SHOP_LADDERSEASON_CHANGE, OnLadderSeasonChange);
		AddSingleViewEvent(GameEvent.SHOPFILTER_LADDERLOCK_CLICK, OnLadderLockStateChange);
		AddSingleViewEvent(GameEvent.SHOPFILTER_LADDERUNLOCK_CLICK, OnLadderUnlockStateChange);
		AddSingleViewEvent(GameEvent.FILTER_CONFIRM, OnFilterConfirm);
		AddSingleViewEvent(GameEvent.SHOP_GET_TIME_PRODUCT_REQ, OnGetTimeProductIdReq);
		AddSingleViewEvent(GameEvent.SHOP_GET_TIME_PRODUCT_ACK, OnGetTimeProductIdAck);
		OnAddShopEvent();
	}

	protected abstract void OnAddShopEvent();

	protected override void OnInitView(params object[] objs)
	{
		// These two assignments come first because the handlers below need the shop data reference
		// and the filter object.
		m_ShopData = DataShortcut.M_ShopData;
		itemFilter = new GameItemFilter();
		// Starts the preview in the player's own gender and sets the gender checkbox to match.
		DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDetail().M_Gender;
		view.SetCheckBoxGenderState((DataShortcut.M_ShopData.M_GenderShow == Gender.Male) ? true : false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
		OnInitShop();
	}

	protected abstract void OnInitShop();

	protected virtual void OnGetTimeProductIdReq(params object[] objs)
	{
		// objs[0] must be a boxed int; it is unboxed and then cast to ShopType.
		ShopType shopType = (ShopType)(int)objs[0];
		ShopMessage.OnGetTimerProductReq(shopType);
	}

	protected virtual void OnGetTimeProductIdAck(params object[] objs)
	{
	}

	protected virtual void OnShopReset()
	{
	}

	/// <summary>
	/// Restores the selection fields to their broad defaults: every filter flag true, no price
	/// sort, all product types, no keyword and no selected item (-1). It also rebuilds the preview
	/// avatar from the player's own, empties the cart, and then calls the subclass hook. itemFilter
	/// is not touched here.
	/// </summary>
	public override void Reset()
	{
		DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
		avatarTypeSel = AvatarType._Last;
		SetArrayBool(recommondType, true);
		SetArrayBool(productMember, true);
		SetArrayBool(productQuality, true);
		sortPrice = SortPrice.None;
		SetArrayBool(playerPartSel, true);
		productType = ProductType.All;
		keyWord = string.Empty;
		DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
		DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();
		m_ShopData.ClearCartData();
		OnShopReset();
	}

	protected virtual void OnExitClick(params object[] objs)
	{
		// With items in the cart, a confirm dialog opens and ExitShop runs only as its confirm
		// callback; no cancel callback is given.
		if (DataShortcut.M_ShopData.GetCartItemCount() > 0)
		{
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["STATE_SHOP_QUIT_NOTICE"], "Notice", ExitShop, null);
		}
		else
		{
			ExitShop();
		}
	}

	/// <summary>
	/// Sort mode from both checkboxes: only cheap checked gives CheapFirst, only expensive gives
	/// ExpensiveFirst, and both or neither give None. The new mode takes effect on the next
	/// OnFilterFinish, not at once.
	/// </summary>
	private void OnCheckBoxPriceCheap(params object[] objs)
	{
		priceCheap = (bool)objs[0];
		if (priceCheap && !priceExpensive)
		{
			sortPrice = SortPrice.CheapFirst;
		}
		else if (!priceCheap && priceExpensive)
		{
			sortPrice = SortPrice.ExpensiveFirst;
		}
		else
		{
			sortPrice = SortPrice.None;
		}
	}

	private void OnCheckBoxPriceExpensive(params object[] objs)
	{
		priceExpensive = (bool)objs[0];
		if (priceCheap && !priceExpensive)
		{
			sortPrice = SortPrice.CheapFirst;
		}
		else if (!priceCheap && priceExpensive)
		{
			sortPrice = SortPrice.ExpensiveFirst;
		}
		else
		{
			sortPrice = SortPrice.None;
		}
	}

	/// <summary>
	/// objs[0] is the filter result. It is sorted in place before the view sees it, so the
	/// displayed order is the sorted order.
	/// </summary>
	protected void OnFilterFinish(params object[] objs)
	{
		List<int> list = objs[0] as List<int>;
		FilterSort(list);
		RefreshShopList(list);
	}

	/// <summary>
	/// Each item code is mapped to its default product to read its price. Items with a different
	/// cost type are always grouped by cost type in descending order, and cost only decides order
	/// within one type. For example, under CheapFirst, costs 100 and 50 of the same type give 50
	/// first. An item of cost type 2 comes before one of cost type 1 whatever their costs. With
	/// SortPrice.None the list is left in filter order.
	/// </summary>
	private void FilterSort(List<int> data)
	{
		if (sortPrice == SortPrice.CheapFirst)
		{
			data.Sort(delegate(int a, int b)
			{
				ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(a)];
				ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(b)];
				return (infoA.costType != infoB.costType) ? (-infoA.costType.CompareTo(infoB.costType)) : infoA.cost.CompareTo(infoB.cost);
			});
		}
		else if (sortPrice == SortPrice.ExpensiveFirst)
		{
			data.Sort(delegate(int a, int b)
			{
				ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(a)];
				ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(b)];
				return (infoA.costType != infoB.costType) ? (-infoA.costType.CompareTo(infoB.costType)) : (-infoA.cost.CompareTo(infoB.cost));
			});
		}
	}

	protected virtual void ExitShop()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
	}

	protected RoleInfo GetDefaultRoleInfo(Gender gender)
	{
		// For the player's own gender, the preview avatar is rebuilt from the player's, and the
		// player's real role info is returned.
		if (gender == DataShortcut.GetMyDatail().M_Gender)
		{
			DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();
			RoleInfo myRoleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
			return myRoleInfo;
		}
		// For the other gender, this sets the preview avatar to the default outfit as a side
		// effect, then builds a fresh role from the default part list.
		DataShortcut.M_ShopData.M_AvatarInfoRole = GetDefaultAvatarInfo(gender);
		string[] defaultParts;
		if (gender == Gender.Male)
		{
			defaultParts = Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';');
		}
		else
		{
			defaultParts = Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';');
		}
		// The default part string is split on ';' and only its first five entries are parsed with
		// int.Parse. Fewer than five entries, or a non-numeric one among them, throws. For
		// example, "101;201;301;401;501;601" gives parts 101 to 501, and 601 is ignored.
		int[] partIds = new int[5];
		for (int i = 0; i < 5; i++)
		{
			partIds[i] = int.Parse(defaultParts[i]);
		}
		RoleInfo roleInfo = new RoleInfo();
		roleInfo.InitMainRoleInfo((int)gender, string.Empty);
		roleInfo.EquipMainRoleDefaultParts(partIds[0], partIds[1], partIds[2], partIds[3], partIds[4]);
		return roleInfo;
	}

	protected void SetArrayBool(bool[] array, bool value)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = value;
		}
	}

	/// <summary>
	/// Returns true only when every entry equals checkFlag, so an empty array returns true.
	/// </summary>
	protected bool CheckBoolArray(bool[] array, bool checkFlag)
	{
		int index = 0;
		for (index = 0; index < array.Length; index++)
		{
			if (array[index] != checkFlag)
			{
				return false;
			}
		}
		return true;
	}

	protected AvatarInfo GetPlayerAvatarInfo()
	{
		// Builds a new AvatarInfo from the player's current avatar, so try-on changes are made on
		// this object rather than the one returned by GetAvatarInfo.
		AvatarInfo result;
		UserDetail downloadDetail = DataShortcut.GetMyDatail();
		result = new AvatarInfo(downloadDetail.GetAvatarInfo());
		return result;
	}

	protected AvatarInfo GetDefaultAvatarInfo(Gender gender)
	{
		// The same default part strings as in GetDefaultRoleInfo, here parsed by
		// CommonUtil.GetArrayByString and applied to an avatar named "Default".
		AvatarInfo avatarInfo = new AvatarInfo();
		int[] defaultParts;
		if (gender == Gender.Male)
		{
			defaultParts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultMaleAvatatParts);
		}
		else
		{
			defaultParts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts);
		}
		avatarInfo.Init(gender, "Default");
		avatarInfo.SetDefaultParts(defaultParts);
		return avatarInfo;
	}

	private void OnBtnGenderClick(params object[] objs)
	{
		bool isMale = (bool)objs[0];
		if (isMale)
		{
			DataShortcut.M_ShopData.M_GenderShow = Gender.Male;
		}
		else
		{
			DataShortcut.M_ShopData.M_GenderShow = Gender.Female;
		}
		// The preview starts from the player's real outfit only when the chosen gender matches the
		// player's; otherwise it starts from the default outfit.
		if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
		{
			DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();
		}
		else
		{
			DataShortcut.M_ShopData.M_AvatarInfoRole = GetDefaultAvatarInfo(DataShortcut.M_ShopData.M_GenderShow);
		}
		// The gender event is raised again with the same flag; OnCheckBoxGender is registered for
		// it and sets the MALE/FEMALE conditions. This happens before the filter result is read.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERGENDER_CLICK, isMale);
		OnFilterFinish(itemFilter.GetResult());
		// GetDefaultRoleInfo sets M_AvatarInfoRole once more as it builds the role to show.
		CreatRole(GetDefaultRoleInfo(DataShortcut.M_ShopData.M_GenderShow));
	}

	protected virtual void OnListCellClick(params object[] objs)
	{
		int itemCode = (int)objs[0];
		ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
		ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode)];
		// Clicking the selected cell again clears the selection to -1; any other cell becomes the
		// new selection.
		if (m_ShopData.m_ItemCodeSelected == itemCode)
		{
			m_ShopData.m_ItemCodeSelected = -1;
		}
		else
		{
			m_ShopData.m_ItemCodeSelected = itemCode;
		}
		// Products with criticalFlag 2 also open the item tips popup. Selection and try-on still
		// go ahead.
		if (shopInformation.criticalFlag == 2)
		{
			SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice");
		}
		// Only bigType 0 items are tried on. A second click on an equipped item takes it off, so
		// clicks toggle the item on the preview.
		if (itemInformation.bigType == 0)
		{
			if (DataShortcut.M_ShopData.M_AvatarInfoRole.IsEquip(itemCode))
			{
				AvatarInfo avatarInfo = DataShortcut.GetMyDatail().GetAvatarInfo();
				// The player's own equipped items are passed only when the preview gender matches
				// the player's; for the other gender null is passed.
				DataShortcut.M_ShopData.M_AvatarInfoRole.UnEquipItem(itemCode, (avatarInfo.M_Gender != DataShortcut.M_ShopData.M_AvatarInfoRole.M_Gender) ? null : avatarInfo.GetEquipItemsDic());
			}
			else
			{
				DataShortcut.M_ShopData.M_AvatarInfoRole.EquipItem(itemCode, itemInformation.quality);
			}
			RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
		}
		// The cells are refreshed for every item type, because the selection changed even when the
		// avatar did not.
		RefreshShopCells();
	}

	protected virtual void OnBtnRevertClick(params object[] objs)
	{
		// The preview avatar is always rebuilt from the player's. It is redrawn here only when the
		// preview already shows the player's gender.
		DataShortcut.M_ShopData.M_AvatarInfoRole = new AvatarInfo(DataShortcut.GetMyDatail().GetAvatarInfo());
		if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
		{
			RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
			return;
		}
		// When the genders differ, only the shown gender and the checkbox are switched back; no
		// avatar refresh is called in this branch.
		DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
		view.SetCheckBoxGenderState((DataShortcut.M_ShopData.M_GenderShow == Gender.Male) ? true : false);
	}

	private void OnCellItemDetailClick(params object[] objs)
	{
		int itemCode = (int)objs[0];
		SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice");
	}

	protected virtual void ResetMoneyLabel()
	{
	}

	protected void ResetMyTicketCount()
	{
		m_MyTicketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
		m_MyTicketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
	}

	private void OnBuyItemAck(params object[] objs)
	{
		// objs[0] is the result code, and 0 means success. On success objs[1] is a product id,
		// which is turned into an item code through ShopInformationManager.
		int num = (int)objs[0];
		switch (num)
		{
		case 0:
		{
			int num2 = (int)objs[1];
			int itemCode = Singleton<ShopInformationManager>.instance[num2].itemCode;
			ResetMyTicketCount();
			ResetMoneyLabel();
			if (Singleton<ItemInformationManager>.instance[itemCode].bigType == 0)
			{
				// After a successful purchase of a bigType 0 item, a HODblClickReq for that item
				// code is sent.
				BackPackMessage.HODblClickReq(itemCode, 0);
			}
			BuyItemAck(num, itemCode);
			break;
		}
		// Code 15 builds a message from a first and last text, with a middle part chosen by the
		// product's permissions value 1 to 4. Any other value leaves the middle empty.
		case 15:
		{
			int num2 = (int)objs[1];
			string empty = string.Empty;
			empty = UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP1];
			if (Singleton<ShopInformationManager>.instance[num2].permissions == 1)
			{
				empty += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP2];
			}
			else if (Singleton<ShopInformationManager>.instance[num2].permissions == 2)
			{
				empty += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP3];
			}
			else if (Singleton<ShopInformationManager>.instance[num2].permissions == 3)
			{
				empty += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP4];
			}
			else if (Singleton<ShopInformationManager>.instance[num2].permissions == 4)
			{
				empty += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP5];
			}
			empty += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP6];
			// The base PopUpNoticeDlg does nothing, so this text only appears if a subclass
			// overrides it.
			PopUpNoticeDlg(empty);
			break;
		}
		}
		// Every non-zero code, 15 included, also goes to BuyItemAck with just the code.
		if (num != 0)
		{
			BuyItemAck(num);
		}
	}

	private void OnSendItemAck(params object[] objs)
	{
		int num = (int)objs[0];
		int num2 = num;
		// Ticket counts and money are reloaded only on success, but SendItemAck always receives
		// the code.
		if (num2 == 0)
		{
			ResetMyTicketCount();
			ResetMoneyLabel();
		}
		SendItemAck(num);
	}

	private void OnBillAck(params object[] objs)
	{
		int num = (int)objs[0];
		BillAck(num);
	}

	private void OnBatchbuyAck(params object[] objs)
	{
		int num = (int)objs[0];
		// A successful batch buy also raises the backpack avatar reset event, which the single buy
		// does not.
		if (num == 0)
		{
			ResetMyTicketCount();
			ResetMoneyLabel();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
		}
		BatchBuyAck(num);
	}

	private void OnCheckBoxMember(params object[] objs)
	{
		// objs[0] is the member level and objs[1] the checked state. Only levels 1 to 3 map to a
		// condition; any other level leaves the filter unchanged.
		int memberLevel = (int)objs[0];
		bool isChecked = (bool)objs[1];
		switch (memberLevel)
		{
		case 1:
			itemFilter.SetCondition(FilterType.MEMBERLEVEL1, isChecked);
			break;
		case 2:
			itemFilter.SetCondition(FilterType.MEMBERLEVEL2, isChecked);
			break;
		case 3:
			itemFilter.SetCondition(FilterType.MEMBERLEVEL3, isChecked);
			break;
		}
	}

	private void OnKeywordInput(params object[] objs)
	{
		string searchWord = objs[0].ToString();
		itemFilter.SetKeyword(searchWord);
	}

	private void ClearKeyWord(params object[] objs)
	{
		// Clearing is done by submitting an empty keyword through the normal input path.
		OnKeywordInput(string.Empty);
	}

	private void OnLadderSeasonChange(params object[] objs)
	{
		int filter = (int)objs[0];
		itemFilter.SetLadderSeason(filter);
	}

	private void OnCheckboxPurchasedClick(params object[] objs)
	{
		bool isChecked = (bool)objs[0];
		itemFilter.SetCondition(FilterType.PURCHASED, isChecked);
	}

	private void OnCheckboxNotPurchasedClick(params object[] objs)
	{
		bool isChecked = (bool)objs[0];
		itemFilter.SetCondition(FilterType.NOTPURCHASED, isChecked);
	}

	/// <summary>
	/// Index 1 selects NEW. Any other index, not just 2, selects HOT.
	/// </summary>
	private void OnCheckBoxRecommond(params object[] objs)
	{
		int recommendIndex = (int)objs[0];
		bool isChecked = (bool)objs[1];
		if (recommendIndex == 1)
		{
			itemFilter.SetCondition(FilterType.NEW, isChecked);
		}
		else
		{
			itemFilter.SetCondition(FilterType.HOT, isChecked);
		}
	}

	private void OnCheckBoxGender(params object[] objs)
	{
		// The two gender conditions are always set as opposites, so exactly one of MALE and FEMALE
		// is on.
		bool isMale = (bool)objs[0];
		itemFilter.SetCondition(FilterType.MALE, isMale);
		itemFilter.SetCondition(FilterType.FEMALE, !isMale);
	}

	private void OnCheckBoxQuality(params object[] objs)
	{
		// The 0-based index maps to the 1-based QUALITY1 to QUALITY6 conditions; an index outside
		// 0 to 5 changes nothing.
		int qualityIndex = (int)objs[0];
		bool isChecked = (bool)objs[1];
		switch (qualityIndex)
		{
		case 0:
			itemFilter.SetCondition(FilterType.QUALITY1, isChecked);
			break;
		case 1:
			itemFilter.SetCondition(FilterType.QUALITY2, isChecked);
			break;
		case 2:
			itemFilter.SetCondition(FilterType.QUALITY3, isChecked);
			break;
		case 3:
			itemFilter.SetCondition(FilterType.QUALITY4, isChecked);
			break;
		case 4:
			itemFilter.SetCondition(FilterType.QUALITY5, isChecked);
			break;
		case 5:
			itemFilter.SetCondition(FilterType.QUALITY6, isChecked);
			break;
		}
	}

	protected void OnItemTypeClick(params object[] objs)
	{
		// objs[0] must be a boxed long, because unboxing to long fails on any other boxed type.
		// Every category and the special modes are cleared first, then PRODUCTALL and the chosen
		// filter are set. A filter that is also in the cleared list therefore ends up true; for
		// example, HAIR leaves only HAIR on.
		FilterType filter = (FilterType)(long)objs[0];
		itemFilter.SetCondition(FilterType.ITEM, false);
		itemFilter.SetCondition(FilterType.BACK, false);
		itemFilter.SetCondition(FilterType.HAIR, false);
		itemFilter.SetCondition(FilterType.FACE, false);
		itemFilter.SetCondition(FilterType.COAT, false);
		itemFilter.SetCondition(FilterType.PANTS, false);
		itemFilter.SetCondition(FilterType.SHOES, false);
		itemFilter.SetCondition(FilterType.RIDER, false);
		itemFilter.SetCondition(FilterType.WING, false);
		itemFilter.SetCondition(FilterType.ACCESSORY, false);
		itemFilter.SetCondition(FilterType.PROP, false);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
		itemFilter.SetCondition(FilterType.MARRYSCENE, false);
		itemFilter.SetCondition(FilterType.EFFECT, false);
		itemFilter.SetCondition(FilterType.PRODUCTALL, true);
		itemFilter.SetCondition(filter, true);
	}

	protected void OnItemTypeAllClick(params object[] objs)
	{
		// Turns on all eleven regular categories. MARRYSCENE and EFFECT stay off; none of the
		// category presets turn them on, but OnItemTypeClick can.
		itemFilter.SetCondition(FilterType.HAIR, true);
		itemFilter.SetCondition(FilterType.FACE, true);
		itemFilter.SetCondition(FilterType.COAT, true);
		itemFilter.SetCondition(FilterType.PANTS, true);
		itemFilter.SetCondition(FilterType.SHOES, true);
		itemFilter.SetCondition(FilterType.RIDER, true);
		itemFilter.SetCondition(FilterType.WING, true);
		itemFilter.SetCondition(FilterType.ITEM, true);
		itemFilter.SetCondition(FilterType.BACK, true);
		itemFilter.SetCondition(FilterType.ACCESSORY, true);
		itemFilter.SetCondition(FilterType.PROP, true);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
		itemFilter.SetCondition(FilterType.MARRYSCENE, false);
		itemFilter.SetCondition(FilterType.EFFECT, false);
		itemFilter.SetCondition(FilterType.PRODUCTALL, true);
	}

	protected virtual void OnItemTypeClothClick(params object[] objs)
	{
		// The clothing preset keeps HAIR, COAT, PANTS and SHOES; it is virtual so a subclass can
		// choose another set.
		itemFilter.SetCondition(FilterType.ITEM, false);
		itemFilter.SetCondition(FilterType.BACK, false);
		itemFilter.SetCondition(FilterType.HAIR, true);
		itemFilter.SetCondition(FilterType.FACE, false);
		itemFilter.SetCondition(FilterType.COAT, true);
		itemFilter.SetCondition(FilterType.PANTS, true);
		itemFilter.SetCondition(FilterType.SHOES, true);
		itemFilter.SetCondition(FilterType.RIDER, false);
		itemFilter.SetCondition(FilterType.WING, false);
		itemFilter.SetCondition(FilterType.ACCESSORY, false);
		itemFilter.SetCondition(FilterType.PROP, false);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
		itemFilter.SetCondition(FilterType.MARRYSCENE, false);
		itemFilter.SetCondition(FilterType.EFFECT, false);
		itemFilter.SetCondition(FilterType.PRODUCTALL, true);
	}

	protected void OnItemTypeDecorationClick(params object[] objs)
	{
		// The decoration preset keeps FACE, RIDER, WING, ITEM, BACK and ACCESSORY.
		itemFilter.SetCondition(FilterType.HAIR, false);
		itemFilter.SetCondition(FilterType.FACE, true);
		itemFilter.SetCondition(FilterType.COAT, false);
		itemFilter.SetCondition(FilterType.PANTS, false);
		itemFilter.SetCondition(FilterType.SHOES, false);
		itemFilter.SetCondition(FilterType.RIDER, true);
		itemFilter.SetCondition(FilterType.WING, true);
		itemFilter.SetCondition(FilterType.ITEM, true);
		itemFilter.SetCondition(FilterType.BACK, true);
		itemFilter.SetCondition(FilterType.ACCESSORY, true);
		itemFilter.SetCondition(FilterType.PROP, false);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
		itemFilter.SetCondition(FilterType.MARRYSCENE, false);
		itemFilter.SetCondition(FilterType.EFFECT, false);
		itemFilter.SetCondition(FilterType.PRODUCTALL, true);
	}

	protected void OnItemTypeMaterialClick(params object[] objs)
	{
		// The material preset keeps PROP only.
		itemFilter.SetCondition(FilterType.HAIR, false);
		itemFilter.SetCondition(FilterType.FACE, false);
		itemFilter.SetCondition(FilterType.COAT, false);
		itemFilter.SetCondition(FilterType.PANTS, false);
		itemFilter.SetCondition(FilterType.SHOES, false);
		itemFilter.SetCondition(FilterType.RIDER, false);
		itemFilter.SetCondition(FilterType.WING, false);
		itemFilter.SetCondition(FilterType.ITEM, false);
		itemFilter.SetCondition(FilterType.BACK, false);
		itemFilter.SetCondition(FilterType.ACCESSORY, false);
		itemFilter.SetCondition(FilterType.PROP, true);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
		itemFilter.SetCondition(FilterType.MARRYSCENE, false);
		itemFilter.SetCondition(FilterType.EFFECT, false);
		itemFilter.SetCondition(FilterType.PRODUCTALL, true);
	}

	private void OnCheckBoxNotForSale(params object[] objs)
	{
		// The checkbox state is not read: this always switches to not-for-sale mode and turns off
		// PRODUCTALL and DISCOUNT, so the three modes exclude each other.
		itemFilter.SetCondition(FilterType.PRODUCTALL, false);
		itemFilter.SetCondition(FilterType.NOTFORSALE, true);
		itemFilter.SetCondition(FilterType.DISCOUNT, false);
	}

	private void OnCheckBoxDiscount(params object[] objs)
	{
		// Like the not-for-sale handler, this always turns on discount mode and turns off the
		// other two modes.
		itemFilter.SetCondition(FilterType.PRODUCTALL, false);
		itemFilter.SetCondition(FilterType.NOTFORSALE, false);
		itemFilter.SetCondition(FilterType.DISCOUNT, true);
	}

	private void OnLadderLockStateChange(params object[] objs)
	{
		itemFilter.SetCondition(FilterType.LADDERLOCK, (bool)objs[0]);
	}

	private void OnLadderUnlockStateChange(params object[] objs)
	{
		itemFilter.SetCondition(FilterType.LADDERUNLOCK, (bool)objs[0]);
	}

	private void OnFilterConfirm(params object[] objs)
	{
		// This is where the filter changes made by the checkbox handlers reach the list: the
		// result is sorted and shown.
		OnFilterFinish(itemFilter.GetResult());
	}

	protected void PopUpMessage(string message)
	{
		PromptDlg.getInstance.initSimple(message, "Notice");
	}

	/// <summary>
	/// The code arrives as objs[0], sometimes followed by the item code. The base version refreshes
	/// the cells only on success (0).
	/// </summary>
	protected virtual void BuyItemAck(params object[] objs)
	{
		int num = (int)objs[0];
		if (num == 0)
		{
			RefreshShopCells();
		}
	}

	protected virtual void SendItemAck(int nRet)
	{
	}

	protected virtual void BillAck(int nRet)
	{
	}

	protected virtual void BatchBuyAck(int nRet)
	{
	}

	protected virtual void RefreshShopList(List<int> itemInList)
	{
		// Subclasses can override this to change how the sorted codes reach the view.
		view.RefreshShopList(itemInList);
	}

	protected void RefreshShopCells()
	{
		view.RefreshShopCells();
	}

	protected virtual void CreatRole(RoleInfo roleInfo)
	{
		view.CreatRole(roleInfo);
	}

	protected virtual void PopUpNoticeDlg(string message)
	{
	}

	protected virtual void RefreshRoleAvatar(AvatarInfo avatarInfo)
	{
		view.RefreshRoleAvatar(avatarInfo);
	}
}
