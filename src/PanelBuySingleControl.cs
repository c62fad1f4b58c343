/*
 * Controls the single-item buy dialog. ShowPanelBuy records the item, shop type, option bits,
 * layer and address, and starts loading the prefab. When the view comes up, OnInitView computes
 * the ticket limit and fills the view. View events change the selected product, the number of
 * deduction tickets, or the mode (buy, send or agency pay), and each change redraws through
 * InitBuyView. Confirm either sends a buy request at once or opens a friend list whose confirm
 * sends the request for that friend. Reset restores the defaults and unloads both prefab variants.
 */
using LitJson;
using UnityEngine;

public class PanelBuySingleControl : BaseViewControl<PanelbuySingleView>
{
	public delegate void OnBuyCancle();

	private const string Default_Layer = "Dialog1";

	private ShopType m_shopType;

	private int m_ItemCode;

	private int m_MaxDeductionCount;

	private string m_DeductionType;

	private int m_MyTicketTenCount;

	private int m_MyTicketHundredCount;

	private BuyType buyType;

	/// <summary>
	/// Bit flags: bit 1 makes the view buy-only and bit 2 turns off deduction. They match
	/// PanelBuySystem.PanelBuyType values 1 and 2.
	/// </summary>
	private byte m_Option;

	/// <summary>
	/// AddTicket and ReduceTicket keep this count between 0 and m_MaxDeductionCount.
	/// </summary>
	private int m_DeductionCount;

	private string m_LayerName = "Dialog1";

	private byte m_buyAddr;

	private BuyPanelType m_BuyPanelType;

	private ShopItemInfo shopItemInfo;

	private OnBuyCancle m_OnBuyCancle;

