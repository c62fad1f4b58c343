/*
 * Holds the commemorative records received page by page, together with the paging state, and turns
 * them into the model the view binds to. Records are appended one at a time as Commemorative
 * objects. GetWeddingCommemorativeData rebuilds one shared CommemorativeModel from the whole list
 * on every call, so the same instance is returned each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeddingCommemorativeData:BaseData
{
    private int m_currentPage;
    private int m_maxPage;
    private int m_perPageCount;
    private List<Commemorative> m_WeddingCommemorativeList = new List<Commemorative>();
    CommemorativeModel model = new CommemorativeModel();

    /// <summary>
    /// Clears only the records; the page numbers and page size keep their last values.
    /// </summary>
    public void Reset()
    {
        m_WeddingCommemorativeList.Clear();
    }

    /// <summary>
    /// The view's scroll check compares the current page against maxPage and scales its threshold
    /// by perpagecount.
    /// </summary>
    public void SetPageInfo(int currentPage, int maxPage, int perpagecount)
    {
        m_currentPage = currentPage;
        m_maxPage = maxPage;
        m_perPageCount = perpagecount;
    }

    public int GetMaxPage()
    {
        return m_maxPage;
    }

    public int GetCurrentPage()
    {
        return m_currentPage;
    }

    public int GetPrePageCount()
    {
        return m_perPageCount;
    }

    public void AddWeddingCommemorativeList(Commemorative data)
    {
        m_WeddingCommemorativeList.Add(data);

    }

    public void ClearWeddingCommemorativeData()
    {
        m_WeddingCommemorativeList.Clear();
    }

    public CommemorativeModel GetWeddingCommemorativeData()
    {
        // The model is emptied and refilled rather than replaced, so a view already bound to it
        // sees the new rows once it accepts the changes.
        model.Clear();
        for (int i = 0; i < m_WeddingCommemorativeList.Count; i++)
        {
            Commemorative tmpvalue = m_WeddingCommemorativeList[i];

            CommemorativeInfo data = new CommemorativeInfo();
            // Keys follow list order, so the third appended record becomes row 2.
            data.m_index = i;
            data.m_MasterName = tmpvalue.GetMasterName();
            data.m_CoupleName = tmpvalue.GetCoupleName();
            data.m_WeddingDate = tmpvalue.GetWeddingDate();
            // The blessing count is stored as text, e.g. 15 becomes "15".
            data.m_Blessing = tmpvalue.GetBlessing().ToString();

            model.AddInformation(i, data);
        }
        return model;

    }




}

public class Commemorative
{
    private string m_MasterName;
    private string m_CoupleName;
    private string m_WeddingDate;
    private int m_Blessing;

    public void SetCommemorativeInfo(string masternickname, string couplename, string weddingdate, int blessing)
    {
        m_MasterName = masternickname;
        m_CoupleName = couplename;
        m_WeddingDate = weddingdate;
        m_Blessing = blessing;
    }

    public string GetMasterName()
    {
        return m_MasterName;
    }

    public string GetCoupleName()
    {
        return m_CoupleName;
    }

    public string GetWeddingDate()
    {
        return m_WeddingDate;
    }

    public int GetBlessing()
    {
        return m_Blessing;
    }



}
