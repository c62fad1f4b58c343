/*
 * A shop list cell that draws the sale state of the item's default shop product: new or hot badge,
 * not-for-sale or price block, currency icon, discount, and deduction marker. It then calls the
 * subclass hook.
 */
using System;
using UnityEngine;

public class NormalShopListCell : ItemListCell
{
	[SerializeField]
	protected UISprite m_SpriteHot;

	[SerializeField]
	protected UISprite m_SpriteNew;

	[SerializeField]
	protected GameObject m_ObjNotForSale;

	[SerializeField]
	protected GameObject m_ObjPrice;

	[SerializeField]
	protected UILabel m_LabelPrice;

	[SerializeField]
	protected UISprite m_SpriteGold;

	[SerializeField]
	protected UISprite m_SpriteDiamond;

	[SerializeField]
	protected GameObject m_ObjDiscount;

	[SerializeField]
	protected UILabel m_LabelPriceOrigin;

	[SerializeField]
	protected UISprite m_SpriteDiscount;

	[SerializeField]
	protected UISprite m_SpriteDeduction;

	private ShopInformationManager.ShopInformation m_ShopInfo;

	/// <summary>
	/// Caches the product info and fetches it again only when the cache is empty or holds a
	/// different item code, so a reused cell that now shows another item gets fresh data.
	/// </summary>
	protected ShopInformationManager.ShopInformation M_ShopInfo
	{
		get
		{
			if (m_ShopInfo == null || m_ShopInfo.itemCode != M_ItemInfo.itemCode)
			{
				m_ShopInfo = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(M_ItemInfo.itemCode)];
			}
			return m_ShopInfo;
		}
	}

	protected sealed override void OnRefreshItemCell()
	{
		// newFlag 1 shows New, 2 shows Hot, and any other value hides both. The badges are toggled
		// by alpha, not by SetActive.
		m_SpriteNew.alpha = ((M_ShopInfo.newFlag == 1) ? 1 : 0);
		m_SpriteHot.alpha = ((M_ShopInfo.newFlag == 2) ? 1 : 0);
		m_ObjNotForSale.SetActive(M_ShopInfo.criticalFlag == 2);
		m_ObjPrice.SetActive(M_ShopInfo.criticalFlag == 1);
		if (m_ObjPrice.activeSelf)
		{
			m_LabelPrice.text = M_ShopInfo.cost.ToString();
			m_SpriteGold.alpha = ((M_ShopInfo.costType == 0) ? 1 : 0);
			m_SpriteDiamond.alpha = ((M_ShopInfo.costType == 1) ? 1 : 0);
			m_ObjDiscount.SetActive(M_ShopInfo.discount < 100);
			m_LabelPriceOrigin.text = M_ShopInfo.costMoney.ToString();
			// The sprite name comes from the tens digit of discount, for example 85 / 10 = 8,
			// which gives "discount8". The discount block appears only when discount is below 100.
			m_SpriteDiscount.spriteName = "discount" + M_ShopInfo.discount / 10;
		}
		m_SpriteDeduction.alpha = ((!M_ShopInfo.deductionType.Equals("0")) ? 1 : 0);
		// OnRefreshItemCell is sealed, so subclasses add their own drawing only through this hook.
		OnRefreshProductCell();
	}

	protected virtual void OnRefreshProductCell()
	{
	}
}