	protected override void OnInit()
	{
		base.SetActive(true);
	}

	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.SHOP_PANELBUYSINGLE_OPEN);
		AddCloseViewEvent(GameEvent.SHOP_PANELBUYSINGLE_CLOSE);
		AddSingleViewEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, SelectProduct);
		AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYTICKETADD_CLICK, AddTicket);
		AddSingleViewEvent(GameEvent.SHOP_CHECKBOXBUY_CLICK, ChangeTypeBuy);
		AddSingleViewEvent(GameEvent.SHOP_CHECKBOXSEND_CLICK, ChangeTypeSend);
		AddSingleViewEvent(GameEvent.SHOP_CHECKBOXAGENCYPAY_CLICK, ChangeTypeAgencyPay);
		AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYTICKETREDUCE_CLICK, ReduceTicket);
		AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK, Confirm);
		AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, ConfirmFriendList);
		AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK, CancleFriendList);
		AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYCLOSE_CLICK, DestroyView);
	}

	protected override void OnInitView(params object[] objs)
	{
		m_shopType = DataShortcut.M_ShopData.M_ShopType;
		// The maximum is computed before the count is copied from it, so the dialog opens with
		// every usable ticket applied.
		SetMaxDeductionCount(shopItemInfo);
		m_DeductionCount = m_MaxDeductionCount;
		acn.SetViewLayer(m_LayerName);
		InitBuyView(acn, shopItemInfo);
		// Prop items preselect the first product in productIDs, and all other items preselect the
		// last one.
		if (shopItemInfo.M_ItemBigType == AvatarType.Prop)
		{
			acn.SetCheckBoxProductState(0, true);
		}
		else
		{
			acn.SetCheckBoxProductState(shopItemInfo.productIDs.Count - 1, true);
		}
		acn.SetViewBuyOnly((m_Option & 1) != 0);
		acn.SetNoDeduction((m_Option & 2) != 0);
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
		m_LayerName = "Dialog1";
		m_ItemCode = 0;
		shopItemInfo = null;
		m_MaxDeductionCount = 0;
		m_DeductionType = null;
		m_MyTicketTenCount = 0;
		m_MyTicketHundredCount = 0;
		m_DeductionCount = 0;
		m_buyAddr = 0;
		m_Option = 0;
		buyType = BuyType.Buy;
		Singleton<AssetManager<GameObject>>.instance.Unload("DialogPrefabs/Shop/PanelBuy", "PanelBuy", OnViewLoadFinish);
		Singleton<AssetManager<GameObject>>.instance.Unload("DialogPrefabs/Shop/PanelBuy_FriendsBlog", "PanelBuy_FriendsBlog", OnViewLoadFinish);
	}

	public void ShowPanelBuy(int itemCode, ShopType shopType, OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		ShowPanelBuy(itemCode, shopType, "Dialog1", onBuyCancle, buyaddr);
	}

	public void ShowPanelBuy(int itemCode, ShopType shopType, string layerName, OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		ShowPanelBuy(itemCode, shopType, (byte)0, layerName, onBuyCancle, buyaddr);
	}

	public void SetBuyPanelType()
	{
		m_BuyPanelType = BuyPanelType.FriendsBlog;
	}

	/// <summary>
	/// Runs only while acn is null. In that case it builds the ShopItemInfo from the shop data for
	/// this item and shop type, and stores the callback, layer, option and address that OnInitView
	/// reads once the view loads. If acn is set, the request is dropped with an error log.
	/// </summary>
	public void ShowPanelBuy(int itemCode, ShopType shopType, byte option = 0, string layerName = "Dialog1", OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		if (acn == null)
		{
			shopItemInfo = new ShopItemInfo();
			shopItemInfo.shopType = shopType;
			shopItemInfo.itemCode = itemCode;
			shopItemInfo.productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, shopType);
			shopItemInfo.productIDs = DataShortcut.M_ShopData.GetProductIDsByItem(itemCode, shopType);
			m_OnBuyCancle = onBuyCancle;
			m_LayerName = layerName;
			m_Option = option;
			m_buyAddr = buyaddr;
			LoadViewRes();
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("PanelBuy Already Exist!");
		}
	}

	private void InitBuyView(PanelbuySingleView buyView, ShopItemInfo itemInfo)
	{
		if (!(buyView == null) && itemInfo != null)
		{
			// Deduction is shown only when the item allows it, costType is 1, and the mode is Buy.
			bool cdeduction = itemInfo.canUseDeductin && itemInfo.costType == 1 && buyType == BuyType.Buy;
			buyView.SetProductId(itemInfo.itemCode, itemInfo.productId);
			buyView.productPrice = itemInfo.productPriceDiscount;
			buyView.SetProductNames(itemInfo.productNames);
			buyView.SetCanDeduction(cdeduction);
			buyView.SetCostDiamond(itemInfo.costType);
			if (cdeduction)
			{
				buyView.SetDeductionValue(m_DeductionCount);
				buyView.SetDeductionType(itemInfo.deductionType.Equals("8"));
				// Each ticket is worth 10 for type "7" and 1000 otherwise. For example, 3 tickets
				// of type "7" take 30 off the discounted price, and the remainder is shown as the
				// actual price.
				int deductionPrice = itemInfo.deductionType.Equals("7") ? (m_DeductionCount * 10) : (m_DeductionCount * 1000);
				buyView.SetPriceDeduction(deductionPrice);
				buyView.SetPriceActually(itemInfo.productPriceDiscount - deductionPrice);
				SetButtonDeductionState();
			}
		}
	}

	/// <summary>
	/// The limit is the smaller of canDeductionValue divided by the ticket unit and the number of
	/// matching tickets in the bag. For example, type "7" with a value of 45 and 2 small tickets
	/// gives min(4, 2) = 2. Types other than "7" and "8" give 0.
	/// </summary>
	private void SetMaxDeductionCount(ShopItemInfo itemInfo)
	{
		m_MyTicketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
		m_MyTicketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
		m_MaxDeductionCount = (itemInfo.deductionType.Equals("8") ? (itemInfo.canDeductionValue / 1000) : (itemInfo.canDeductionValue / 10));
		if (itemInfo.deductionType.Equals("8"))
		{
			m_MaxDeductionCount = Mathf.Min(itemInfo.canDeductionValue / 1000, m_MyTicketHundredCount);
		}
		else if (itemInfo.deductionType.Equals("7"))
		{
			m_MaxDeductionCount = Mathf.Min(itemInfo.canDeductionValue / 10, m_MyTicketTenCount);
		}
		else
		{
			m_MaxDeductionCount = 0;
		}
	}

	private void LoadViewRes()
	{
		Singleton<AssetManager<GameObject>>.instance.folder = "Data";
		// The prefab path is chosen from m_BuyPanelType, which is then reset to Normal. A
		// FriendsBlog choice therefore applies to only one load, and SetBuyPanelType must be
		// called just before ShowPanelBuy.
		Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, (m_BuyPanelType == BuyPanelType.Normal) ? "DialogPrefabs/Shop/PanelBuy" : "DialogPrefabs/Shop/PanelBuy_FriendsBlog", (m_BuyPanelType == BuyPanelType.Normal) ? "PanelBuy" : "PanelBuy_FriendsBlog", OnViewLoadFinish);
		m_BuyPanelType = BuyPanelType.Normal;
	}

	private void OnViewLoadFinish(GameObject asset, params object[] objs)
	{
		Object.Instantiate(asset);
	}

	private void SetButtonDeductionState()
	{
		// Add is enabled until the count reaches the maximum, and reduce is enabled until it
		// reaches zero.
		acn.SetSpriteAddState(m_DeductionCount != m_MaxDeductionCount);
		acn.SetSpriteReduceState(m_DeductionCount != 0);
	}

	private void SelectProduct(params object[] objs)
	{
		// objs[0] is an index into productIDs and objs[1] is the new checkbox state. Unchecking is
		// ignored, and the limit is recomputed with "7" against every other type.
		int num = (int)objs[0];
		bool flag = (bool)objs[1];
		if (flag)
		{
			shopItemInfo.productId = shopItemInfo.productIDs[num];
			m_MaxDeductionCount = (shopItemInfo.deductionType.Equals("7") ? Mathf.Min(m_MyTicketTenCount, shopItemInfo.canDeductionValue / 10) : Mathf.Min(m_MyTicketHundredCount, shopItemInfo.canDeductionValue / 1000));
			m_DeductionCount = m_MaxDeductionCount;
			InitBuyView(acn, shopItemInfo);
		}
	}

	private void AddTicket(params object[] objs)
	{
		if (m_DeductionCount + 1 <= m_MaxDeductionCount)
		{
			m_DeductionCount++;
			InitBuyView(acn, shopItemInfo);
		}
	}

	private void ReduceTicket(params object[] objs)
	{
		if (m_DeductionCount > 0)
		{
			m_DeductionCount--;
			InitBuyView(acn, shopItemInfo);
		}
	}

	private void ChangeTypeBuy(params object[] objs)
	{
		bool a = (bool)objs[0];
		if (a)
		{
			// Switching back to Buy enables deduction under the same item rules unless the
			// no-deduction bit is set.
			acn.SetCanDeduction(shopItemInfo.canUseDeductin && shopItemInfo.costType == 1 && (m_Option & 2) == 0);
			buyType = BuyType.Buy;
		}
	}

	private void ChangeTypeSend(params object[] objs)
	{
		bool a = (bool)objs[0];
		if (a)
		{
			acn.SetCanDeduction(false);
			buyType = BuyType.Send;
		}
	}

	private void ChangeTypeAgencyPay(params object[] objs)
	{
		bool a = (bool)objs[0];
		if (a)
		{
			acn.SetCanDeduction(false);
			buyType = BuyType.AgencyPay;
		}
	}

	private void Confirm(params object[] objs)
	{
		if (buyType == BuyType.Buy)
		{
			// For costType 7, the Mahjong scene uses the room request and every other scene uses
			// the shop request. Both send zero deduction.
			if (shopItemInfo.costType == 7)
			{
				State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
				if (curState == State.StateMahjong)
				{
					MahjongRoomMsg.OnRoomBuyReq(shopItemInfo.productId, 0, 0, m_buyAddr);
				}
				else
				{
					ShopMessage.SHBuyItemReq(shopItemInfo.productId, 0, 0, m_buyAddr);
				}
			}
			else
			{
				// The deduction type string goes through int.Parse, which throws FormatException
				// if it is not numeric. The ticket count sent is 0 when the no-deduction bit is
				// set.
				ShopMessage.SHBuyItemReq(shopItemInfo.productId, int.Parse(shopItemInfo.deductionType), ((m_Option & 2) != 0) ? 0 : m_DeductionCount, m_buyAddr);
			}
			DestroyView();
		}
		else
		{
			acn.ShowPanelFriendList();
		}
	}

	private void ConfirmFriendList(params object[] objs)
	{
		string text = (string)objs[0];
		if (!string.IsNullOrEmpty(text))
		{
			// In the marriage shop, a name other than the couple name shows a prompt and returns
			// before DestroyView, so the dialog stays open.
			if (DataShortcut.M_ShopData.M_ShopType == ShopType.Marry && !DataShortcut.GetMyDatail().coupleName.Equals(text))
			{
				if (buyType == BuyType.AgencyPay)
				{
					PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_VIVE"], "Notice");
				}
				else if (buyType == BuyType.Send)
				{
					PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_PAY"], "Notice");
				}
				return;
			}
			if (buyType == BuyType.AgencyPay)
			{
				System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
				list.Add(shopItemInfo.productId);
				ShopMessage.SHBillReq(text, list);
			}
			else if (buyType == BuyType.Send)
			{
				System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>();
				list2.Add(shopItemInfo.productId);
				ShopMessage.SHSendItemReq(text, list2);
			}
		}
		// An empty name sends nothing, but the dialog is still destroyed.
		DestroyView();
	}

	private void CancleFriendList(params object[] objs)
	{
		acn.HideFriendList();
	}

	private void DestroyView(params object[] objs)
	{
		Object.DestroyImmediate(acn.gameObject);
	}
}
