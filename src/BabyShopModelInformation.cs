/// <summary>
/// A baby shop product bought with materials: up to four material items and how many of each it
/// needs (0 for an unused slot).
/// </summary>
public class BabyShopModelInformation
{
    public int productID;
    public int itemCode;
    public int[] matItemCodes = new int[4];
    public int[] matCounts = new int[4];

    public int GetMatItemCode(int index)
    {
        return index < matItemCodes.Length ? matItemCodes[index] : 0;
    }

    /// <summary>
    /// What a slot needs, as "held/needed"; empty for an unused slot.
    /// </summary>
    public string NeedGoodCount(int index)
    {
        if (index >= matCounts.Length || matCounts[index] <= 0)
        {
            return string.Empty;
        }
        return DataShortcut.M_BagData.GetItemTimes(matItemCodes[index]) + "/" + matCounts[index];
    }

    /// <summary>
    /// Whether every material is held in the number needed, so the product can be exchanged.
    /// </summary>
    public bool Isduihuan()
    {
        for (int i = 0; i < matCounts.Length; i++)
        {
            if (matCounts[i] > 0 && DataShortcut.M_BagData.GetItemTimes(matItemCodes[i]) < matCounts[i])
            {
                return false;
            }
        }
        return true;
    }
}
