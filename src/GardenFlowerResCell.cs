/*
 * Shows one cultivable flower recipe in a resource grid cell: its icon, its name, three material
 * lines, and either the study button or its grayed copy. The recipe comes from the garden data by
 * grid index. A null recipe blanks every field and leaves only the gray button shown.
 */
using UnityEngine;

public class GardenFlowerResCell: ResourceCell {
    [SerializeField]
    private ResourceLoad m_ItemRes;
    [SerializeField]
    private UILabel m_ItemName;
    [SerializeField]
    private UILabel m_Mat1;
    [SerializeField]
    private UILabel m_Mat2;
    [SerializeField]
    private UILabel m_Mat3;
    [SerializeField]
    private GameObject m_BtnGray;
    [SerializeField]
    private GameObject m_BtnStudy;


    public override void RefreshValue()
    {
        int item = this._ResourceGridReadReceiver.gridIndex;
        this.RefreshValue(item);
    }

    private void RefreshValue(int item)
    {

        GardenInfo info = DataShortcut.M_GardenData.GetGarderFlowerInfo(item);

        if (info != null)
        {
            m_ItemRes.resourceName = info.M_FlowerItemCode.ToString();
            m_ItemName.text = info.M_FlowerName;
            m_Mat1.text = info.M_MatItem1;
            m_Mat2.text = info.M_MatItem2;
            m_Mat3.text = info.M_MatItem3;

            // Exactly one of the two buttons is active, and the study button appears only when
            // every material is owned in the required amount.
            bool canCultivate = info.CanCultivate();
            m_BtnGray.SetActive(!canCultivate);
            m_BtnStudy.SetActive(canCultivate);
        }
        else
        {
            m_ItemRes.resourceName = string.Empty;
            m_ItemName.text = string.Empty;
            m_Mat1.text = string.Empty;
            m_Mat2.text = string.Empty;
            m_Mat3.text = string.Empty;
            m_BtnGray.SetActive(true);
            m_BtnStudy.SetActive(false);
        }
    }



}
