/*
 * Draws the common parts of an item cell: avatar, quality frames, star count, permission icon and
 * effect object. RefreshValue casts the grid content to an int item code and passes it to the
 * virtual RefreshWidgetsByItemID. Subclasses override that method, call it first and then
 * overwrite or add widgets. The avatar is requested by the raw item code, which ResourceLoad
 * resolves.
 */
using UnityEngine;

///<summary>
///物品的基本显示内容，有头像，有物品名称，有星级
///</summary>
public class ItemResourceCell : ResourceCell
{
	#region 字段
	
	/// <summary>
	/// 物品名称Label
	/// </summary>
	public UILabel ItemNameLabel = null;
	
	/// <summary>
	/// 物品头像
	/// </summary>
	public ResourceLoad AvatarResource = null;
	
	/// <summary>
	/// 物品品质标识
	/// </summary>
	public UISprite QualitySprite = null;
	
	/// <summary>
	/// 物品品质标识
	/// </summary>
	public UISprite QualitySpriteZhuangShi = null;
	/// <summary>
	/// 星级对象
	/// </summary>
	public GameObject StarObj = null;
	
	/// <summary>
	/// 星级图标
	/// </summary>
	public UISprite StarSprite = null;
	
	/// <summary>
	/// 星级Label
	/// </summary>
	public UILabel StarLabel = null;
	
	/// <summary>
	/// 权限显示图标
	/// </summary>
	public UISprite PermissionSprite = null;
	
	[SerializeField]
	private GameObject m_ObjEffect = null;
	
	//进阶相关控件
	[SerializeField]
	protected GameObject m_EvolveObj = null;
	
	[SerializeField]
	protected UISprite m_EvolveSprite = null;
	
	[SerializeField]
	protected UISprite m_EvolveLv = null;
	
	[SerializeField]
	protected UISprite m_NormalBG = null;
	
	[SerializeField]
	protected UISprite m_EvolveBG = null;
	#endregion

	#region 属性
	/// <summary>
	/// Stays -1 until a subclass assigns it; the base refresh never sets it.
	/// </summary>
	protected int _itemId = -1;
	
	public int CurrItemId
	{
		get { return _itemId; }
	}
	
	#endregion
	
	#region 方法

	public override void RefreshValue()
	{
		int itemCode = (int)_ResourceGridReadReceiver.content;
		RefreshWidgetsByItemID(itemCode);
	}
	
	/// <summary>
	/// 根据物品ID刷新组件信息
	/// </summary>
	/// <param name="itemId">
	/// A <see cref="System.Int32"/>
	/// </param>
	protected virtual void RefreshWidgetsByItemID(int itemId)
	{
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];
		AvatarResource.resourceName = itemId.ToString();
		
		QualitySprite.spriteName = itemInfo.strquality;
		
		if(QualitySpriteZhuangShi != null)
			QualitySpriteZhuangShi.spriteName = itemInfo.strQualityZhuangShi;
		
		// A star value of 0 hides the whole star object. Otherwise the label shows the count, with
		// a "star" sprite when hasEffect is 0 and "redStar" for any other value.
		StarObj.SetActive(!(itemInfo.star == 0));
		if (StarObj.activeSelf)
		{
			StarLabel.text = itemInfo.star.ToString();
			if(itemInfo.hasEffect == 0)
			{
				StarSprite.spriteName = "star";
			}
			else
			{
				StarSprite.spriteName = "redStar";
			}
		}
		
		if(PermissionSprite != null)
		{
			// A permission value of 0 disables the icon; any other value shows the sprite named by
			// strpermissions.
			if(itemInfo.permissions == 0)
			{
				PermissionSprite.enabled = false;
			}
			else
			{
				PermissionSprite.spriteName = itemInfo.strpermissions;
				PermissionSprite.enabled = true;
			}
		}
		
		if(m_ObjEffect != null) {
			// The effect object shows when the item table flags an effect or the bag reports a
			// nonzero effect code for this item.
			m_ObjEffect.SetActive(itemInfo.hasEffect == 1 || DataShortcut.M_BagData.GetEffectCode(itemId) != 0);
		}
	}
	#endregion
}
