/*
 * Lobby screen view. Awake raises LOBBY_VIEW_OPEN and binds the room list to the data view.
 * OnEnable and OnDisable add and remove the avatar-drag handler, and OnDisable also raises
 * LOBBY_VIEW_CLOSE. The avatar is built through RoleFactory and kept in roleGroup for rotation and
 * avatar updates. Most buttons are turned into game events that carry the current field values,
 * such as the room name, password and type for creation, or the mode, room type and room number
 * for quick enter.
 */
using System;
using UnityEngine;

/// <summary>
/// 大厅界面类.
/// </summary>
public class StateLobbyView : BaseView
{
    /// <summary>
    /// 玩家形象展现规则.
    /// </summary>
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    /// <summary>
    /// 玩家形象显示组件.
    /// </summary>
    [SerializeField]
    private RenderShow m_RenderShow;
    /// <summary>
    /// 玩家形象旋转按钮.
    /// </summary>
    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;

    /// <summary>
    /// 玩家形象旋转偏移值.
    /// </summary>
    [SerializeField]
    private float m_Offset = 1f;

    /// <summary>
    /// 天梯入口按钮
    /// </summary>
    [SerializeField]
    private GameObject m_LadderIntroBtn;

    /// <summary>
    /// 背包界面
    /// </summary>
    [SerializeField]
    private GameObject m_BagPanel;

    /// <summary>
    /// VIP按钮.
    /// </summary>
    [SerializeField]
    private Popup m_ButtonVIP;

    /// <summary>
    /// 天梯赛季红点.
    /// </summary>
    [SerializeField]
    private UISprite m_LadderGSSprite;

    /// <summary>
    /// 等待界面.
    /// </summary>
	[SerializeField]
	private GameObject m_PanelWaiting;

    [SerializeField]
    private UIBaseDataView m_DataView;

	/// <summary>
	/// 角色组.
	/// </summary>
	private RoleGroup roleGroup;

    /// <summary>
    /// 选择的房间类型.
    /// </summary>
	private ROOM_TYPE m_SelRoomType;

	#region 房间界面UI变量
	/// <summary>
	/// 房间名字.
	/// </summary>
	[SerializeField]
	private UILabel m_RoomName;

	/// <summary>
	/// 房间密码.
	/// </summary>
	[SerializeField]
	private UILabel m_RoomPsw;

	/// <summary>
	/// 创建房间界面.
	/// </summary>
	[SerializeField]
	private GameObject m_PanelCreateRoom;

    /// <summary>
    /// VIP背景.
    /// </summary>
    [SerializeField]
    private GameObject m_VipBG;

    /// <summary>
    /// 普通房背景.
    /// </summary>
    [SerializeField]
    private GameObject m_NormalBG;
	#endregion

	[SerializeField]
	private Popup m_SaoDang;
	
	[SerializeField]
	private GameObject m_PswConfirm;

    [SerializeField]
    private GameObject m_tianti;

    [SerializeField]
    private GameObject m_ttai;

	#region 快速进入变量
	/// <summary>
	/// 快速进入模式.
	/// 0 - 进入房型. 1 - 进入房间
	/// </summary>
	int quickEnterMode;

	/// <summary>
	/// 进入的房型
	/// </summary>
	int roomModeForEnter;

	/// <summary>
	/// 进入的房间编号
	/// </summary>
	int roomNoForEnter;
	#endregion

    /// <summary>
    /// 初始化脚本
    /// </summary>
    private void Awake()
    {
        //发送GameEvent.LOBBY_VIEW_OPEN的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_VIEW_OPEN, this);

        // The data view shows the room list collection, and clicks on its items go to OnItemClick.
        m_DataView.DataCollection = DataShortcut.M_RoomListData.getRoomDataCollection();
        m_DataView.ItemClicked = OnItemClick;
    }

    /// <summary>
    /// 启用.
    /// </summary>
    private void OnEnable()
    {
        // Adding here and removing in OnDisable keeps at most one copy of the handler subscribed
        // across repeated enable and disable.
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;
    }

