/// <summary>
/// A row of the normal shop table, read in field order by BytesReader.readFields; ShopInformationManager copies it into the product's ShopInformation.
/// </summary>
public class ShopModelInformation
{
    public int productID;
    public int title;
    public byte priority;
    public byte newFlag;
    public byte costType;
    public int costMoney;
    public byte discount;
    public byte isSale;

    public int M_ProductID { get { return productID; } }
    public int M_Title { get { return title; } }
    public byte M_Priority { get { return priority; } }
    public byte M_NewFlag { get { return newFlag; } }
    public byte M_CostType { get { return costType; } }
    public int M_CostMoney { get { return costMoney; } }
    public byte M_Discount { get { return discount; } }
    public byte M_IsSale { get { return isSale; } }
}
