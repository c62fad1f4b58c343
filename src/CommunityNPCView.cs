/*
 * Announces itself to its controller on Awake by sending COMMUNITYNPC_VIEW_OPEN with itself as the
 * argument, and sends COMMUNITYNPC_VIEW_CLOSE when it is destroyed.
 */
using UnityEngine;

/// <summary>
/// 小窝，NPC View
/// </summary>
public class CommunityNPCView : BaseView
{
    #region Unity Callback

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>
		.instance.TriggerEvent(GameEvent.COMMUNITYNPC_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>
		.instance.TriggerEvent(GameEvent.COMMUNITYNPC_VIEW_CLOSE);
    }
    #endregion

}
