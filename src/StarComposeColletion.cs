/*
 * Keyed collection of compose recipes by material item code. It stores the selected row index that
 * the data class and the controller read.
 */
using UnityEngine;

public class StarComposeColletion : DataCollection<StarComposeCellInfo, int>
{
    private int m_SelectIndex = 0;

    public bool Contains(int key)
    {
        return _informations.ContainsKey(key);
	}

	public void Sort()
    {
    }

    public override int selectIndex
    {
        get { return m_SelectIndex; }
        set { m_SelectIndex = value; }
    }
}
