/// <summary>
/// Pairs a flower's model row (item code, three material codes and required counts) with its
/// harvest end time, and turns them into display text and a cultivation check. Names come from the
/// item information table and owned amounts from the bag data, so the material strings and
/// CanCultivate reflect the bag at the moment they are read. The item-code, name and material
/// members read the model row, so SetGarderInfo or SetGarderInfoItemCode must run first.
/// </summary>
public class GardenInfo
{
    private GarderFlowerModelInfo m_GarderInfo;
    private int m_HarvestEndTime;
    public int M_HarvestEndTime { get { return m_HarvestEndTime; } }

    public void SetHavestEndTime(int havsetTime)
    {
        m_HarvestEndTime = havsetTime;
    }

    private string GetItemName(int itemCode){
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode ];
        // An item not found, or one whose name is the literal "0", yields an empty name.
        if (item != null &&  item.itemName != "0")
        {
            return item.itemName;
        }
        return string.Empty;
    }

    public void SetGarderInfo(GarderFlowerModelInfo garderInfo )
    {
        m_GarderInfo = garderInfo;
    }

    public void SetGarderInfoItemCode(int itemCode)
    {
        if (m_GarderInfo == null)
        {
            // Creates a blank row when none is set, leaving its material codes and counts at zero.
            m_GarderInfo = new GarderFlowerModelInfo();
        }
        m_GarderInfo.itemCode = itemCode;
    }




    private string GetMatItem(int itemCode)
    {
        return GetItemName(itemCode) + DataShortcut.M_BagData.GetItemTimes(itemCode);
    }

    public int M_FlowerItemCode
    {
        get { return m_GarderInfo.itemCode; }
    }


    public string M_FlowerName
    {
        get { return GetItemName(m_GarderInfo.itemCode); }
    }

    public  string M_MatItem1
    {
        get {
            // Reads as name, owned amount, slash, required amount: a material named Seed with 3
            // owned and 5 required gives Seed3/5.
            return GetItemName(m_GarderInfo.matItemCode1 ) + DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode1) + "/" + m_GarderInfo.matCount1;
        }
    }

    public string M_MatItem2
    {
        get
        {
            return GetItemName(m_GarderInfo.matItemCode2) + DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode2) + "/" + m_GarderInfo.matCount2;
        }
    }


    public string M_MatItem3
    {
        get
        {
            return GetItemName(m_GarderInfo.matItemCode3) + DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode3) + "/" + m_GarderInfo.matCount3;
        }
    }



    public bool CanCultivate()
    {
        // Returns false at the first material whose owned amount is below its required count.
        if (DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode1) < m_GarderInfo.matCount1)
        {
            return false;
        }
        if (DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode2) < m_GarderInfo.matCount2)
        {
            return false;
        }

        if (DataShortcut.M_BagData.GetItemTimes(m_GarderInfo.matItemCode3) < m_GarderInfo.matCount3)
        {
            return false;
        }
        return true;
    }
    
}
