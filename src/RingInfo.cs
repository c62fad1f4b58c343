/*
 * Holds one ring level's data and turns it into display strings. The background string is the
 * highlighted one only for the next ring level: at couple ring level 2, only level 3 is
 * highlighted. Level 5 gives the icon "05".
 */
using UnityEngine;
/// <summary>
/// 戒指等级.
/// </summary>
public class RingInfo
{
	public int m_RingLv;//等级
	public string m_RingName;//不同等级的戒指名字
	public int m_RingCost;//购买所需要的费用
	public string m_RingPriceType;//费用类型
	
	public int m_updateNeedLv = 0; //可换戒指形象的结婚等级
	
	public string SetRingInfoBG
	{
		get
		{
			if(DataShortcut.GetMyDatail().GetCoupleRingLevel()+1 == m_RingLv)
			{
				return "G_Slc_Dangqiankuang";
			}
			else
			{
				return "G_slc_PutongXinxidi";
			}
		}
	}
	
	public string SetIcon
	{
		get
		{
			return m_RingLv.ToString().PadLeft(2,'0');
		}
	}

	public string SetRingName
	{
		get
		{
			return m_RingName;
		}
	}

	public string SetUpdateNeedLv
	{
		get
		{
			return "Lv."+m_updateNeedLv.ToString();
		}
	}
}
