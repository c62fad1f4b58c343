/*
 * Connects the server list screen to the event system and records which server the player picks.
 * The control handles the create, open and close events. The view raises open and close as it is
 * enabled and disabled. On each selection flagged "1" or "2", the view moves the highlight to the
 * chosen cell and sets the player's server.
 */
using UnityEngine;

public class ServerListControl : BaseViewControl<ServerListView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SERVERLIST_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SERVERLIST_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SERVERLIST_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The create event must carry the view's GameObject as objs[0]; it is switched on here.
        GameObject go = (GameObject)objs[0];
        go.SetActive(true);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (this.acn != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ServerList View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
public class ServerListData : BaseData
{
    public void Reset()
    {

    }
}
public class ServerListView : BaseView
{
    public UIDataView m_ServerListDataView;
    int m_preSelect;
    bool m_preIsServer2;
    void OnEnable()
    {
        SetGameObjectActive(gameObject, true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERLIST_VIEW_OPEN, this);
        // Subscribing here and unsubscribing in OnDisable keeps the selection handler attached
        // only while the view is active.
        m_ServerListDataView.ItemSelected += OnServerChange;
    }

    void OnDisable()
    {
        SetGameObjectActive(gameObject, false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERLIST_VIEW_CLOSE);
        m_ServerListDataView.ItemSelected -= OnServerChange;
    }

    void Close()
    {
        SetGameObjectActive(TransCache.gameObject, false);
    }

    void OnServerChange(int cellIndex,int dataIndex,string flag)
    {
        // Each row holds two servers: flag "2" picks the second and "1" the first. Any other flag
        // is ignored.
        if (flag == "1" || flag == "2")
		{
			bool isServer2 = flag == "2";
			ServerInfoEx ex;
			if(m_preSelect >=0)
			{
				// The old highlight is found by the stored cellIndex, like the new one;
				// GetViewDataAt maps a cell index to its data.
				ex = (ServerInfoEx)m_ServerListDataView.GetViewDataAt(m_preSelect);
				// Both alpha values of the old row are cleared, since either of its servers may
				// have been the highlighted one.
				ex.alphaValue = 0;
				ex.alphaValue2 = 0;
			}
					 ex = (ServerInfoEx)m_ServerListDataView.GetViewDataAt(cellIndex);
					if (isServer2)
					{
						ex.alphaValue2 = 1;
					}
					else
					{
						ex.alphaValue = 1;
					}
					m_preSelect = cellIndex;
			        m_preIsServer2 = isServer2;
			        // The server ID comes from the half of the row that was clicked; for example,
			        // flag "2" uses serverID2.
			        Singleton<ServerManager>.instance.SetMyServerID(isServer2 ? ex.serverID2 : ex.serverID);
			        Singleton<ServerCollection>.instance.AcceptChanges();
        }
    }
}
