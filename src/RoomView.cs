/*
 * Drives the room screen: it shows up to four players as role groups indexed by slot and refreshes
 * buttons, slot markers, team lights, difficulty icons, and map, song and mode widgets when other
 * code calls its public methods. User actions such as clicks on buttons, slots and models do not
 * change room state here; they are raised as GameEvent triggers through the event-control
 * singleton. The per-slot arrays (roleGroups, personItemCode, m_RingPic and the UI arrays) share
 * one slot index, so every slot passed in must fit each array it touches. Awake caches the room
 * data and the chat bubbles before Start announces the view, and OnDestroy deletes all roles
 * before announcing the close. Gift effects take three steps: PlayEffect loads an effect,
 * OnGiftAnimLoad aims and labels it, and WaitForEffectOver destroys it after its time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RoomView : BaseView
{
    [SerializeField]
    private RoomScene m_RoomScene; //场景（背景）
    /// <summary>
    /// Cached in Awake. RemoveRole uses it for its bounds check and RoomSettingClick uses it for
    /// its master check, while other methods read DataShortcut.M_RoomData directly.
    /// </summary>
    private RoomData m_RoomData;
    /// <summary>
    /// Start, Ready and Cancel are toggled together by RefreshSelfButtons, which shows at most one
    /// of them at a time.
    /// </summary>
    [SerializeField]
    private GameObject m_BtnStart;
    [SerializeField]
    private GameObject m_BtnReady;
    [SerializeField]
    private GameObject m_BtnCancel;
    [SerializeField]
    private RoomSettingView m_RoomSettingView;
    [SerializeField]
    private UISprite m_MapSprite;
    [SerializeField]
    private UILabel m_MapLabel;
    [SerializeField]
    private UILabel m_RoomName;
    [SerializeField]
    private UILabel m_RoomNum;
    [SerializeField]
    private UILabel m_LookOnNumLabel;
    [SerializeField]
    private UILabel m_SongName;
    [SerializeField]
    private UISprite m_ModeSprite;
    [SerializeField]
    private GameObject m_RenameButton;

    /// <summary>
    /// Passed to RoleFactory.CreateRole for every role group that UpdateRole creates.
    /// </summary>
    [SerializeField]
    private RoleShowRule roleShowRule;

    /// <summary>
    /// World position for each slot's role. Adding m_HeadOffset's position to it gives the head
    /// marker point, and adding half that offset gives the gift target.
    /// </summary>
    [SerializeField]
    private Vector3[] posRole;

    /// <summary>
    /// Euler angles for each slot, applied through Quaternion.Euler when a role is placed.
    /// </summary>
    [SerializeField]
    private Vector3[] m_RotRole;

    /// <summary>
    /// Parent light for each slot. SetTeamLights checks only this array's length, so the red and
    /// blue arrays must be at least as long.
    /// </summary>
    [SerializeField]
    private GameObject[] m_TeamsLights;
    [SerializeField]
    private GameObject[] m_TeamRedLights;
    [SerializeField]
    private GameObject[] m_TeamBlueLights;

    /// <summary>
    /// Visibility of these icons is driven through alpha, not SetActive, so the objects stay active
    /// while hidden.
    /// </summary>
    [SerializeField]
    private UISprite[] playDiffIcon; //难度显示图标
    [SerializeField]
    private UISprite buttonChangeTeam; //换队按钮
    [SerializeField]
    private PanelRevertMode revertPanel; //难度选择

    /// <summary>
    /// RefreshSlotState indexes this array and m_CloseSlots without a bounds check.
    /// </summary>
    [SerializeField]
    private GameObject[] m_OpenSlots;

    [SerializeField]
    private GameObject[] m_CloseSlots;

    [SerializeField]
    private GameObject m_InvitedBtn;

    private GameObject[] m_PlayerCharmDes;

    [SerializeField]
    private RoomPlayerInfoMenuView playinfoMenu;

    [SerializeField]
    private Popup m_LookonPopup; //旁观弹窗

    [SerializeField]
    private Popup m_SelfDetailPanel; //玩家自己详细信息弹窗

    /// <summary>
    /// RefreshSlotPlayerState indexes this array directly, so it needs an entry for every slot it
    /// is given.
    /// </summary>
    [SerializeField]
    private UISprite[] m_IconGamePlay; //玩家房间状态图标

    [SerializeField]
    private GameObject m_panelTool; //道具框

    /// <summary>
    /// Handed to ClientSocket on every LateUpdate while it is assigned.
    /// </summary>
    [SerializeField]
    private GameObject m_PanelWaiting;

    private readonly string[] m_MapSpriteNames = 
    {
        "1","2","3","4","5","6","7","8","9","10"
    };
    /// <summary>
    /// Language keys indexed by map ID in RefreshMap. The 11 entries allow IDs 0 to 10, and an ID
    /// outside that range throws.
    /// </summary>
    private readonly string[] m_MapNames = 
    {
        "STATE_ROOM_SENCE_NAME_15","STATE_ROOM_SENCE_NAME_14","STATE_ROOM_SENCE_NAME_13","STATE_ROOM_SENCE_NAME_12","STATE_ROOM_SENCE_NAME_11","STATE_ROOM_SENCE_NAME_2","STATE_ROOM_SENCE_NAME_1","STATE_ROOM_SENCE_NAME_8","STATE_ROOM_SENCE_NAME_4",
        "STATE_ROOM_SENCE_NAME_5","STATE_ROOM_SENCE_NAME_9"
    };

    //房间邀请玩家信息菜单Pos
    private readonly Vector3[] playerinfomenuPos = new Vector3[4]
    {
        new Vector3(100f,-35,0),
        new Vector3(-85f,-35,0),
        new Vector3(235f,-35,0),
        new Vector3(-235f,-35,0),
    };

    /// <summary>
    /// One entry per slot. A null entry means that slot shows no role. ChangeRoleGroup swaps
    /// entries, and UpdateRole fills them.
    /// </summary>
    private RoleGroup[] roleGroups = new RoleGroup[4];

    /// <summary>
    /// Sprite names used by RefreshSlotPlayerState: index 0 for cancel and look-on, 1 for ready, 2
    /// for master.
    /// </summary>
    private readonly string[] m_roomPlayerState = new string[3]{"Empty","Readyhead","Master"}; //玩家房间状态

    /// <summary>
    /// OnGameObjectLoadFinish appends to the list stored under an asset's name. The key must
    /// already exist, because the dictionary indexer throws KeyNotFoundException for a missing key.
    /// </summary>
    private Dictionary<string, List<GameObject>> assetTable = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Filled once in Awake. Bubbles that appear later, or that are inactive at that moment, are
    /// not included.
    /// </summary>
    private ChatRoomBubble[] m_BubblePosGroup;

    //队长和队友头像大小  
    Vector3 m_OneSize = new Vector3(14, 14, 1);
    Vector3 m_OtherSize = new Vector3(20, 14, 1);

    void Awake()
    {       
        m_RoomData = DataShortcut.M_RoomData;
        // A difficulty picked in the revert panel is forwarded as a ROOM_REVERT_SELECT event
        // through ClickReverSelect.
        revertPanel.diffSelect += ClickReverSelect;

        // FindObjectsOfType searches the whole scene and returns only active objects.
        m_BubblePosGroup = GameObject.FindObjectsOfType<ChatRoomBubble>();
    }

    /// <summary>
    /// Searches the cached bubbles in order and returns the transform of the first one whose slot
    /// matches, or null when none matches.
    /// </summary>
    Transform GetBubbleBySlot(byte slot)
    {
        ChatRoomBubble obj = System.Array.Find<ChatRoomBubble>(m_BubblePosGroup, (a) =>
        {
            return a.GetSlot() == slot;
        });
        if (obj != null) { return obj.transform; }
        return null;
    }

    // Use this for initialization  未延迟加载
    IEnumerator Start()
    {
        // Passes this view as the event argument so listeners can hold a reference to it. The
        // yield then lets the coroutine end on the next frame.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_VIEW_OPEN, this);
        yield return 1;
    }

    void OnDestroy()
    {
        // Roles are deleted before the close event fires, so listeners never see live role groups
        // for a closed view.
        deleteAllRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_VIEW_CLOSE, this);

    }

    /// <summary>
    /// Hands every entry to RoleFactory.DeleteRole as it is, null entries included, and leaves the
    /// array entries unchanged afterwards.
    /// </summary>
    public void deleteAllRole()
    {
        for (int i = 0; i < roleGroups.Length; i++)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroups[i]);
        }
    }

    void LateUpdate()
    {
        //class Waiting ignore send user connection init msg by ClientSocket
        if (m_PanelWaiting != null)
        {
            // Repeated every frame rather than once, so the socket receives the panel again each
            // frame.
            Singleton<ClientSocket>.instance.SwitchWaiting(m_PanelWaiting);
        }
    }

    void OpenToolDlg()//挂载方法
    {
        if (m_panelTool != null)
        {
            // SendMessage with no options requires a receiver, so Unity logs an error if nothing
            // on the panel handles OnStart.
            m_panelTool.SendMessage("OnStart");
        }
    }

    public void RefreshRenameButton(bool isMaster)
    {
        m_RenameButton.SetActive(isMaster);
    }

    public void RefreshRoomNum(int roomNum)
    {
        m_RoomNum.text = roomNum.ToString();
    }
    //标题换行
    public void RefreshRoomName(string roomName)
    {
        m_RoomName.text = roomName;
        // Restarts or stops the scrolling for the new text's width.
        TweenTitle(m_RoomName);
    }
    /// <summary>
    /// Scrolls a label like a marquee when it is wider than its clipping panel, and otherwise stops
    /// the tween and centres the label at x 0. Example: with a clip width of 200 and a label width
    /// of 300, the label scrolls from x 250 to x -250 and the duration is (abs(250 - 300) + 200) /
    /// 40 = 6.25 seconds.
    /// </summary>
    private void TweenTitle(UILabel label)
    {
        // Measures the label relative to its parent, and reads the clip width from the z part of
        // the panel's clipRange.
        Bounds tiBs = NGUIMath.CalculateRelativeWidgetBounds(label.transform.parent, label.transform);
        float clipWidth = UIPanel.Find(label.transform).clipRange.z;
        TweenPosition tiTween = label.GetComponent<TweenPosition>();
        if (tiTween != null)
        {
            // A width about equal to the clip width is handled like a narrower label and does not
            // scroll.
            if (!Mathf.Approximately(tiBs.size.x, clipWidth))
            {
                if (tiBs.size.x > clipWidth)
                {
                    tiTween.from = new Vector3((clipWidth + tiBs.size.x) / 2, tiTween.from.y, tiTween.from.z);
                    tiTween.to = new Vector3(-(clipWidth + tiBs.size.x) / 2, tiTween.to.y, tiTween.to.z);
                    tiTween.duration = Mathf.Abs((Mathf.Abs(tiTween.from.x - tiBs.size.x) + clipWidth) / 40);
                    tiTween.enabled = true;
                    tiBs = NGUIMath.CalculateRelativeWidgetBounds(label.transform.parent, label.transform);
                }
                else
                {
                    tiTween.enabled = false;
                    // Keeps the tween's y and z so the label stays on its row when it is centred.
                    label.transform.localPosition = new Vector3(0, tiTween.from.y, tiTween.from.z);
                }
            }
            else
            {
                tiTween.enabled = false;
                label.transform.localPosition = new Vector3(0, tiTween.from.y, tiTween.from.z);
            }
        }
    }

    /// <summary>
    /// 显示进入动画
    /// </summary>
    private int[] personItemCode = new int[4];
	/// <summary>
	/// When this field is null, every one-year method returns at once. The loop, end and count
	/// fields are used without their own null checks.
	/// </summary>
	[SerializeField]
	private GameObject m_OneYearAnimBegin;
    [SerializeField]
    private GameObject m_OneYearAnimLoop;    
	[SerializeField]
	private GameObject m_OneYearAnimEnd;
    [SerializeField]
    private UILabel m_OneYearRewardCountLabel;
    /// <summary>
    /// Fires the chat-bubble event with the slot as an int, stores the entrance item, and hides the
    /// main avatar. It then either plays the entrance effects and delays the motion, or starts the
    /// motion at once when no entrance item is equipped.
    /// </summary>
    public void UpdateRoleEntranceAndMusic(byte slot, UserDetail detail)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, (int)slot);

        int itemCode = detail.GetDressItemCodeByType(DressUpType.EntryRoom);
        // Stores the latest entrance item for this slot so a pending PlayMotion can tell whether a
        // newer entrance has replaced it.
        personItemCode[slot] = itemCode;
        roleGroups[slot].SetAvatarInvisible(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        if(itemCode!=0){
            List<DirectInfo> directs = Singleton<DirectModel>.instance.GetDirectListByType(itemCode,DirectModel.DirectType.RoomEffect);
            //播放特效时间
            float maxEffectTime = 0f;
            for(int i=0;i<directs.Count;i++){
                // param2 has the form "time;yOffset", and any missing part stays 0. For example
                // "1.5;0.3" gives a time of 1.5 and an offset of 0.3. float.Parse uses the current
                // culture and throws on text that is not a number.
                string[] args = directs[i].param2.Split(';');
                float yOffset = 0;
                float effectTime = 0;

                if(args.Length>0){
                    effectTime = float.Parse(args[0]);
                }
                if(args.Length>1){
                    yOffset = float.Parse(args[1]);
                }
                // Keeps the longest effect time, so the entrance motion starts only after every
                // effect has had its full time.
                if(maxEffectTime<effectTime){
                    maxEffectTime = effectTime;
                }
                roleGroups[slot].PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH,directs[i].param,yOffset,effectTime,RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            }
            // The sound system is keyed by the same item code as the effects.
            StartCoroutine(PlayMotion(slot,itemCode,maxEffectTime));
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(itemCode);
        }else{
            roleGroups[slot].StartPlayMotion();
        }
    }

    /// <summary>
    /// Waits for the effect time and then plays the entrance only if the slot still holds the same
    /// item code. Example: if slot 1 queues item A for 3 seconds and then gets item B, the check
    /// after 3 seconds finds B, so A is dropped.
    /// </summary>
    private IEnumerator PlayMotion(int slot,int itemCode,float eventTime){
        yield return new WaitForSeconds(eventTime);
        if(personItemCode[slot] == itemCode){
            roleGroups[slot].PlayEntranceMotion(itemCode);
            roleGroups[slot].StartPlayMotion();
        }
    }

    /// <summary>
    /// 刷新点击区域新增角色换位置功能
    /// </summary>
    /// <param name="oldSlot"></param>
    /// <param name="newSlot"></param>
    public void ChangeRoleGroup(byte oldSlot, byte newSlot)
    {
        if (oldSlot < roleGroups.Length && newSlot < roleGroups.Length)
        {
            RoleGroup temp = roleGroups[oldSlot];
            roleGroups[oldSlot] = roleGroups[newSlot];
            roleGroups[newSlot] = temp;

            ResetSlot(oldSlot);
            ResetSlot(newSlot);
            UpdateGroupInfo(oldSlot);
            UpdateGroupInfo(newSlot);
        }
    }

    /// <summary>
    /// Puts the slot's ring picture back under its home parent and hides it, so UpdateGroupInfo
    /// starts from a known state. The slot is not bounds-checked.
    /// </summary>
    void ResetSlot(byte slot)
    {
        m_RingPic[slot].transform.parent = m_RingPicParent[slot];
        m_RingPic[slot].gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the slot as in use or open depending on whether it holds a role. For an occupied slot
    /// it then places the role and restores its marker, click callback, baby UI and ring picture.
    /// </summary>
    void UpdateGroupInfo(byte slot)
    {
        RefreshSlotState(slot, roleGroups[slot] != null ? SLOT_STATE.SLOT_USER : SLOT_STATE.SLOT_OPEN);
        if (roleGroups[slot] != null)
        {
            RoleGroup pRoleGoup = roleGroups[slot];
            pRoleGoup.transform.position = posRole[slot];
            pRoleGoup.transform.rotation = Quaternion.Euler(m_RotRole[slot]);
            pRoleGoup.SetUIMarkerInfo(LayerMask.NameToLayer("3D"), posRole[slot] + m_HeadOffset.position);
            pRoleGoup.SetAvatarClickCallback(OnRoleGroupClick);
            RoomData roomData = DataShortcut.M_RoomData;
            pRoleGoup.ChangeBabyUITo2D(m_HeadNode, true);
            pRoleGoup.HideBaby(roomData.HasChangeMode(slot));

            // An occupied slot is expected to have a UserDetail, because the result is used
            // without a null check.
            UserDetail detail = roomData.GetUserDetailBySlot(slot);
            // The ring is shown only when the couple state is ING and the ring level is from 0 up
            // to the model's maximum level.
            bool showRingPic = detail.GetCoupleState() == (byte)(RingState.ING) && detail.ringLevel >= 0 && !(detail.ringLevel > Singleton<RingModel>.instance.GetMaxLevel());

            m_RingPic[slot].gameObject.SetActive(showRingPic);
            if (showRingPic)
            {
                // The level is padded to two digits for the sprite name, so level 3 becomes "03"
                // and level 12 stays "12".
                m_RingPic[slot].spriteName = detail.ringLevel.ToString().PadLeft(2, '0');
                roleGroups[slot].AddRingPic(m_RingPic[slot].transform);
            }
        }
    }

    /// <summary>
    /// 增加角色
    /// </summary>
    /// <param name="slot"></param>
    public void UpdateRole(byte slot)
    {
        if(slot >= roleGroups.Length){ return;}

        RoomData roomData = DataShortcut.M_RoomData;
        // When no main role info exists for the slot, the whole update is skipped and the slot is
        // left as it was.
        RoleInfo mainRole = roomData.CreateRoleInfoBySlot(slot);
        RoleInfo secondRole = roomData.CreateRoleInfo2BySlot(slot);

        if (mainRole != null)
        {
            int direct = roomData.GetDirectId(slot);

            // A group is created only for an empty slot, and only then does the entrance play. An
            // existing group just swaps its main avatar, so refreshing a player does not replay
            // the entrance.
            if (roleGroups[slot] == null)
            {
                roleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(mainRole, false, roleShowRule);
                roleGroups[slot].ChangeLayer("3D");
                roleGroups[slot].SetHideLayer("Background");
                roleGroups[slot].Update2DUIPos_Room(m_HeadNode);
                UpdateRoleEntranceAndMusic(slot, roomData.GetUserDetailBySlot(slot));
            }
            else
            {
                roleGroups[slot].ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, mainRole.M_MainAvatar);
            }

            roleGroups[slot].SetUIMarkerInfo(LayerMask.NameToLayer("3D"), posRole[slot] + m_HeadOffset.position);
            bool isInvitedRide = roomData.IsInvitedRide(slot);
            // If the player is not riding, the second role is removed. If they ride their own
            // mount, the second role is added when it exists. If they were invited onto a ride,
            // the inviter's slot is refreshed through this same method instead.
            if (!roomData.IsRideState(slot))
            {
                roleGroups[slot].RemoveRole2();
            }
            else
            {
                if (!isInvitedRide)
                {
                    if (secondRole != null)
                    {
                        roleGroups[slot].AddRole2(secondRole);
                    }
                }
                else
                {
                    byte userSlot = roomData.RideInviterSlot(slot);
                    UpdateRole(userSlot);
                }
            }
            // The ride arrays are bounds-checked here, while m_RingPic below is indexed directly.
            if (m_TogetherRide.Length > (slot))
            {
                m_TogetherRide[slot].SetActive(isInvitedRide);
            }

            bool isTogetherRide = roomData.IsTogetherRide(slot);
            if (m_TogetherRideCancel.Length > slot)
            {
                m_TogetherRideCancel[slot].SetActive(isTogetherRide);
            }

            roleGroups[slot].transform.position = posRole[slot];
            roleGroups[slot].transform.rotation = Quaternion.Euler(m_RotRole[slot]);
            roleGroups[slot].name += slot;
            roleGroups[slot].SetAvatarClickCallback(OnRoleGroupClick);
            roleGroups[slot].HideBaby(roomData.HasChangeMode(slot));
            // Plays the fixed motion whose ID room data holds for this slot.
            roleGroups[slot].PlayFixedMotionByID(direct);

            UserDetail detail = roomData.GetUserDetailBySlot(slot);
            // Uses the same ring rule as UpdateGroupInfo: couple state ING and a ring level from 0
            // up to the maximum.
            if ((detail.GetCoupleState() == (byte)(RingState.ING)) && detail.ringLevel >= 0 && detail.ringLevel <= Singleton<RingModel>.instance.GetMaxLevel())
            {
                m_RingPic[slot].gameObject.SetActive(true);
                m_RingPic[slot].spriteName = detail.ringLevel.ToString().PadLeft(2, '0');
                roleGroups[slot].AddRingPic(m_RingPic[slot].transform);
            }
            else
            {
                m_RingPic[slot].gameObject.SetActive(false);
            }
            RefreshSlotState(slot, SLOT_STATE.SLOT_USER);
        }
    }

    /// <summary>
    /// 增加宝宝
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="babyDetail"></param>
    public void UpdateBaby(int slot, BabyDetail babyDetail)
    {
        if (slot < roleGroups.Length && roleGroups[slot] != null)
        {
            roleGroups[slot].AddBaby(babyDetail);
            roleGroups[slot].ChangeBabyUITo2D(m_HeadNode, true);
        }
    }

    /// <summary>
    /// Same guard as UpdateBaby: out-of-range or empty slots are skipped.
    /// </summary>
    public void UpdateBadge(int slot, List<int> badges) {

        if (slot < roleGroups.Length && roleGroups[slot] != null) {
            roleGroups[slot].SetMainRoleBadges(badges);
        }

    }

    /// <summary>
    /// 删除角色，并提示玩家文本
    /// </summary>
    /// <param name="slot"></param>
    public void RemoveRole(int slot)
    {
        if (slot < m_RoomData.M_RoomSlotNum)
        {
            m_RingPic[slot].transform.parent = m_RingPicParent[slot];
            m_RingPic[slot].gameObject.SetActive(false);
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroups[slot]);
            RefreshSlotState(slot, SLOT_STATE.SLOT_OPEN);
            RemoveRoleSlot(slot);
            RefreshSlotPlayerState(slot, RoomUserState.IsCancel);
            SetRevertIcon(false, slot);
            SetTeamLights(slot, -1);

            if (m_TogetherRide.Length > slot && (m_TogetherRide[slot] != null))
            {
                m_TogetherRide[slot].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sent as the click callback for every role group, so clicking a player model raises
    /// ONCLICK_PLAYER_MODEL with that group.
    /// </summary>
    protected void OnRoleGroupClick(RoleGroup roleGroup)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONCLICK_PLAYER_MODEL, roleGroup);
    }

    /// <summary>
    /// 玩家自己详细信息弹窗
    /// </summary>
    public void SelfDetailOpen()
    {
        m_SelfDetailPanel.Open();
    }

    /// <summary>
    /// 表情动作回调函数
    /// </summary>
    /// <param name="asset"></param>
    void OnGameObjectLoadFinish(GameObject asset, object[] args){
        GameObject pinstance = UnityEngine.Object.Instantiate(asset) as GameObject;
        assetTable[asset.name].Add(pinstance);

        List<object> messageObj = new List<object>();

        messageObj.Add(pinstance);
        messageObj.Add(asset.name);
        messageObj.AddRange(args);
        SendMessage((string)args[0], messageObj.ToArray());
    }

    [SerializeField]
    private GameObject m_BagPanel;
    #region 房间按钮状态刷新
    /// <summary>
    /// 根据自己在房间的状态刷新自己的界面按钮
    /// </summary>
    /// <param name="curState"></param>
    public void RefreshSelfButtons(RoomUserState curState)
    {
        if (curState == RoomUserState.IsLookOn)
        {
            m_BtnStart.SetActive(false);
            m_BtnReady.SetActive(false);
            m_BtnCancel.SetActive(false);
        }
        else
        {
            m_BtnStart.SetActive(curState == RoomUserState.IsMaster);
            m_BtnReady.SetActive(curState == RoomUserState.IsCancel);
            m_BtnCancel.SetActive(curState == RoomUserState.IsReady);
        }
    }

    void StartGame()
    {
        Singleton<LogManager>.instance.DebugLogError("StartGame");
        // A new-player room goes straight to the guide game state instead of asking to start a
        // normal game.
        if (ModelLocator.getInstance.byIsNewPlayerRoom){
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateGuideGame);
        }else{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_START_GAME_CLICK);
        }
    }

    void ReadyCancelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_READY_CLICK);
    }

    void LeaveRoomToLobby(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLobby);
    }

    void LeaveRoomToCommunityHall(GameObject obj)
    {
        SceneEnterParams enterParams = new SceneEnterParams();
        // Enters the community state with scene ID 0.
        enterParams.EnterRoom(0, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, enterParams);
    }

    void LeaveRoomToInterActiveCommunity(GameObject obj)
    {
        // 社群大厅和游戏大厅独用 同一个request
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_CLEAR_PWD);
        SceneEnterParams enterParams = new SceneEnterParams();
        // Uses the scene ID currently held in the interactive community data.
        enterParams.EnterRoom(DataShortcut.M_InterActiveCommunityData.M_SceneId, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, enterParams);
    }

    /// <summary>
    /// 服务器踢出房间 返回上一个场景（服务器返回：Master关房，服务器解散... 等）
    /// </summary>
    public void RefreshBeBaned()
    {
        // The prompt stays up for 2 seconds in BanOutRoom before the scene goes back.
        StartCoroutine(BanOutRoom());
    }
    IEnumerator BanOutRoom()
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_233], -250f);
        yield return new WaitForSeconds(2.0f);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
    }

    /// <summary>
    /// 设置队伍灯光信息
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="team"></param>
    public void SetTeamLights(int slot,int team)
    {
        if (slot < m_TeamsLights.Length)
        {
            if (team < 0)
            {
                m_TeamsLights[slot].SetActive(false);
            }
            else
            {
                m_TeamsLights[slot].SetActive(true);
                m_TeamRedLights[slot].SetActive(team == 0);
                m_TeamBlueLights[slot].SetActive(team == 1);
            }
        }
    }

    /// <summary>
    /// 队伍按钮显示刷新
    /// </summary>
    /// <param name="state"></param>
    public void SetTeamBtnActive(bool state)
    {
        buttonChangeTeam.gameObject.SetActive(state);
    }

    /// <summary>
    /// 换队
    /// </summary>
    /// <param name="curTeam"></param>
    public void ChangeTeamSprite(int curTeam)
    {
        // activeInHierarchy is also false when a parent is inactive, and activating only the
        // button does not change that.
        if (!buttonChangeTeam.gameObject.activeInHierarchy)
        {
            SetTeamBtnActive(true);
        }
        // The team number is appended to the sprite name, so team 1 gives "Icon_DuiWu_1".
        buttonChangeTeam.spriteName = "Icon_DuiWu_" + curTeam;
    }
    void ClickChangeTeam()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICK_TEAM_CHANGE);
    }

    /// <summary>
    /// 改单人难度（房间按钮上 UI）
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="diff"></param>
    public void ChangeRevertIcon(int slot, int diff)
    {
        if (slot < playDiffIcon.Length)
        {
            playDiffIcon[slot].alpha = diff < 1 ? 0 : 1;
            playDiffIcon[slot].spriteName = diff < 1 ? string.Empty : "revert" + diff;
        }
    }

    /// <summary>
    /// 角色【区域难度切换 按钮图标显示状态】
    /// </summary>
    /// <param name="state"></param>
    /// <param name="slot"></param>
    public void SetRevertIcon(bool state, int slot)
    {
        if (slot < playDiffIcon.Length)
        {
            playDiffIcon[slot].alpha = state ? 1 : 0;
        }
    }

    /// <summary>
    /// 刷新（开启关闭）区域难度选择显示的状态（图标区域难度文本）
    /// </summary>
    /// <param name="state"></param>
	public void RefreshRevertIconState(bool state)
    {
        int i;
        // Applies one alpha to every slot's difficulty icon at once.
        for (i = 0; i < playDiffIcon.Length; i++)
        {
            UISprite tmp = playDiffIcon[i];
            tmp.alpha = state ? 1 : 0;
        }
    }
    //房间难度切换
    /// <summary>
    /// 刷新区域难度按钮窗口显示状态
    /// </summary>
    /// <param name="state"></param>
    public void SetRevertPanelState(bool state)
    {
        revertPanel.gameObject.SetActive(state);
    }

    public void RefreshRevertPanelContent(int diff)
    {
        // The panel is rebuilt only when the difficulty it shows differs from the new one, always
        // with 0 as the first argument.
        if (revertPanel.GetShowRevertDiff() != diff)
        {
            revertPanel.ShowContent(0, diff);
        }
    }

    public void ClickReverSelect(int diff)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_REVERT_SELECT, diff);
    }
    #endregion

    #region 旁观
    void OnLookOnOpen()
    {
        m_LookonPopup.Open();
    }

    /// <summary>
    /// 房间显示房间旁观人数
    /// </summary>
    /// <param name="text"></param>
    public void RefreshLookOnLabel(string text)
    {
        m_LookOnNumLabel.text = text;
    }
    #endregion

    void RoomSettingClick()
    {
        // Only the room master opens settings; for anyone else the click does nothing.
        if (m_RoomData.SelfIsRoomMaster())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_INIT_SETTING_VIEW);
        }
    }

    public void OpenRoomSettingView()
    {
        m_RoomSettingView.gameObject.SetActive(true);     
    }

    public void SongStarRewarResult(int resultCode, byte rewardIndex)
    {
        // Result codes 0 to 3 pick the prompt in this order, and codes of 4 or more show no
        // prompt. Only code 0 passes the reward index on to the settings view.
        LanguageKey[] resultKeys = new LanguageKey[]{
            LanguageKey.LANGUUAGE_KEY_250,
            LanguageKey.LANGUUAGE_KEY_252,
            LanguageKey.LANGUUAGE_KEY_253,
            LanguageKey.LANGUUAGE_KEY_254
        };
        if (resultCode < resultKeys.Length)
        {
            PromptDlg.getInstance.initSimple(resultKeys[resultCode], -250f);
        }
        if (resultCode == 0)
        {
            m_RoomSettingView.GetSongRewardResult(rewardIndex);
        }
    }


    #region 地图和歌曲
    /// <summary>
    /// 房间MAP图
    /// </summary>
    /// <param name="mapID"></param>
    /// <param name="isRand"></param>
    public void RefreshMap(int mapID, bool isRand)
    {   
        m_MapSprite.spriteName = isRand ? "0" : (mapID+1).ToString();       
        if (isRand)
        {
            m_MapLabel.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_SENCE_NAME_7];
        }
        else
        {
            m_MapLabel.text = UserMgr.getInstance.languageReader[m_MapNames[mapID]];
        }
    }
    /// <summary>
    /// 房间歌曲选哪个
    /// </summary>
    /// <param name="songName"></param>
    /// <param name="isRandom"></param>
    public void RefreshSongWidget(string songName, byte isRandom)
    {
        string resultSongName = string.Empty;
				// Value 0 shows the given song name and values 1 to 4 show localized text. Any
				// other value leaves the label empty, and the marquee then runs on the new text.
				switch (isRandom) { //0.农场之舞、1.随机歌曲、2.随机模式、3.随机难度、4.随机星级
            case 0:
                resultSongName = songName;
                break;
            case 1:
						resultSongName = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP1]; //开启随机歌曲后、显示 UI --> “随机歌曲”
                break;
            case 2:
						resultSongName = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP2];
                break;
            case 3:
						resultSongName = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP3];
                break;
            case 4:
						resultSongName = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP4];
                break;
        }

        m_SongName.text = resultSongName;
        TweenTitle(m_SongName);
    }
    /// <summary>
    /// 模式UI上的显示
    /// </summary>
    public virtual void RefreshModeWidget(DANCE_MODE mode)
    {
        // The mode's byte value is appended, so a mode with value 3 gives sprite "Mode3".
        m_ModeSprite.spriteName = "Mode" + (byte)mode;
    }
    #endregion

    /// <summary>
    /// 刷新背景
    /// </summary>
    public void RefreshScene(ROOM_TYPE roomtype)
    {
        m_RoomScene.RefreshScene(roomtype,0,null);
    }
    #region slot
    /// <summary>
    /// 刷新玩家位置状态
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="slotState"></param>
    public void RefreshSlotState(int slot, SLOT_STATE slotState)
    {
        // SLOT_USER hides both the open and the closed marker, because neither comparison matches
        // it.
        m_OpenSlots[slot].SetActive(slotState == SLOT_STATE.SLOT_OPEN);
        m_CloseSlots[slot].SetActive(slotState == SLOT_STATE.SLOT_CLOSE);
    }

    /// <summary>
    /// 角色删除 slot 打开
    /// </summary>
    /// <param name="slot"></param>
    public void RemoveRoleSlot(int slot)
    {
        RefreshSlotState(slot, SLOT_STATE.SLOT_OPEN);
    }

    /// <summary>
    /// 房间关边slot
    /// </summary>
    /// <param name="clickObject"></param>
    protected virtual void CloseSlot(GameObject clickObject)
    {
        // The slot is read from the clicked object's name after its first three characters and is
        // 1-based, so a trailing "2" gives index 1. byte.Parse throws on anything that is not a
        // number, and a parsed 0 wraps to 255 under the default unchecked conversion.
        byte sendIndex = (byte)(byte.Parse(clickObject.name.Substring(3))-1);
        int mySlot = DataShortcut.M_RoomData.GetMySlot();
        // The master gets the menu for the empty slot, while other players ask to move into it.
        if (DataShortcut.M_RoomData.isMaster(mySlot))
        {
            ShowEmptySlot(sendIndex, false);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, sendIndex, true);
        }
    }

    protected virtual void OpenSlot(GameObject clickObject)
    {
        // Same as CloseSlot, but the name prefix is two characters long and the menu is flagged as
        // an open slot.
        byte sendIndex = (byte)(byte.Parse(clickObject.name.Substring(2))-1);
        int mySlot = DataShortcut.M_RoomData.GetMySlot();
        if (DataShortcut.M_RoomData.isMaster(mySlot))
        {
            ShowEmptySlot(sendIndex,true);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, sendIndex, true);
        }
    }

    /// <summary>
    /// 空位置弹出信息查看
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="isOpenSlot"></param>
    private void ShowEmptySlot(byte slot,bool isOpenSlot)
    {
        // The menu is activated for any slot, but only slots 0 to 3 move it into place.
        playinfoMenu.gameObject.SetActive(true);
        if(slot < playerinfomenuPos.Length)
            playinfoMenu.SetPos(slot, playerinfomenuPos[slot], true, isOpenSlot);
    }
    #endregion

    /// <summary>
    /// 刷新房间状态
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="state"></param>
    public void RefreshSlotPlayerState(int slot, RoomUserState state)
    {
        // Both the cancel and look-on states use the "Empty" sprite, and other states keep the
        // previous sprite. MakePixelPerfect then resizes the icon to the sprite's native size.
        UISprite icon = m_IconGamePlay[slot];
        switch ((RoomUserState)state)
        {
            case RoomUserState.IsCancel:
                icon.spriteName = m_roomPlayerState[0];
                break;
            case RoomUserState.IsReady: //准备
                icon.spriteName = m_roomPlayerState[1];
                break;
            case RoomUserState.IsMaster: //队长
                icon.spriteName = m_roomPlayerState[2];
                break;
            case RoomUserState.IsLookOn: //旁观
                icon.spriteName = m_roomPlayerState[0];
                break;
            default:
                break;
        }
        icon.MakePixelPerfect();
    }

    /// <summary>
    /// 刷新玩家菜单
    /// </summary>
    /// <param name="slot"></param>
    public void RefreshPlayerMenu(int slot)
    {
        playinfoMenu.gameObject.SetActive(true);

        // Both flags are false for an occupied slot, unlike the empty-slot menu.
        if(slot < playerinfomenuPos.Length)
        playinfoMenu.SetPos(slot, playerinfomenuPos[slot], false, false);
    }

    /// <summary>
    /// 刷新菜单
    /// </summary>
    /// <param name="state"></param>
    public void RefreshMenuWidget(PlayerMenuState state)
    {
        playinfoMenu.RefreshMenuWidget(state);
    }

    /// <summary>
    /// 设置菜单玩家索引
    /// </summary>
    /// <param name="userIndex"></param>
    /// <param name="gsCode"></param>
    public void SetMenuUserIndex(int userIndex, int gsCode)
    {
        playinfoMenu.SetUserIndex(userIndex, gsCode);
    }
#region 邀请好友
    /// <summary>
    /// 刷新邀请按钮
    /// </summary>
    /// <param name="state"></param>
    public void RefreshInviteBtn(bool state)
    {   
        // When no invite button is assigned, this call has no effect.
        if(m_InvitedBtn!=null)
        m_InvitedBtn.SetActive(state);
    }

    /// <summary>
    /// 弹出邀请界面
    /// </summary>
    public void PopupInvite()
    {
        if (m_FamilyInvite != null)
        {
            m_FamilyInvite.Open();
        }
    }
#endregion
#region 1周年
    /// <summary>
    /// Resets all the one-year pieces and sets the label, so a count of 5 shows "x5". It then plays
    /// the begin animation and, after that effect's duration, calls OnOneYearAnimBeginEnd to switch
    /// to the loop.
    /// </summary>
    public void ShowOneYearButton(int count)
    {
		if(m_OneYearAnimBegin == null)
			return;
        
	    HideOneYearButton();
        m_OneYearRewardCountLabel.text = "x" + count.ToString();
	    m_OneYearRewardCountLabel.gameObject.SetActive(true);
        m_OneYearAnimBegin.SetActive(true);
        float tempTime=EffectDuration.GetEffectDuration(m_OneYearAnimBegin);
        // Invoke finds its target by name string, so renaming OnOneYearAnimBeginEnd would silently
        // stop the loop from starting.
        Invoke("OnOneYearAnimBeginEnd", tempTime);
    }

    public void HideOneYearButton()
    {
		if(m_OneYearAnimBegin == null)
			return;
        m_OneYearAnimBegin.SetActive(false);
        m_OneYearAnimLoop.SetActive(false);
        m_OneYearAnimEnd.SetActive(false);
        m_OneYearRewardCountLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces the loop with the end animation. After that animation's duration,
    /// OnOneYearAnimEndEnd hides everything and raises the reward event.
    /// </summary>
    public void ShowOneYearButtonClose()
    {
		if(m_OneYearAnimBegin == null)
			return;
        m_OneYearAnimLoop.SetActive(false);
        m_OneYearAnimEnd.SetActive(true);

        float tempTime=EffectDuration.GetEffectDuration(m_OneYearAnimEnd);
        Invoke("OnOneYearAnimEndEnd", tempTime);
        
    }

    void OnOneYearAnimBeginEnd()
    {
		if(m_OneYearAnimBegin == null)
			return;
        m_OneYearAnimBegin.SetActive(false);
        m_OneYearAnimLoop.SetActive(true);
    }
    void OnOneYearAnimEndEnd()
    {
		if(m_OneYearAnimBegin == null)
			return;
        HideOneYearButton();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONE_YEAR_REWARD);
    }

    void OnOneYearRewardClicked()
   {
		if(m_OneYearAnimBegin == null)
			return;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONE_YEAR_REWARD_CLICKED);
   }

    #endregion
    public void SetChangeModelEffect(GameObject effect)
    {
        if (m_EffectParent == null)
        {
            return;
        }
        // The effect is moved to the Dialog1 layer before it is reparented. If no effect parent is
        // assigned, the effect is left untouched.
        CommonUtil.ChangeLayer(effect.transform, "Dialog1");

        effect.transform.parent = m_EffectParent;
        // Sets the local position to (1, 1, 1), not to zero.
        effect.transform.localPosition = Vector3.one;
        effect.transform.localScale = Vector3.one;
    }

    private void OnOpenBagView()
    {
        m_BagPanel.SetActive(true);
    }

    /// <summary>
    /// 一起滑行玩家按钮点击
    /// </summary>
    void OnTogetherRideCancelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_CLICK);
    }

	[SerializeField]
	private UISprite[] m_RingPic;
	[SerializeField]
	private Transform[] m_RingPicParent;
	[SerializeField]
	private Transform m_HeadNode; //bubble
	[SerializeField]
	private Transform m_HeadOffset;

    [SerializeField]
    private AudioSource m_AudioSound;
    [SerializeField]
    private GameObject[] m_TogetherRide;
    [SerializeField]
    private UISprite[] m_TogetherRideRole;
    [SerializeField]
    private GameObject[] m_TogetherRideCancel;

    [SerializeField]
    private Transform m_EffectParent;

    [SerializeField]
    private Popup m_FamilyInvite;

    [SerializeField]
    private Popup m_PopupRideComposite;

    public Transform EffectTransParent()
    {
         return m_EffectParent;
    }

    /// <summary>
    /// 展示滑行合体弹窗
    /// </summary>
    public void ShowRideCompositedDlg()
    {
        if (m_PopupRideComposite == null) { return; }
        m_PopupRideComposite.Open();
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect(byte sendSlot, byte targetSlot, int itemCode, string effectName, bool effectToTarget, float time)
    {
        if (m_EffectParent == null)
        {
            return;
        }
        effectControl = Singleton<ObjectCreateSystem>.instance.Play(effectName, ObjectPathConfig.GIFT_PATH, m_EffectParent, 30f, OnGiftAnimLoad, sendSlot, targetSlot, itemCode, effectToTarget, time);
    }

    /// <summary>
    /// Holds the control from the latest PlayEffect call. WaitForEffectOver unloads whichever
    /// control is stored here when its wait ends.
    /// </summary>
    private ObjectCreateControl effectControl;
    /// <summary>
    /// Unpacks the arguments in the order PlayEffect passed them, and each unboxing cast needs the
    /// exact type: byte, byte, int, bool, float. When the effect flies to its target, it aims the
    /// first tween in group 1 there before filling the text and sizing the background.
    /// </summary>
    private void OnGiftAnimLoad(GameObject instance, params object[] objs)
    {
        byte sendSlot = (byte)objs[0];
        byte targetSlot = (byte)objs[1];
        int itemCode = (int)objs[2];
        bool flag = (bool)objs[3];
        float eventTime = (float)objs[4];

        if (flag == true)
        {
            TweenPosition[] tweenPoss = instance.GetComponentsInChildren<TweenPosition>();
            TweenPosition tweenPos = null;
            for (int i = 0; i < tweenPoss.Length; i++)
            {
                if (tweenPoss[i].tweenGroup == 1)
                {
                    tweenPos = tweenPoss[i];
                    break;
                }
            }
            if (tweenPos != null)
            {
                // The target slot's head point is converted from the 3D layer's view to the
                // Dialog2 layer, then into the effect parent's local space with z set to 0.
                Vector3 resPos = CommonUtil.ConvertToTargetPos(LayerMask.NameToLayer("3D"), posRole[targetSlot] + m_HeadOffset.position * 0.5f, LayerMask.NameToLayer("Dialog2"));
                if (m_EffectParent == null)
                {
                    return;
                }
                Vector3 resEnd = m_EffectParent.transform.InverseTransformVector(resPos);

                tweenPos.to = new Vector3(resEnd.x, resEnd.y, 0);
            }
        }
        UILabel content = instance.GetComponentInChildren<UILabel>();
        if (content)
        {
            // Codes below 100000000 get 100000000 added for the gift lookup, so 2005 becomes
            // 100002005. The gift text then takes the sender's name as {0} and the target's name
            // as {1}.
            int tempItemCode = itemCode < 100000000 ? itemCode + 100000000 : itemCode;
            GiftModelInfo giftModelInfo = Singleton<GiftModel>.instance[tempItemCode];
            string effectContent = giftModelInfo.M_Content;
            RoomData roomData = DataShortcut.M_RoomData;
            string sUserName = roomData.GetNickName(sendSlot);
            string tUserName = roomData.GetNickName(targetSlot);
            string itemName = Singleton<ItemInformationManager>.instance[itemCode].itemName;
            effectContent = string.Format(effectContent, sUserName, tUserName);
            content.text = effectContent;

            Transform bg = instance.transform.FindChild("Content/Sprite");

            if (bg != null)
            {
                UISlicedSprite bgSprite = bg.GetComponent<UISlicedSprite>();
                if (bgSprite != null)
                {
                    // The background width is the text width plus 50. Adding (width - x, 0) sets x
                    // to that width and keeps y and z, so a text width of 120 gives 170.
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(content.transform.parent, content.transform);
                    float width = bounds.size.x + 50;
                    TweenScale tweenScale = bg.GetComponent<TweenScale>();
                    if (tweenScale != null)
                    {
                        tweenScale.to = new Vector3(width - tweenScale.to.x, 0) + tweenScale.to;
                    }
                    else
                    {
                        bgSprite.transform.localScale = new Vector3(width - bgSprite.transform.localScale.x, 0) + bgSprite.transform.localScale;
                    }
                }
            }
        }

        // The instance lives for the given time and is then removed by WaitForEffectOver.
        StartCoroutine(WaitForEffectOver(eventTime, instance));
    }

    /// <summary>
    /// After the wait it destroys the instance at once, unloads the stored effect control, and
    /// raises SEND_PRESENT_EFFECT_OVER.
    /// </summary>
    IEnumerator WaitForEffectOver(float time, GameObject go)
    {
        yield return new WaitForSeconds(time);
        GameObject.DestroyImmediate(go);
        effectControl.UnLoad();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_EFFECT_OVER);
    }
}
