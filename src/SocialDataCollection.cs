using System.Collections.Generic;

/// <summary>
/// An ordered list of social rows for the list views, with the selected row.
/// </summary>
public class SocialDataCollection : DataCollection<SocialInformation>
{
    private List<SocialInformation> m_Infos = new List<SocialInformation>();
    private int m_SelectIndex = -1;

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override int selectIndex
    {
        get { return m_SelectIndex; }
        set { m_SelectIndex = value; }
    }

    /// <summary>
    /// An index outside the list gives null.
    /// </summary>
    public override SocialInformation GetDataValueAt(int index)
    {
        return (index >= 0 && index < m_Infos.Count) ? m_Infos[index] : null;
    }

    public SocialInformation GetDataValueByUserIndex(int userIndex)
    {
        return m_Infos.Find(x => x.userIndex == userIndex);
    }

    public void Clear()
    {
        m_Infos.Clear();
    }

    public void AddInfo(SocialInformation info)
    {
        m_Infos.Add(info);
    }

    /// <summary> Puts the row first (pinned rows). </summary>
    public void InsertInfo(SocialInformation info)
    {
        m_Infos.Insert(0, info);
    }

    public void AddRangeInfo(List<SocialInformation> infos)
    {
        m_Infos.AddRange(infos);
    }

    public void Remove(SocialInformation info)
    {
        m_Infos.Remove(info);
    }

    /// <summary>
    /// Online players first; the order within each part is kept.
    /// </summary>
    public void SortByOnline()
    {
        List<SocialInformation> online = m_Infos.FindAll(x => x.M_IsOnline);
        List<SocialInformation> offline = m_Infos.FindAll(x => !x.M_IsOnline);
        m_Infos = online;
        m_Infos.AddRange(offline);
    }
}
