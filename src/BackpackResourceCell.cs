/*
 * Extends the basic item cell for the backpack list. The base method first fills avatar, quality
 * and stars from the item table. This override then replaces those with values from the bag entry,
 * such as its quality, display name, date and equipped state. It also shows the effect use count,
 * discount sign, selection highlight, mount markers and evolve level. Most extra widgets are
 * checked for null so a prefab may leave them out.
 */
using UnityEngine;


///<summary>
///背包的物品列表
///</summary>
public class BackpackResourceCell : ItemResourceCell
{
	#region 字段

	[SerializeField]
	private UISprite m_EquipSprite = null;
	
	/// <summary>
	/// 坐骑卡合成武器图标
	/// </summary>
	[SerializeField]
	private UISprite m_RideComposite = null;
	
	/// <summary>
	/// 已拥有坐骑武器
	/// </summary>
	[SerializeField]
	private UISprite m_RideHave = null;
	
	/// <summary>
	/// 物品时间Label
	/// </summary>
	[SerializeField]
	protected UILabel m_ItemDateTimeLabel = null;
	
	[SerializeField]
	private UILabel m_EffectNumsLabel = null;
	
	[SerializeField]
	private UISprite m_Selected = null;
	
	[SerializeField]
	private UISprite m_Sign = null;
	
	#endregion

	#region 方法 
	
	/// <summary>
	/// 根据物品ID刷新组件信息
	/// </summary>
	/// <param name="itemId">
	/// A <see cref="System.Int32"/>
	/// </param>
	protected override void RefreshWidgetsByItemID(int itemId)
	{
		// Runs first because the quality sprite, avatar and star label set by the base method are
		// overwritten further down with quality-specific values.
		base.RefreshWidgetsByItemID(itemId);
		
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];

		if(m_EffectNumsLabel != null)
		{
			// Only EFFECT items show a count, taken from the bag's times for this code; other
			// types hide the label.
			if(itemInfo.bigType == ItemInformationManager.ItemType.EFFECT)
			{
				m_EffectNumsLabel.alpha = 1f;
				m_EffectNumsLabel.text = DataShortcut.M_BagData.GetItemTimes(itemId).ToString();
			}
			else
			{
				m_EffectNumsLabel.alpha = 0f;
			}
		}

		BagData bagData = DataShortcut.M_BagData;
		BagInformation bagInfo = bagData.GetBagInfoByItemcode(itemId);
		
		// The sign keeps its previous state when there is no bag entry or no sign widget; an empty
		// sign name hides it.
		if(bagInfo != null && m_Sign != null)
		{
		//显示几折
			string spriteName = bagInfo.GetSignName();
			if(string.IsNullOrEmpty(spriteName))
			{
				m_Sign.alpha = 0f;
			}
			else
			{
				m_Sign.spriteName = spriteName;
				m_Sign.alpha = 1f;
			}
		}
		
		if(m_Selected != null)
		{
			// Highlighted only when this code equals the item selected in the effect bag data.
			m_Selected.opaque = (itemId == DataShortcut.M_EffectBagData.M_SelectItemCode);
		}
		
		if(ItemNameLabel != null)
		{
			ItemNameLabel.text = bagInfo.GetDisplayName();
		}
		
		if(m_ItemDateTimeLabel != null)
		{
			m_ItemDateTimeLabel.text = bagInfo.GetDisplayDateTime();
		}

		if(m_EquipSprite != null)
		{
			m_EquipSprite.alpha = bagInfo.GetEquiped();
		}
		
		// The sprite name is built from the bag entry's quality, e.g. quality 3 gives "Quality3".
		// The avatar and star count are looked up in the item table by that same quality.
		QualitySprite.spriteName = "Quality" + bagInfo.GetQuality();
		AvatarResource.resourceName = itemInfo[bagInfo.GetQuality()].ToString();
		
		
		
		_itemId = itemId;
		
		StarLabel.text = itemInfo.starArray(bagInfo.GetQuality()).ToString();
		
		// An Equip item with small type 20 shows the composite icon.
		bool isZuoqi = (itemInfo.bigType == ItemInformationManager.ItemType.Equip && itemInfo.smallType == 20);
		if(m_RideComposite != null)
		{
			m_RideComposite.alpha = isZuoqi && m_RideComposite != null ? 1f : 0f;
		}
		// For a horse card with small type 20, the mark shows when the bag holds the equipment
		// item linked to that card.
		bool isEquipZuoqi = (itemInfo.bigType == ItemInformationManager.ItemType.HORSECard
						&& itemInfo.M_SmallType == 20);
		
		if(m_RideHave != null)
		{
			m_RideHave.alpha = 0f;
			if(isEquipZuoqi)
			{
				HorseCardInfo horseCardInfo = Singleton<HorseCardModel>.instance.GetHorseCardInfoByHorseItemCode(itemId);
				// With no card info the code becomes 0, and the bag lookup for 0 decides the mark.
				int horseEquipItemCode = horseCardInfo == null ? 0 : horseCardInfo.M_ItemCode;
				BagInformation equipZuoqiInfo = bagData.GetBagInfoByItemcode(horseEquipItemCode);
				bool haveEquip = (equipZuoqiInfo != null);
			
				m_RideHave.alpha = haveEquip && m_RideHave != null ? 1f : 0f;	
			}
		}
		
		if(m_EvolveObj != null)
		{
			// Evolvable items show the evolve object and the evolve background in place of the
			// normal one. The level sprite uses index plus one, e.g. index 0 gives "Lv1".
			bool flg = bagData.HasEvolveItems(itemId);
			m_EvolveObj.SetActive(flg);
			if(m_NormalBG != null)
				m_NormalBG.opaque = !flg;
			if(m_EvolveBG != null)
				m_EvolveBG.opaque = flg;
			if(flg)
			{
				AvatarEvolveData evolveData = DataShortcut.M_AvatarEvolveData;
				int index = evolveData.GetEvolveIndex(itemId);
				if(m_EvolveSprite != null)
					m_EvolveSprite.alpha = 1f;
				m_EvolveLv.spriteName = "Lv" + (index + 1);
			}
		}
	}

	#endregion
}
