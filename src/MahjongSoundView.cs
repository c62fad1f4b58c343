/*
 * Reports its own lifetime: Awake raises the sound view's open event with this view, and OnDestroy
 * raises the close event.
 */
using UnityEngine;


public class MahjongSoundView : BaseView
{
	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSOUND_VIEW_OPEN, this);
	}

	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSOUND_VIEW_CLOSE);
	}
}
