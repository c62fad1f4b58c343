/*
 * Drives the role detail popup. When the view initializes, it looks up the currently selected
 * user's role, builds a 3D avatar for it, and fills two code lists: the item codes the role wears
 * and its non-default motions. Events raised by the view switch the grid between those two lists,
 * toggle the shop selection, open the buy panel, or send a friend request by nickname. Both lists
 * are rebuilt on every init and are kept for the tab switch handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowRoleDetailControl : BaseViewControl<SuperTeamShowRoleDetailView>{
	SuperTeamShowRoleDetailView m_view { get { return acn; } }

	List<int> m_items = new List<int> ();
	List<int> m_motions = new List<int> ();

	protected override void OnInit() {}

	protected override void AddEvent() {
		AddCreateViewEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_VIEW_CLOSE);

		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_ADDFRIENDCLICK, AddFriendsClick);
		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWROLEDETAIL_SWITCHITEM, OnSwitchItem);
		AddSingleViewEvent (GameEvent.SHOP_BUYNOW_CLICK, OnShopBuyNowClick);
		AddSingleViewEvent (GameEvent.SHOP_LISTCELLCONTENT_CLICK, OnShopListCellClick);
	}

	protected override void OnCreateView (params object[] objs) {}

	protected override void OnInitView (params object[] objs) {
		if (m_view != null) {
			UGCRoleInfo info = DataShortcut.M_SuperTeamShowData.GetRoleInfo(DataShortcut.M_SuperTeamShowData.M_CurrentUserindex);
			CreateRole(info);
			CreateItemData(info);
		}
		else {
			Singleton<LogManager>.instance.DebugLogError ("SuperTeamShowRoleDetail View Missing!");
		}
	}

	void CreateItemData(UGCRoleInfo info)
	{
		// The lists live on this control across opens, so without clearing them, codes from the
		// previously viewed role would pile up.
		m_items.Clear ();
		m_motions.Clear ();

		for (int i = 0; i < info.M_AvatarInfo.Count; i++) {
			int itemcode = info.M_AvatarInfo[i].itemCode;

			m_items.Add(itemcode);
		}

		for (int i = 0; i < info.M_Motions.Count; i++) {
			int motion = info.M_Motions[i];
			// Leaves out the six default display, show and walk motions for both genders, so only
			// extra motions are listed.
			if (motion != Singleton<GlobalManager>.instance.superTeamDefaultmanDisplay
                  && motion != Singleton<GlobalManager>.instance.superTeamDefaultmanShow
                   && motion != Singleton<GlobalManager>.instance.superTeamDefaultmanWalk
                   && motion != Singleton<GlobalManager>.instance.superTeamDefaultWomanDisplay
                   && motion != Singleton<GlobalManager>.instance.superTeamDefaultWomanShow
                   && motion != Singleton<GlobalManager>.instance.superTeamDefaultWomanWalk)
			{
				m_motions.Add(motion);
			}
		}

		// The grid starts on the dress list, which matches index 0 in OnSwitchItem.
		m_view.SetItemData (m_items);
	}

	void CreateRole(UGCRoleInfo info)
	{
		AvatarInfo avatarInfo = new AvatarInfo();
		avatarInfo.Init(info.M_Gender, info.M_RoleName);
		avatarInfo.SetDefaultParts(info.M_DefaultAvatas);

		for (int i = 0; i < info.M_AvatarInfo.Count; i ++)
		{
			// Each worn item is equipped with its own quality and effect code, on top of the
			// default parts set just before.
			avatarInfo.EquipItem (info.M_AvatarInfo[i].itemCode, info.M_AvatarInfo[i].quality, info.M_AvatarInfo[i].effectItemCode);
		}
		
		RoleInfo roleInfo = new RoleInfo();
		roleInfo.InitMainRoleInfo(avatarInfo);
		m_view.CreatRole (roleInfo);
	}

	void AddFriendsClick (params object[] objs)
	{
		// objs[0] must be a string nickname. It is sent to the server with fixed message codes.
		string nickName = (string)objs [0 ];
		Singleton<ClientSocket>.instance.SendMessage (700, 23, nickName);
	}

	void OnSwitchItem (params object[] objs) {
		// The view sends 0 for the dress tab and 1 for motions. Any nonzero value shows motions.
		byte index = (byte)objs [0];
		if (index == 0) {
			m_view.SetItemData(m_items);
		}else {
			m_view.SetItemData(m_motions);
		}
	}

	void OnShopListCellClick (params object[] objs)
	{
		int itemCode = (int)objs [0];
		// Clicking the already selected item deselects it by storing -1, and clicking any other
		// item selects that item. The cells are then redrawn to reflect the change.
		DataShortcut.M_ShopData.m_ItemCodeSelected = (DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode) ? -1 : itemCode;
		m_view.RefreshCell();
	}

	void OnShopBuyNowClick (params object[] objs)
	{
		int itemCode = (int)objs [0];
		ShopType type = DataShortcut.M_ShopData.GetShopType(itemCode);
		// Opens the purchase panel for the clicked item, using the shop type that the shop data
		// reports for that code.
		SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemCode, type, (byte)0, "Dialog1", null, (byte)1);
	}

	protected override void OnUpdate() {}
	
	public override void Reset() {}
}
