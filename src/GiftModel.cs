/*
 * Describes one row of the gift table and its singleton collection; GiftModel overrides
 * indexerFieldID to return 2.
 */
using System;

/// <summary>
/// Gift表 -- 自动生成
/// </summary>
public class GiftModelInfo
{
	public Int32 M_ID;	
	public Int32 M_ProductID;	
	public Byte M_Level;	
	public String M_TicketValue;	
	public UInt16 M_Tickets;	
	public Byte M_FriendValue;	
	public UInt16 M_FriendPoint;	
	public Byte M_TopGift;	
	public Byte M_Reward;	
	public UInt16 M_Banner;	
	public String M_BannerKey;	
	public Byte M_Laba;	
	public String M_LabaKey;	
	public String M_Content;	
	public Byte M_LowGift;	
	public Int32 M_WeekNum;	
}

public class GiftModel : CollectionSingleton<GiftModel, GiftModelInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 2;
        }
    }
}
