/*
 * Drives the mahjong room scene: it places up to four 3D player roles by seat, swaps between the
 * waiting-room layout and the in-game layout, and opens the room's popups. Other code gets the
 * view through MAHJONGROOM_VIEW_OPEN, which passes it in Awake, and calls its public methods to
 * create, move and animate roles, update labels and toggle markers. Button handlers only raise
 * GameEvents and leave the work to their listeners. m_RoleGroups is the shared state, indexed by
 * seat slot 0 to 3, and the per-slot serialized arrays use the same index.
 */
using UnityEngine;

public class MahjongRoomView : BaseView
{
	[SerializeField]
	private RoleShowRule m_RoleShowRule;

	[SerializeField]
	private Vector3[] m_RolePos;

	[SerializeField]
	private Vector3[] m_RoleRot;

	[SerializeField]
	private float[] m_RoleMaleY;

	[SerializeField]
	private float[] m_RoleFemaleY;

	[SerializeField]
	private GameObject m_ReadyBtn;

	[SerializeField]
	private UILabel m_ReadyBtnText;

	[SerializeField]
	private UILabel m_Score;

	[SerializeField]
	private Vector3[] m_StartGameRolePos;

	[SerializeField]
	private GameObject[] m_StartGameCamera;

	[SerializeField]
	private GameObject[] m_BeginGameCamera;

	[SerializeField]
	private GameObject m_StartGameUI;

	[SerializeField]
	private GameObject m_KaiJuUI;

	[SerializeField]
	private UILabel m_Ticket;

	[SerializeField]
	private GameObject[] m_LastMjPaiPrefab;

	[SerializeField]
	private MjPai[] m_LastMjPai;

	[SerializeField]
	private Vector3[] m_MenuPos;

	[SerializeField]
	private GameObject[] m_GameReady;

	[SerializeField]
	private GameObject[] m_GameStarting;

	[SerializeField]
	private GameObject[] m_GameMaster;

	[SerializeField]
	private UILabel m_LblPaiCount;

	[SerializeField]
	private Popup m_showGameOver;

	[SerializeField]
	private GameObject m_TingPai;

    [SerializeField]
    private GameObject m_TrusTeeShipIng;

	[SerializeField]
	private Popup m_Welfare;

	[SerializeField]
	private Popup m_userDetailPanel;

	[SerializeField]
	private Popup m_PopupMenu;

	[SerializeField]
	private Popup m_NormalTingPai;
	[SerializeField]
	private Popup m_CardTingPai;

	[SerializeField]
	private Popup m_SettingRoom;

	[SerializeField]
	private Popup m_Defeat;

    [SerializeField]
    private GameObject m_AutoBtn;

    [SerializeField]
    private Transform m_BG;

	[SerializeField]
	private Popup m_ShopPopup;

	[SerializeField]
	private Popup m_CoinPopup;

    [SerializeField]
    private GameObject m_BagPanel;

    [SerializeField]
    private Popup m_PanelPlayerInfo;

    [SerializeField]
    private Popup m_PanelSocialInfo;

    /// <summary>
    /// Fixed at four; slot arguments index it directly, so a slot above 3 throws except in
    /// PlayMotion and PlayWaitMotion, which check the bound.
    /// </summary>
    private RoleGroup[] m_RoleGroups = new RoleGroup[4];

    void Awake()
	{
        // Passes itself as payload so listeners can call back into the view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_VIEW_OPEN, this);
	}

