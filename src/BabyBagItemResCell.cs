/*
 * Extends the baby item cell. After the base fills in the name, icon, star and quality, it adds
 * the bag's count for the item and shows an equipped marker.
 */
using UnityEngine;

/// <summary>
/// 宝宝背包cell.
/// </summary>
public class BabyBagItemResCell : BabyItemResCell
{
	#region Property
	[SerializeField]
	private UISprite m_Equiped;
	#endregion

	#region Protected Methood

	/// <summary>
	/// 根据物品编码刷新.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	protected override void RefreshWidgetsByItemID (int itemId)
	{
		base.RefreshWidgetsByItemID (itemId);

		BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode (itemId);
		m_ItemDateTime.text = bagInfo.GetItemNumber (itemId);
		// The marker is fully visible when the bag entry reports equipped, and hidden otherwise.
		m_Equiped.alpha = bagInfo.GetEquipedState () ? 1f : 0f;
	}
	#endregion
}
