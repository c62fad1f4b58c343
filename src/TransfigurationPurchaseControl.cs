/// <summary>
/// Specializes the room shop controller for the change-model shop. On the buy path, OnBuyNoticeDlg
/// shows price, currency and target nickname. Once a purchase succeeds, OnBuyItemSuccess passes the
/// bought item's code to OnUseConfirmClick. On the use path, OnUseNoticeDlg stores the item code as
/// the dialog parameter, and OnUseConfirmClick parses it back. Both paths end in ChangeModelReq for
/// the currently selected room slot. The ack event returns through OnChangeModelAck, which
/// refreshes the count and closes the purchase panel, or else shows the error. Each override acts
/// only while m_CurActivityShopType is ChangeModel.
/// </summary>
public class TransfigurationPurchaseControl : RoomShopControl {
	protected override void OnInit ()
	{
	}
	
	protected override void AddEvent ()
	{
		// create view
		base.AddEvent ();
		AddCreateViewEvent (GameEvent.PANELTRANSFIGURATION_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.PANELTRANSFIGURATION_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.PANELTRANSFIGURATION_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK,OnChangeModelAck);
	
	}
	
	protected override void OnCreateView (params object[] objs)
	{
	}
	
	protected override void OnInitView (params object[] objs)
	{
		if (acn != null)
		{
			// Builds the tab titles from the change-model shop type. With no view attached, only
			// an error is logged.
			InitTitlesByShopType(ShopType.ChangeModel);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("PanelTransfiguration View Missing!");
		}
	}

	
	protected override void OnUpdate ()
	{
	}
	
	public override void Reset ()
	{
	}

	protected override void RefreshTitle (int title)
	{
		if(m_CurActivityShopType == ShopType.ChangeModel)
		{
			// The selected tab is stored in shop data before the type list refreshes and the item
			// list is refilled for that tab.
			DataShortcut.M_RoomShopData.SetTypeSelected (m_CurActivityShopType, title);
			acn.RefreshTypeList ();
			acn.SetItemList(DataShortcut.M_RoomShopData.GetItemsByType(m_CurActivityShopType, title));
			
		}
	}
	
	
	protected override void OnUseNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo)
	{
		if(m_CurActivityShopType == ShopType.ChangeModel)
		{
			// The prompt is filled with the nickname of the selected slot and the item name. The
			// item code becomes the dialog parameter returned to OnUseConfirmClick.
			string message = string.Format(UserMgr.getInstance.languageReader["CHANGE_MODEL_TIP1"], DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected),  itemInfo.itemName);
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg (string.Empty, message, OnUseConfirmClick, null, false, itemInfo.itemCode.ToString());
		}
	}
	
	protected override void OnBuyNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo)
	{
		
		if(m_CurActivityShopType == ShopType.ChangeModel)
		{
			// A cost type of 0 picks the LANGUUAGE_KEY_12 text for the currency, and any other
			// value picks LANGUUAGE_KEY_13.
			string buyNotice = string.Format(UserMgr.getInstance.languageReader["CHANGE_MODEL_TIP2"], 
		            		shopInfo.cost.ToString(),
							shopInfo.costType == 0 ? UserMgr.getInstance.languageReader["LANGUUAGE_KEY_12"] : UserMgr.getInstance.languageReader["LANGUUAGE_KEY_13"],
		          			itemInfo.itemName, DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected));
			
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg (string.Empty, buyNotice, OnBuyConfirmClick, null, false, shopInfo.productID.ToString());
		}
	}
	protected override void OnUseConfirmClick (string param)
	{
		if(m_CurActivityShopType == ShopType.ChangeModel)
		{
			// The parameter is parsed with int.Parse, which throws on text that is not an integer.
			// The target is always the slot currently selected in RoomData.
			TransfigurationMessage.ChangeModelReq((byte)DataShortcut.M_RoomData.M_SlotSelected,int.Parse(param));
		}
	}
	
	
	protected override void OnBuyItemSuccess (params object[] objs)
	{
		// objs[0] is an index into ShopInformationManager, and the item code is looked up from it.
		int itemIndex = (int)objs[0];
		if(m_CurActivityShopType == ShopType.ChangeModel)
		{
			OnUseConfirmClick(Singleton<ShopInformationManager>.instance[itemIndex].itemCode.ToString());
		}
	}
		
	private void OnChangeModelAck(params object[] objs)
	{
		int result = (int)objs[0];
		// The value in objs[1] is present only on success, so it is read only inside this branch.
		if(result == 0)
		{
			int purchaseCount = (int)objs[1];
			RefreshCount(purchaseCount);
			// 关闭购买面板
			acn.ClosePanelPurchase();
		}
		else
		{
			// A nonzero result is turned into a localized error string for a simple prompt.
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result),"Notice");
		}
	
	}
}
