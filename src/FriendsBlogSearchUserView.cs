/*
 * Implements the view for user search: a popup grid picks the search type, the input holds the
 * query, and a data view lists the results. The selected grid index is kept in m_SelectionIndex
 * and sent with the query as index plus one. Result clicks are forwarded as either operation
 * clicks or item clicks, and then the popup closes.
 */
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSearchUser视图类
/// </summary>
public class FriendsBlogSearchUserView : BaseView
{
    [SerializeField]
    private UIInput m_InputContent = null;
    [SerializeField]
    private UIPopupGrid m_PopupGrid = null;
    [SerializeField]
    private UIButtonTween m_Tween = null;
    [SerializeField]
    private UILabel[] m_Labels = null;
    [SerializeField]
    private UIBaseDataView m_DataView = null;
    [SerializeField]
    private UILabel m_NoSearch = null;
    [SerializeField]
    private PopupClose m_PopupClose = null;

    /// <summary>
    /// Mirrors whether the type grid is open so that OnSwitchPopupGrid can toggle it.
    /// </summary>
    private bool m_PopupGridTypeOpen = false;
    /// <summary>
    /// Grid index of the chosen search type; it starts at 0, which the controller receives as type
    /// 1.
    /// </summary>
    private int m_SelectionIndex = 0;


    void Awake()
    {
        m_PopupGrid.ItemSelected += PopupGridItemSelected;
        // The grid starts disabled and is enabled only while it is open.
        m_PopupGrid.enabled = false;

        m_DataView.ItemClicked += SearchItemClick;

        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSEARCHUSER_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_PopupGrid.ItemSelected -= PopupGridItemSelected;
        m_DataView.ItemClicked -= SearchItemClick;

        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSEARCHUSER_VIEW_CLOSE);
    }

    public void InitDataView(FriendsBlogSearchUserDataCollection dataCollection)
    {
        m_DataView.DataCollection = dataCollection;
    }

    private void OnSearchClick()
    {
        // Adds one to the index, so index 0 becomes search type 1, which the controller requires
        // to be numeric.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSEARCHUSER_SEARCH_CLICK, m_InputContent.text, m_SelectionIndex+1);
    }

    private void PopupGridItemSelected(GameObject selection)
    {
        if (selection != null)
        {
            // Each grid item's GameObject name must be its index written as digits; int.Parse
            // throws otherwise.
            m_SelectionIndex = int.Parse(selection.transform.name);
            // Index 0 sets keyboard type value 4, and every other index sets value 0.
            m_InputContent.type = (UIInput.KeyboardType)(m_SelectionIndex == 0 ? 4 : 0);

            // Switching type clears the text and shows the matching label's text as the
            // placeholder.
            m_InputContent.text = string.Empty;
            m_InputContent.DefaultText = m_Labels[m_SelectionIndex].text;
        }

        // The grid closes even when the selection is null.
        RefreshPopupGrid(false);
    }

    private void OnSwitchPopupGrid()
    {
        RefreshPopupGrid(!m_PopupGridTypeOpen);
    }

    public void RefreshPopupGrid(bool open)
    {
        m_PopupGridTypeOpen = open;
        m_Tween.Play(open);
        m_PopupGrid.enabled = open;
    }

    public void RefreshNoSearch(bool show)
    {
        m_NoSearch.opaque = show;
    }

    private void SearchItemClick(int cellIndex, int dataIndex, string msg)
    {
        // msg names the clicked element; only "AttentionBtn" counts as an operation click.
        if (msg == "AttentionBtn")
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSEARCHUSER_OPER_CLICK, dataIndex);
        else
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSEARCHUSER_ITEM_CLICK, dataIndex);
        // The popup closes after any result click, whichever event was sent.
        m_PopupClose.Close();
    }
}
