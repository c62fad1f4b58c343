/*
 * Holds a mahjong hand's seven equipped item codes, its gender and a default main-hand item. Equip
 * and unequip find the slot from the item's smallType modulo 100, and then Refresh puts the
 * default main hand back into slot 0 if that slot is empty. GetCurParts hands out the live array,
 * which MJHand reads to build the model and choose motions.
 */
using System.Collections.Generic;

//麻將手型AvatarInfo
public class MJHandAvatarInfo
{
	//默认主手物品Code
	int m_DefaultMainHand = 0;

	//性别
	Gender m_Gender = Gender.Male;

	//当前已装备的物品Code
	int[] m_CurParts = new int[7];

	public MJHandAvatarInfo()
	{
	}

	public MJHandAvatarInfo(MJHandAvatarInfo info)
	{
		m_Gender = info.m_Gender;
		m_DefaultMainHand = info.m_DefaultMainHand;
		// The copy gets its own array with the same codes, so later equips on one info do not
		// change the other.
		System.Array.Copy(info.m_CurParts, m_CurParts, info.m_CurParts.Length);
	}
	
	public Gender M_Gender
	{
		get { return m_Gender; }
	}
	
	//设置性别
	public void SetGender(Gender gender)
	{
		m_Gender = gender;
	}

	/// <summary>
	/// 设置默认主手物品
	/// </summary>
	public void SetDefaultMainHand(int itemcode)
	{
		m_DefaultMainHand = itemcode;
		Refresh();
	}

	/// <summary>
	/// 穿戴列表是否已经装备该物品
	/// </summary>
	public bool IsEquip(int itemcode)
	{
		ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemcode];
		if(info == null)
			return false;
		
		// The slot is smallType % 100; for example, smallType 1203 gives slot 3.
		int part = Singleton<ItemInformationManager>.instance[itemcode].smallType % 100;
		return m_CurParts[part] == itemcode;
	}

	/// <summary>
	/// 换装
	/// </summary>
	public void EquipItem(int itemcode, int quality = 0)
	{
		//设置
		SetItem(itemcode, quality);
		
		Refresh();
	}

	/// <summary>
	/// 取消穿戴
	/// </summary>
	public void UnEquipItem(int itemcode, List<int> equipedItems = null)
	{
		ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemcode];
		if(info == null)
			return;
		
		int part = Singleton<ItemInformationManager>.instance[itemcode].smallType % 100;
		
		// The slot is first cleared, then refilled from equipedItems at the same index when that
		// list is given.
		m_CurParts[part] = 0;
		if(equipedItems != null)
		{
			//根据模式默认装配
			m_CurParts[part] = equipedItems[part];
		}

		Refresh();
	}

	/// <summary>
	/// 获得所有外观Code
	/// </summary>
	public List<int> GetEquipItems()
	{
		// Returns a new list, whereas GetCurParts returns the array itself, so writes through that
		// array change this info.
		return new List<int>(m_CurParts);
	}

	/// <summary>
	/// 刷新配件
	/// 脱掉物品后，需要刷新默认配件
	/// </summary>
	void Refresh()
	{
		// 脱掉主手装备后，显示模式默认主手装备
		if (m_DefaultMainHand != 0)
		{
			// Only slot 0 is refilled, and only when a nonzero default was set.
			if (m_CurParts[0] == 0)
			{
				m_CurParts[0] = m_DefaultMainHand;
			}
		}
	}

	/// <summary>
	/// 获得当前配置的配件列表
	/// </summary>
	/// <returns></returns>
	public int[] GetCurParts()
	{
		return m_CurParts;
	}

	/// <summary>
	/// 设置配件
	/// </summary>
	void SetItem(int itemID, int quality)
	{
		ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemID];
		if (info == null)
		{
			return;
		}
		
		int part = Singleton<ItemInformationManager>.instance[itemID].smallType % 100;
		
		//防止客户端对应不上服务器的品质
		if(quality == 0)
			quality = info.quality;
		
		//配置配件
		if (info != null)
		{
			m_CurParts[part] = info[quality];
		}
	}
}