    /// <summary>
    /// 禁用.
    /// </summary>
    private void OnDisable()
    {
        // The close event fires on every disable, while the open event fires only once, in Awake.
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
        //发送GameEvent.LOBBY_VIEW_CLOSE的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_VIEW_CLOSE, this);
    }

    /// <summary>
    /// 重建玩家.
    /// </summary>
    public void CreatePlayer()
    {
        RoleInfo getRoleInfo = DataShortcut.M_UserData.GetMyRoleInfo();
        // The old group is deleted first, so only one avatar group exists after a rebuild.
        if (roleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
        }
        roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(getRoleInfo, null, m_RoleShowRule, this);
        roleGroup.AllowScale();

        // Links the new group to the render display so the avatar appears in the UI.
        RoleShowHelper.Link(roleGroup, m_RenderShow);
    }

    /// <summary>
    /// 设置天梯Btn显示状态
    /// </summary>
    /// <param name="isShow"></param>
    public void SetLadderBtnState(bool isShow)
    {
        m_LadderIntroBtn.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 刷新天梯赛季红点状态
    /// </summary>
    /// <param name="show"></param>
    public void RefreshLadderGSState(bool show)
    {
        // An alpha of 0 hides the red dot while its object stays active.
        m_LadderGSSprite.alpha = show? 1f : 0f;
    }

    /// <summary>
    /// 点击GS按钮
    /// </summary>
    public void ClickLadderBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadderPanel);
    }

    /// <summary>
    /// 重置玩家外观数据.
    /// </summary>
    public void ResetAvatar()
    {
        // With no group yet the avatar is built from scratch; otherwise only the main role and
        // baby avatar slots are swapped in place.
        if (roleGroup == null)
        {
            CreatePlayer();
        }
        else
        {
            RoleInfo getRoleInfo = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetMyRoleInfo();
            roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, getRoleInfo.M_MainAvatar);
            roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.BABY_1, getRoleInfo.M_BabyAvatar);
        }
    }

    /// <summary>
    /// 打开VIP界面.
    /// </summary>
    public void OpenPanelVip()
    {
        m_ButtonVIP.Open();
    }

    /// <summary>
    /// 旋转玩家形象.
    /// </summary>
    /// <param name="obj">对象.</param>
    /// <param name="delta">旋转量.</param>
    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // A drag to the right rotates the other way: delta.x 10 with m_Offset 1 gives
        // RotatePlayer(-10). roleGroup must already be built by CreatePlayer or ResetAvatar.
        roleGroup.RotatePlayer(-delta.x * m_Offset);
    }

    /// <summary>
    /// 打开添加成员界面.
    /// </summary>
    public void OnOpenAddMemberPanel()
    {
        // 创建房间成功，弹出提示
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOMCREATEOK_ACK_TIP], OpenPanelVip);
    }

    /// <summary>
    /// 打开背包界面
    /// </summary>
    private void OnOpenBagView()
    {
        m_BagPanel.SetActive(true);
    }

    /// <summary>
    /// 刷新等待界面
    /// </summary>
    /// <param name="active"></param>
    public void OnRefreshPanelWaiting(bool active)
    {
        m_PanelWaiting.SetActive(active);
    }
    
    public void RefreshSuperTeamLadderActive(bool isshow)
    {
        // Exactly one of the two objects is active: true shows m_ttai and hides m_tianti.
        m_tianti.SetActive(!isshow);
        m_ttai.SetActive(isshow);
    }

    private void OnItemClick(int cellindex, int index, string msg)
    {
        // Only cellindex is passed on; index and msg are dropped.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ENTER_ROOM_CLICK, cellindex);
    }

    /// <summary>
    /// 创建房间按钮点击.
    /// </summary>
    private void CreateRoomClick()
    {
        // Sends the labels' current text and the room type last set by OnActivateNormal or
        // OnActivateVIP; if neither has fired, the type keeps its default value.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_CREATE_ROOM_CLICK, m_RoomName.text, m_RoomPsw.text, m_SelRoomType);
	}

	#region 快速进入
	/// <summary>
	/// 选房型进入房
	/// </summary>
	/// <param name="check"></param>
	private void EnterByRoomMode(bool check)
	{
		// Only a check changes the mode; an uncheck leaves it as it was, so the toggle that is
		// checked sets it.
		if (check)
			quickEnterMode = 0;
	}

	/// <summary>
	/// 选房号进入房
	/// </summary>
	/// <param name="check"></param>
	private void EnterByRoomNo(bool check)
	{
		if (check)
			quickEnterMode = 1;
	}

	/// <summary>
	/// 进入房间时./选定房型
	/// </summary>
	/// <param name="list"></param>
	private void OnRoomModeSelect(UIPopupList list)
	{
		roomModeForEnter = list.selectionIndex;
	}

	/// <summary>
	/// 进入房间时.输入房间号
	/// </summary>
	/// <param name="input"></param>
	private void OnRoomNoInput(string input)
	{
		int result;
		// Non-numeric or empty input resets the number to 0; for example "305" gives 305 and "12a"
		// gives 0.
		if (int.TryParse(input, out result))
		{
			roomNoForEnter = result;
		}
		else
		{
			roomNoForEnter = 0;
		}
	}

    /// <summary>
    /// 快速进入按钮点击.
    /// </summary>
    private void QuickEnterRoomClick()
    {
        // All three values are sent whatever the mode; quickEnterMode tells the receiver which of
        // the other two applies.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_QUICK_ENTER_CLICK, quickEnterMode, roomModeForEnter, roomNoForEnter);
    }
    #endregion

    /// <summary>
    /// 打开创建房间.
    /// </summary>
    private void OpenCreatRoom()
    {
        SetGameObjectActive(m_PanelCreateRoom, true);
    }

    /// <summary>
    /// 关闭创建房间.
    /// </summary>
    private void CloseCreateRoom()
    {
        SetGameObjectActive(m_PanelCreateRoom, false);
    }

    /// <summary>
    /// 创建房间对象选择事件.
    /// </summary>
    /// <param name="isActivate"></param>
    private void OnActivateNormal(bool isActivate)
    {
        if (isActivate)
        {
            m_SelRoomType = ROOM_TYPE.GENERAL;
            m_NormalBG.SetActive(true);
            m_VipBG.SetActive(false);
            // New players get a fixed room name; everyone else gets a random preset name.
            if (DataShortcut.M_UserData.isNewPlayer())
            {
                m_RoomName.text = Singleton<GlobalManager>.instance.newPlayerRoomName;
            }
            else
			{
				// Unity's integer Random.Range excludes its maximum, so roomNameType is 1 to 4.
				int roomNameType = UnityEngine.Random.Range(1, 5);
                m_RoomName.text = Singleton<GlobalManager>.instance.getPresetRoomName(roomNameType);
            }
            // The name field's collider is enabled only when the VIP level is above 0, so only
            // those players can interact with it and edit the name.
            m_RoomName.transform.parent.GetComponent<Collider>().enabled = DataShortcut.GetMyDetail().M_VIPLevel > 0;
        }
    }

    /// <summary>
    /// 创建房间对象选择事件.
    /// </summary>
    /// <param name="isActivate"></param>
    private void OnActivateVIP(bool isActivate)
    {
        if (isActivate)
        {
            m_SelRoomType = ROOM_TYPE.VIP;
            m_NormalBG.SetActive(false);
            m_VipBG.SetActive(true);
            // The VIP room name is the player's nickname followed by a localized suffix.
            m_RoomName.text = DataShortcut.GetMyDatail().M_NickName + UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ACTIVATE_VIP_TIP];
        }
    }

    /// <summary>
    /// 打开扫荡界面.
    /// </summary>
    private void OpenSaoDang()
    {
        //发送GameEvent.LOBBY_SAODANG_CLICK的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_SAODANG_CLICK);
    }

	/// <summary>
	/// 打开扫荡面板
	/// </summary>
	public void OpenSaoDangPopup()
	{
		m_SaoDang.Open();
	}
}
