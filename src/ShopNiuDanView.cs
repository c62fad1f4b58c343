/*
 * Displays the NiuDan shop. Enabling it raises NIUDANSHOP_VIEW_OPEN with itself, and disabling it
 * deletes the preview role and raises NIUDANSHOP_VIEW_CLOSE. The write-only count properties
 * format ints into their labels. Exit raises NIUDAN_EFFECT_SWITCH with true and closes the panel
 * through PopupClose.
 */
using UnityEngine;

public class ShopNiuDanView : ShopBaseView
{
    [SerializeField]
    private UILabel labelDuiHuanBi;

    [SerializeField]
    private UILabel labelGold;

    [SerializeField]
    private UILabel labelDiamond;

    [SerializeField]
    private Popup popupBuy;

    [SerializeField]
    private PopupClose m_PopupClose;
	private void OnEnable()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NIUDANSHOP_VIEW_OPEN,this);
	}
	
	private void OnDisable()
	{
        // The preview role is deleted before the close event is raised.
        DestroyRole();
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NIUDANSHOP_VIEW_CLOSE);
	}

    /// <summary>
    /// These properties are write-only. Each one formats the int with ToString straight into its
    /// label.
    /// </summary>
    public int niuDanbiCount
    {
        set { labelDuiHuanBi.text = value.ToString(); }
    }

    public int goldCount
    {
        set { labelGold.text = value.ToString(); }
    }

    public int diamondCount
    {
        set { labelDiamond.text = value.ToString(); }
    }

    public void DestroyRole()
    {
        // m_RoleGroup comes from the base view; it is null when no role was created, and nothing
        // is deleted then.
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }
    }

    private void OnTipsClick()
    {
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(17, "Notice", 0f);
    }

    public void PopupBuy()
    {
        popupBuy.Open();
    }

    protected override void OnButtonExitClick(GameObject obj)
    {
        // The effect switch is raised before the panel closes.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NIUDAN_EFFECT_SWITCH,true);
        m_PopupClose.Close();
    }
}
