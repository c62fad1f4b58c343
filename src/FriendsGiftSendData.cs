/*
 * Stores send-related state: a send type set from an int, target user and dynamic ids, the
 * gift-shop item code list and a waiting-for-reply flag. Each value has a getter with a matching
 * setter.
 */
using System.Collections.Generic;

public class FriendsGiftSendData : BaseData
{
    public enum SendType
    {
        User,               //赠送用户
        Dynamic,            //赠送动态
    }
    private SendType m_SendType;//赠送类型

    public int m_SendUserId;        //赠送对象ID
    public int m_SendDynamicId;     //赠送动态ID
    public List<int> m_ItemCodes;    //赠送道具的itemCode列表
    private bool m_IsWaitAck;         //是否正在等待回应

    public void Reset()
    {
    }


    //赠送类型 用户还是动态
    public SendType M_SendType
    {
        get { return m_SendType; }
    }

    public void SetSendType(int type)
    {
        // The int is cast directly, so 0 is User and 1 is Dynamic. Other values give an unnamed
        // enum value without error.
        m_SendType = (SendType)type;
    }
 

    //赠送对象ID
    public int M_SendUserId
    {
        get { return m_SendUserId; }
    }

    //赠送动态id
    public int M_SendDynamicId
    {
        get { return m_SendDynamicId; }
    }

    public void SetSendUserId(int id)
    {
        m_SendUserId = id;
    }

    public void SetSendDynamicId(int id)
    {
        m_SendDynamicId = id;
    }


    //赠送物品的itemCode列表
    public List<int> M_ItemCodes
    {
        get { return m_ItemCodes; }
    }

    //设置赠送物品itemCode列表
    public void SetItemCodes()
    {
        // Replaces the list with the shop's gift item codes. M_ItemCodes stays null until this
        // runs.
        m_ItemCodes = DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.FriendsGift);
    }

    //是否正在等待回应
    public bool M_IsWaitAck
    {
        get { return m_IsWaitAck; }
    }

    public void SetIsWaitState(bool state)
    {
        // While this is true, FriendsGiftSendControl returns early from a send.
        m_IsWaitAck = state;
    }
}
