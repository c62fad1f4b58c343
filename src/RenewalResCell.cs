/*
 * Extends the backpack cell for the equipment upgrade list. After the base refresh, the selected
 * item hides its name and date and shows a buy panel. That panel shows the price of the item's
 * default shop product and a coin or diamond icon. Renewal and remind markers follow flags on the
 * bag entry.
 */
using UnityEngine;

///<summary>
///装备升级界面的资源Cell对象 - 包括续费，续期，替换，出售
///</summary>
public class RenewalResCell : BackpackResourceCell
{
	[SerializeField]
	private GameObject m_BuyObj = null;
	
	[SerializeField]
	private UISprite m_Resever = null; // 续费
	
	[SerializeField]
	private UISprite m_Remind = null; // 续期
	
	[SerializeField]
	private UISprite m_CoinSprite = null;
	
	[SerializeField]
	private UISprite m_DiamondSprite = null;
	
	[SerializeField]
	private UILabel m_CostPrice = null;
	
	protected override void RefreshWidgetsByItemID(int itemId)
	{
		base.RefreshWidgetsByItemID(itemId);
		//从道具信息管理类中获取道具信息
		ItemInformationManager.ItemInformation infoItem = Singleton<ItemInformationManager>.instance[itemId];
		
		//从背包信息中获取背包信息，用于剩余时间，是否选中道具
		BagData bagData = DataShortcut.M_BagData;
		BagInformation bagInfo = bagData.GetBagInfoByItemcode(itemId);

		// Selection comes from the bag data, not from the grid's selection.
		bool isSelected = bagData.IsCurSelectItem(itemId);
		m_BuyObj.SetActive(isSelected);
		
		ItemNameLabel.alpha = isSelected ? 0f : 1f;
		m_ItemDateTimeLabel.alpha = isSelected ? 0f : 1f;
		
		if(isSelected)
		{
			ShopData shopData = DataShortcut.M_ShopData;
			// The shop type for the item is resolved first, because the default product id depends
			// on it.
			ShopType shopType = shopData.GetShopType(itemId);
			int productId = shopData.GetDefaultProductId(itemId, shopType);
			
			ShopInformationManager.ShopInformation shopInfo = 
				Singleton<ShopInformationManager>.instance[productId];
			
			// A costType of 0 shows the coin icon; any other value shows the diamond icon.
			m_CoinSprite.alpha = (shopInfo.costType == 0) ? 1f : 0f;
			m_DiamondSprite.alpha = (shopInfo.costType == 0) ? 0f : 1;
			m_CostPrice.text = shopInfo.cost.ToString();
		}
		
		if(m_Resever != null)
		{
			m_Resever.alpha  = bagInfo.M_IsReseverTime ?  1f : 0f;
		}
		
		if(m_Remind != null)
		{
			m_Remind.alpha = bagInfo.M_IsRemindTime ?  1f : 0f;
		}
	}
}