	void OnDestroy()
	{
        // Roles are released before MAHJONGROOM_VIEW_CLOSE is raised.
        for (int i = 0; i < m_RoleGroups.Length; ++i)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[i]);
        }
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_VIEW_CLOSE);
	}

	//----------------------------------
	public void CreatePlay(byte slot,RoleInfo rInfo)
	{
        Singleton<LogManager>.instance.DebugLogError("CreatePlayer slot " + slot);
        // A role is built only the first time a slot is used; later calls reuse it and re-apply
        // callback, collider, motion and placement. The 3D layer is set only on creation.
        if (m_RoleGroups[slot] == null)
        {
            m_RoleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(rInfo, false, m_RoleShowRule);
            m_RoleGroups[slot].ChangeLayer("3D");
        }

		m_RoleGroups[slot].SetAvatarClickCallback(new RoleGroup.OnRoleGroupAvatarClick(OnAvatarMenuClick));
		m_RoleGroups[slot].SetBoxColliderCenterPos(new Vector3(0, 0.1f, -0.06f), new Vector3(0.2f, 0.4f, 0.2f));
       
		PlayWaitMotion (slot, rInfo.M_MainAvatar.M_Gender);
		// Example: a female avatar at slot 1 takes m_RoleFemaleY[1], any other gender
		// m_RoleMaleY[1]; x and z still come from m_RolePos.
		var triY = (int)rInfo.M_MainAvatar.M_Gender == (int)Gender.Female ? m_RoleFemaleY[slot] : m_RoleMaleY[slot];
        // Appends the slot number to the role's name each time this runs.
        m_RoleGroups[slot].name += slot;
        m_RoleGroups[slot].transform.position = new Vector3(m_RolePos[slot].x, triY, m_RolePos[slot].z);
        m_RoleGroups[slot].transform.rotation = Quaternion.Euler(m_RoleRot[slot]);
        // Room scale is 2.2; StartGame shrinks roles to 1.6.
        m_RoleGroups[slot].transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
	}

	public void RefreshPlayer(byte slot,AvatarInfo avatarInfo)
	{
        // Empty slots are ignored.
        if (m_RoleGroups[slot] != null)
        {
            m_RoleGroups[slot].ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, avatarInfo);
        }
	}

	void OnAvatarMenuClick(RoleGroup roleGroup)
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_AVATAR_MENU_CLICK, roleGroup);

    }

    public void OnMenuShow(byte slot)
    {
        // The slot and its anchor from m_MenuPos go out before the popup opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGMENU_VIEW_CREATE, slot, m_MenuPos[slot]);
        m_PopupMenu.Open();
    }

    public void RemovePlay(byte slot)
	{
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[slot]);
	}

	public void RefreshRoomScore(string content)
	{
		m_Score.text = content;
	}

	void OnLeaveRoomClick()
	{
		SceneEnterParams param = new SceneEnterParams();
		// EnterRoom gets 0 and an empty string, and these params travel with ROOM_GOTO into
		// StateInterActiveCommunity.
		param.EnterRoom(0,string.Empty);
		//切换状态
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO,State.StateInterActiveCommunity,param);

	}

	void OnModifyRoomScoreClick()
	{
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_MODIFY_ROOM_SCROE_CLICK);
	}

	void OnReadyClick()
	{
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_READY_CLICK);
	}

	public void showGameOver(bool isShow)
	{
		if(isShow)
		{
            m_showGameOver.Open();

        }
        else
        {
            m_showGameOver.ClosePopup();
        }
	}

	public void RefreshReadyBtn(string text)
	{
		m_ReadyBtnText.text = text;
	}


	//------start game----------------------------------------------------------

	public void RefreshStartGameCamera(bool active)
	{
		// Start-game cameras follow active and begin-game cameras take the opposite; both loops
		// run to m_StartGameCamera.Length, so m_BeginGameCamera needs at least as many entries.
		for(int i=0;i<m_StartGameCamera.Length;++i)
		{
			m_StartGameCamera[i].SetActive(active);
		}

		for(int i=0;i<m_StartGameCamera.Length;++i)
		{
			m_BeginGameCamera[i].SetActive(!active);
		}
	}

    public void ResetStartGameUI()
    {
        m_StartGameUI.SetActive(false);
        m_KaiJuUI.SetActive(false);

        DeleteAllRole();
    }

    void DeleteAllRole()
    {
        for (int i = 0; i < m_RoleGroups.Length; ++i)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[i]);
        }
    }

    public void RefreshRoomView(bool show)
	{
		// show true turns ready objects on and starting objects off; false inverts both. Null
		// entries are skipped.
		for(int i=0;i<m_GameReady.Length;++i)
		{
			if(m_GameReady[i] == null)
				continue;
			
			m_GameReady[i].SetActive(show);
		}
		for(int i=0;i<m_GameStarting.Length;++i)
		{
			if(m_GameStarting[i] == null)
				continue;

			m_GameStarting[i].SetActive(!show);
		}
	}

	public void RefreshTicket(int ticket)
	{
		m_Ticket.param = ticket.ToString();
	}

	public void RefreshMasterView(bool show)
	{
		for(int i=0;i<m_GameMaster.Length;++i)
		{
			if(m_GameMaster[i] == null)
				continue;
			
			m_GameMaster[i].SetActive(show);
		}
	}

	public void StartGame()
	{
		m_StartGameUI.SetActive(true);
        m_ReadyBtn.SetActive(false);
		RefreshRoomView(false);

        // Every slot is moved to m_StartGameRolePos, so all four roles must exist here; clearing
        // the click callback stops avatar menus during play.
        for (byte i = 0; i < m_RoleGroups.Length; ++i)
        {
            m_RoleGroups[i].transform.position = m_StartGameRolePos[i];
            m_RoleGroups[i].transform.rotation = Quaternion.Euler(Vector3.one);
            m_RoleGroups[i].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            m_RoleGroups[i].SetAvatarClickCallback(null);
        }
        
		m_KaiJuUI.SetActive(true);
    }

	public void ViewReset()
	{
        // Returns to the room layout: ready button on, last-pai and ting markers hidden, room
        // objects and start-game cameras back on, trusteeship marker off. Roles are not moved back
        // here.
        m_ReadyBtn.SetActive(true);
        HidePais();
		m_TingPai.SetActive(false);
		RefreshRoomView(true);
		RefreshStartGameCamera(true);
        m_TrusTeeShipIng.SetActive(false);
	}

	public void HidePais()
	{
		//hide last pai
		for(int i=1;i<m_LastMjPaiPrefab.Length;++i)
		{
			// The loop starts at 1, so prefab 0 keeps its state.
			if(m_LastMjPaiPrefab[i] == null)
				continue;

			m_LastMjPaiPrefab[i].SetActive(false);
		}
	}

	public void PlayMotion(byte slot,Gender gender)
	{
		// Slots outside m_RoleGroups are ignored.
		if(slot < m_RoleGroups.Length)
		{
			string motionname = string.Empty;
			// Example: a female role at slot 2 gets MOTION_START_GAME_GIRL_L, at slot 0 or 3
			// GIRL_R; males get the boy motion at any slot.
			if(gender == Gender.Male)
			{
				motionname = MahjongConfig.MOTION_START_GAME_BOY;
			}
			else if(slot == 1 || slot == 2)
			{
				motionname = MahjongConfig.MOTION_START_GAME_GIRL_L;
			}
			else
			{
				motionname = MahjongConfig.MOTION_START_GAME_GIRL_R;
			}
			m_RoleGroups[slot].PlaySpecialMotionByName(motionname,"Data/Mahjong/Motion");
		}
	}

	public void PlayWaitMotion(byte slot,Gender gender)
	{
		if (slot < m_RoleGroups.Length) {
			string motionname = string.Empty ;
			// Example: a male at slot 2 plays MAN_WAITING02, elsewhere WAITING01; a female at slot
			// 2 plays WOMAN_WAITING01, elsewhere WAITING02.
			if (gender == Gender.Male) {
				if (slot != 2) {
					motionname = MahjongConfig.MOTION_MAN_WAITING01;
				} else {
					motionname = MahjongConfig.MOTION_MAN_WAITING02;
				}
					
			} else {
				if (slot == 2) {
					motionname = MahjongConfig.MOTION_WOMAN_WAITING01;
				} else {
					motionname = MahjongConfig.MOTION_WOMAN_WAITING02;
				}
			}
			m_RoleGroups [slot].PlayFixedMotion ("Data/Mahjong/Motion", motionname, true);
		}
	}

	public void ShowLastCardPai(byte slot,byte serverNum)
	{
		//show mypai
		if(m_LastMjPai[slot] != null)
		{
			// Tile data goes to the slot's MjPai before visibility changes.
			m_LastMjPai[slot].SetData(serverNum);
		}
		for(int i=1;i<m_LastMjPaiPrefab.Length;++i)
		{
			if(m_LastMjPaiPrefab[i] == null)
				continue;

			// Only the prefab whose index equals slot is shown: for slot 2 that is prefab 2, with
			// 1 and 3 hidden; for slot 0 every prefab from 1 up is hidden.
			m_LastMjPaiPrefab[i].SetActive(slot == i);
		}
	}

	public void RefreshPaiCount(int count)
	{
		m_LblPaiCount.text = count.ToString();
	}

	public void RefreshTingPaiState(bool show)
	{
		m_TingPai.SetActive(show);
	}

	public void OpenWelfarePopup()
	{
		m_Welfare.Open ();
	}

	public void ShowMahjongUserDetail()
	{
		m_userDetailPanel.Open();
	}

	void OnNormalTingPaiClick()
	{
		m_NormalTingPai.Open();
	}

	void SettingRoomClick()
	{
		// Passes 1 with the create event, then opens the popup.
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOMSETTING_VIEW_CREATE,1);
		m_SettingRoom.Open();
	}

	public void OnNormalTingPaiClose()
	{
		m_NormalTingPai.ClosePopup();
	}

    void OnTrusTeeShipClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_TRUSTEESHIP_CLICK);
    }

    public void RefreshTrusTeeShipStatus(bool show)
    {
        m_TrusTeeShipIng.SetActive(show);
    }

	public void OpenDefeatPopup()
	{
		// 弹出界面
		m_Defeat.Open();
	}

    public void ChangeAutoPlayBtn(bool isshow)
    {
        m_AutoBtn.SetActive(isshow);
        // The background widens to 165 when the auto button shows and narrows to 110 otherwise, at
        // height 40.
        m_BG.localScale = new Vector3(isshow ? 165f : 110f, 40f, 1f);
    }

	public void ClickShopPopup()
	{
		// Only raises MAHJONGROOM_SHOP_CLICK; OpenShopPopup is the separate call that shows the
		// shop.
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_SHOP_CLICK);
	}

	public void OpenShopPopup()
	{
		m_ShopPopup.Open();
	}

	public void OpenCoinPopup()
	{
		m_CoinPopup.Open();
	}

    void OnOpenBagClick()
    {
        // Goes through BaseView's SetGameObjectActive with an empty string argument.
        SetGameObjectActive(m_BagPanel, true, string.Empty);
    }

    public void OpenPlayerInfo()
    {
        m_PanelPlayerInfo.Open();
    }

    public void OpenSocialInfo()
    {
        m_PanelSocialInfo.Open();
    }
}
