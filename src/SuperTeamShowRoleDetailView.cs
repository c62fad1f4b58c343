/*
 * Shows one role's 3D model and a grid of integer codes, and turns the user's clicks into game
 * events. Awake subscribes to grid selection and announces that the view has opened. The detail
 * control then fills the view through CreatRole and SetItemData. OnDestroy unsubscribes, frees the
 * model and announces that the view has closed. The private chat button appears only in normal
 * play mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowRoleDetailView : BaseView {
	[SerializeField] private RoleShowRule m_RoleShow;
	[SerializeField] private RenderShow m_RenderShow;
	[SerializeField] private GridIntContents m_GridIntContent;
	[SerializeField] private GameObject m_DressCheck;
	[SerializeField] private GameObject m_MotionCheck;
	[SerializeField] private GameObject m_PrivateChatBtn;

	/// <summary>
	/// This is the only model the view owns. Both CreatRole and DeleteRole free the current one
	/// first, so no more than one exists at a time.
	/// </summary>
	private RoleGroup m_RoleGroup;

	private void Awake () {
		// Paired with the unsubscribe in OnDestroy, so the grid keeps no handler pointing at a
		// destroyed view.
		m_GridIntContent.resourceGrid.ItemSelected += OnCellClick;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_VIEW_OPEN, this);
		m_PrivateChatBtn.SetActive(DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay);
	}

	void OnDestroy () {
		m_GridIntContent.resourceGrid.ItemSelected -= OnCellClick;
		DeleteRole ();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_VIEW_CLOSE);
	}

	public void DeleteRole()
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole (m_RoleGroup);
		m_RoleGroup = null;
		// Also detaches the render target so it no longer shows the freed model.
		m_RenderShow.avatar = null;
	}

	public void CreatRole(RoleInfo roleInfoMain)
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole (m_RoleGroup);
		m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles (roleInfoMain, null,  m_RoleShow, true, false);
		RoleShowHelper.Link (m_RoleGroup, m_RenderShow, null);
	}

	public void SetItemData (List<int> items) {
		m_GridIntContent.intContents = items;
		// The grid is reset before refreshCount is set, so it rebuilds its cells for the new
		// list's length.
		m_GridIntContent.resourceGrid.Reset ();
		m_GridIntContent.resourceGrid.refreshCount = items.Count;
	}

	public void RefreshCell() {
		m_GridIntContent.resourceGrid.RefreshCells();
	}

	void AddFriend () {
		// Needs a role to have been created, because m_RoleGroup is null before CreatRole runs and
		// after DeleteRole.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_ADDFRIENDCLICK, m_RoleGroup.GetMainRoleNickName ());
	}

	void OnChat() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.CHATNEWDIALOG_PRIVATE_CLICK, m_RoleGroup.GetMainRoleNickName(), m_RoleGroup.GetMainRoleUserIndex(), Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode);
		// After the private chat request is raised, the popup closes itself.
		this.GetComponent<PopupClose>().Close();
	}

	void ShowDress()
	{
		// Returns early when the dress tab is already active, so the grid is not reloaded.
		if(m_DressCheck.activeSelf){
			return;
		}
		
		m_DressCheck.SetActive(true);
		m_MotionCheck.SetActive(false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_SWITCHITEM, (byte)0);
	}

	void ShowMotion()
	{
		if(m_MotionCheck.activeSelf){
			return;
		}

		m_DressCheck.SetActive(false);
		m_MotionCheck.SetActive(true);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_SWITCHITEM, (byte)1);
	}

	protected void OnCellClick(object content, Transform trans)
	{
		// The cell content is the item code. The clicked transform's name decides between
		// selecting and buying, and any other name is ignored.
		if(trans.name.Equals("ButtonCell")) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)content);
		}
		else if(trans.name.Equals("ButtonBuy")) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SHOP_BUYNOW_CLICK, (int)content);
		}
	}
}
