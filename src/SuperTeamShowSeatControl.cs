/*
 * Keeps the seat view's five seats in step with the seat data. Once the scene has loaded, the view
 * collects the seat anchors, and every occupied slot is drawn. After that, seat acknowledgements
 * draw or remove one role and its photo at a time. In normal play, clicking a seat asks the user
 * to confirm at the seat's price and then sends a seat request. Reset clears the seat data.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowSeatControl : BaseViewControl<SuperTeamShowSeatView>{
	SuperTeamShowSeatView m_view { get { return acn; } }
	
	protected override void OnInit() {}
	
	protected override void AddEvent() {
		AddCreateViewEvent (GameEvent.SUPERTEAMSHOWSEAT_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.SUPERTEAMSHOWSEAT_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.SUPERTEAMSHOWSEAT_VIEW_CLOSE);

		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_ACK, OnGetRoleInfoAck);
		AddSingleViewEvent (GameEvent.SUPERTEAMSHOW_LOADSCENEOVER, OnLoadSceneFinished);

		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_CLICK, OnAddSeatClick);
		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWSEAT_REMOVESEATROLE_ACK, OnRemoveSeatAck);

		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWSEAT_MARKTIP_ACK, OnMarkTip);
	}
	
	protected override void OnCreateView (params object[] objs) {}
	
	protected override void OnInitView (params object[] objs) {
		if (m_view != null) {
		}
		else {
			Singleton<LogManager>.instance.DebugLogError ("SuperTeamShowSeat View Missing!");
		}
	}

	void OnGetRoleInfoAck (params object[] objs)
	{
		// The slot arrives boxed as a byte and must be unboxed as a byte before it widens to int.
		// OnLoadSceneFinished passes bytes for this reason.
		int slot = (byte)objs [0];

		SuperTeamShowSeatData.SeatRoleInfo info = DataShortcut.M_SuperTeamShowSeatData.GetRoleInfo (slot);
				
		RoleInfo roleInfo = new RoleInfo ();
		// Rebuilds the model from gender and nickname, then the default parts, then each worn item
		// with its quality and effect.
		roleInfo.InitMainRoleInfo (info.M_Gender, info.M_NickName);
		roleInfo.EquipMainRoleDefaultParts(info.M_DefaultAvatars);
		for (int i = 0; i < info.M_Avatars.Count; i ++) {
			roleInfo.M_MainAvatar.EquipItem (info.M_Avatars [i].itemCode, info.M_Avatars [i].quality, info.M_Avatars [i].effectItemCode);
		}

		m_view.CreatRole (slot, roleInfo);
		m_view.SetPhoto (slot, info.M_Head);
	}

	void OnRemoveSeatAck (params object[] objs)
	{
		// Here the slot arrives boxed as an int, so a byte would fail to unbox.
		int slot = (int)objs [0];
		m_view.HidePhoto (slot);
		m_view.DeleteRole (slot);
	}

	void OnLoadSceneFinished (params object[] objs)
	{
		Transform trans = (Transform)objs [0];
		// The anchors must be collected before any role is drawn, because the view's CreatRole
		// looks up the slot's anchor.
		m_view.GetPointFromScene (trans);

		List<int> slots = DataShortcut.M_SuperTeamShowSeatData.GetRolesSlot ();
		for (int i = 0; i < slots.Count; i ++) {
			OnGetRoleInfoAck(new object[]{(byte)slots[i]});
		}
	}

	void OnAddSeatClick (params object[] objs)
	{
		// Seat clicks are ignored in any mode other than normal play.
		if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay)
		{
			int slot = (int)objs [0];
			int price = DataShortcut.M_SuperTeamShowSeatData.GetPrice (slot);
			string msg = string.Format (UserMgr.getInstance.languageReader ["SUPERTEAMSHOW_SEAT"], slot, price);
			// The seat request is sent only from the confirm callback, so declining sends nothing.
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem ().PopUpNoticeDlg (string.Empty, msg, NoticeDlgState.STATE_CHOOSE, delegate {
				SuperTeamShowMsg.OnSeatReq (slot);
			}, false, string.Empty, null, null);
		}
	}

	void OnMarkTip (params object[] objs)
	{
		this.m_view.ShowMarkPanel ();
	}
	
	protected override void OnUpdate() {}
	
	public override void Reset() {
		DataShortcut.M_SuperTeamShowSeatData.Reset ();
	}
}
