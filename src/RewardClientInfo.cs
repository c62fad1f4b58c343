/*
 * Holds client-side reward rows and a singleton collection of them. GetRewardItems gathers the
 * item codes from every row with a given reward key. It keeps only items for the given gender or
 * for no gender and caches the result per key and gender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardClientInfo
{
    public string m_RewardKey;
    public string m_ItemID;
    public string m_ItemTime;
}

public class RewardClientModel : CollectionSingleton<RewardClientModel, RewardClientInfo, int>
{
    Dictionary<string, List<int>> m_DicRewardItems = new Dictionary<string, List<int>>();
    protected override int indexerFieldID { get { return 0; } }

    /// <summary>
    /// The first call for a key and gender builds the list and caches it; later calls with the same
    /// key and gender return that cached list.
    /// </summary>
    public List<int> GetRewardItems(string rewardKey, Gender gender)
    {
        // Key and gender are joined with "|" so that each pair gets its own cache entry.
        string cacheKey = rewardKey + "|" + gender;
        if (!m_DicRewardItems.ContainsKey(cacheKey))
        {
            List<int> rewardKeys = new List<int>(_informations.Keys);
            List<int> itemCodes = new List<int>();
            for (int i = 0; i < rewardKeys.Count; i++)
            {
                RewardClientInfo rewardItem = _informations[rewardKeys[i]];
                if (rewardItem.m_RewardKey.Equals(rewardKey))
                {
                    // A matching row may list several item IDs separated by ";", and each one must
                    // parse as an int.
                    string[] itemSplit = rewardItem.m_ItemID.Split(';');
                    ItemInformationManager.ItemInformation itemInfo;
                    for (int j = 0; j < itemSplit.Length; j++)
                    {
                        // Only the remainder after dividing by 100000000 is kept, so 300012345
                        // becomes 12345. That code is then looked up and stored.
                        int itemCode = int.Parse(itemSplit[j]) % 100000000;
                        itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                        // Items with no gender match every gender.
                        if (itemInfo.M_Gender == gender || itemInfo.M_Gender == Gender._NONE)
                        {
                            itemCodes.Add(itemCode);

                        }
                    }
                }
            }

            // An empty result is cached too, so a key with no matches is not searched again.
            m_DicRewardItems.Add(cacheKey, itemCodes);
        }

        // Callers receive the cached list itself, so any change they make to it shows up in later
        // calls.
        return m_DicRewardItems[cacheKey];
    }
}
