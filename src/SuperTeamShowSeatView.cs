/*
 * Places seat roles in the loaded scene and shows a photo for each seat. Anchors found under the
 * scene transform are keyed by their own position index, so slot numbers from the seat data must
 * match those indexes. Photos are indexed by the same slot. The five seat button handlers raise
 * the add-seat click for slots 0 to 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowSeatView : BaseView {
	[SerializeField] UIPhoto[] m_photos;
	[SerializeField] Popup m_markPopup;
	Dictionary<int, SeatPosInfo> m_SeatPosInfo = new Dictionary<int, SeatPosInfo> ();

	private void Awake () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_VIEW_OPEN, this);
	}

	void OnDestroy () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_VIEW_CLOSE);
	}

	public void GetPointFromScene (Transform trans)
	{
		SeatPosInfo [] infos = trans.GetComponentsInChildren<SeatPosInfo> ();

		for (int i = 0; i < infos.Length; i ++) {
			// If two anchors share an index, the later one replaces the earlier.
			m_SeatPosInfo [infos [i].m_posIndex] = infos [i];
		}
	}

	public void CreatRole (int slot, RoleInfo roleInfoMain)
	{
		// Throws KeyNotFoundException if no anchor has this slot index, for example before the
		// scene has loaded.
		m_SeatPosInfo [slot].CreatRole (roleInfoMain);
	}

	public void SetPhoto (int slot, string img)
	{
		// The photo is activated here and deactivated again by HidePhoto.
		m_photos [slot].gameObject.SetActive (true);
		m_photos [slot].textureName = img;
	}

	public void HidePhoto (int slot)
	{
		m_photos [slot].gameObject.SetActive (false);
	}

	public void DeleteRole (int slot)
	{
		m_SeatPosInfo [slot].DeleteRole ();
	}

	void OneSeat () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, 0);
	}

	void TwoSeat () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, 1);
	}

	void ThreeSeat () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, 2);
	}

	void FourSeat () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, 3);
	}

	void FiveSeat () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, 4);
	}

	public void ShowMarkPanel () {
		m_markPopup.Open ();
	}
}
