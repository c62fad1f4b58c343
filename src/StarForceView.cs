using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The star upgrade screen: the player's star total, the bag items that can be upgraded, the
/// selected item with its stars, and the gold and the two materials an upgrade costs.
/// </summary>
public class StarForceView : BaseView
{
    [SerializeField]
    private GridIntContents m_GridIntContents;
    [SerializeField]
    private UILabel m_StarLabel;
    [SerializeField]
    private GameObject m_StarComposeBtn;
    [SerializeField]
    private ResourceLoad m_ItemIcon;
    [SerializeField]
    private UILabel m_ItemStarLabel;
    [SerializeField]
    private UILabel m_GoldCostLabel;
    [SerializeField]
    private UILabel m_Mat1Label;
    [SerializeField]
    private UILabel m_Mat2Label;
    [SerializeField]
    private GameObject m_MatPanel;
    [SerializeField]
    private GameObject m_NoForceTip;
    [SerializeField]
    private UIButton m_BtnForce;
    [SerializeField]
    private UIEventListener m_BtnForceListener;
    [SerializeField]
    private UILabel m_ForceAnimaLabel;

    /// <summary>
    /// Text colours of a cost that can and can't be paid.
    /// </summary>
    private const string ENOUGH = "[ffffff]";
    private const string NOT_ENOUGH = "[ff0000]";

    void OnEnable()
    {
        m_GridIntContents.resourceGrid.ItemSelected = OnSelectItem;
        m_BtnForceListener.onClick = OnBtnForceClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_VIEW_CLOSE);
    }

    private void OnSelectItem(object content, Transform trans)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAG_ITEM_SELECT, content);
    }

    private void OnBtnForceClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_BTNFORCE_CLICK);
    }

    public void SetStarFashion(int star)
    {
        m_StarLabel.text = star.ToString();
    }

    public void RefreshStarComposeBtn(bool open)
    {
        m_StarComposeBtn.SetActive(open);
    }

    /// <summary>
    /// A list of another length rebuilds the grid; one of the same length redraws its cells.
    /// </summary>
    public void RefreshItemList(List<int> itemList)
    {
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count)
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }

    public void ResetMatPanel()
    {
        m_MatPanel.SetActive(false);
        m_NoForceTip.SetActive(false);
        m_ItemIcon.resourceName = string.Empty;
        m_ItemStarLabel.text = string.Empty;
    }

    public void SetItem(int itemCode, int quality, int star)
    {
        m_ItemIcon.resourceName = itemCode.ToString();
        m_ItemStarLabel.text = star.ToString();
        m_MatPanel.SetActive(true);
    }

    public void SetForceGoldCost(int cost, bool enough)
    {
        m_GoldCostLabel.text = (enough ? ENOUGH : NOT_ENOUGH) + cost;
    }

    /// <summary>
    /// The material's name and what it costs out of what is held.
    /// </summary>
    public void SetMat1Cost(string name, int cost, int have)
    {
        m_Mat1Label.text = MatText(name, cost, have);
    }

    public void SetMat2Cost(string name, int cost, int have)
    {
        m_Mat2Label.text = cost == 0 ? string.Empty : MatText(name, cost, have);
    }

    private string MatText(string name, int cost, int have)
    {
        return name + " " + (have >= cost ? ENOUGH : NOT_ENOUGH) + have + "/" + cost;
    }

    public void SetForceButtonActive(bool active)
    {
        m_BtnForce.isEnabled = active;
    }

    /// <summary>
    /// The top quality can't be upgraded: no costs, a tip instead.
    /// </summary>
    public void SetNoForce()
    {
        m_MatPanel.SetActive(false);
        m_NoForceTip.SetActive(true);
    }

    public void ShowForceAnima(string text)
    {
        m_ForceAnimaLabel.text = text;
        m_ForceAnimaLabel.gameObject.SetActive(true);
    }
}
