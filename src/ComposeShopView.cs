/*
 * Compose shop screen view: it raises GameEvents on enable, start, disable and button clicks.
 * ComposeShopControl drives it back through ShowMatView, RefreshConfigButton, the money setters
 * and the dialog. The open event passes the view itself so the control can call it. The confirm
 * dialog is closed before the compose request event is raised.
 */
using UnityEngine;

public class ComposeShopView : ShopBaseView
{
    [SerializeField]
    private GameObject m_ConfigUI;
    [SerializeField]
    private UILabel m_ConfigUIDetail;
    [SerializeField]
    private UILabel m_GoldLabel;
    [SerializeField]
    private UILabel m_DiamondLabel;
    [SerializeField]
    private UISprite m_ConfigButton;
    [SerializeField]
    private BoxCollider m_ConfigButtonBox;
    [SerializeField]
    private UIResourceGrid m_UIResourceGrid;
    [SerializeField]
    private Popup m_GameHelpPopup;
    [SerializeField]
    private UILabel m_Sure;

    public int M_GoldLabel
    {
        set
        {
            m_GoldLabel.text = value.ToString();
        }
    }
    public int M_DiamondLabel
    {
        set
        {
            m_DiamondLabel.text = value.ToString();
        }
    }
    // Use this for initialization
    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_VIEW_OPEN, this);
    }

    void Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_VIEW_CREATE);
    }

    void OnDisable()
    {
        DestroyRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_VIEW_CLOSE);
    }

    void OnItemSelected()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_MAT_ITEM_CLICK, m_UIResourceGrid.selectionIndex);
    }

    /// <summary>
    /// The preview role is deleted when the view is disabled, before the close event is raised.
    /// </summary>
    public void DestroyRole()
    {
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }
    }

    public void ShowMatView(int dataCount)
    {
        // The grid is reset only when the number of cells changes; otherwise the existing cells
        // are kept and only refreshCount is set.
        if (m_UIResourceGrid.resourceCount != dataCount)
        {
            m_UIResourceGrid.Reset();
        }
        m_UIResourceGrid.refreshCount = dataCount;
    }

    public void ShowConfigDialog(string content)
    {
        m_ConfigUIDetail.text = content;
        SetGameObjectActive(m_ConfigUI, true, "Dialog2");
    }

    private void OnDialogConfigClick()
    {
        OnCloseDialogClick();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_SEND_MESSAGE);
    }

    private void OnCloseDialogClick()
    {
        SetGameObjectActive(m_ConfigUI, false, "Dialog2");
    }

    /// <summary>
    /// The sprite, label outline colour and collider change together, so a greyed button also stops
    /// receiving clicks.
    /// </summary>
    public void RefreshConfigButton(bool active)
    {
        m_ConfigButton.spriteName = active ? "G_Bt_Chongzhi" : "G_HuiSeBt"; 
        m_Sure.effectColor = active?UIHelper.BUTTON_COLOR_YELLOW:UIHelper.BUTTON_COLOR_GREY;
        m_ConfigButtonBox.enabled = active;
    }

    private void OnConfigBuyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSESHOP_CONFIG_BUY);
    }

    public void OpenGameHelp()
    {
        m_GameHelpPopup.Open();
    }
}
