/*
 * Holds the star compose recipe collection shared by the controller and the view. OnInitColletion
 * builds it from the compose model. The other methods read the selected recipe or look one up by
 * material item code.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarComposeData : BaseData
{
    private StarComposeColletion m_StarComposeColletion = new StarComposeColletion();

    public void Reset()
    {

    }

    #region View Data Method

    public StarComposeColletion M_StarComposeColletion
    {
        get{ return m_StarComposeColletion; }
    }

	public void OnInitColletion()
    {
        List<int> listStarCompose = new List<int>();
        int qualityLimit = Singleton<GlobalManager>.instance.M_StarComposeQualityLimit;
        List<int> keysModel = Singleton<StarComposeModel>.instance.keys;
        for (int i = 0; i < keysModel.Count; ++i)
        {
            int matCode = keysModel[i];
            StarComposeCellInfo composeInfo = new StarComposeCellInfo();
            composeInfo.InitData(matCode);
            // Only recipes whose result quality is below the global limit are listed. With a limit
            // of 5, quality 4 is kept and quality 5 is left out.
            if (composeInfo.M_ComposeQuality < qualityLimit)
            {
                listStarCompose.Add(matCode);
                m_StarComposeColletion.AddInformation(matCode, composeInfo);
            }
        }

        m_StarComposeColletion.Sort();
	}

	public StarComposeCellInfo GetStarComposeInfo(int index)
	{
        return m_StarComposeColletion.GetDataValueAt(index);
	}

    public StarComposeCellInfo GetStarComposeInfo()
    {
        // Reads the row the collection has stored as selected, not a passed-in index.
        return m_StarComposeColletion.GetDataValueAt(m_StarComposeColletion.selectIndex);
    }

	public void AcceptChanges()
	{
        m_StarComposeColletion.Sort();
        m_StarComposeColletion.AcceptChanges();
	}

    public bool  IsStarCompose(int itemCode)
    {
        return m_StarComposeColletion.Contains(itemCode);
    }

    public int LostItemCount(int itemCode)
    {
        // Looks up by key, which is the material item code, not by row index.
        return m_StarComposeColletion[itemCode].M_LostNum;
    }

    public int SelectIndex()
    {
        return m_StarComposeColletion.selectIndex;
    }

    public void ResetSelectIndex()
    {
        m_StarComposeColletion.selectIndex = 0;
    }
    #endregion
}
