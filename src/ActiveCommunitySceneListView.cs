/*
 * Popup that lists community scenes. Awake hooks the data view's item clicks and raises the open
 * event with itself as the argument, so a listener can fill the list through attacheDataColletion.
 * OnDestroy unhooks the clicks and raises the close event.
 */
using UnityEngine;
public class ActiveCommunitySceneListView : BaseView {
    [SerializeField]
    private UIExtendDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake() {
        m_DataView.ItemClicked += onItemCellClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy() {
        m_DataView.ItemClicked -= onItemCellClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_VIEW_CLOSE);
    }

    public void attacheDataColletion(ActiveCommunitySceneListData data) {
        m_DataView.DataCollection = data.getSceneList();
    }
    private void onItemCellClicked(int cellIndex, int dataIndex,string buttonMessage) {
        // Only the cell index travels with the scene-change event; dataIndex and the button
        // message are not passed on.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_SCENECHANGE, new object[] { cellIndex });
    }

    public void CloseView() {
        m_PopupClose.Close();
    }
}
