/*
 * Concrete invite popup that reports its creation and destruction through the
 * FAMILYINVITE_VIEW_OPEN and FAMILYINVITE_VIEW_CLOSE events, and shows the content string as the
 * m_Content label param.
 */
using UnityEngine;

public class FamilyInviteView : FamilyIniviteBaseView {

    private void Awake() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYINVITE_VIEW_OPEN, this);
    }

    private void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYINVITE_VIEW_CLOSE);
    }

    public override void SetContent(string content) {
        m_Content.param = content;
    }
}
