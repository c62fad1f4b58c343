/*
 * Shows the family ranking lists, the player's own rank rows, an invite list and a search box, and
 * turns their clicks into game events for the controller. Enabling and disabling the component
 * announce the view open or closed and attach or detach the input handlers. The controller then
 * calls InitDataView, the refresh methods and OnHideDataView to switch which list is visible.
 * m_isAddTI records whether TouchItem is attached to the first rank list, so search results can
 * drop touch handling and a later refresh can restore it.
 */
using UnityEngine;

public class FamilyRankView : StateRankBaseView
{
    [SerializeField]
    private Popup               m_PopupApply;

    [SerializeField]
    private Popup               m_PopupSelect;

	[SerializeField]
	private UIDataView			m_InviteListDataView;

	[SerializeField]
	private UIInput				m_SearchKeyWord;

	[SerializeField]
	private UIEventListener		m_BtnSearch;

	[SerializeField]
	private GameObject			m_NoFoundPanel;

    private StateRankData.RankSort m_CurRankSort = StateRankData.RankSort.Total;
    /// <summary>
    /// True while TouchItem is attached; InitDataView sets it after the first list, so only index 0
    /// gets the handler.
    /// </summary>
    private bool m_isAddTI = false;

    void OnEnable()
    {
        m_BtnSearch.onClick += OnBtnSearchConfirmClick;
        m_SearchKeyWord.onSubmit += OnSearchKeywordSubmit;
        // Passes itself with the open event so the controller can reach this view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANK_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_BtnSearch.onClick -= OnBtnSearchConfirmClick;
        m_SearchKeyWord.onSubmit -= OnSearchKeywordSubmit;
        // Removes TouchItem from each list; for a delegate that was never attached, removal has no
        // effect.
        for (int i = 0; i < m_DataView.Count; i++)
        {
            m_DataView[i].ItemTouched -= TouchItem;
            m_isAddTI = false;
            m_DataView[i].ItemClicked -= ClickItem;
        }

        for (int i = 0; i < m_SelfDataView.Count; i++)
        {
            m_SelfDataView[i].ItemClicked -= SelfClickItem;
        }
        m_InviteListDataView.ItemClicked -= InviteClickItem;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANK_VIEW_CLOSE);
    }

    public override void InitDataView(bool needTouchItem = true)
    {
        for (int i = 0; i < m_DataView.Count; i++ )
        {
            // Index 0 shows the Total sort and every later index shows World, for both rank and
            // self lists.
            StateRankData.RankSort sort = i == 0 ? StateRankData.RankSort.Total : StateRankData.RankSort.World;
            m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(sort, StateRankData.RankListType.Family);
            
            if (!m_isAddTI)
            { 
                m_DataView[i].ItemTouched += TouchItem;
                m_isAddTI = true;
            }
            m_DataView[i].ItemClicked += ClickItem;
        }

        for (int i = 0; i < m_SelfDataView.Count; i++)
        {
            StateRankData.RankSort sort = i == 0 ? StateRankData.RankSort.Total : StateRankData.RankSort.World;
            m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(sort, StateRankData.RankListType.Family);
            m_SelfDataView[i].ItemClicked += SelfClickItem;
        }
    }

    /// <summary>
    /// Restores the rank list view after invites or a search: rank and self lists shown, invite
    /// list and not-found panel hidden.
    /// </summary>
    public override void RefreshDataview()
    {
        m_DataView[0].gameObject.SetActive(true);
        m_SelfDataView[0].gameObject.SetActive(true);
        m_NoFoundPanel.SetActive(false);
        m_InviteListDataView.gameObject.SetActive(false);

        // Reattaches touch handling that a search result removed.
        if (!m_isAddTI)
        {
            m_DataView[0].ItemTouched += TouchItem;
            m_isAddTI = true;
        }
    }

    public void OnRefreshInviteListDataView(StateRankDataCollection inviteColletion)
    {
        // Each call adds another InviteClickItem subscription, while OnDisable removes one.
        m_InviteListDataView.ItemClicked += InviteClickItem;
        m_InviteListDataView.DataCollection = inviteColletion;
		m_NoFoundPanel.SetActive(false);
        // The invite list is bound but stays hidden until OnHideDataView shows it.
        m_InviteListDataView.gameObject.SetActive(false);
    }

	public void OnRefreshSearchListDataView(bool isFound = true)
	{
		m_NoFoundPanel.SetActive(!isFound);

        // Search results leave the first rank list without touch handling until RefreshDataview or
        // InitDataView attaches it again.
        if (m_isAddTI)
        {
            m_DataView[0].ItemTouched -= TouchItem;
            m_isAddTI = false;
        }
	}

    /// <summary>
    /// Swaps the rank and self lists out for the invite list.
    /// </summary>
    public void OnHideDataView()
    {
        m_DataView[0].gameObject.SetActive(false);
        m_SelfDataView[0].gameObject.SetActive(false);
        m_InviteListDataView.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rows report an action string; "Apply" and "Select" each create the matching sub-view with
    /// the row's data index before opening its popup.
    /// </summary>
    void ClickItem(int cellIndex, int dataIndex, string message)
    {
        if (message == "Apply")
        {

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANKAPPLY_VIEW_CREATE, dataIndex);
            OnOpenApply();
        }
        else if (message == "Select")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYDETAIL_VIEW_CREATE, dataIndex);
            OnOpenSelect();
        }
    }

    /// <summary>
    /// Sends the data index, which the controller uses to look up the invite's family id.
    /// </summary>
    void InviteClickItem(int cellIndex, int dataIndex, string message)
    {
        if (message == "Accept")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANK_ACCEPT_INVITE_CLICK, dataIndex);
        }
    }

    void SelfClickItem(int cellIndex, int dataIndex, string message)
    {
        if (message == "IntoMyFamily")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_INTO_MY_FAMILY);
        }
    }

    void OnOpenApply()
    {
        m_PopupApply.Open();
    }

    void OnOpenSelect()
    {
        m_PopupSelect.Open();
    }

    void OnQuickEnterFamily()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_QUICK_ENTER_CLICK);
    }

    public void ChangeRankSort(StateRankData.RankSort rankSort)
    {
        m_CurRankSort = rankSort;
    }

    void OnSearchKeywordSubmit(string keyword)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_SEARCH_SUBMIT, keyword);
    }

    void OnBtnSearchConfirmClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_SEARCH_BUTTON_CLICK);
    }
}
