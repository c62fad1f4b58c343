/*
 * Controls the exchange dialog. When the view opens, it reads the item code selected in the shop
 * data and clears it, builds a ShopItemInfo, and sets up the view prices. The add and reduce
 * buttons change the amount and the total. The exchange button sends the product and amount and
 * then destroys the view.
 */
using LitJson;
using UnityEngine;

public class PanelNiuDanBuySingleControl : BaseViewControl<PanelNiuDanBuySingleView>
{
	private const string Default_Layer = "Dialog1";

	private ShopType m_shopType;

	private ShopItemInfo shopItemInfo;

	private string m_LayerName = "Dialog1";

	protected override void OnInit()
	{
		SetActive(true);
	}

	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.PANELNIUDANBUYSINGLE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.PANELNIUDANBUYSINGLE_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.PANELNIUDANBUYSINGLE_BUYCLOSE_CLICK, DestroyView);
		AddSingleViewEvent(GameEvent.PANELNIUDANBUYSINGLE_DUIHUAN_CLICK, BtnDuiHuanClick);
		AddSingleViewEvent(GameEvent.PANELNIUDANBUYSINGLE_ADD_CLICK, BtnAddClick);
		AddSingleViewEvent(GameEvent.PANELNIUDANBUYSINGLE_REDUCE_CLICK, BtnReduceClick);
	}

	public void BtnAddClick(params object[] objs)
	{
		acn.amount++;
		// The total is recomputed as unit price times amount; for example, price 50 at amount 3
		// gives 150.
		acn.totCost = shopItemInfo.productPriceDiscount * acn.amount;
	}

	public void BtnReduceClick(params object[] objs)
	{
		// The amount never drops below 1. Taking one away subtracts one unit price, so 150 at
		// amount 3 becomes 100 at amount 2.
		if (acn.amount > 1)
		{
			acn.amount--;
			acn.totCost -= shopItemInfo.productPriceDiscount;
		}
	}

	protected override void OnInitView(params object[] objs)
	{
		m_shopType = DataShortcut.M_ShopData.M_ShopType;
		if (acn != null)
		{
			acn.SetViewLayer(m_LayerName);
			SetShopItemInfo(DataShortcut.M_ShopData.m_ItemCodeSelected, m_shopType);
			// Setting the selection to -1 after it is read stops a later open from reusing this
			// item code.
			DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
			acn.SetProductId(shopItemInfo.itemCode, shopItemInfo.productId);
			// Items that are not Avatar get a total cost, and Avatar items get a per-unit cost
			// instead.
			bool num = shopItemInfo.M_ItemBigType != AvatarType.Avatar;
			acn.InitPanelBuyView(num);
			if (num)
			{
				acn.totCost = shopItemInfo.productPriceDiscount;
			}
			else
			{
				acn.oneCost = shopItemInfo.productPriceDiscount;
			}
		}
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
		shopItemInfo = null;
	}

	public void SetShopItemInfo(int itemCode, ShopType shopType)
	{
		shopItemInfo = new ShopItemInfo();
		shopItemInfo.shopType = shopType;
		shopItemInfo.itemCode = itemCode;
		shopItemInfo.productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, shopType);
		shopItemInfo.productIDs = DataShortcut.M_ShopData.GetProductIDsByItem(itemCode, shopType);
	}

	public void BtnDuiHuanClick(params object[] objs)
	{
		ShopMessage.NiuDanExchangeReq(shopItemInfo.productId, acn.amount);
		DestroyView();
	}

	private void DestroyView(params object[] objs)
	{
		Object.DestroyImmediate(acn.gameObject);
	}
}
