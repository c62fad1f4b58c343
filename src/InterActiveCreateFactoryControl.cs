/*
 * Drives the avatars, NPCs and scene objects of a shared community scene in response to game
 * events. AddEvent routes server notifications and UI actions to handlers that read state from the
 * shared InterActiveCommunityData in `data` and ask `acn` to build, move, animate or remove
 * objects. OnInitView sets up collision layers, asks for other players' details in batches of up
 * to 20, and reports that loading is finished once every batch has been answered. OnUpdate ticks
 * colour countdowns and the role refresh about once a second, sends the player's own position on a
 * configured interval while sending is allowed, and watches a target's state during a walk-to-act.
 * Many handlers start coroutines on `acn` that wait frame by frame until a role object exists
 * before acting on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System.Text.RegularExpressions;

/// <summary>
/// Every handler takes a params object array and casts each slot by position. The sender must pass
/// values in exactly that order and of the cast type, because unboxing a boxed value to a different
/// type (for example, an int read as a uint) throws InvalidCastException.
/// </summary>
public class InterActiveCreateFactoryControl : BaseViewControl<InterActiveCreateFactoryView>
{
    public enum ObjectMotionTypeEnum
    {
        MotionCard,
        Toll,
    }

    /// <summary>
    /// Tells OnSyncMotion whether a motion card involves one player (Single, 0) or a pair (Double,
    /// 1). The handler reads the slot as an int and casts it to this enum.
    /// </summary>
    public enum MotionCardNumberEnum
    {
        Single,
        Double,
    }

    /// <summary>
    /// The member names must match the strings "Male_Male" and so on that MotionCardDoubleOperate
    /// builds from two genders, because Enum.Parse throws when no member matches. Each member's
    /// numeric value (Male_Male 0 to Female_Male 3) picks the ';'-separated segment of an action
    /// step, so reordering the members changes which animations are played.
    /// </summary>
    enum MulityMotionOrderInTableEnum
    {
        Male_Male,
        Female_Female,
        Male_Female,
        Female_Male,
    }

    /// <summary>
    /// The shared scene state that almost every handler reads and writes: players, motions, NPCs,
    /// toys, boxes and the view list.
    /// </summary>
    private InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;

    /// <summary>
    /// Seconds accumulated since the last one-second tick in OnUpdate. AddColourationList also sets
    /// it to 0 when it adds the first countdown, so the first tick measures from that moment.
    /// </summary>
    private float passtime;

    /// <summary>
    /// Set when ReleasTrigger starts loading the sphere trigger asset and cleared by UnloadTrigger.
    /// While it is set, another release of a sized toy is refused.
    /// </summary>
    private bool isTriggerLoading;

    /// <summary>
    /// Seconds since the last position sync request. It only advances while isCouldntSendReq is
    /// false.
    /// </summary>
    private float syncPassTime;

    protected override void OnInit()
    {

    }

    /// <summary>
    /// Binds each game event to its handler. Handlers registered here are also called directly,
    /// with positional arguments, from other methods in this class, so their argument order must
    /// stay the same for both kinds of caller.
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.INTERACTIVECREATEFACTORY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.INTERACTIVECREATEFACTORY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.INTERACTIVECREATEFACTORY_VIEW_CLOSE);

        // Each detail ack lowers the count of outstanding batch requests that
        // GetUserDetailsIntheScene sent.
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_USERDETAIL_ACK, OnUserDetailsAck);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_USER_POS_NTF, OnUserPosNTF);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_JUMP, OnSyncJump);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_USER_OUT_NTF, OnUserOutNTF);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_NPCOPER_NTF, OnNPCOperateNTF);

        // A change in the player count only triggers a full role rebuild; the new count is read
        // from the game settings again there.
        AddSingleViewEvent(GameEvent.GAMESETTING_REFRESH_PLAYER_COUNT, OnRefreshPlayerCnt);
        AddSingleViewEvent(GameEvent.GAMESETTING_REFRESH_PARTICLE, OnRefreshParticle);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FPS_CHECK, OnFPSCheck);

        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_OBJECT_APPEAR_ACK, OnObjectAppearAck);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_OBJECT_DISAPPEAR_ACK, OnObjectDisappearAck);

        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_REFRESH_CLICK, OnRefreshRoleGroup);
        // Fired by OnUpdate about once a second, and throttled again inside CreateRolesInScene.
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_AUTO_REFRESH, AutoRefresh);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_CHANGE_AVATAR_BROAD, OnChangeAvatarBroad);
        AddSingleViewEvent(GameEvent.BACKPACK_AVATAR_CHANGE, OnChangeSelfAvatar);

        //object motion
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_USER_MOTION, OnSyncMotion);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_TOGETHERRIDER, OnSyncTogetherRide);
        AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_PROPACTION_STATUS_CLEAR_NTF, OnClearStautsNtf);
        
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_APPEAR, onBoxAppear);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_DISAPPEAR, onBoxDisappear);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_CLICK, onBoxClick);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_PICKUP_MOTION, OnPickUp);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FIND_NPC, OnFindNpc);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_INVITE_PLAYER, OnFacilitiesInvitePlayer);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_REMOVE_PLAYER, OnFacilitiesRemovePlayer);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_PLAY_ACTION_CARD, OnPlayActionCardConfirm);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_MASTER_SENDMSG_LIMIT, OnSendMsgLimit);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOYCARD_CLICKED, ReleasTrigger);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_UNLOAD_RELEASETRIGGER, UnloadTrigger);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_REFRESH_PLAYER_SWIM_STATE, RefreshPlayerSwimState);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_TOY_APPEAR, OnToyAppear);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_TOY_DISAPPEAR, OnToyDisappear);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_TOY_OPERATION, OnToyOperation);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_USING_NTF, OnToyUsingNtf);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_OPERATION_NTF, OnToyOperationNtf);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_PLAYER_HIDE_START_NTF, OnMasterHideStartNtf);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_PLAYER_HIDE_END_NTF, OnMasterHideEndNtf);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_MOVE_TO_TARGETPOSITION_TO_PLAY_ACTION, MoveToTargetPosToPlayAction);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_IS_CLOSE_TO_PLAY_ACTION, IsCloseToPlayAction);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_APPEAR_FINISH, OnToyCreateFinish);
        AddSingleViewEvent(GameEvent.COMMUNITYQIYI_POINT_TRIGGER, onQiyiPointTrigger);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_PLAY_SPECIAL_ANIMATION, OnPlaySpecialMotion);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_CLEAR_VERTIGO_MOTION, OnClearVertigoMotion);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_MINIMAP_OPEN, MakeSigns);
        AddSingleViewEvent(GameEvent.MINIMAP_VIEW_CLOSE, UnLoadAllSigns);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FLYSTATUSNTF, OnFlyStatusNTF);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_MOVE_TO_NPC, MoveToNpc);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_COLOURATION, AddColourationList);
        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_USE_COLOURATION, UseColouration);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_RESET_PATH_DATA, ResetPathData);

        AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_UNEQUIP_HOST, OnUnequipHost);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_CLEAR_ALL, OnAllClear);

        // A scene reset runs OnInitView again, which rebuilds layers, roles and detail requests.
        AddCustomerEvent(GameEvent.INTERACTIVECOMMUNITY_RESET_INIT, OnInitView);

        // On a first entry, OnInitView skips building the local role, and it is built here when
        // the entrance finishes.
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH, CreateMyRole);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    /// <summary>
    /// Does nothing but log an error when `acn` is null. Otherwise it shows the view and then
    /// builds the scene in order: layers, own role, detail requests, role-creation and camera
    /// events, and adventure points.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            SetActive(true);

            // The "Player" and "NPC" layers must exist in the project; NameToLayer returns -1 for
            // a missing name.
            int self = LayerMask.NameToLayer("Player");
            int nonp = LayerMask.NameToLayer("NPC");

            // Turns off collisions between players, between players and NPCs, and between NPCs, so
            // that avatars can overlap or pass through each other.
            Physics.IgnoreLayerCollision(self, self);
            Physics.IgnoreLayerCollision(self, nonp);
            Physics.IgnoreLayerCollision(nonp, nonp);

            // On a first entry the own role is not built here; the ENTRANCE_FINISH event calls
            // CreateMyRole later.
            if (!DataShortcut.M_InterActiveCommunityData.IsFirstEnter)
            {
                CreateMyRole();
            }

            GetUserDetailsIntheScene();

            // The byte 0 and the local player's detail are passed on as they stand to the room
            // role-creation listeners.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CREATE_ROLE, (byte)0, DataShortcut.GetMyDatail());
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SETCAMERA, CameraMode.Follow);
            // Adventure points are loaded last, after the roles and the camera are set up.
            qiyiPointCreateAll();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActiveCreateFactory View Missing!");
        }
    }

    /// <summary>
    /// A full clear only runs Reset, which restores the held item, hides the view and deletes every
    /// role.
    /// </summary>
    void OnAllClear(params object[] objs)
    {
        Reset();
    }

    /// <summary>
    /// Requests details for every other player in the scene, 20 ids per request. m_sendCnt counts
    /// the requests sent. For example, 45 ids including the own uid leave 44 others, which go out
    /// as batches of 20, 20 and 4, so m_sendCnt becomes 3.
    /// </summary>
    private void GetUserDetailsIntheScene()
    {
        List<uint> idlist = data.GetPlayerIdList();

        List<uint> reqlist = new List<uint>();
        for (int i = 0; i < idlist.Count; i++)
        {
            if (idlist[i] != DataShortcut.M_InterActiveCommunityData.M_Uid)
            {
                reqlist.Add(idlist[i]);
            }

            // A batch is sent as soon as it reaches 20 ids, and a fresh list is started so the
            // sent list is not changed afterwards.
            if (reqlist.Count >= 20)
            {
                m_sendCnt++;
                InterActiveCommunityMsg.OnNewSceneUserDetailReq(data.M_ServerId, data.M_SceneId, reqlist);
                reqlist = new List<uint>();
            }
        }

        // Sends the last partial batch, if any ids are left over.
        if (reqlist.Count > 0)
        {
            m_sendCnt++;
            InterActiveCommunityMsg.OnNewSceneUserDetailReq(data.M_ServerId, data.M_SceneId, reqlist);
        }

        // With a single id, normally the own uid, no request goes out and no ack would ever
        // arrive, so the load is finished here: the scene is shown, the server is told, and the
        // task list is requested.
        if (idlist.Count == 1)
        {
            HideSceneLoad.ShowScene = true;
            InterActiveCommunityMsg.onFinishLoadReq(data.M_ServerId, data.M_SceneId, data.M_Uid);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_TASK_LIST_REQ);
        }
    }

    /// <summary>
    /// The number of detail requests still waiting for an ack. As a byte it holds values from 0 to
    /// 255.
    /// </summary>
    private byte m_sendCnt = 0;
    /// <summary>
    /// objs[0] is the list of ids that one request answered. They are removed from the pending list
    /// in data. When the last outstanding request is answered, the same three finishing steps run
    /// as in the single-id case.
    /// </summary>
    void OnUserDetailsAck(params object[] objs)
    {
        List<uint> recvList = (List<uint>)objs[0];
        m_sendCnt--;
        data.RemovePlayerLdList(recvList);
        if (m_sendCnt == 0)
        {
            HideSceneLoad.ShowScene = true;
            InterActiveCommunityMsg.onFinishLoadReq(data.M_ServerId, data.M_SceneId, data.M_Uid);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_TASK_LIST_REQ);
        }
    }

    /// <summary>
    /// Builds the local player's avatar at data.M_StartPos with zero rotation, applies its fly
    /// state, and then points the camera and the audio listener at it. CreateRole and ExtRoleCreate
    /// are not used for the own role.
    /// </summary>
    private void CreateMyRole(params object[] objs)
    {
        RoleInfo role = DataShortcut.M_UserData.GetMyRoleInfo(false);
        acn.CreateRole(data.GetPlayerCharacterInfo(data.M_Uid).GetUserDetail(), data.M_Uid, role, data.M_StartPos, Vector3.zero, DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow, data.GetPlayerCharacterInfo(data.M_Uid).M_colorType, true);
        acn.UpdateFlyRole(data.M_Uid, data.GetPlayerFlyStatus(data.M_Uid));
        acn.SetCameraTarget(data.M_Uid);
        acn.SetAudioListener(data.M_Uid);

        //断线重连Reset uiswitchbtton
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE);
    }

    /// <summary>
    /// Called directly with a uint uid from CreateRolesInScene and CreateRoles. It returns without
    /// building anything when the number of built roles has already reached the configured player
    /// count.
    /// </summary>
    void OnUserEnterNTF(params object[] objs)
    {
        if (!CheckCanCreateRole())
        {
            return;
        }

        uint uid = (uint)objs[0];
        CreateRole(uid);
    }

    /// <summary>
    /// After a role is built, replays whatever the player is already doing, so that a late-built
    /// avatar matches the others. It waits one frame per loop until acn has the role object.
    /// </summary>
    IEnumerator ExtRoleCreate(uint uid)
    {
        while (acn.GetPlayerBase(uid) == null)
        {
            // Yielding any plain object such as 1 resumes the coroutine on the next frame.
            yield return 1;
        }

        PlayerActionsInfo motionInfo = data.GetPlayerMotion(uid);
        if (motionInfo.M_ActionType == InteractAction.TogetherRide)
        {
            // In a shared ride only the origin player keeps an object; a rider who is not the
            // origin is shown as the second role on the origin's avatar, so its own object is
            // deleted.
            if (motionInfo.M_IsOrigin)
            {
                OnSyncTogetherRide(uid, motionInfo.M_SecondPlayerId);
            }
            else
            {
                acn.DeleteRole(uid);
            }
        }
        else if (motionInfo.M_ActionType == InteractAction.Facilities)
        {
            //设施
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OPERATE_ACK, motionInfo.M_Facilities, motionInfo.M_Slot, uid, FacilitiesOperateEnum.ENTER);
        }
        else if (motionInfo.M_ActionType == InteractAction.InteractionToy)
        {
            // Re-sends the toy operation so the avatar shows the same toy pose it already has in
            // data.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_OPERATION_NTF, uid, motionInfo.M_ToyID, motionInfo.M_toyOperateType);
        }
        else if (motionInfo.M_ActionType == InteractAction.SingleAction)
        {
            // Replays a solo card as a Single motion with no second player (uid 0).
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_USER_MOTION, uid,
            (int)motionInfo.M_ActionItemCode, MotionCardNumberEnum.Single, (uint)0);
        }
        else if (motionInfo.M_ActionType == InteractAction.CloseAction || motionInfo.M_ActionType == InteractAction.MultipleAction)
        {
            // Only the origin side of a pair replays the pair motion, so the shared animation is
            // not started twice.
            if (motionInfo.M_IsOrigin)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_USER_MOTION,
                uid, (int)motionInfo.M_ActionItemCode, MotionCardNumberEnum.Double, motionInfo.M_SecondPlayerId);
            }
        }
    }

    /// <summary>
    /// Does nothing when data has no RoleInfo for the uid. Otherwise it builds the avatar at the
    /// player's last known target position and rotation, applies the fly state, and starts
    /// ExtRoleCreate to replay the player's current action.
    /// </summary>
    private void CreateRole(uint uid)
    {
        PlayerCharacterInfo info = data.GetPlayerCharacterInfo(uid);
        RoleInfo role = data.GetRoleInfo(uid);
        if (role != null)
        {
            acn.CreateRole(info.GetUserDetail(), uid, role, info.M_TargetPos, info.M_Rotation, DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow, info.M_colorType);
            acn.UpdateFlyRole(uid, data.GetPlayerFlyStatus(uid));
            Singleton<LogManager>.instance.DebugLog("create:" + uid + "   :" + info.GetUserDetail().M_NickName);
            acn.StartCoroutine(ExtRoleCreate(uid));
        }
    }

    void OnUserOutNTF(params object[] objs)
    {
        // A leaving player's avatar is deleted at once; any data cleanup is left to data.
        uint uid = (uint)objs[0];
        acn.DeleteRole(uid);
    }

    #region picup
    /// <summary>
    /// objs[0] is the player uid and objs[1] says whether the item is being put down. The put-down
    /// animation is played with looping on and the pick-up animation without it, because isdown is
    /// also passed as PlayMotion's loop flag.
    /// </summary>
    void OnPickUp(params object[] objs)
    {
        uint playeruid = (uint)objs[0];
        bool isdown = (bool)objs[1];
        string pickupanim = "";
        if (isdown)
        {
            pickupanim = Singleton<CommunityGlobalManager>.instance.M_PickupDown;
        }
        else
        {
            pickupanim = Singleton<CommunityGlobalManager>.instance.M_PickupUp;
        }
        PlayMotion(playeruid, pickupanim, "", isdown);
    }
    #endregion

    void OnSyncJump(params object[] objs)
    {
        uint uid = (uint)objs[0];
        acn.OnSyncUserJump(uid);
    }

    /// <summary>
    /// A position update is applied only when data.CanSyncPos allows it for that uid. This keeps
    /// the server from moving players whose position this client is not supposed to update.
    /// </summary>
    void OnUserPosNTF(params object[] objs)
    {
        PlayerPosInfo posInfo = (PlayerPosInfo)objs[0];
        if (data.CanSyncPos(posInfo.M_Uid))
        {
            acn.OnSyncUserPosAndRotationOperate(posInfo);
        }
    }

    void OnNPCOperateNTF(params object[] objs)
    {
        PlayerPosInfo posInfo = (PlayerPosInfo)objs[0];
        acn.OnNPCPosAndRotationOperate(posInfo);
    }

    void OnChangeSelfAvatar(params object[] objs)
    {
    }

    /// <summary>
    /// 卸下角色手上的道具（手持道具）
    /// </summary>
    /// <param name="objs"></param>
    void OnUnequipHost(params object[] objs)
    {
        // UnEuipHost calls this directly right after removing the item from the player's
        // UserDetail.
        uint uid = (uint)objs[0];
        if (acn.GetPlayerBase(uid) != null && !DataShortcut.M_InterActiveCommunityData.GetRoleInfo(uid).HasHost())
        {
            //加判断，防止因玩家站地导致动作未复原
            acn.GetPlayerBase(uid).M_RoleGroup.GetMainRole1().ResetMotion();
        }
    }

    /// <summary>
    /// Rebuilds a player's look from their stored UserDetail. Nothing happens when the detail is
    /// null.
    /// </summary>
    void OnChangeAvatarBroad(params object[] objs)
    {
        uint uid = (uint)objs[0];
        UserDetail detail = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).GetUserDetail();
        byte localstate = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).M_colorType;
        if (detail != null)
        {
            PlayerActionsInfo info = data.GetPlayerMotion(uid);
            // A rider who is not the origin has no object of their own, so the look is refreshed
            // through the second role on the partner's avatar, found by M_SecondPlayerId.
            if (info.M_ActionType == InteractAction.TogetherRide && !info.M_IsOrigin)
            {
                acn.RefreshSecondPlayer(info.M_SecondPlayerId, detail.GetAvatarInfo(), DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow, DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).M_colorType);
            }
            else
            {
                acn.RefreshPlayer(uid, detail.GetAvatarInfo(), DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow, data.GetPlayerFlyStatus(uid), localstate);
            }

            // For the local player, the UI switch buttons are refreshed to match the new outfit.
            if (uid == data.M_Uid)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE);
            }
            // Rebuilding the look can move the name label, so label following is turned back on
            // after 0.5 seconds.
            RoleActionBase rolebase = acn.GetPlayerBase(uid);
            SetFollowState(rolebase);
        }
    }

    /// <summary>
    /// objs[1] is a byte; 1 means flying and any other value means not flying.
    /// </summary>
    void OnFlyStatusNTF(params object[] objs)
    {
        uint uid = (uint)objs[0];
        byte flystatus = (byte)objs[1];
        acn.UpdateFlyRole(uid, flystatus == 1);
        if (uid == data.M_Uid)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE);
        }
    }

    /// <summary>
    /// True while the number of built player roles is below the configured player count. For
    /// example, with a limit of 10 and 10 roles built, it returns false and no new role is made.
    /// </summary>
    private bool CheckCanCreateRole()
    {
        int playerCnt = DataShortcut.M_GetGameSettingData.M_PlayerCount;
        int baseCnt = acn.GetPlayerBases().Count;
        return baseCnt < playerCnt;
    }

    void OnRefreshPlayerCnt(params object[] objs)
    {
        // The new count is only logged; OnRefreshRoleGroup reads the limit from the settings
        // again.
        int playercnt = (int)objs[0];
        Singleton<LogManager>.instance.DebugLog("Set Player Count:" + playercnt);
        OnRefreshRoleGroup();
    }

    void OnRefreshParticle(params object[] objs)
    {
        bool show = (bool)objs[0];
        acn.SetAllParticleShow(show);
    }

    /// <summary>
    /// Builds the toy only when data knows the id and no create control exists yet. This way a
    /// repeated appear event does not load a second copy.
    /// </summary>
    private void OnToyAppear(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        if(data.M_interactionToys.ContainsKey(logicId))
        {
            if(data.M_interactionToys[logicId].createcontrol==null)
            {
                CreateInterActionToy(data.M_interactionToys[logicId]);
            }
        }
    }

    /// <summary>
    /// Unknown ids are ignored. Otherwise the loaded object is unloaded, then the data entry and
    /// acn's toy record are removed, in that order.
    /// </summary>
    private void OnToyDisappear(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        if (!data.M_interactionToys.ContainsKey(logicId))
        {
            return;
        }
        Singleton<ObjectCreateSystem>.instance.UnLoad(data.M_interactionToys[logicId].createcontrol);
        data.DestroyInterActiveToy(logicId);
        acn.RemoveToy(logicId);
    }

    /// <summary>
    /// Asks acn to build every NPC in data, passing its move index, elapsed time and state so it
    /// resumes where it is on its route.
    /// </summary>
    void CreateNPCInScene()
    {
        foreach (NPCCharacterInfo npcinfo in data.M_NPCDic.Values)
        {
            acn.CreateNPC(npcinfo.M_NPCid, npcinfo.GetRoleInfo(), npcinfo.M_MoveIndex, npcinfo.M_PassTime, npcinfo.M_State, DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow);
        }
    }

    /// <summary>
    /// Passes the ids that are still in data, so acn deletes the NPCs that are no longer listed.
    /// </summary>
    void DistroyNPCInScene()
    {
        List<uint> idList = new List<uint>(data.M_NPCDic.Keys);
        acn.DeleteNonExistentNPC(idList);
    }

    /// <summary>
    /// The periodic refresh. The keep list starts with the local player and their partner, then
    /// gets in-view built roles while slots remain. acn.DeleteOneOthersBut receives that list, and
    /// then CreateRolesInScene may build one missing role.
    /// </summary>
    void AutoRefresh(params object[] objs)
    {
        List<uint> dontRemoveUid = new List<uint>();
        GetMyDontRemove(dontRemoveUid);
        GetOthersInMyView(dontRemoveUid);
        acn.DeleteOneOthersBut(dontRemoveUid);
        CreateRolesInScene();
    }

    /// <summary>
    /// Runs at most once per second and builds at most one missing in-view role per pass, because
    /// of the break after the first creation. Riders who are not the origin are skipped, since they
    /// appear on their partner's avatar.
    /// </summary>
    void CreateRolesInScene()
    {
        // For example, if the last pass ran at Time.time 10.4 and it is now 11.0, the gap of 0.6
        // is below 1 and nothing happens.
        if (Time.time - lastTime < 1f)
        {
            return;
        }

        lastTime = Time.time;
        foreach (KeyValuePair<uint, bool> pair in data.M_InMyView)
        {
            if (!CheckCanCreateRole())
            {
                break;
            }
            if (!acn.CheckExistRolePrefab(pair.Key))
            {
                PlayerActionsInfo info = data.GetPlayerMotion(pair.Key);
                if (info.M_ActionType != InteractAction.TogetherRide || info.M_IsOrigin)
                {
                    OnUserEnterNTF(pair.Key);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds each built role other than the local one that is still in view, and stops adding once
    /// the keep list has reached the player count. For example, with a limit of 5 and 5 uids
    /// already kept, 5 - 5 is not above 0, so no more are added.
    /// </summary>
    void GetOthersInMyView(List<uint> dontRemoveUid)
    {
        List<uint> uidlist = acn.GetPlayerBases();
        for (int i = 0; i < uidlist.Count; i++)
        {
            if (uidlist[i] != data.M_Uid && data.InMyView(uidlist[i]) && (DataShortcut.M_GetGameSettingData.M_PlayerCount - dontRemoveUid.Count) > 0)
            {
                GetDontRemove(uidlist[i], dontRemoveUid);
            }
        }
    }

    /// <summary>
    /// Like CreateRolesInScene, but with no time throttle and no stop after the first role. It
    /// stops only when the role limit is reached.
    /// </summary>
    void CreateRoles(List<uint> creates)
    {
        foreach (uint uid in creates)
        {
            if (!CheckCanCreateRole())
            {
                break;
            }
            if (!acn.CheckExistRolePrefab(uid))
            {
                PlayerActionsInfo info = data.GetPlayerMotion(uid);
                if (info.M_ActionType != InteractAction.TogetherRide || info.M_IsOrigin)
                {
                    OnUserEnterNTF(uid);
                }
            }
        }
    }

    /// <summary>
    /// Works out which uid must stay built for a player. In a shared ride the origin keeps itself,
    /// while a rider keeps its partner, whose avatar carries it. Otherwise the player is kept, and
    /// so is its partner in a multiple action, when that partner's id is non-zero and its character
    /// info is not empty.
    /// </summary>
    void GetDontRemove(uint uid, List<uint> dontRemoveUid)
    {
        PlayerActionsInfo info = data.GetPlayerMotion(uid);
        if (info.M_ActionType == InteractAction.TogetherRide)
        {
            if (info.M_IsOrigin)
            {
                AddTo(dontRemoveUid, uid);
            }
            else
            {
                AddTo(dontRemoveUid, info.M_SecondPlayerId);
            }
        }
        else
        {
            AddTo(dontRemoveUid, uid);
            if (info.M_ActionType == InteractAction.MultipleAction && info.M_SecondPlayerId > 0 && !data.GetPlayerCharacterInfo(info.M_SecondPlayerId).IsEmpty())
            {
                AddTo(dontRemoveUid, info.M_SecondPlayerId);
            }
        }
    }

    /// <summary>
    /// Keeps the list free of duplicates, so its Count can be used as the number of slots taken.
    /// </summary>
    void AddTo(List<uint> dontRemoveUid, uint uid)
    {
        if (!dontRemoveUid.Contains(uid))
        {
            dontRemoveUid.Add(uid);
        }
    }

    void GetMyDontRemove(List<uint> dontRemoveUid)
    {
        GetDontRemove(data.M_Uid, dontRemoveUid);
    }

    /// <summary>
    /// Goes through the nearest in-view players, up to the slots left after the kept uids. Players
    /// already built are kept, along with their partner unless the partner is in a shared ride.
    /// Players not yet built are returned for creation. For example, with a limit of 8, 1 uid kept
    /// and 10 nearby, the first 7 are checked.
    /// </summary>
    List<uint> GetOtherDontRemove(List<uint> dontRemoveUid)
    {
        List<uint> nearstList = GetNearst();
        List<uint> creates = new List<uint>();
        int rest = DataShortcut.M_GetGameSettingData.M_PlayerCount - dontRemoveUid.Count;
        // The local uid is dropped before the slot count is applied, so it never takes one of the
        // others' slots.
        nearstList.Remove(data.M_Uid);
        int createCnt = nearstList.Count < rest ? nearstList.Count : rest;
        for (int i = 0; i < createCnt; i++)
        {
            if (acn.CheckExistRolePrefab(nearstList[i]))
            {
                AddTo(dontRemoveUid, nearstList[i]);
                uint secondUid = data.GetPlayerMotion(nearstList[i]).M_SecondPlayerId;
                if (secondUid > 0 && data.GetPlayerMotion(secondUid).M_ActionType != InteractAction.TogetherRide)
                {
                    AddTo(dontRemoveUid, secondUid);
                }
            }
            else
            {
                creates.Add(nearstList[i]);
            }
        }
        return creates;
    }

    /// <summary>
    /// Sorts the in-view ids by distance only when there are more of them than the slots for other
    /// players (limit minus 1). Otherwise they stay in dictionary order.
    /// </summary>
    List<uint> GetNearst()
    {
        List<uint> nearstList = new List<uint>(data.M_InMyView.Keys);
        if (data.M_InMyView.Count > DataShortcut.M_GetGameSettingData.M_PlayerCount - 1)
        {
            Vector3 my = acn.GetPlayerBase(data.M_Uid).transform.localPosition;
            nearstList.Sort((uint a, uint b) =>
            {
                // Compares squared distances from the local avatar to each player's target
                // position. CeilToInt turns a difference of -0.3 into 0, so players whose squared
                // distances differ by less than 1 can count as equal and keep no fixed order.
                float distance = (my - data.GetPlayerCharacterInfo(a).M_TargetPos).sqrMagnitude - (my - data.GetPlayerCharacterInfo(b).M_TargetPos).sqrMagnitude;
                return Mathf.CeilToInt(distance);
            });
        }
        return nearstList;
    }
    /// <summary>
    /// The Time.time of the last CreateRolesInScene pass. It starts at 0, so the first pass is not
    /// held back.
    /// </summary>
    float lastTime = 0;
    /// <summary>
    /// A full rebuild. It keeps the local player and the nearest built players, deletes every other
    /// role through acn.DeleteOthersBut, and then builds the nearest players that are still
    /// missing, up to the limit.
    /// </summary>
    void OnRefreshRoleGroup(params object[] objs)
    {
        List<uint> dontRemoveUid = new List<uint>();
        GetMyDontRemove(dontRemoveUid);
        List<uint> creates = GetOtherDontRemove(dontRemoveUid);
        acn.DeleteOthersBut(dontRemoveUid);
        CreateRoles(creates);
    }

    /// <summary>
    /// objs[0] arrives as a boxed int and is cast to RoleGroundState. Only entering water does
    /// anything, and it acts only on the local player.
    /// </summary>
    void RefreshPlayerSwimState(params object[] objs)
    {
        RoleGroundState playerState = (RoleGroundState)(int)objs[0];
        if (playerState == RoleGroundState.Water)
        {
            RoleInfo roleinfo = data.GetRoleInfo(data.M_Uid);
            PlayerActionsInfo actioninfo = data.GetPlayerMotion(data.M_Uid);
            if (actioninfo.M_ActionType == InteractAction.TogetherRide)
            {
                // A shared ride is not kept in water, so the server is asked to clear the ride
                // status.
                PlayerInteractionMessage.OnPropActionStatusClearReq(data.M_ServerId, data.M_SceneId, data.M_Uid);
            }

            if (roleinfo.HasHost())
            {
                int hostItemCode = roleinfo.M_MainAvatar.GetHostItemCode();
                // A held ride item is reported with its item code so the server can change the
                // ride.
                InterActiveTaskMsg.OnNewSceneChangeRideReq(data.M_ServerId, data.M_SceneId, data.M_Uid, hostItemCode);
            }
        }
    }

    void OnObjectAppearAck(params object[] objs)
    {
        CreateNPCInScene();
    }

    void OnObjectDisappearAck(params object[] objs)
    {
        DistroyNPCInScene();
    }

    /// <summary>
    /// Below 10 fps, each check lowers one setting. Player particles are turned off first; only
    /// when they are already off is the player count level lowered by one, and this stops at level
    /// 0. For example, with particles off and level 2, the level becomes 1 and a prompt is shown.
    /// </summary>
    void OnFPSCheck(params object[] objs)
    {
        float fps = (float)objs[0];
        GameSettingData setting = DataShortcut.M_GetGameSettingData;
        if (fps < 10)
        {
            Singleton<LogManager>.instance.DebugLogError("kakakakakkakakakakaka~~~~~");
            if (setting.M_SrceenPlayerParticleShow)
            {
                setting.SetSrceenPlayerParticleShow(false);
                PromptDlg.getInstance.initSimple(LanguageKey.DANCE_UI_PANEL_BASE_CHECKBOX_TIP3, -250);
            }
            else if (setting.M_PlayerCountLevel != 0)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_REDUCE_PLAYERS_COUNTS, -250);
                setting.SetPlayerCountLevel(setting.M_PlayerCountLevel - 1);
            }
        }
    }

    #region motion card

    /// <summary>
    /// The arguments are the first uid, the card item code as an int, the card number as an int,
    /// and the second uid (0 for solo cards). The motion is played first; then, if the local player
    /// takes part, the interaction panel and the notice dialog are closed.
    /// </summary>
    void OnSyncMotion(params object[] objs)
    {
        uint uid1 = (uint)objs[0];
        int itemCode1 = (int)objs[1];
        MotionCardNumberEnum intMoCardNum = (MotionCardNumberEnum)((int)objs[2]);
        uint secondPlayerId = (uint)objs[3];
        if (intMoCardNum == MotionCardNumberEnum.Single)
        {
            OnMotionCardSingleOperate(uid1, itemCode1);
            if (uid1 == data.M_Uid)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_CLOSE);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
            }
        }
        else if (intMoCardNum == MotionCardNumberEnum.Double)
        {
            OnMotionCardDoubleOperate(uid1, itemCode1, secondPlayerId);
            if (uid1 == data.M_Uid || secondPlayerId == data.M_Uid)
            {
                // A pair motion that involves the local player ends any walk-to-act idle check
                // that is still running.
                isStartCheckTargetRoleIDle = false;
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_CLOSE);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
            }
        }
        // The card's rule type is read from ActionCardRulesModel; a close action started by the
        // local player also sends XG_GET_NOW_MB_REQ.
        InteractAction type = (InteractAction)Singleton<ActionCardRulesModel>.instance[itemCode1].m_Type;
        if (type == InteractAction.CloseAction)
        {
            if (data.M_Uid == uid1)
            {
                GameCommonMessage.XG_GET_NOW_MB_REQ();
            }
        }
        string str = Singleton<ActionCardRulesModel>.instance[itemCode1].m_Speak;
        // With no second player, or a second player with no detail, the second name is an empty
        // string.
        UserDetail details = data.GetPlayerCharacterInfo(secondPlayerId).GetUserDetail();
        PlayActionChatBrd(itemCode1, str, data.GetPlayerCharacterInfo(uid1).GetUserDetail().M_NickName, details != null ? details.M_NickName : string.Empty);
    }

    /// <summary>
    /// Counts the single-digit placeholders such as {0} and {1} in the speak text. With one
    /// placeholder only the first name is filled in; with two, the second name comes from objs[0].
    /// Any other count broadcasts an empty string. Both names are coloured with the community name
    /// colour first.
    /// </summary>
    void PlayActionChatBrd(int itemCode, string speakStr, string firstName, params object[] objs)
    {
        if (string.IsNullOrEmpty(speakStr))
        {
            return;
        }

        // The pattern matches a single digit only, so "{10}" is not counted as a placeholder.
        string pattern = "\\{\\d\\}";
        int argCount = Regex.Matches(speakStr, pattern).Count;
        string actionName = Singleton<ItemInformationManager>.instance[itemCode].itemName;
        string colorStr = Singleton<GlobalManager>.instance.M_CommunityActionPlayerNameColor;
        string str = string.Empty;
        firstName = HtmlWord.ProcessText(firstName, colorStr);
        switch (argCount)
        {
            case 1:
                str = string.Format(speakStr, firstName);
                break;
            case 2:
                string secondName = (string)objs[0];
                secondName = HtmlWord.ProcessText(secondName, colorStr);
                str = string.Format(speakStr, firstName, secondName);
                break;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SYSTEM_MSG_BRD, str);
    }

    /// <summary>
    /// Returns null when there is no detail or when the held-item code is -1. Otherwise it returns
    /// a new ItemProperty built from the equipped item's property.
    /// </summary>
    ItemProperty GetHostProperty(UserDetail detail)
    {
        ItemProperty property = null;
        if (detail != null)
        {
            int itemCode = detail.GetAvatarInfo().GetHostItemCode();
            if (itemCode != -1)
            {
                property = new ItemProperty(detail.GetAvatarInfo().GetEuipItemProperty(itemCode));
            }
        }
        return property;
    }

    /// <summary>
    /// Plays the card's actions and effects, then clears the player's motion in data when the
    /// motion ends. If the player is not built and not near, PlayMotion calls the clear callback at
    /// once.
    /// </summary>
    void OnMotionCardSingleOperate(uint uid, int itemCode)
    {
        PlayMotion(uid, Singleton<ActionCardRulesModel>.instance[itemCode].m_Actions
, Singleton<ActionCardRulesModel>.instance[itemCode].m_Effects, false, delegate ()
{
    data.ClearPlayerMotion(uid);
}
, null, itemCode);
    }

    void OnPlaySpecialMotion(params object[] objs)
    {
        uint uid = (uint)objs[0];
        string action = (string)objs[1];
        string effect = (string)objs[2];
        bool isLoop = (bool)objs[3];
        string soundName = (string)objs[4];
        // A special motion gets an effect duration of 3 seconds instead of the default 6, and may
        // play a sound.
        PlayMotion(uid, action, effect, isLoop, null, null, 0, soundName, 3);
    }

    void OnClearVertigoMotion(params object[] objs)
    {
        uint uid = (uint)objs[0];
        data.ClearPlayerMotion(uid);
    }

    /// <summary>
    /// When the player has no built role, it builds one if data.IsNear says so; otherwise it calls
    /// playEnd and returns, so a caller's cleanup still runs. The held item is taken off before
    /// playing and put back in completeEnd.
    /// </summary>
    void PlayMotion(uint uid, string anim, string effect, bool isLoop = false, Action playEnd = null, Action loadEnd = null, int itemCode = 0, string soundName = "", float effectDuration = 6f)
    {
        RoleActionBase rolebase = acn.GetPlayerBase(uid);
        if (rolebase == null)
        {
            if (data.IsNear(uid))
            {
                CreateRole(uid);
                rolebase = acn.GetPlayerBase(uid);
            }
            else
            {
                if (playEnd != null)
                {
                    playEnd();
                }
                return;
            }
        }

        UserDetail detail = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).GetUserDetail();
        bool isUnEquip = UnEuipHost(uid);
        if (isUnEquip && rolebase != null)
        {
            // After taking off a held item, ResetY puts the avatar back to its normal height.
            rolebase.ResetY();
        }
        // loadEnd is wrapped so acn always receives a non-null load callback.
        Action end = delegate ()
        {
            if (loadEnd != null)
            {
                loadEnd();
            }
        };
        // Runs when the motion finishes: it re-equips the held item, then calls the caller's
        // playEnd, then turns name-label following back on.
        Action completeEnd = delegate ()
        {
            bool isEquip = EquipHost(uid);
            if (playEnd != null)
            {
                playEnd();
            }
            if (rolebase != null && rolebase.M_RoleGroup != null)
            {
                rolebase.M_RoleGroup.GetMainRole1().SetFollowState(true);
            }
        };

        //step1 获取动作，男女对应不同动画
        Gender gender = detail.M_Gender;
        List<string> anims = new List<string>();
        // anim holds steps separated by '/', and each step is "female,male": index 1 is used for
        // males and 0 otherwise. For example, "a,b/c,d" for a male gives ["b","d"]. Every step
        // needs at least two parts.
        string[] animStrs = anim.Split(new char[] { '/' });
        for (int i = 0; i < animStrs.Length; i++)
        {
            string[] str = animStrs[i].Split(new char[] { ',' });
            anims.Add(str[gender == Gender.Male ? 1 : 0]);
        }

        //step2 获取特效，男女对应不同特效
        if (!string.IsNullOrEmpty(effect) && effect != "0")
        {
            // The effect list is ordered the other way round, "male,female": index 0 is used for
            // males. For example, "e1,e2" for a male gives e1.
            string[] effectStr = effect.Split(new char[] { ',' });
            for (int i = 0; i < effectStr.Length; i++)
            {
                effect = effectStr[gender == Gender.Male ? 0 : 1];
            }

            if (rolebase != null && rolebase.M_RoleGroup != null)
            {
                rolebase.M_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_SHEQU_PATH, effect, effectDuration, 10f, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            }
        }
        // The whole step list is handed to acn, with `end` as the load callback and completeEnd as
        // the finish callback.
        acn.OnSyncUserMotion(uid, anims.ToArray(), end, completeEnd, isLoop, itemCode, soundName);
    }

    /// <summary>
    /// If the player holds an item, the item is stored in data, removed from the detail, the motion
    /// is reset and the look is refreshed. It returns true only in that case. EquipHost reverses
    /// it.
    /// </summary>
    bool UnEuipHost(uint uid)
    {
        bool isHost = false;
        UserDetail detail = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).GetUserDetail();
        ItemProperty hostProperty = GetHostProperty(detail);
        if (hostProperty != null)
        {
            data.AddUnEquipHost(uid, hostProperty);
            detail.UnEquipItem(hostProperty.m_Itemcode);
            OnUnequipHost(uid);
            OnChangeAvatarBroad(uid);
            isHost = true;
        }
        return isHost;
    }

    /// <summary>
    /// Puts back an item stored by UnEuipHost and removes the stored entry. It returns false when
    /// nothing is stored or when no detail can be found.
    /// </summary>
    bool EquipHost(uint uid)
    {
        bool isHost = false;
        ItemProperty hostProperty = data.GetUnEquipHost(uid);
        if (hostProperty != null)
        {
            UserDetail detail = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).GetUserDetail();
            // For the local player, a missing scene detail is replaced by the player's own detail
            // from DataShortcut.
            if (detail == null && uid == data.M_Uid)
            {
                detail = DataShortcut.GetMyDatail();
            }
            if (detail == null)
            {
                return false;
            }
            detail.EquipItem(hostProperty.m_Itemcode, hostProperty.m_Quality, hostProperty.m_EffectItemcode);
            data.RemoveUnEquipHost(uid);
            OnChangeAvatarBroad(uid);
            isHost = true;
        }
        return isHost;
    }

    /// <summary>
    /// Plays a two-player card. It gives up if neither role is built; otherwise it builds whichever
    /// is missing and waits frames until both exist. Then it turns the two to face each other,
    /// moves the first in front of the second, and starts both animation sequences.
    /// </summary>
    IEnumerator MotionCardDoubleOperate(uint uid, int itemCode, uint otherUid)
    {
        RoleActionBase onerole = acn.GetPlayerBase(uid);
        RoleActionBase role = acn.GetPlayerBase(otherUid);
        if (onerole == null && role == null)
        {
            yield break;
        }
        if (onerole == null)
        {
            CreateRole(uid);
            onerole = acn.GetPlayerBase(uid);
        }
        while (acn.GetPlayerBase(uid) == null)
        {
            yield return 1;
        }

        onerole = acn.GetPlayerBase(uid);
        // The first player's control is turned off for the whole setup.
        onerole.SetCanControlActive(false);
        if (role == null)
        {
            CreateRole(otherUid);
            role = acn.GetPlayerBase(otherUid);
        }
        while (acn.GetPlayerBase(otherUid) == null)
        {
            yield return 1;
        }

        role = acn.GetPlayerBase(otherUid);
        UserDetail detail = data.GetPlayerCharacterInfo(uid).GetUserDetail();
        UserDetail otherdetail = data.GetPlayerCharacterInfo(otherUid).GetUserDetail();
        string order = detail.M_Gender.ToString() + "_" + otherdetail.M_Gender.ToString();
        // The pair string must match a member of MulityMotionOrderInTableEnum, or Enum.Parse
        // throws.
        MulityMotionOrderInTableEnum orderEnum = (MulityMotionOrderInTableEnum)System.Enum.Parse(typeof(MulityMotionOrderInTableEnum), order);

        List<string> anims = new List<string>();
        List<string> otherAnims = new List<string>();
        // Each '/' step holds four ';' segments, one per gender pair, and each segment is
        // "first,second". For example, the step "a,b;c,d;e,f;g,h" with a female first player and a
        // male second player gives Female_Male (3), so "g,h": the first plays g and the other
        // plays h.
        string[] actionSteps = Singleton<ActionCardRulesModel>.instance[itemCode].m_Actions.Split(new char[] { '/' });
        for (int i = 0; i < actionSteps.Length; i++)
        {
            string actionType = actionSteps[i].Split(new char[] { ';' })[(int)orderEnum];
            string[] action = actionType.Split(new char[] { ',' });
            anims.Add(action[0]);
            otherAnims.Add(action[1]);
        }
        // Effects use "male,female" order, and each player gets the one that matches their own
        // gender.
        string effect = Singleton<ActionCardRulesModel>.instance[itemCode].m_Effects;

        //暂时脱掉
        Vector3 myTransPos = onerole._CacheTrans.localPosition;
        Vector3 myTranEu = onerole._CacheTrans.localEulerAngles;
        bool isOneUnEquip = UnEuipHost(uid);
        if (isOneUnEquip)
        {
            onerole.ResetY();
        }

        // Both held items are taken off before the rotation, so the items are not shown during the
        // pair animation.
        Vector3 twoPos = role._CacheTrans.localPosition;
        bool isTwoUnEquip = UnEuipHost(otherUid);
        if (isTwoUnEquip)
        {
            role.ResetY();
        }

        // finishedRotations counts the two rotations as they finish. The avatars are put in place
        // and the animation starts only when both have finished, and then it goes back to 0.
        int finishedRotations = 0;
        Vector3 otherAngle = role._CacheTrans.localEulerAngles;
        // Runs once both players are in place. Each load callback plays that player's effect for 5
        // seconds, and each finish callback puts back the held item and clears that player's
        // motion.
        Action playAnimAct = delegate ()
        {
            Action loadAct = delegate ()
            {
                if (!string.IsNullOrEmpty(effect) && effect != "0")
                {
                    string[] effectStr = effect.Split(new char[] { ',' });
                    string effecttype = detail.M_Gender == Gender.Male ? effectStr[0] : effectStr[1];
                    onerole.M_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_SHEQU_PATH, effecttype, 5, 10f, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }
            };
            Action otherLoadAct = delegate ()
            {
                if (!string.IsNullOrEmpty(effect) && effect != "0")
                {
                    string[] effectStr = effect.Split(new char[] { ',' });
                    string otherEffecttype = otherdetail.M_Gender == Gender.Male ? effectStr[0] : effectStr[1];
                    role.M_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_SHEQU_PATH, otherEffecttype, 5, 10f, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }
            };

            Action play1 = delegate ()
            {
                EquipHost(uid);
                data.ClearPlayerMotion(uid);
            };
            Action play2 = delegate ()
            {
                EquipHost(otherUid);
                data.ClearPlayerMotion(otherUid);
            };

            // Only the first player's call carries the item code; the partner's call passes 0.
            acn.OnSyncUserMotion(uid, anims.ToArray(), loadAct, play1, false, itemCode, string.Empty);
            Singleton<LogManager>.instance.DebugLogError("Anims : " +anims[0]);
            acn.OnSyncUserMotion(otherUid, otherAnims.ToArray(), otherLoadAct, play2, false, 0, string.Empty);
            Singleton<LogManager>.instance.DebugLogError("OtherAnims : " + otherAnims[0]);
        };

        // Both rotation coroutines call this when they finish. Only the second call places and
        // orients the first avatar and starts the animations.
        Action act = delegate ()
        {
            finishedRotations++;
            if (finishedRotations == 2)
            {
                {
                    // The first avatar is placed m_PlayDistance in front of the second, plus acn's
                    // x and z offsets. For example, "1.5" with the second at the origin facing +z
                    // and offsets (0.2, 0) gives (0.2, 0, 1.5). The string is read with
                    // float.Parse.
                    onerole.transform.position = role.transform.position + role.transform.forward * float.Parse(Singleton<ActionCardRulesModel>.instance[itemCode].m_PlayDistance)
                        + new Vector3(acn.xPos, 0, acn.zPos);
                    // The first avatar's yaw is the second's yaw minus acn.animAngel. For example,
                    // a yaw of 90 and animAngel 180 give -90, so the first avatar faces back
                    // toward the second.
                    onerole.transform.rotation = Quaternion.Euler(new Vector3(0, role.transform.eulerAngles.y - (float)acn.animAngel, 0));
                    playAnimAct();
                    finishedRotations = 0;
                }
            }
        };
        // dirs1 points from the second player toward the first and is used to turn the second;
        // dirs2 turns the first toward the second, so each ends up facing the other.
        Vector3 dirs1 = (onerole._CacheTrans.position - role._CacheTrans.position).normalized;
        Quaternion targetRotation1 = Quaternion.LookRotation(dirs1, Vector3.up);
        Vector3 dirs2 = (role._CacheTrans.position - onerole._CacheTrans.position).normalized;
        Quaternion targetRotation2 = Quaternion.LookRotation(dirs2, Vector3.up);

        acn.StartCoroutine(RotateRole(onerole, targetRotation2, act));
        acn.StartCoroutine(RotateRole(role, targetRotation1, act));
    }

    /// <summary>
    /// Stops the walk-to-act idle check that OnUpdate runs.
    /// </summary>
    void ResetPathData(params object[] objs)
    {
        isStartCheckTargetRoleIDle = false;
    }

    /// <summary>
    /// The arguments are the action id, the rule type byte, the target uid and the act distance. It
    /// records the target and starts the per-frame idle check. Then it either walks toward the
    /// target or sends the request at once. Rule type 2 sends a prop action request, type 3 sends
    /// an invite request, and any other type sends nothing.
    /// </summary>
    private void MoveToTargetPosToPlayAction(params object[] objs)
    {
        uint actionPid = (uint)objs[0];
        byte ruleType = (byte)objs[1];
        targetUid = (uint)objs[2];
        float distance = (float)objs[3];
        // The distance plus its margin is squared here, and the check below compares it with the
        // squared distance between the two avatars. The walk's stop distance is squared as well.
        float sqrDistance = (distance + 0.1f) * (distance + 0.1f);
        isStartCheckTargetRoleIDle = true;
        RoleActionBase onerole = acn.GetPlayerBase(data.M_Uid);
        RoleActionBase role = acn.GetPlayerBase(targetUid);
        Vector3 rolepos = role._CacheTrans.position;
        Action end = delegate ()
        {
            switch (ruleType)
            {
                case 2:
                    PlayerInteractionMessage.OnPropActionReq(data.M_ServerId, data.M_SceneId, data.M_Uid, actionPid, ruleType, targetUid);
                    break;
                case 3:
                    PlayerInteractionMessage.OnInviteReq(data.M_ServerId, data.M_SceneId, data.M_Uid, actionPid, ruleType, targetUid);
                    break;
            }
        };

        // For example, a distance of 2 gives a threshold of 4.41. Players 2.05 apart (4.2 squared)
        // skip walking and send the request at once.
        if ((onerole._CacheTrans.position - role._CacheTrans.position).sqrMagnitude > sqrDistance)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, role._CacheTrans.transform.position, end, false, distance * distance);
        }
        else
        {
            if (end != null)
            {
                end();
            }
        }
    }

    /// <summary>
    /// Every 0.2 seconds it moves the role part of the way toward the target, keeping only the yaw;
    /// the step is the fraction fixedDeltaTime * rotateSpeed. For example, 0.02 * 5 turns 10% of
    /// the remaining angle per step. The loop runs 13 times, about 2.6 seconds, and then calls act
    /// whether or not the target angle was reached. If the role is destroyed, it exits without
    /// calling act.
    /// </summary>
    IEnumerator RotateRole(RoleActionBase oneRole, Quaternion targetRotation, Action act)
    {
        float tempTime = 0;
        while (tempTime < 2.5f)
        {
            if (oneRole == null || oneRole._CacheTrans == null)
            {
                yield break;
            }
            Quaternion rotation = Quaternion.Lerp(oneRole._CacheTrans.rotation, targetRotation, Time.fixedDeltaTime * acn.rotateSpeed);
            if (oneRole._CacheTrans.rotation != rotation)
            {
                oneRole._CacheTrans.eulerAngles = new Vector3(0, rotation.eulerAngles.y, 0);
            }
            float angel = Quaternion.Angle(targetRotation, oneRole._CacheTrans.rotation);
            Singleton<LogManager>.instance.DebugLogError("angel : " + angel);
            yield return new WaitForSeconds(0.2f);
            tempTime += 0.2f;
        }
        act();
        yield break;
    }

    /// <summary>
    /// The arguments are a callback, two uids and a radius. The callback runs only when both roles
    /// are closer than the radius, measured as a plain distance rather than a squared one;
    /// otherwise a prompt says the action cannot be done. Both roles must be built.
    /// </summary>
    private void IsCloseToPlayAction(params object[] objs)
    {
        Action act = (Action)objs[0];
        uint onePid = (uint)objs[1];
        uint towPid = (uint)objs[2];
        float radiu = (float)objs[3];
        if (Vector3.Distance(acn.GetPlayerBase(onePid)._CacheTrans.position, acn.GetPlayerBase(towPid)._CacheTrans.position) < radiu && act != null)
        {
            act();
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
        }
    }

    void OnMotionCardDoubleOperate(uint uid, int itemCode, uint otherUid)
    {
        acn.StartCoroutine(MotionCardDoubleOperate(uid, itemCode, otherUid));
    }

    #endregion

    /// <summary>
    /// objs[0] is the origin uid and objs[1] is the rider. ExtRoleCreate also calls this directly.
    /// </summary>
    void OnSyncTogetherRide(params object[] objs)
    {
        uint uid = (uint)objs[0];
        uint secondUid = (uint)objs[1];
        acn.StartCoroutine(OnSyncTogetherRideIET(uid, secondUid));
    }

    /// <summary>
    /// Gives up when there is neither an origin role nor rider info. Otherwise it builds the origin
    /// if needed and waits until it exists. It then deletes the rider's own object and adds the
    /// rider as the second role on the origin's avatar, with the rider's colour and with the
    /// collider closed.
    /// </summary>
    IEnumerator OnSyncTogetherRideIET(uint uid, uint secondUid)
    {
        RoleActionBase onerole = acn.GetPlayerBase(uid);
        RoleInfo secondInfo = data.GetRoleInfo(secondUid);
        if (onerole == null && secondInfo == null)
        {
            yield break;
        }
        if (onerole == null)
        {
            CreateRole(uid);
        }

        while (acn.GetPlayerBase(uid) == null)
        {
            yield return 1;
        }
        onerole = acn.GetPlayerBase(uid);
        acn.DeleteRole(secondUid);
        if (secondInfo != null)
        {
            onerole.M_RoleGroup.AddRole2(secondInfo);
            Color color = Singleton<CommunityGlobalManager>.instance.M_ToyColourationType(data.GetPlayerCharacterInfo(secondUid).M_colorType);
            onerole.M_RoleGroup.ChangeAvatarColor(color, RoleGroup.PLAYER_TYPE.MAIN_ROLE_2);
            acn.CloseBoxCollider(onerole._CacheTrans);
        }

        // When the local player is the rider, the origin's object becomes the local role, and the
        // camera and the audio listener follow the origin.
        if (secondUid == data.M_Uid)
        {
            data.M_MyRoleActionBase = onerole;
            acn.SetCameraTarget(uid);
            acn.SetAudioListener(uid);
        }
    }

    /// <summary>
    /// Ends a shared ride. It removes the second role from the origin's avatar and, if the rider
    /// has no object, rebuilds it: through CreateMyRole for the local player, or CreateRole for
    /// others. ClearStatus then places the rebuilt rider at the origin's local position.
    /// </summary>
    void OnClearStautsNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        uint secondUid = (uint)objs[1];
        RoleActionBase onerole = acn.GetPlayerBase(uid);
        if (onerole != null)
        {
            onerole.M_RoleGroup.RemoveRole2();
        }
        RoleActionBase role = acn.GetPlayerBase(secondUid);
        if (role == null)
        {
            if (secondUid == data.M_Uid)
            {
                CreateMyRole();
            }
            else
            {
                CreateRole(secondUid);
            }

            if (onerole != null)
            {
                Transform rolepos = onerole._CacheTrans;
                acn.StartCoroutine(ClearStatus(secondUid, rolepos.localPosition));
            }
        }
    }

    /// <summary>
    /// Waits frame by frame until the role exists, because the role is built asynchronously, and
    /// only then moves it.
    /// </summary>
    IEnumerator ClearStatus(uint uid, Vector3 pos)
    {
        while (acn.GetPlayerBase(uid) == null)
        {
            yield return 1;
        }
        acn.GetPlayerBase(uid)._CacheTrans.localPosition = pos;
    }

    /// <summary>
    /// The arguments are the seat transform, the uid, the loop animation, the camera flag, the
    /// parent flag and the transform to face. In order, it takes off the held item, force-stops
    /// running, then, without parenting, snaps to the facing point's x and z and rotates to its
    /// rotation. Only after that does the looped animation play.
    /// </summary>
    void OnFacilitiesInvitePlayer(params object[] objs)
    {
        Transform target = (Transform)objs[0];
        uint userUid = (uint)objs[1];
        string anim = (string)objs[2];
        bool changeCamera = (bool)objs[3];
        bool setParent = (bool)objs[4];
        Transform rotateToTarget = (Transform)objs[5];
        RoleActionBase role = acn.GetPlayerBase(userUid);
        if (role != null)
        {
            Action act = delegate ()
            {
                PlayMotion(userUid, anim, string.Empty, true,
            null, delegate ()
            {
                // Parenting and the camera switch happen in the load callback, once the animation
                // has loaded, not when it ends.
                if (setParent)
                {
                    acn.SetParent(role, target, Vector3.zero);
                }
                if (changeCamera && userUid == data.M_Uid)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SETCAMERA, (object)CameraMode.FixedAngleFollow);
                }
            });
            };
            Action forceEnd = delegate ()
            {
                role.ForceStopRun(delegate ()
                {
                    if (setParent)
                    {
                        act();
                    }
                    else
                    {
                        // Keeps the avatar's own height and takes only x and z from the facing
                        // target.
                        Vector3 position = new Vector3(rotateToTarget.position.x, role._CacheTrans.position.y, rotateToTarget.position.z);
                        acn.GetPlayerBase(userUid)._CacheTrans.position = position;
                        acn.StartCoroutine(RotateRole(acn.GetPlayerBase(userUid), rotateToTarget.rotation, act));
                    }
                });
            };
            acn.StartCoroutine(waitForUnEquipHost(userUid, forceEnd));
        }
    }

    /// <summary>
    /// When an item was actually taken off, it waits 1 second before continuing; otherwise it waits
    /// a single frame.
    /// </summary>
    IEnumerator waitForUnEquipHost(uint uid, Action act)
    {
        bool hasUnEquipHost = UnEuipHost(uid);
        if (hasUnEquipHost)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return 1;
        }

        act();
    }

    /// <summary>
    /// The arguments are the uid, the exit action, the camera flag and the parent flag. With no
    /// built role, only the motion in data is cleared. With an exit action, that action is played
    /// first, and the reset skips the motion reset because the exit action has already ended.
    /// </summary>
    void OnFacilitiesRemovePlayer(params object[] objs)
    {
        uint userUid = (uint)objs[0];
        string actionId = (string)objs[1];
        bool changeCamera = (bool)objs[2];
        bool setParent = (bool)objs[3];

        RoleActionBase role = acn.GetPlayerBase(userUid);
        if (role == null)
        {
            data.ClearPlayerMotion(userUid);
            return;
        }

        // "0" and empty both mean there is no exit action.
        if (actionId != "0" && !string.IsNullOrEmpty(actionId))
        {
            PlayMotion(userUid, actionId, string.Empty, false, delegate ()
            {
                ResetFacilitiesPlayer(userUid, false, changeCamera, setParent);
            });
        }
        else
        {
            ResetFacilitiesPlayer(userUid, true, changeCamera, setParent);
        }
    }

    /// <summary>
    /// Resets the role, and returns the camera to Follow only for the local player when asked.
    /// </summary>
    void ResetFacilitiesPlayer(uint uid, bool resetMotion, bool changeCamera, bool resetParent)
    {
        ResetRoleState(uid, resetMotion, resetParent);
        if (changeCamera && uid == data.M_Uid)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SETCAMERA, CameraMode.Follow);
        }
    }

    /// <summary>
    /// Skips roles that are missing or being destroyed. Otherwise it restores the name label, can
    /// re-parent the role under acn.m_bornPos at its target position, and can reset the motion and
    /// re-equip the held item. In every case it clears the motion in data.
    /// </summary>
    void ResetRoleState(uint uid, bool resetMotion = true, bool resetParent = false)
    {
        RoleActionBase role = acn.GetPlayerBase(uid);
        if (role != null && !role.M_Destroying)
        {
            SetFollowState(role);
            if (resetParent)
            {
                acn.SetParent(role, acn.m_bornPos, data.GetPlayerCharacterInfo(uid).M_TargetPos);
            }
            if (resetMotion)
            {
                acn.OnResetMotion(uid);
                EquipHost(uid);
            }
            data.ClearPlayerMotion(uid);
        }
    }

    void SetFollowState(RoleActionBase role)
    {
        if (role != null && !role.M_Destroying)
        {
            acn.StartCoroutine(ResetNamePos(role));
        }
    }

    /// <summary>
    /// The 0.5 second wait lets the avatar finish changing before the label starts following again.
    /// </summary>
    IEnumerator ResetNamePos(RoleActionBase role)
    {
        yield return new WaitForSeconds(0.5f);
        if (role != null && role.M_RoleGroup != null && role.M_RoleGroup.GetMainRole1() != null)
        {
            role.M_RoleGroup.GetMainRole1().SetFollowState(true);
        }
    }

    protected override void OnUpdate()
    {
        passtime += Time.deltaTime;
        // The colour countdowns are ticked about once a second, using the time that really passed;
        // the roles in view are refreshed on the same tick, so each missing one gets built in turn.
        if (passtime > 1)
        {
            CheckColourationTime(passtime);
            passtime = 0;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_AUTO_REFRESH);
        }

        #region 定时发送自己位置
        // isCouldntSendReq starts true and Reset sets it back to true, so positions are only sent
        // after OnSendMsgLimit passes false.
        if (!isCouldntSendReq)
        {
            syncPassTime += Time.deltaTime;
            // For example, with an interval of 0.5 seconds at 60 fps, a request goes out about
            // every 31 frames.
            if (syncPassTime > Singleton<CommunityGlobalManager>.instance.M_InterActiveSyncPosTime)
            {
                syncPassTime = 0;
                InterActiveCommunityMsg.OnPlayersPosReq();
            }
        }
        #endregion

        #region 判断对方是否待机状态
        // Set by MoveToTargetPosToPlayAction and cleared by ResetPathData, by a double motion
        // involving the local player, or by the check itself.
        if (isStartCheckTargetRoleIDle)
        {
            CheckTargetRoleIsIdle();
        }
        #endregion
    }

    bool isStartCheckTargetRoleIDle = false;
    uint targetUid;
    /// <summary>
    /// Runs every frame while the check is on. As soon as the target is no longer IDLE, it shows a
    /// prompt, fires the stop event for the walk, and turns the check off.
    /// </summary>
    void CheckTargetRoleIsIdle()
    {
        ROLE_ACTION_ENUM stateResult = data.GetPlayerCharacterInfo(targetUid).M_State;
        if (stateResult != ROLE_ACTION_ENUM.IDLE)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK);
            isStartCheckTargetRoleIDle = false;
            targetUid = 0;
        }
    }

    bool isCouldntSendReq = true;
    /// <summary>
    /// Re-equips the local held item before the roles are deleted, then stops position sending,
    /// hides the view, deletes every role and lifts the wardrobe limit.
    /// </summary>
    public override void Reset()
    {
        EquipHost(data.M_Uid);
        isCouldntSendReq = true;
        SetActive(false);
        acn.DeleteAllRole();
        DataShortcut.M_BagData.M_WardrobeUseLimit = false;
    }

    /// <summary>
    /// Maps a uid to the seconds left before its avatar colour is reset.
    /// </summary>
    Dictionary<uint, float> colourationCountdownList = new Dictionary<uint, float>();

    /// <summary>
    /// Lowers each countdown by the seconds passed. Survivors are copied into a new dictionary,
    /// since changing a Dictionary while enumerating its keys throws. For example, 1.5 seconds left
    /// with 1.02 passed leaves 0.48; on the next tick 0.48 - 1.01 is below 0, so the colour is
    /// reset.
    /// </summary>
    public void CheckColourationTime(float passtime)
    {
        if (colourationCountdownList.Count == 0)
        {
            return;
        }

        Dictionary<uint, float> dic = new Dictionary<uint, float>();
        foreach (uint uid in colourationCountdownList.Keys)
        {
            if (colourationCountdownList[uid] - passtime < 0)
            {
                // A built player gets its own colour reset. A rider who is not the origin has no
                // object, so the second role on the partner's avatar is reset instead.
                if (acn.GetPlayerBase(uid) != null)
                {
                    acn.GetPlayerBase(uid).M_RoleGroup.ResetAvatarColor(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }
                else if (data.GetPlayerMotion(uid).M_ActionType == InteractAction.TogetherRide
                 && !data.GetPlayerMotion(uid).M_IsOrigin)
                {
                    uint secondPlayerId = data.GetPlayerMotion(uid).M_SecondPlayerId;
                    if (acn.GetPlayerBase(secondPlayerId) != null)
                    {
                        acn.GetPlayerBase(secondPlayerId).M_RoleGroup.ResetAvatarColor(RoleGroup.PLAYER_TYPE.MAIN_ROLE_2);
                    }
                }
                // Colour 0 is written to data for every expired uid, whether or not an avatar was
                // found.
                data.SetColouration(uid, 0);
            }
            else
            {
                dic[uid] = colourationCountdownList[uid] - passtime;
            }
        }
        colourationCountdownList = dic;
    }

    /// <summary>
    /// objs[0] is the uid and objs[1] is the time in seconds; adding again replaces the remaining
    /// time. When the list was empty, passtime is reset so the first countdown is not shortened by
    /// time that passed earlier.
    /// </summary>
    void AddColourationList(params object[] objs)
    {
        uint uid = (uint)objs[0];
        float time = (float)objs[1];
        if (colourationCountdownList.Count == 0)
        {
            passtime = 0;
        }
        colourationCountdownList[uid] = time;
    }

    /// <summary>
    /// If acn cannot create the box prefab, the box is marked as loaded and a disappear event is
    /// fired, which then removes it right away because loading counts as finished.
    /// </summary>
    void onBoxAppear(params object[] objs)
    {
        uint boxLogicId = (uint)objs[0];
        SceneBoxInfo boxInfo = data.getBoxList().getBoxInfo(boxLogicId);
        if (boxInfo != null)
        {
            Singleton<LogManager>.instance.DebugLog("onShowBox on Show Box id boxLogicId=" + boxLogicId);
            if (!acn.createBoxPrefab(boxInfo))
            {
                Singleton<LogManager>.instance.DebugLog("onShowBox createBoxPrefab error Show Box id boxLogicId=" + boxLogicId);
                boxInfo.m_loadFinish = true;
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_DISAPPEAR, boxLogicId);
            }
        }
    }

    /// <summary>
    /// A box that is still loading is only flagged with m_isNeedDel; a loaded box is removed from
    /// the box list.
    /// </summary>
    void onBoxDisappear(params object[] objs)
    {
        uint boxLogicId = (uint)objs[0];
        SceneBoxInfo boxInfo = data.getBoxList().getBoxInfo(boxLogicId);
        if (boxInfo != null)
        {
            if (!boxInfo.m_loadFinish)
            {
                boxInfo.m_isNeedDel = true;
            }
            else
            {
                Singleton<LogManager>.instance.DebugLog("onBoxDisappear id=" + boxLogicId + " boxId=" + boxInfo.m_boxId);
                data.getBoxList().removeBox(boxLogicId);
            }
        }
    }

    /// <summary>
    /// Hands the box transform, its pickup distance and a callback to the distance-check event; the
    /// callback sends the pickup start request to the server.
    /// </summary>
    void onBoxClick(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        SceneBoxInfo boxInfo = data.getBoxList().getBoxInfo(logicId);
        if (boxInfo != null)
        {
            Action handle = delegate ()
            {
                //send ntf
                InterActiveCommunityMsg.sendPickupBoxStartReq(data.M_ServerId, data.M_SceneId, data.M_Uid, logicId);
            };
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND,
                    boxInfo.m_obj.transform, boxInfo.getBoxDistance(), handle);
        }
    }

    /// <summary>
    /// objs[1] is the jump type passed on with the NPC click. Nothing happens if the NPC role is
    /// not built.
    /// </summary>
    void OnFindNpc(params object[] objs)
    {
        uint npcUid = (uint)objs[0];
        int jumpType = (int)objs[1];
        RoleActionBase npcRole = acn.GetNpcRole(npcUid);
        if (npcRole != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONCOMMUNITYNPC_CLICK, npcRole, jumpType);
        }
    }

    /// <summary>
    /// objs[0] is the target uid, objs[1] is the card type as an int and objs[2] is the callback to
    /// run. It refuses when the target is not built, or when the local player is already in an
    /// action.
    /// </summary>
    private void OnPlayActionCardConfirm(params object[] objs)
    {
        uint uid = (uint)objs[0];
        InteractAction type = (InteractAction)((int)objs[1]);
        Action act = (Action)objs[2];

        InteractAction secondPlayerType = data.GetPlayerMotion(uid).M_ActionType;

        if (acn.GetPlayerBase(uid) == null)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.E_SC_OBJECT_CAN_NOT_FIND, -250);
            return;
        }

        bool secondPlayerIsGround = acn.GetPlayerBase(uid).m_RoleGroundState == RoleGroundState.Ground;

        // A solo card needs the local player on the ground. A pair or close card needs both
        // players on the ground and the target with no current action. For example, a multiple
        // card aimed at a flying target shows the prompt.
        if (data.GetMyActionType() != InteractAction.None ||
            type == InteractAction.SingleAction && data.M_MyRoleActionBase.m_RoleGroundState != RoleGroundState.Ground ||
            (type == InteractAction.MultipleAction || type == InteractAction.CloseAction) && (data.M_MyRoleActionBase.m_RoleGroundState != RoleGroundState.Ground || !secondPlayerIsGround || secondPlayerType != InteractAction.None))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
            return;
        }

        if (act != null)
        {
            act();
        }
    }

    void OnSendMsgLimit(params object[] objs)
    {
        // The flag is stored as given; true stops the periodic position requests in OnUpdate.
        isCouldntSendReq = (bool)objs[0];
    }

    /// <summary>
    /// Refused when the local player carries a rider or is in the sky. objs[0] is the product code
    /// and objs[1] is the target uid.
    /// </summary>
    void ReleasTrigger(params object[] objs)
    {
        if (acn.GetPlayerBase(data.M_Uid).GetHasRider() || acn.GetPlayerBase(data.M_Uid).m_RoleGroundState == RoleGroundState.Sky)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
            return;
        }
        //step1 get itemcode
        int itemCode = (int)objs[0];
        //step2 get role info
        uint uid = (uint)objs[1];

        if (acn.GetPlayerBase(uid) == null)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.E_SC_OBJECT_CAN_NOT_FIND, -250);
            return;
        }
        //step3 is_trigger send req
        float sizeVal = Singleton<InteractionToysModel>.instance.GetSizeByProductID(itemCode);
        // A toy with size 0 is used at once. When the toy's end-trigger flag is 1, its position is
        // a random walkable point; otherwise it is the target's local position. The toy entry is
        // looked up through the shop item's item code.
        if (sizeVal == 0)
        {
            bool isEndTrigger = Singleton<InteractionToysModel>.instance[Singleton<ShopInformationManager>.instance[itemCode].itemCode].m_endTrigger == 1;
            Vector3 pos = isEndTrigger ? GetRandomPos() : acn.GetPlayerBase(uid).transform.localPosition;
            InterActiveCommunityMsg.OnToyUsingReq((uint)itemCode, pos, uid);
        }
        else
        {
            if (acn.GetPlayerBase(uid) == null || isTriggerLoading)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.INTERACTION_TOY_RELEASE_FAIL, -250);
                return;
            }

            // The flag is set before the load starts, so a second click during loading is refused
            // until UnloadTrigger clears it.
            isTriggerLoading = true;
            // The asset manager is shared, so its folder is set right before each load.
            Singleton<AssetManager<GameObject>>.instance.folder = "Data";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(acn, "InterActiveCommunity/sceneprefab/Toys/SphereTrigger", "SphereTrigger", acn.CreateReleaseTrigger, itemCode, uid);
        }
    }

    void test(uint uid)
    {
        RoleActionBase role = acn.GetPlayerBase(uid);
        float r = UnityEngine.Random.Range(0.0f, 1f);
        float g = UnityEngine.Random.Range(0.0f, 1f);
        float b = UnityEngine.Random.Range(0.0f, 1f);
        SkinnedMeshRenderer render = role.M_RoleGroup.GetMainRole1().GetComponent<SkinnedMeshRenderer>();
        foreach (Material material in render.sharedMaterials)
        {
            material.SetColor("_Color", Color.green);
        }
    }

    /// <summary>
    /// Unloads the same path, name and callback that ReleasTrigger loaded, then allows another
    /// release.
    /// </summary>
    void UnloadTrigger(params object[] objs)
    {
        Singleton<AssetManager<GameObject>>.instance.Unload("InterActiveCommunity/sceneprefab/Toys/SphereTrigger", "SphereTrigger", acn.CreateReleaseTrigger);
        isTriggerLoading = false;
    }

    /// <summary>
    /// The returned create control is stored on the toy info. OnToyAppear uses it to avoid loading
    /// twice, and OnToyDisappear uses it to unload.
    /// </summary>
    void CreateInterActionToy(InterActionToyInfo info)
    {
        string path = Singleton<InteractionToysModel>.instance[info.M_ItemCode].m_releaseprefab;
        info.createcontrol = Singleton<ObjectCreateSystem>.instance.Play(path, "Data/InterActiveCommunity/sceneprefab/Toys", acn.m_bornPos, 0, acn.CreateInterActionToy, info.M_ItemCode, info.M_Uid, info.M_Position, info.M_CreateTime);
    }

    /// <summary>
    /// When a toy finishes loading, replays the toy operation for each built player on it whose
    /// recorded action still points at this toy.
    /// </summary>
    void OnToyCreateFinish(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        foreach (uint uid in data.M_interactionToys[logicId].GetNowPlayers)
        {
            if (acn.GetPlayerBase(uid) != null && data.GetPlayerMotion(uid).M_ActionType == InteractAction.InteractionToy && data.GetPlayerMotion(uid).M_ToyID == logicId)
            {
                OnToyOperationNtf(uid, logicId, data.GetPlayerMotion(uid).M_toyOperateType);
            }
        }
    }

    void OnToyOperation(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        ToyOperateEnum operType = (ToyOperateEnum)((int)objs[1]);
        InterActiveCommunityMsg.OnToyActionReq(logicId, operType);
    }

    /// <summary>
    /// The arguments are the user uid, the item code, the toy id stored in the motion, the target
    /// uid and an optional callback at index 4. The user turns toward the target on the horizontal
    /// plane. Then either the release action plays and the callback runs when it ends, or the
    /// callback runs at once.
    /// </summary>
    void OnToyUsingNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        int itemcode = (int)objs[1];
        uint prouid = (uint)objs[3];
        Action callbak = null;
        if (objs.Length > 4)
        {
            callbak = (Action)objs[4];
        }

        if (acn.GetPlayerBase(uid) != null && acn.GetPlayerBase(prouid) != null)
        {
            Vector3 pos = acn.GetPlayerBase(prouid).transform.position;
            pos.y = acn.GetPlayerBase(uid).transform.position.y;
            acn.GetPlayerBase(uid).transform.LookAt(pos);
        }

        string onReleaseMotion = Singleton<InteractionToysModel>.instance[itemcode].m_releaseAction;
        if (onReleaseMotion != null && onReleaseMotion != "0")
        {
            data.SetPlayerMotionToy(uid, (uint)objs[2], ToyOperateEnum.RELEASE);
            PlayMotion(uid, onReleaseMotion, string.Empty, false, delegate ()
            {
                data.ClearPlayerMotion(uid);
                if (callbak != null)
                {
                    callbak();
                }
            });
        }
        else if (callbak != null)
        {
            callbak();
        }
        // The speak text can hold two ';' parts; the second one is used when players use the toy
        // on themselves. For example, "A;B" with uid equal to prouid gives "B".
        string[] actionStr = Singleton<InteractionToysModel>.instance[itemcode].m_speak.Split(new char[] { ';' });
        string str = (actionStr.Length > 1 && uid == prouid) ? actionStr[1] : actionStr[0];
        PlayActionChatBrd(itemcode, str, data.GetPlayerCharacterInfo(uid).GetUserDetail().M_NickName, data.GetPlayerCharacterInfo(prouid).GetUserDetail().M_NickName);
    }

    /// <summary>
    /// The arguments are the uid, the toy id, the operation as an int and an optional callback.
    /// Unknown toys are ignored. Leaving plays the exit action. Entering plays the trigger action,
    /// looping and facing the toy when the toy is marked as continued.
    /// </summary>
    void OnToyOperationNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        uint logicId = (uint)objs[1];
        ToyOperateEnum oper = (ToyOperateEnum)((int)objs[2]);

        if (!data.ContainsToy(logicId))
        {
            return;
        }

        int itemcode = data.M_interactionToys[logicId].M_ItemCode;
        string anim = string.Empty;
        bool isLoop = false;

        // After the animation ends, the optional callback runs first, and then the role is reset
        // without resetting the motion.
        Action act = delegate ()
        {
            if (objs.Length > 3)
            {
                Action callback = (Action)objs[3];
                callback();
            }
            ResetRoleState(uid, false);
        };

        switch (oper)
        {
            case ToyOperateEnum.LEAVE:
                anim = Singleton<InteractionToysModel>.instance[itemcode].m_exitAction;
                break;
            case ToyOperateEnum.CLICK_ENTER:
            case ToyOperateEnum.TRIGGER_ENTER:
                anim = Singleton<InteractionToysModel>.instance[itemcode].m_triggerAction;
                if (Singleton<InteractionToysModel>.instance[itemcode].m_isContinuedTrigger == 1)
                {
                    isLoop = true;
                    if (acn.GetInteractionToy(logicId) != null && acn.GetPlayerBase(uid) != null)
                    {
                        Vector3 pos = acn.GetInteractionToy(logicId).transform.position;
                        pos.y = acn.GetPlayerBase(uid).transform.position.y;
                        acn.GetPlayerBase(uid).transform.LookAt(pos);
                    }
                }
                break;
        }
        // The item code string is used as the sound name only when the model says this toy plays a
        // sound.
        string audioName = Singleton<InteractionToysModel>.instance.isPlayEffectSound(itemcode) ? itemcode.ToString() : string.Empty;
        if (anim != "0" && !string.IsNullOrEmpty(anim))
        {
            PlayMotion(uid, anim, string.Empty, isLoop, act, null, 0, audioName);
        }
        else
        {
            ResetRoleState(uid);
        }
    }

    /// <summary>
    /// objs[2] is the player being coloured, whose look is refreshed afterwards. If the user is not
    /// built, the refresh runs at once with no sound or animation.
    /// </summary>
    void UseColouration(params object[] objs)
    {
        uint uid = (uint)objs[0];
        int itemcode = (int)objs[1];
        uint secondUid = (uint)objs[2];

        Action callback = delegate ()
        {
            OnChangeAvatarBroad(secondUid);
        };
        if (acn.GetPlayerBase(uid) != null)
        {
            //播声音
            acn.GetPlayerBase(uid).PlaySound(itemcode.ToString());

            OnToyUsingNtf(uid, itemcode, uid, secondUid, callback);
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Shows a temporary toy at the player's position for 2 seconds and plays the release action.
    /// After that the motion is marked as a release and the avatar is hidden.
    /// </summary>
    void OnMasterHideStartNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        int itemcode = (int)objs[1];

        Action callbak = delegate ()
        {
            data.SetPlayerMotionToy(uid, uid, ToyOperateEnum.RELEASE);
            if (acn.GetPlayerBase(uid) != null)
            {
                acn.GetPlayerBase(uid).M_RoleGroup.SetAvatarInvisible(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            }
        };

        acn.StartCoroutine(CreateMoonBox(uid, itemcode));
        OnToyUsingNtf(uid, itemcode, uid, uid, callbak);

        //播声音
        if (acn.GetPlayerBase(uid) != null)
        {
            acn.GetPlayerBase(uid).PlaySound(itemcode.ToString());
        }
    }

    /// <summary>
    /// Moves the player to objs[2], shows the avatar again and shows the temporary toy again. While
    /// the exit animation plays, the wardrobe is locked for the local player.
    /// </summary>
    void OnMasterHideEndNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        int itemcode = (int)objs[1];

        if (acn.GetPlayerBase(uid) == null)
        {
            return;
        }

        data.SetPlayerMotionToy(uid, uid, ToyOperateEnum.LEAVE);

        Vector3 exitpos = (Vector3)objs[2];
        acn.GetPlayerBase(uid).transform.localPosition = exitpos;
        acn.GetPlayerBase(uid).M_RoleGroup.SetAvatarVisible(true, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

        // The toy has to be started before OnToyOperationNtf, because that call uses the player's
        // uid as the toy id and ignores toys that are not registered. The coroutine registers the
        // toy before its first yield.
        acn.StartCoroutine(CreateMoonBox(uid, itemcode));

        //禁用试穿系统
        if (uid == data.M_Uid)
        {
            DataShortcut.M_BagData.M_WardrobeUseLimit = true;
        }

        Action act = delegate ()
        {
            if (uid == data.M_Uid)
            {
                DataShortcut.M_BagData.M_WardrobeUseLimit = false;
            }
        };
        // The wardrobe lock is lifted by the callback once the leave animation finishes.
        OnToyOperationNtf(uid, uid, ToyOperateEnum.LEAVE, act);
    }

    /// <summary>
    /// Registers a toy for the player and shows it, using the player's uid as the toy id in
    /// OnToyAppear and OnToyDisappear. It removes the toy 2 seconds later.
    /// </summary>
    IEnumerator CreateMoonBox(uint uid, int itemcode)
    {
        if (acn.GetPlayerBase(uid) == null)
        {
            yield break;
        }
        InterActionToyInfo info = new InterActionToyInfo();
        info.SetInfo(uid, itemcode, 0, acn.GetPlayerBase(uid).transform.localPosition);
        data.AddInterActiveToy(info);
        OnToyAppear(uid);
        yield return new WaitForSeconds(2);
        OnToyDisappear(uid);
    }

    /// <summary>
    /// Loads a "qiyipoint" prefab for each adventure entry that reports it needs one, passing the
    /// adventure id to the load callback. The loop's local `data` hides the class field.
    /// </summary>
    void qiyiPointCreateAll(params object[] objs)
    {
        for (int i = 0; i < Singleton<InteractionAdventureModel>.instance.count; i++)
        {
            InteractionAdventure data = Singleton<InteractionAdventureModel>.instance.GetDataValueAt(i);
            {
                if (data.isNeedCreate())
                {
                    Singleton<LogManager>.instance.DebugLog("create qiyi point id=" + data.m_adventureId);
                    Singleton<ObjectCreateSystem>.instance.Play("qiyipoint", "Data/InterActiveCommunity/sceneprefab", acn.m_bornPos, 0, acn.onLoadQiyiPointFinish, data.m_adventureId);
                }
            }
        }
        Singleton<LogManager>.instance.DebugLog("create qiyi point allcount=" + Singleton<InteractionAdventureModel>.instance.count);
    }

    private void onQiyiPointTrigger(params object[] objs)
    {
        uint adventureId = (uint)objs[0];
        //send msg to server
        InterActiveCommunityMsg.onAdventureReq(adventureId);
    }

    /// <summary>
    /// Keys run 0, 1, 2 and so on in the order the signs were made; UnLoadAllSigns reads them by
    /// index from 0 to Count - 1.
    /// </summary>
    private Dictionary<int, ObjectCreateControl> signDic = new Dictionary<int, ObjectCreateControl>();

    /// <summary>
    /// Key 0 is the local player's sign, given 16 as its float argument; each NPC then gets a sign
    /// with 14. Every NPC in data must have a built role, because its transform is read directly.
    /// </summary>
    private void MakeSigns(params object[] objs)
    {
        Transform trans = data.M_MyRoleActionBase._CacheTrans;
        object[] args = new object[] { RoleSign.Master, trans, true, (float)16 };
        ObjectCreateControl createControl = Singleton<ObjectCreateSystem>.instance.Play("MinimapSign", "Data/InterActiveCommunity/sceneprefab", acn.transform, 0, OnLoadFinsh, args);
        int index = 0;
        signDic[index++] = createControl;
        foreach (KeyValuePair<uint, NPCCharacterInfo> pair in data.M_NPCDic)
        {
            Transform npcTrans = acn.GetNpcRole(pair.Key)._CacheTrans;
            object[] npcArgs = new object[] { RoleSign.Npc, npcTrans, true, (float)14 };
            ObjectCreateControl npcCreateControl = Singleton<ObjectCreateSystem>.instance.Play("MinimapSign", "Data/InterActiveCommunity/sceneprefab", acn.transform, 0, OnLoadFinsh, npcArgs);
            signDic[index++] = npcCreateControl;
        }
    }

    private void UnLoadAllSigns(params object[] objs)
    {
        for (int i = 0; i < signDic.Count; i++)
        {
            Singleton<ObjectCreateSystem>.instance.UnLoad(signDic[i]);
        }

        signDic.Clear();
    }

    /// <summary>
    /// The loaded sign is reset to its parent's origin, and its controller receives the role type,
    /// transform, flag and size passed when it was made.
    /// </summary>
    private void OnLoadFinsh(GameObject asset, params object[] objs)
    {
        if (asset)
        {
            asset.transform.localPosition = Vector3.zero;
            MinimapSignController controller = asset.transform.GetComponent<MinimapSignController>();
            controller.InitSetting(objs);
        }
    }

    /// <summary>
    /// Fires the same NPC click event as OnFindNpc, but without a jump type.
    /// </summary>
    private void MoveToNpc(params object[] objs)
    {
        uint uid = (uint)objs[0];
        RoleActionBase npcRole = acn.GetNpcRole(uid);
        if (npcRole != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONCOMMUNITYNPC_CLICK, npcRole);
        }
    }
    /// <summary>
    /// Picks a random node of the first A* graph, read as a GridGraph. A node that is walkable and
    /// at or above sea level gives a point in acn.m_bornPos local space; any other node makes it
    /// try again with a new random node. Any exception is logged and the result is Vector3.zero.
    /// </summary>
    private Vector3 GetRandomPos()
    {
        try
        {
            GridGraph graph = AstarPath.active.graphs[0] as GridGraph;
            int randomindex = UnityEngine.Random.Range(0, graph.CountNodes());
            Vector3 result = graph.nodes[randomindex].RandomPointOnSurface();
            if (graph.nodes[randomindex].Walkable && result.y >= acn.m_SeaLevel.position.y)
            {
                Singleton<LogManager>.instance.DebugLogError("RandomPos:" + acn.m_bornPos.InverseTransformPoint(result));
                return acn.m_bornPos.InverseTransformPoint(result);
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError("can not goto " + (Vector3)graph.nodes[randomindex].position);
                return GetRandomPos();
            }
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLogError("GetRandomPos" + e.ToString());
        }
        return Vector3.zero;
    }

    /// <summary>
    /// objs[0] is the uid and objs[1] is the local position; the role must already be built.
    /// </summary>
    void SetActionReqPlayerPos(params object[] objs)
    {
        uint uid = (uint)objs[0];
        Vector3 pos = (Vector3)objs[1];
        acn.GetPlayerBase(uid)._CacheTrans.localPosition = pos;
    }
}
