/// <summary>
/// A row of the dress-up shop table, read in field order by BytesReader.readFields. Its type becomes the product's criticalFlag (CritialSt).
/// </summary>
public class DressUpShopInformation
{
    public int productID;
    public int title;
    public byte priority;
    public byte newFlag;
    public byte costType;
    public int costMoney;
    public byte discount;
    public byte isSale;
    public byte type;

    public int M_ProductID { get { return productID; } }
    public int M_Title { get { return title; } }
    public byte M_Priority { get { return priority; } }
    public byte M_NewFlag { get { return newFlag; } }
    public byte M_CostType { get { return costType; } }
    public int M_CostMoney { get { return costMoney; } }
    public byte M_Discount { get { return discount; } }
    public byte M_IsSale { get { return isSale; } }
    public byte M_Type { get { return type; } }
}
