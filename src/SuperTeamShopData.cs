/*
 * Groups the SuperTeam shop's item codes by smallType into one list per SuperTeamShopType. Scene
 * and End items are kept for any gender, and other types only when the item's gender matches.
 * GetItemsByType hands out copies, so callers cannot change the cache.
 */
using System.Collections.Generic;

public class SuperTeamShopData : BaseData
{
    private Dictionary<SuperTeamShopType, List<int>> m_Items = new Dictionary<SuperTeamShopType, List<int>>();

    public void Reset()
    {
        m_Items.Clear();
    }

    public void InitItems(Gender gender)
    {
        // Rebuilt from scratch on each call, so the previous gender's items do not remain.
        m_Items.Clear();

        List<int> shopItems = DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.SuperTeam);        
        for (int i = 0; i < shopItems.Count; i++)
        {
            var item = Singleton<ItemInformationManager>.instance[shopItems[i]];
            SuperTeamShopType type = (SuperTeamShopType)item.smallType;            
            // A female Walk item is skipped when gender is Male, but a female Scene item is kept.
            if (type != SuperTeamShopType.Scene && type != SuperTeamShopType.End && item.M_Gender != gender)
                continue;

            if (!m_Items.ContainsKey(type))
            {
                m_Items.Add(type, new List<int>());
            }
            // An item code listed more than once in the shop is stored once.
            if (!m_Items[type].Contains(item.itemCode))
            {
                m_Items[type].Add(item.itemCode);
            }
        }
    }

    public List<int> GetItemsByType(SuperTeamShopType teamShopType)
    {
        if (m_Items.ContainsKey(teamShopType))
        {
            // A missing type gives an empty list and never null.
            return new List<int>(m_Items[teamShopType]);
        }
        return new List<int>();
    }
}
