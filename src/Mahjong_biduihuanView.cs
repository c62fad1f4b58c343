/*
 * Unity view for the exchange panel. It announces its open through a game event, passing itself,
 * and announces its close the same way. Clicks on its data view are forwarded as a cell-click
 * event carrying the cell index.
 */
using UnityEngine;

public class Mahjong_biduihuanView : BaseView
{
	[SerializeField] private UIExtendDataView m_dataView;

    public Mahjong_biduihuanView()
    {

    }

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_OPEN, this);

        // The handler is removed again in OnDestroy, so a destroyed view no longer receives
        // clicks.
        m_dataView.ItemClicked += MyItemTouch;
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLOSE);

        m_dataView.ItemClicked -= MyItemTouch;
    }



    void MyItemTouch(int CellIndex, int index, string msg)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLICK_CELL, CellIndex);
    }

    public void attacheDataCollection(IDataCollection data)
    {
        // The view only binds the collection it is given; it never fills the collection itself.
        m_dataView.DataCollection = data;
    }
}
