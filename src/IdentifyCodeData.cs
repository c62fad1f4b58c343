/*
 * Holds one check: the use type, the list of rounds and the index of the current round. Each round
 * stores its shown item codes and the index of the item to pick. Clear empties everything before a
 * new list is loaded.
 */
using System.Collections.Generic;

public class IdentifyCodeData : BaseData
{
	public enum EIdentifyCodeCheck
	{
		EIdentifyCodeCheck_Fail = 0x00,			//校验失败
		EIdentifyCodeCheck_OK = 0x01,				//校验成功
	}
	public enum EIdentifyType
	{
		EIdentifyType_LM				= 0x00,						//联盟
		EIdentifyType_Rift			= 0x01,						//锦标赛
	}	

	public class OneIdentifyItemsCode
	{
		byte m_needSelectedItemIdx;								//需要选择的物品index
		List<int> m_showItems = new List<int>();			//显示的物品列表

		public OneIdentifyItemsCode()
		{
			
		}

		public void setSelectItem(byte selectItem)
		{
			m_needSelectedItemIdx = selectItem;
		}

		public byte getSelectItemIdx()
		{
			return m_needSelectedItemIdx;
		}

		public void addShowItem(int addItem)
		{
			m_showItems.Add(addItem);
		}

		public List<int> getShowItems()
		{
			return m_showItems;
		}
	}
	/// <summary>
	/// A byte index into m_itemList, so it must stay below its Count; getCurrItems on an empty list
	/// throws.
	/// </summary>
	byte										m_currCheckIdx;
	byte										m_userTypeFlag;
	List<OneIdentifyItemsCode>	m_itemList = new List<OneIdentifyItemsCode>();

    public IdentifyCodeData(): base()
    {

    }

	public void setUseType(byte useType)
	{
		m_userTypeFlag = useType;
	}

	public void addItem(OneIdentifyItemsCode data)
	{
		m_itemList.Add(data);
	}

	public bool isEndCheck()
	{
		// Example: with 3 rounds, index 2 gives 3 >= 3, so the check ends. An empty list also
		// counts as ended.
		if (m_currCheckIdx + 1 >= m_itemList.Count)
			return true;
		return false;
	}

	public void nextCheck()
	{
		m_currCheckIdx++;
	}

	public OneIdentifyItemsCode getCurrItems()
	{
		return m_itemList[m_currCheckIdx];
	}

	public void setCurrIndex(byte currIndex)
	{
		m_currCheckIdx = currIndex;
	}

	public byte getUseType()
	{
		return m_userTypeFlag;
	}

	public void Clear()
	{
		m_itemList.Clear();
		m_currCheckIdx = 0;
		m_userTypeFlag = 0;
	}

    public void Reset() 
    {

    }
}
