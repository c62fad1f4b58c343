/*
 * Holds one shop cart as an ordered list of ShopItemInfo entries, at most one per item code.
 * ShopData keeps one instance per shop type and forwards its cart calls here. Adds and removes
 * that change the list, and every clear, raise BUTTONCART_ITEMCOUNTCHANGE through
 * GameEventControl. Index reads return null past the end instead of throwing, and
 * GetLastDataValueAt reads the same list from the back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCartListData : IDataCollection, IDataCollection<ShopItemInfo>
{
    //all items saved in cart
    private List<ShopItemInfo> cartProductIDs = new List<ShopItemInfo>();
    private List<int> itemsInList = null;
    private System.Action dataChanged;
    /// <summary>
    /// Non-generic interface reads forward to the typed versions, so they also return null past the
    /// end.
    /// </summary>
    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int index)
    {
        return GetLastDataValueAt(index);
    }

    public void AddToCart(int productID)
    {
        int itemCode = ShopInformationManager.instance[productID].itemCode;
        // Duplicates are checked by item code, not product id, so a second product of an item
        // already in the cart is ignored and no event is raised.
        for (int i = 0; i < this.count; i++)
        {
            ShopItemInfo tempInfo = GetDataValueAt(i);
            if (tempInfo.itemCode == itemCode)
            {
                return;
            }
        }

        // New entries start selected and carry every listed product id of the item in the current
        // shop type, so the row can switch between them.
        ShopItemInfo item = new ShopItemInfo();

        ShopData shopData = DataShortcut.M_ShopData;

        item.itemCode = ShopInformationManager.instance[productID].itemCode;
        item.productId = productID;
        item.isSelected = true;
        item.shopType = shopData.M_ShopType;

        item.productIDs = shopData.GetProductIDsByItem(itemCode, shopData.M_ShopType);

        cartProductIDs.Add(item);
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
    }

    /// <summary>
    /// Out-of-range indices are ignored and raise no event.
    /// </summary>
    public void RemoveProductAt(int index)
    {
        if (index < count && index >= 0)
        {
            cartProductIDs.RemoveAt(index);
            GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
        }
    }

    /// <summary>
    /// Removes only the first entry with that product id.
    /// </summary>
    public void RemoveProduct(int productId)
    {
        for (int i = 0; i < count; i++)
        {
            if (cartProductIDs[i].productId == productId)
            {
                cartProductIDs.RemoveAt(i);
                GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
                break;
            }
        }
    }

    public void ClearCartData()
    {
        cartProductIDs.Clear();
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
    }

    public List<int> GetProductIDList()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < this.count; i++)
        {
            list.Add(this.cartProductIDs[i].productId);
        }
        return list;
    }

    public List<int> GetSelectedProductIDList()
    {
        List<int> list = new List<int>();

        for (int i = 0; i < this.count; i++)
        {
            if (this.cartProductIDs[i].isSelected)
            {
                list.Add(this.cartProductIDs[i].productId);
                GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
            }
        }
        return list;
    }

    /// <summary>
    /// Lazy iterator that rereads count on each step, so changing the cart during enumeration
    /// changes which entries it yields.
    /// </summary>
    public IEnumerable<int> GetSelectedProductID()
    {
        for (int i = 0; i < count; ++i)
        {
            if (cartProductIDs[i].isSelected)
            {
                yield return cartProductIDs[i].productId;
            }
        }
    }

    public bool IsNothingSelected()
    {
        return GetSelectedProductIDList().Count == 0;
    }

    /// <summary>
    /// An empty cart counts as all selected, since 0 equals count.
    /// </summary>
    public bool IsAllThingSelected()
    {
        if (GetSelectedProductIDList().Count == count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An index at or past the end yields null; a negative index reaches the list indexer, which
    /// throws.
    /// </summary>
    public ShopItemInfo GetDataValueAt(int index)
    {
        if (index < cartProductIDs.Count)
        {
            return cartProductIDs[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Counts from the back: with 3 entries, index 0 maps to 2, and index 3 maps to -1, which
    /// returns null.
    /// </summary>
    public ShopItemInfo GetLastDataValueAt(int index)
    {
        int convertedIndex = cartProductIDs.Count - index - 1;
        if (convertedIndex < 0)
        {
            return null;
        }
        else
        {
            return GetDataValueAt(convertedIndex);
        }
    }

    public ShopItemInfo GetProductByID(int productID)
    {
        for (int i = 0; i < count; i++)
        {
            if (cartProductIDs[i].productId == productID)
            {
                return cartProductIDs[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Callback that ShopData.CartDataChanged invokes; nothing in this class calls it.
    /// </summary>
    public System.Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    public int count
    {
        get { return cartProductIDs.Count; }
    }

    public int capacity
    {
        get { return count; }
    }

    public int selectIndex
    {
        get { return -1; }
        set { }
    }

    public bool FillData()
    {
        return false;
    }
}
