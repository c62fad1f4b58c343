/*
 * When it wakes, binds the plan data collection to its list view and then announces that it has
 * opened, passing itself as the argument. On destruction it announces that it has closed.
 */
using UnityEngine;

public class SuperTeamShowPlanView : BaseView {

	[SerializeField] UIDataView m_DataView;

	private void Awake () {
		m_DataView.DataCollection = DataShortcut.M_SuperTeamShowPlanData.GetCollectionData();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWPLAN_VIEW_OPEN, this);
	}

	void OnDestroy () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWPLAN_VIEW_CLOSE);
	}
}
