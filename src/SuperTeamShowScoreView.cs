/*
 * A score popup that announces its opening, binds the shared score collection to its list, and
 * shows the countdown text that the control sends.
 */
using UnityEngine;

public class SuperTeamShowScoreView : BaseView {
	[SerializeField] private PopupClose m_PopClose;
	[SerializeField] private UIDataView m_DataView;
	[SerializeField] private UILabel m_timeText;

	private void Awake () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSCORE_VIEW_OPEN, this);

		m_DataView.DataCollection = DataShortcut.M_SuperTeamShowScoreData.GetDataCollection ();
	}
	
	void OnDestroy () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSCORE_VIEW_CLOSE);
	}

	void CloseView () {
		m_PopClose.Close ();
	}

	public void SetLabel (string txt) {
		// The time label is optional, and when it is not assigned the update is skipped.
		if (m_timeText != null) {
			m_timeText.text = txt;
		}
	}
}
