using System.Collections.Generic;

/// <summary>
/// Ride licences: the rides whose licence the player has composed (a ride needs one to carry a
/// second player), and the material and ride of the composition under way.
/// </summary>
public class RideCompositeData : BaseData
{
    private List<int> m_RideLicenses = new List<int>();
    private int m_MatItemCode;
    private int m_RideItemCode;

    public int M_MatItemCode
    {
        get { return m_MatItemCode; }
    }

    public int M_RideItemCode
    {
        get { return m_RideItemCode; }
    }

    public bool ContainRideLicense(int rideItemCode)
    {
        return m_RideLicenses.Contains(rideItemCode);
    }

    public void AddRideLicense(int rideItemCode)
    {
        if (!m_RideLicenses.Contains(rideItemCode))
        {
            m_RideLicenses.Add(rideItemCode);
        }
    }

    /// <summary>
    /// A ride material is a prop of small type PropSmallType.RideMat.
    /// </summary>
    public bool IsRideMat(int itemCode)
    {
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
        return info != null && info.bigType == (byte)AvatarType.Prop && info.M_SmallType == (int)PropSmallType.RideMat;
    }

    public void SetMatItemCode(int itemCode)
    {
        m_MatItemCode = itemCode;
    }

    public void SetRideItemCode(int itemCode)
    {
        m_RideItemCode = itemCode;
    }

    public void Reset()
    {
        m_RideLicenses.Clear();
        m_MatItemCode = 0;
        m_RideItemCode = 0;
    }
}
