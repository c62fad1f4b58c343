/*
 * Holds one black-market open flag, changed only by SetIsBlackMarketOpened; Reset leaves it
 * unchanged.
 */
using System;

public class MagicroomData : BaseData
{
	private Boolean m_IsBlackMarketOpened;
	
	public Boolean M_IsBlackMarketOpened
	{
		get
		{
			return m_IsBlackMarketOpened;
		}
	}

	public void SetIsBlackMarketOpened(Boolean b)
	{
		m_IsBlackMarketOpened = b;
	}

	public void Reset()
	{
	}
}
