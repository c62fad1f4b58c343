/*
 * List view for the My blog entries. When enabled it announces itself through OPEN so its control
 * binds to it; when disabled it sends CLOSE and hides the empty-list tip.
 */
using UnityEngine;

public class FriendsBlogMyDynamicView : FriendsBlogListView {
    [SerializeField]
    private GameObject m_tip;

    public override void SetTip(bool show) {
        this.m_tip.SetActive(show);
    }

    private void OnEnable() {
        this.RemoveLoadingCyc();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGMYDYNAMIC_VIEW_OPEN, new object[] { this });
    }

    private void OnDisable() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGMYDYNAMIC_VIEW_CLOSE);
        this.SetTip(false);
    }
}
