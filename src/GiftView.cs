/*
 * Announces the gift view's lifetime: Awake raises GIFT_VIEW_OPEN with itself so GiftControl can
 * bind it, and OnDestroy raises GIFT_VIEW_CLOSE.
 */
using UnityEngine;

public class GiftView : BaseView
{
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIFT_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIFT_VIEW_CLOSE);
    }
}
