/// <summary>
/// Holds the star-force selection: the chosen item code, where 0 means none and gates any server
/// request, and its quality. The control writes both in OnItemSelect and reads them to compute
/// costs.
/// </summary>
public class StarForceData : BaseData
{
    private int m_ItemCodeSelected = 0;
    private int m_QualitySelected = 0;

    public int M_ItemCodeSelected
    {
        get { return m_ItemCodeSelected; }
    }

    public void SetItemCodeSelected(int itemCode)
    {
        m_ItemCodeSelected = itemCode;
    }

    public int M_QualitySelected
    {
        get { return m_QualitySelected; }
        set { m_QualitySelected = value; }
    }

    public void SetQualitySelected(int quality)
    {
        m_QualitySelected = quality;
    }

    public void Reset()
    {

    }
}
