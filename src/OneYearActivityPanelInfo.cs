/*
 * Row type for the activity panel, plus its keyed collection, whose key list and count leave out
 * row 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneYearActivityPanelInfo
{
    public int ID;
    public string smallImage;
    public string bigImage;
    public string website;

    public int altasIndex;
    private bool m_isSelect;

    public bool isSelect
    {


        get { return m_isSelect; }
        set
        {
            m_isSelect = value;

        }


    }
}
public class OneYearActivityPanelModel : CollectionSingleton<OneYearActivityPanelModel, OneYearActivityPanelInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    List<int> m_Keys = new List<int>();

    public override List<int> keys
    {
        get
        {
            // The cached list is rebuilt whenever its size differs from the row count minus one.
            // Rows 0, 1, 2 and 3 give keys 1, 2 and 3 and a count of 3.
            if (m_Keys.Count != this._informations.Count - 1)
            {
                m_Keys = new List<int>(this._informations.Keys);
                m_Keys.Remove(0);
            }
            return m_Keys;
        }
    }
    public override int count
    {
        get
        {
            return keys.Count;
        }
    }
}
