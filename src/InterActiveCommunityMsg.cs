using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requests and replies of the community scene. Entering, leaving and the scene list use
/// NEW_SCENE_BASE, what happens in the scene NEW_SCENE_BASE_TRANSFER. Replies fill
/// DataShortcut.M_InterActiveCommunityData and raise the INTERACTIVECOMMUNITY_* and
/// INTERACTIVECREATEFACTORY_* events. Positions go on the wire as whole hundredths of a unit.
/// </summary>
public class InterActiveCommunityMsg
{
    const float POS_SCALE = 100f;

    static void Send(NEW_SCENE_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_SCENE_BASE, (int)minor, args);
    }

    static void Send(NEW_SCENE_BASE_TRANSFER minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_SCENE_BASE_TRANSFER, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    static InterActiveCommunityData Data
    {
        get { return DataShortcut.M_InterActiveCommunityData; }
    }

    /// <summary> A wire position (hundredths) in client units, e.g. 150 gives 1.5. </summary>
    public static float GetClientPos(int pos)
    {
        return pos / POS_SCALE;
    }

    public static int GetServerPos(float pos)
    {
        return Mathf.RoundToInt(pos * POS_SCALE);
    }

    static Vector3 PopPos(Message msg)
    {
        int x = 0, y = 0, z = 0;
        msg.Pop(ref x).Pop(ref y).Pop(ref z);
        return new Vector3(GetClientPos(x), GetClientPos(y), GetClientPos(z));
    }

    static bool PopResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
        return result == 0;
    }

    #region 场景列表 进出
    public static void onNewSceneList(NEW_SCENE_ENUM sceneType)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_LIST_REQ, (byte)sceneType);
    }

    /// <summary> count, then id, max players, players and name of each scene. </summary>
    public static void onNewSceneListAck(Message msg)
    {
        msg.Clear();
        ActiveCommunitySceneListData listData = DataShortcut.M_ActiveCommunitySceneListData;
        listData.Reset();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int id = 0, maxCount = 0, userCount = 0;
            string name = string.Empty;
            msg.Pop(ref id).Pop(ref maxCount).Pop(ref userCount).Pop(ref name);
            listData.addSceneInfo(id, maxCount, userCount, name);
        }
        Trigger(GameEvent.ACTIVECOMMUNITYSCENELIST_SCENELISTSHOW);
    }

    public static void OnNewSceneEnterReq(NEW_SCENE_ENUM sceneType, int roomId, int communityType)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_ENTER_REQ, (byte)sceneType, roomId, (byte)communityType);
    }

    public static void onChangeSceneReq(NEW_SCENE_ENUM sceneType, int sceneId)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_CHANGE_REQ, (byte)sceneType, sceneId);
    }

    public static void OnNewSceneQuitReq()
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_LEAVE_REQ, (byte)NEW_SCENE_ENUM.INTER_ACTIVE_COMMUNITY);
    }

    public static void OnSkipFirstReq()
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_SKIP_FIRST_REQ);
    }

    /// <summary>
    /// int result; on 0 the server id, scene id, own uid, own display id, server time (ms),
    /// first-enter flag, start position, then the count of players and each one's uid and flying
    /// flag. The own player's details are the user's own. The scene switch goes on with the result.
    /// </summary>
    public static void OnNewSceneEnterAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            PopEnterInfo(msg);
        }
        Trigger(GameEvent.ROOM_GOTO_ACK, result);
    }

    static void PopEnterInfo(Message msg)
    {
        int serverId = 0, sceneId = 0;
        uint uid = 0, displayId = 0;
        long serverTime = 0;
        byte firstEnter = 0;
        msg.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid).Pop(ref displayId).Pop(ref serverTime).Pop(ref firstEnter);
        Vector3 startPos = PopPos(msg);
        int count = 0;
        msg.Pop(ref count);
        Dictionary<uint, bool> players = new Dictionary<uint, bool>();
        for (int i = 0; i < count; i++)
        {
            uint playerId = 0;
            byte fly = 0;
            msg.Pop(ref playerId).Pop(ref fly);
            players[playerId] = fly == 1;
        }
        InterActiveCommunityData data = Data;
        data.SetUid(uid, displayId);
        data.SetServerTime(serverTime);
        data.IsFirstEnter = firstEnter == 1;
        data.SetEnterInfo(serverId, sceneId, startPos, players);
        data.AddUserDetail(uid, DataShortcut.GetMyDetail());
    }

    /// <summary> The own enter into another scene of the community, read as OnNewSceneEnterAck. </summary>
    public static void onChangeSceneAck(Message msg)
    {
        if (PopResult(msg))
        {
            PopEnterInfo(msg);
            Trigger(GameEvent.ACTIVECOMMUNITYSCENELIST_SCENECHANGE_ACK);
            Trigger(GameEvent.INTERACTIVECOMMUNITY_RESET_INIT);
        }
    }

    /// <summary> uid and flying flag of a player who came in, who comes into view. </summary>
    public static void OnNewSceneEnterNTF(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        byte fly = 0;
        msg.Pop(ref uid).Pop(ref fly);
        Data.AddPlayerId(uid, fly == 1);
        Data.UpdateMyView(uid, true);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_USER_ENTER_NTF, uid);
        Trigger(GameEvent.INTERACTIVECOMMUNITY_AUTO_REFRESH);
    }

    /// <summary> int result of the own leave. </summary>
    public static void OnNewSceneQutAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ROOM_OUTOF_ACK, result);
    }

    /// <summary> uid of a player who left: he goes out of view and his details go. </summary>
    public static void OnNewSceneQutNTF(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        msg.Pop(ref uid);
        Data.RemovePlayerId(uid);
        Data.M_InMyView.Remove(uid);
        Data.RemoveUserDetail(uid);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_USER_OUT_NTF, uid);
    }

    /// <summary> The player must leave the scene: the community is left for the lobby. </summary>
    public static void OnBanLeaveNtf(Message msg)
    {
        msg.Clear();
        Trigger(GameEvent.ROOM_GOTO, State.StateLobby);
    }

    /// <summary> uid of a player who finished the beginners' guide. </summary>
    public static void OnNewPlayerCompleteNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        msg.Pop(ref uid);
        Data.SetNewPlayerState(uid, 0);
    }
    #endregion

    #region 玩家信息 同步
    public static void OnNewSceneUserDetailReq(int serverId, int sceneId, List<uint> uids)
    {
        object[] args = new object[3 + uids.Count];
        args[0] = serverId;
        args[1] = sceneId;
        args[2] = (short)uids.Count;
        for (int i = 0; i < uids.Count; i++)
        {
            args[3 + i] = uids[i];
        }
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_OBJECT_DEATAIL_REQ, args);
    }

    /// <summary>
    /// count, then for each player the uid, colour type, new-player flag, first-enter flag and the
    /// user as RoomMessage.PopRoomUser reads it. The players come into view.
    /// </summary>
    public static void OnNewSceneUserDetailAck(Message msg)
    {
        msg.Clear();
        InterActiveCommunityData data = Data;
        short count = 0;
        msg.Pop(ref count);
        List<uint> recvList = new List<uint>();
        for (int i = 0; i < count; i++)
        {
            uint uid = 0;
            byte colorType = 0, newPlayer = 0, firstEnter = 0;
            msg.Pop(ref uid).Pop(ref colorType).Pop(ref newPlayer).Pop(ref firstEnter);
            data.AddUserDetail(uid, RoomMessage.PopRoomUser(msg));
            data.SetColouration(uid, colorType);
            data.SetNewPlayerState(uid, newPlayer);
            data.SetFirstEnterCommunityState(uid, firstEnter);
            data.UpdateMyView(uid, true);
            recvList.Add(uid);
        }
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_USERDETAIL_ACK, recvList);
        Trigger(GameEvent.INTERACTIVECOMMUNITY_AUTO_REFRESH);
    }

    public static void onFinishLoadReq(int serverId, int sceneId, uint uid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_LOAD_FINISH_REQ, serverId, sceneId, uid);
    }

    public static void OnNewSceneSyncTimeReq(int serverId, int sceneId, uint uid, string clientTime)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_SYN_TIME_REQ, serverId, sceneId, uid, clientTime);
    }

    /// <summary> The client time sent, then the server time (ms), as strings. </summary>
    public static void OnNewSceneSyncTimeReqAck(Message msg)
    {
        msg.Clear();
        string clientTime = string.Empty, serverTime = string.Empty;
        msg.Pop(ref clientTime).Pop(ref serverTime);
        long time;
        if (long.TryParse(serverTime, out time))
        {
            Data.SetServerTime(time);
        }
        Trigger(GameEvent.INTERACTIVECOMMUNITY_SYNCTIME_ACK, clientTime, serverTime);
    }

    /// <summary> The server time (ms), sent unasked. </summary>
    public static void OnNewSceneSyncTimeAck(Message msg)
    {
        msg.Clear();
        long serverTime = 0;
        msg.Pop(ref serverTime);
        Data.SetServerTime(serverTime);
    }

    /// <summary> state 0 stands, 1 moves; position and rotation in hundredths, speed likewise. </summary>
    public static void OnNewSceneSyncPosReq(byte state, Vector3 pos, Vector3 rotation, float speed)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_SYN_POS_REQ, Data.M_ShortServerTime, state,
            GetServerPos(pos.x), GetServerPos(pos.y), GetServerPos(pos.z),
            (int)rotation.x, (int)rotation.y, (int)rotation.z, GetServerPos(speed));
    }

    /// <summary> uid, time stamp, state, position, rotation of a player who moved. </summary>
    static PlayerPosInfo PopPosInfo(Message msg)
    {
        uint uid = 0, timestamp = 0;
        byte state = 0;
        msg.Pop(ref uid).Pop(ref timestamp).Pop(ref state);
        Vector3 pos = PopPos(msg);
        int rx = 0, ry = 0, rz = 0;
        msg.Pop(ref rx).Pop(ref ry).Pop(ref rz);
        PlayerPosInfo posInfo = new PlayerPosInfo();
        posInfo.SetInfo(uid, timestamp, state, pos, new Vector3(rx, ry, rz));
        return posInfo;
    }

    public static void OnNewSceneSyncPosAck(Message msg)
    {
        msg.Clear();
        PlayerPosInfo posInfo = PopPosInfo(msg);
        Data.SetPlayerCharacterInfo(posInfo);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_USER_POS_NTF, posInfo);
    }

    public static void OnPlayersPosReq()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_ALL_PLAYER_POS_REQ, Data.M_ServerId, Data.M_SceneId, Data.M_Uid);
    }

    public static void OnPlayerPosReq(int serverId, int sceneId, uint targetUid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TRACK_PLAYER_POS_REQ, serverId, sceneId, targetUid);
    }

    /// <summary> The tracked player's position, as a move. </summary>
    public static void OnPlayerPosAck(Message msg)
    {
        OnNewSceneSyncPosAck(msg);
    }

    public static void OnPlayersStateReq()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_PLAYER_STATE_SYNC_REQ, Data.M_ServerId, Data.M_SceneId, Data.M_Uid);
    }

    /// <summary> count, then one move each. </summary>
    public static void OnPlayersStateAck(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            PlayerPosInfo posInfo = PopPosInfo(msg);
            Data.SetPlayerCharacterInfo(posInfo);
            Trigger(GameEvent.INTERACTIVECREATEFACTORY_USER_POS_NTF, posInfo);
        }
    }

    /// <summary> uid, flying flag. </summary>
    public static void OnFlyStatusNTF(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        byte flyStatus = 0;
        msg.Pop(ref uid).Pop(ref flyStatus);
        Data.AddPlayerId(uid, flyStatus == 1);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_FLYSTATUSNTF, uid, flyStatus);
    }

    /// <summary> uid and the other player whose shared state ends. </summary>
    public static void OnClearStatus(Message msg)
    {
        msg.Clear();
        uint uid = 0, otherUid = 0;
        msg.Pop(ref uid).Pop(ref otherUid);
        Data.ClearPlayerMotion(uid);
        Trigger(GameEvent.PLAYERINTERACTION_ON_PROPACTION_STATUS_CLEAR_NTF, uid, otherUid);
    }
    #endregion

    #region 物体 宝箱 奇遇
    /// <summary>
    /// count of objects, then each one's kind (RoleActionInterface.RoleType: Npc 2, Item 3 a box, Toy 4);
    /// an NPC's id, state, move index and pass time, a box's or toy's logic id, table id and position.
    /// </summary>
    public static void onObjectAppearNtf(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte kind = 0;
            uint logicId = 0, objectId = 0;
            int x = 0, y = 0, z = 0;
            msg.Pop(ref kind).Pop(ref logicId);
            if (kind == (byte)RoleActionInterface.RoleType.Npc)
            {
                byte state = 0;
                int moveIndex = 0;
                uint passTime = 0;
                msg.Pop(ref state).Pop(ref moveIndex).Pop(ref passTime);
                Data.SetNPCCharacterInfo(logicId, state, moveIndex, passTime);
                continue;
            }
            msg.Pop(ref objectId).Pop(ref x).Pop(ref y).Pop(ref z);
            if (kind == (byte)RoleActionInterface.RoleType.Item)
            {
                Data.getBoxList().addBox(logicId, objectId, x, y, z);
                Trigger(GameEvent.INTERACTIVECREATEFACTORY_BOX_APPEAR, logicId);
            }
            else
            {
                AddToy(logicId, (int)objectId, new Vector3(GetClientPos(x), GetClientPos(y), GetClientPos(z)));
            }
        }
        Trigger(GameEvent.INTERACTIVECOMMUNITY_OBJECT_APPEAR_ACK);
    }

    static void AddToy(uint logicId, int itemCode, Vector3 pos)
    {
        InterActionToyInfo toy = new InterActionToyInfo();
        toy.SetInfo(logicId, itemCode, Time.realtimeSinceStartup, pos);
        Data.AddInterActiveToy(toy);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_TOY_APPEAR, logicId);
    }

    /// <summary> count, then each object's kind (as on appearing) and logic id (an NPC's id). </summary>
    public static void onObjectDisappearNtf(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte kind = 0;
            uint logicId = 0;
            msg.Pop(ref kind).Pop(ref logicId);
            if (kind == (byte)RoleActionInterface.RoleType.Npc)
            {
                Data.RemoveNPC(logicId);
                continue;
            }
            Trigger(kind == (byte)RoleActionInterface.RoleType.Item ? GameEvent.INTERACTIVECREATEFACTORY_BOX_DISAPPEAR : GameEvent.INTERACTIVECREATEFACTORY_TOY_DISAPPEAR, logicId);
        }
        Trigger(GameEvent.INTERACTIVECOMMUNITY_OBJECT_DISAPPEAR_ACK);
    }

    /// <summary> uid of a player whose avatar changed, then the worn items as RoomMessage reads them. </summary>
    public static void OnObjectAttrUpdateNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        msg.Pop(ref uid);
        PlayerCharacterInfo info = Data.GetPlayerCharacterInfo(uid);
        UserDetail detail = info != null ? info.GetUserDetail() : null;
        RoomMessage.PopEquips(msg, detail ?? new UserDetail());
        if (detail != null)
        {
            Trigger(GameEvent.INTERACTIVECREATEFACTORY_CHANGE_AVATAR_BROAD, uid);
        }
    }

    public static void sendPickupBoxStartReq(int serverId, int sceneId, uint uid, uint logicId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TREASURE_BOX_PICKUP_START_REQ, serverId, sceneId, uid, logicId);
    }

    public static void sendPickupBoxEndReq(int serverId, int sceneId, uint uid, uint logicId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TREASURE_BOX_PICKUP_END_REQ, serverId, sceneId, uid, logicId);
    }

    /// <summary> int result, then on 0 the box's logic id. </summary>
    public static void onPickBoxStartAck(Message msg)
    {
        if (PopResult(msg))
        {
            uint logicId = 0;
            msg.Pop(ref logicId);
            Trigger(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_START, logicId);
        }
    }

    /// <summary> uid of another player who picks a box up. </summary>
    public static void onPickBoxStartNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        msg.Pop(ref uid);
        Trigger(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_OTHER_ACTION, uid);
    }

    /// <summary> int result, box logic id. </summary>
    public static void onPickBoxEndAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        uint logicId = 0;
        msg.Pop(ref result).Pop(ref logicId);
        Trigger(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_END, logicId, result == 0);
    }

    public static void onAdventureReq(uint adventureId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_ADVENTURE_REQ, Data.M_ServerId, Data.M_SceneId, Data.M_Uid, adventureId);
    }

    /// <summary> id of an adventure that starts for the player. </summary>
    public static void onSceneAdventureNtf(Message msg)
    {
        msg.Clear();
        uint adventureId = 0;
        msg.Pop(ref adventureId);
        Trigger(GameEvent.INTERACTIVECOMMUNITY_ADVENTURE_START, adventureId);
    }
    #endregion

    #region NPC 设施 玩具
    public static void OnNewSceneNPCOperReq(int serverId, int sceneId, uint uid, uint npcId, byte oper)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_NPC_OPER_REQ, serverId, sceneId, uid, npcId, oper);
    }

    /// <summary> npc id, operation state. </summary>
    public static void OnNewSceneNPCOperAck(Message msg)
    {
        msg.Clear();
        uint npcId = 0;
        byte state = 0;
        msg.Pop(ref npcId).Pop(ref state);
        Trigger(GameEvent.COMMUNITYNPC_NPCOPERACK, npcId, state);
    }

    public static void OnFacilitiesOperateReq(int facilitiesId, byte slot, FacilitiesOperateEnum oper)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_BUILDING_OPER_REQ, Data.M_ServerId, Data.M_SceneId, Data.M_Uid, facilitiesId, slot, (byte)oper);
    }

    /// <summary> int result, then on 0 the uid, facility id, slot and operation. </summary>
    public static void OnFacilitiesOperateAck(Message msg)
    {
        if (!PopResult(msg))
        {
            return;
        }
        uint uid = 0;
        int facilitiesId = 0;
        byte slot = 0, oper = 0;
        msg.Pop(ref uid).Pop(ref facilitiesId).Pop(ref slot).Pop(ref oper);
        if ((FacilitiesOperateEnum)oper == FacilitiesOperateEnum.ENTER)
        {
            Data.SetPlayerMotionFacilities(uid, facilitiesId, slot);
        }
        else
        {
            Data.ClearPlayerMotion(uid);
        }
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OPERATE_ACK, uid, facilitiesId, slot, (int)oper);
    }

    public static void OnToyUsingReq(uint productId, Vector3 pos, uint uid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TOY_REQ, productId, GetServerPos(pos.x), GetServerPos(pos.y), GetServerPos(pos.z), uid);
    }

    /// <summary> int result of using a toy. </summary>
    public static void OnToyUsingAck(Message msg)
    {
        PopResult(msg);
    }

    /// <summary> user uid, item code, toy logic id, target uid, then the toy's position. </summary>
    public static void OnToyUsingNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0, logicId = 0, targetUid = 0;
        int itemCode = 0;
        msg.Pop(ref uid).Pop(ref itemCode).Pop(ref logicId).Pop(ref targetUid);
        Vector3 pos = PopPos(msg);
        if (!Data.ContainsToy(logicId))
        {
            AddToy(logicId, itemCode, pos);
        }
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_USING_NTF, uid, itemCode, logicId, targetUid);
    }

    public static void OnToyActionReq(uint logicId, ToyOperateEnum oper)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TOY_ACTION_REQ, logicId, (byte)oper);
    }

    /// <summary> int result of an action on a toy. </summary>
    public static void OnToyActionAck(Message msg)
    {
        PopResult(msg);
    }

    /// <summary> uid, toy logic id, operation. </summary>
    public static void OnToyActionNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0, logicId = 0;
        byte oper = 0;
        msg.Pop(ref uid).Pop(ref logicId).Pop(ref oper);
        Data.SetPlayerMotionToy(uid, logicId, (ToyOperateEnum)oper);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_OPERATION_NTF, uid, logicId, (int)oper);
    }

    /// <summary> uid, item code of the hiding toy. </summary>
    public static void OnPlayerHideStartNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        int itemCode = 0;
        msg.Pop(ref uid).Pop(ref itemCode);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_ON_PLAYER_HIDE_START_NTF, uid, itemCode);
    }

    /// <summary> uid, item code of the hiding toy, then the place the player comes out. </summary>
    public static void OnPlayerHideEndNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        int itemCode = 0;
        msg.Pop(ref uid).Pop(ref itemCode);
        Vector3 exitPos = PopPos(msg);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_ON_PLAYER_HIDE_END_NTF, uid, itemCode, exitPos);
    }

    /// <summary> uid, colour type, seconds the colour lasts. </summary>
    public static void OnToyChangeColorNtf(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        byte colorType = 0;
        int seconds = 0;
        msg.Pop(ref uid).Pop(ref colorType).Pop(ref seconds);
        Data.SetColouration(uid, colorType);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_COLOURATION, uid, (float)seconds);
    }

    /// <summary> user uid, target uid, item code of an item used on a player. </summary>
    public static void OnUseItemBrd(Message msg)
    {
        msg.Clear();
        uint uid = 0, targetUid = 0;
        int itemCode = 0;
        msg.Pop(ref uid).Pop(ref targetUid).Pop(ref itemCode);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_SYNC_USER_MOTION, uid, itemCode, 0, targetUid);
    }
    #endregion
}
