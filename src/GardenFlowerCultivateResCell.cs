/*
 * Fills one garden slot cell in a resource grid, taking the slot number from the grid index. An
 * empty slot hides the icon, clears the name and stops the countdown. A slot holding the open-slot
 * item code shows that icon but no name or timer. Any other slot shows the flower name and counts
 * down to its harvest end time.
 */
using UnityEngine;

public class GardenFlowerCultivateResCell : ResourceCell {

    [SerializeField]
    private ResourceLoad m_ItemRes;
    [SerializeField]
    private UILabel m_ItemName;

    [SerializeField]
    private CutDownTime m_CutDownTime;

    private int m_ItemId;

    public override void RefreshValue()
    {
        int item = this._ResourceGridReadReceiver.gridIndex;
         this.RefreshValue(item);
    }

    private void RefreshValue(int item)
    {
        // Kept so the countdown callback, which receives only the label text, knows which slot to
        // reset.
        m_ItemId = item;
        GardenData data = DataShortcut.M_GardenData;
        bool haveInfo = data.HasGardenDataInfo(item);
        m_ItemRes.gameObject.SetActive(haveInfo);
        if (!haveInfo)
        {
            m_ItemName.text = string.Empty;
            m_CutDownTime.StopTime();
        }
        else
        {
            GardenInfo info = DataShortcut.M_GardenData.GetGarderDataInfo(item);

            m_ItemRes.resourceName = info.M_FlowerItemCode.ToString();

            if (!DataShortcut.M_GardenData.IsOpenSlotItemCode( info.M_FlowerItemCode))
            {
                m_ItemName.text =  info.M_FlowerName;
                m_CutDownTime.SetCutDownTime(info.M_HarvestEndTime, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_79], CutDownTimFinished); 
            }
            else
            {
                m_ItemName.text = string.Empty;
                m_CutDownTime.StopTime();
            }

           
        }
        

    }

    private void CutDownTimFinished(string content)
    {
        DataShortcut.M_GardenData.ResetFlowerHarvestTime(m_ItemId);
    }
}
