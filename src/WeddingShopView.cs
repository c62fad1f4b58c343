/*
 * Wedding variant of the shop screen. It wires two tab checkboxes to the shared shop filter
 * events, shows gold and diamond totals, and dresses the inherited role preview for a wedding.
 * Enabling subscribes the checkboxes and announces the view with WEDDING_SHOPVIEW_OPEN. Disabling
 * undoes those subscriptions, deletes the preview role and raises WEDDING_SHOPVIEW_CLOSE, so the
 * two handlers must stay balanced.
 */
using UnityEngine;
using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingShopView : ShopBaseView
{
    [SerializeField]
    private UICheckbox m_CkbSuit;

    [SerializeField]
    private UICheckbox m_CkbScene;

	[SerializeField]
	private Vector3 m_PosRole;

    [SerializeField]
    private UIEventListener m_BtnExit;

    [SerializeField]
    private GameObject m_ObjPopupMessageNode;

    [SerializeField]
    private UILabel m_LabelDiamond;

    [SerializeField]
    private UILabel m_LabelGold;

    [SerializeField]
    private PopupClose m_PopupClose;

    private float m_MaskDepth;
    private int m_MaskLayer;

    [SerializeField]
    float m_Offset = 1f;

    void OnEnable()
    {
        this.m_CkbSuit.onStateChange += this.OnCkbSuitSel;
        this.m_CkbScene.onStateChange += this.OnCkbSceneSel;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPVIEW_OPEN, this);
    }

    void OnDisable()
    {
        this.m_CkbSuit.onStateChange -= this.OnCkbSuitSel;
        this.m_CkbScene.onStateChange -= this.OnCkbSceneSel;

        SingletonBehaviour<RoleFactory>.instance.DeleteRole(this.m_RoleGroup);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPVIEW_CLOSE);
    }

    public void SetGoldCount(int goldCount)
    {
        this.m_LabelGold.text = goldCount.ToString();
    }

    public void SetDiamondCount(int diamondCount)
    {
        this.m_LabelDiamond.text = diamondCount.ToString();
    }

    public void RefreshShopCells()
    {
        this.resGridShopList.RefreshCells();
    }

    /// <summary>
    /// Does nothing when no preview role exists. Otherwise the avatar info is adjusted for the
    /// wedding before it is applied to the main role.
    /// </summary>
    public void RefreshRoleAvatar(AvatarInfo avatarInfo)
	{
        if (this.m_RoleGroup != null)
		{
            avatarInfo.MotifyRoleInfoWhenWedding();
			this.m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1,avatarInfo);
		}
    } 

    /// <summary>
    /// Shows the text in a simple prompt, with "Notice" as the second argument.
    /// </summary>
    public void PopupMessage(string message)
    {
        PromptDlg.getInstance.initSimple(message, "Notice");
    }

    /// <summary>
    /// Only the checked transition acts. The three events run in order: reset to all products,
    /// apply the item type filter, then confirm it.
    /// </summary>
    void OnCkbSuitSel(bool isChecked)
    {
        if (isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPECLOTH_CLICK);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    }

    void OnCkbSceneSel(bool isChecked)
    {
        if (isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
            // Same sequence as the suit tab, but the type filter carries the wedding scene filter
            // as its argument.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, FilterType.MARRYSCENE);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    }

    public void ExitShop()
    {
        this.m_PopupClose.Close();
    }
}
