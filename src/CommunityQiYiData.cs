/*
 * Stores the id of the adventure currently triggered behind a plain read-write property. Reset
 * leaves this id unchanged.
 */
using UnityEngine;

/// <summary>
/// 社区，奇遇
/// </summary>
public class CommunityQiYiData : BaseData
{
	public CommunityQiYiData()
	{

	}
	//清空数据接口
	public void Reset()
	{

	}
	
	#region 属性
    //当前触发的奇遇ID
    uint m_adventureId;
    public uint M_adventureId
    {
        get
        {
            return this.m_adventureId;
        }
        set
        {
            this.m_adventureId = value;
        }
    }
    #endregion
}
