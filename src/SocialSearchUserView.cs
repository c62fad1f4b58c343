/*
 * View for the user search screen. On Awake it announces itself through
 * SOCIALSEARCHUSER_VIEW_OPEN, and it sends the close event when destroyed. List clicks, the search
 * text and the server chosen in the server panel are forwarded as game events. The controller
 * calls back in to bind collections and refresh the labels.
 */
using UnityEngine;

public class SocialSearchUserView : BaseView
{
    [SerializeField]
    private UIExtendDataView m_DataView;
    [SerializeField]
    private UIInput m_InputContent;
    [SerializeField]
    private UILabel m_SearchResult;
    [SerializeField]
    private UIExtendDataView m_ServerListDataView;
    [SerializeField]
    private GameObject m_ServerPanel;
    [SerializeField]
    private UILabel m_ServerName;

    void Awake()
    {
        m_DataView.ItemClicked += OnItemClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_DataView.ItemClicked -= OnItemClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_VIEW_CLOSE);
    }

    public void InitDataView(SocialSearchUserDataCollection dataCollection , IDataCollection serverDataColl)
    {
        m_DataView.DataCollection = dataCollection;
        m_ServerListDataView.DataCollection = serverDataColl;
    }

	void OnItemClicked(int cellIndex, int dataIndex, string message)
	{
        // Only the "AttentionBtn" message raises the attention event. Every other message from a
        // cell, including an empty one, raises the watch-player event.
        if (message == "AttentionBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_ATTENTION_CLICK, dataIndex);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_WATCH_PLAYER_CLICK, dataIndex);
        }
    }

    private void OnSearchClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_SEARCH_CLICK, m_InputContent.text);
    }

    public void RefreshSearchResult(bool show)
    {
        m_SearchResult.opaque = show;
    }

    private void OnServerListOpen()
    {
        SetGameObjectActive(m_ServerPanel, true, string.Empty);
    }

    public void RefreshServerName(string serverName)
    {
        m_ServerName.text = serverName;
    }

    private void OnServerConfirmClick()
    {
        // The index sent is the server list's selection, which the controller maps to a server and
        // its code; the panel is hidden after the event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIALSEARCHUSER_SERVER_CONFIRM_CLICK, m_ServerListDataView.SelectIndex);
        SetGameObjectActive(m_ServerPanel, false, string.Empty);
    }
}
