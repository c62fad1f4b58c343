/*
 * Tests that drive the rooms and community screens end to end against a local server socket. Each
 * test triggers a game event, clicks a placed view or sets up shared data. It then reads the
 * request the game wrote to the stream, popping its fields in the order they were written, and
 * often feeds back a reply and checks the view or the data that reply changed. Much of the state
 * lives in singletons (DataShortcut's data, SwitchSceneManager, RoleFactory, GameEventControl). So
 * every test that changes it puts it back or removes what it added in a finally block, keeping
 * later tests in the shared "Engine" collection independent.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The rest of the rooms part's jobs as the program joins them: the controllers that
    /// GameMainControl registers, the view placed, the request read off a local server socket, the
    /// reply handed to GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class RoomsCommunityJobsTests
    {
        /// <summary>
        /// The code of the request that joins a world room, built as major base plus minor code,
        /// the same way the other request codes below are built.
        /// </summary>
        const int WorldRoomAdd = (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_ADD_REQ;

        /// <summary>
        /// Reads the next world-room join request off the stream and returns its room id. The scene
        /// type byte comes first in the message, so it must be popped to reach the id even though
        /// its value is thrown away. Pop returns the message, which lets the reads chain in write
        /// order.
        /// </summary>
        static int PopWorldRoomId(NetworkStream stream)
        {
            Message request = Expect(stream, WorldRoomAdd);
            byte sceneType = 0;
            int roomId = 0;
            request.Pop(ref sceneType).Pop(ref roomId);
            return roomId;
        }

        [Fact]
        public void ChaseAsksWhereThePlayerIsAndFollowsIntoTheWorldRoom()
        {
            WithServer(stream =>
            {
                // The chase click carries the player's name and GS code 9; the request below must
                // echo both, GS code first and then the name.
                Trigger(GameEvent.CHASEROOM_ONCLICK_GOROOM, "Bob", 9);
                // The request that asks where the chased player is; the test reads its code
                // straight from the XG base offset.
                Message request = Expect(stream, (int)Major.XG_BASE + 152);
                int gsCode = 0;
                string name = null;
                request.Pop(ref gsCode).Pop(ref name);
                Assert.Equal(9, gsCode);
                Assert.Equal("Bob", name);

                // result, then room type and, for a world room, its id
                Reply(MESSAGE_PROTOCOL.MSG_XG_USER_CHASE_CHAR_ROOM_ACK, 0, (byte)ChaseRoomType.WorldRoom, 42);

                // The world-room reply (type WorldRoom, id 42) makes the game follow at once: the
                // next request is a join for room 42.
                Assert.Equal(42, PopWorldRoomId(stream));
                // After following, the stored chase room type reads Channel rather than the
                // WorldRoom the reply carried.
                Assert.Equal(ChaseRoomType.Channel, DataShortcut.M_ChaseRoomData.M_RoomType);
            });
        }

        // Ann (server 7, user 3) invites the player to her world room 42; the invitation panel shows it.
        static void WithInvite(System.Action<NetworkStream, RoomInviteView, GameObject> run)
        {
            // Sets up a received invite and a placed invitation panel, runs the test body, then
            // tears both down. The body gets the stream, the view and the prompt object.
            WithServer(stream =>
            {
                // A GameObject tagged "Prompt" must exist before the view is placed: the invite
                // test checks that the panel ends up parented under this object's transform.
                GameObject prompt = new GameObject("Prompt");
                prompt.tag = "Prompt";
                // room type, server, nickname, user index, room id, password, planet, channel
                Reply(MESSAGE_PROTOCOL.MSG_WORLD_INVITE_ACK, (byte)InviteRoomType.WorldRoom, 7, "Ann", 3, 42, "", 0, 0);
                // Placed after the reply, so the view can read the invite that the reply stored.
                RoomInviteView view = EngineLoop.Place<RoomInviteView>();
                try
                {
                    run(stream, view, prompt);
                }
                finally
                {
                    // Firing the operation-ack event at teardown ends each invite the same way,
                    // whether or not the body sent a reply. Only then are the panel and the prompt
                    // destroyed.
                    Trigger(GameEvent.ROOMINVITE_OPER_ACK);
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(prompt);
                }
            });
        }

        [Fact]
        public void InviteShowsWhoInvitesAndConfirmJoinsTheirWorldRoom()
        {
            WithInvite((stream, view, prompt) =>
            {
                // The invitation label shows the inviter's nickname from the reply, "Ann".
                Assert.Equal("Ann", Field<UILabel>(view, "m_InvitedName").text);
                Assert.Same(prompt.transform, view.transform.parent);

                // Click calls the view's handler by name, as the button would.
                Click(view, "OnConfirmClick");

                // Confirming joins the inviter's room: the join request carries room id 42 from
                // the invite.
                Assert.Equal(42, PopWorldRoomId(stream));
            });
        }

        [Fact]
        public void RefusingAnInviteClosesThePanelOnTheServersAnswer()
        {
            WithInvite((stream, view, prompt) =>
            {
                // Unity's SendMessage calls OnCancelClick on the view's GameObject, as a button
                // press would.
                view.gameObject.SendMessage("OnCancelClick");
                // The refusal request's code is one below the operation ack's code. It carries the
                // inviter's server 7 and user index 3 from the invite, then the Reduce operation
                // byte.
                Message refusal = Expect(stream, (int)MESSAGE_PROTOCOL.MSG_WORLD_INVITE_OPER_ACK - 1);
                Assert.Equal(7, Pop<int>(refusal));
                Assert.Equal(3, Pop<int>(refusal));
                Assert.Equal((byte)InviteOper.Reduce, Pop<byte>(refusal));

                // Result 0 in the ack makes the panel's tween run in Reverse, which slides it back
                // out; the refusal alone does not close it.
                Reply(MESSAGE_PROTOCOL.MSG_WORLD_INVITE_OPER_ACK, 0);
                Assert.Equal(AnimationOrTween.Direction.Reverse, Field<TweenPosition>(view, "m_TweenPosition").direction);
            });
        }

        [Fact]
        public void AnInviteAfterLeavingTheLadderStillShows()
        {
            // Saves the scene manager's last and current states so the finally block can restore
            // them for later tests.
            SwitchSceneManager scenes = SwitchSceneManager.instance;
            State last = scenes.GetLastState(), cur = scenes.GetCurState();
            // SetField writes the private fields directly: last state Ladder, current Lobby, as
            // after leaving the ladder. The invite must still reach the panel in this state.
            SetField(scenes, "m_LastState", State.StateLadder);
            SetField(scenes, "m_CurState", State.StateLobby);
            try
            {
                // Passing only the label check shows the panel was built and filled despite the
                // ladder-to-lobby states.
                WithInvite((stream, view, prompt) => Assert.Equal("Ann", Field<UILabel>(view, "m_InvitedName").text));
            }
            finally
            {
                SetField(scenes, "m_LastState", last);
                SetField(scenes, "m_CurState", cur);
            }
        }

        [Fact]
        public void MagicRoomAsksForTheBlackMarketAndGreysItWhileClosed()
        {
            WithServer(stream =>
            {
                // The black market's list, as an earlier visit left it, is due for a refresh.
                DataShortcut.M_BlackMarketData.SetSystemRefleshTime(-1);
                // One frame lets the data pick up the due refresh before the view is placed.
                EngineLoop.Step();
                MagicroomView view = EngineLoop.Place<MagicroomView>();
                try
                {
                    // The market enter request goes out under the black market's base code.
                    Expect(stream, (int)Major.BLACK_MARKET_BASE);
                    // closed: result, seconds to the next opening
                    Reply(MESSAGE_PROTOCOL.MSG_BLACKMARKET_ENTER_ACK, BlackMarketShopMessage.ERR_BLACKMARKET_CLOSE, 3600);

                    // While closed, the normal market button is hidden and its grey copy shown in
                    // its place.
                    Assert.False(Field<GameObject>(view, "m_BlackMarket").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_BlackMarketGrey").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void AdventurePopUpClosesOnlyAfterItsFirstSecond()
        {
            WithServer(stream =>
            {
                // The adventure pop-up is placed fresh, so its one-second guard starts now.
                CommunityQiYiView view = EngineLoop.Place<CommunityQiYiView>();
                try
                {
                    // Listen collects every close event raised while the action runs. The first
                    // click lands inside the first second and must not close. After RunFor(1.2f),
                    // 1.2 s have passed, more than one second, so the second click closes.
                    List<object[]> closed = Listen(GameEvent.INTERACTIVECOMMUNITY_ADVENTURE_CLOSE, () =>
                    {
                        Click(view, "onClickItem");
                        EngineLoop.RunFor(1.2f);
                        Click(view, "onClickItem");
                    });
                    // Exactly one close: the early click raised none and the late one raised one.
                    Assert.Single(closed);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The community's menu lists the menu table's first page; an NPC entry's click walks to that
        /// NPC and flips the arrows. The mini map's menu, in the map's pop-up, shows the entries that
        /// are not tips.
        /// </summary>
        [Fact]
        public void CommunityMenuListsTheTableAndAnNpcEntryWalksToThatNpc_TheMiniMapsMenuLeavesOutTheTips()
        {
            // InTheCommunity runs the body inside the community scene built by the start tests;
            // the log argument is not used here.
            StartTests.InTheCommunity(log =>
            {
                // The start's map menu: the baker (NPC 1), then a hint.
                CommunityMenuView view = Object.FindObjectOfType<CommunityMenuView>();
                // Page 0 of the community menu table. The view's data view holds this same
                // collection object, not a copy, which Assert.Same checks.
                CommunityMenuDataCollection menu = DataShortcut.M_CommunityMenuData.GetCommunityMenuDataCollection(0);
                Assert.Same(menu, Field<UIExtendDataView>(view, "m_DataView").DataCollection);
                Assert.Equal("Baker", menu.GetDataValueAt(0).M_Name);

                // Clicking entry 0, the baker, raises the factory's move-to-NPC event with the
                // NPC's id as its first argument: 1.
                List<object[]> moves = Listen(GameEvent.INTERACTIVECREATEFACTORY_MOVE_TO_NPC, () => Click(view, "OnItemClick", 0, 0, ""));
                Assert.Equal(1u, (uint)Assert.Single(moves)[0]);
                // The NPC click also turns the right-hand arrows on.
                Assert.True(Field<GameObject>(view, "m_ArrowsRight").activeSelf);

                // The mini map's menu, placed next to the community menu, builds its own filtered
                // collection.
                CommunityMiniMapMenuView map = EngineLoop.Place<CommunityMiniMapMenuView>();
                CommunityMenuDataCollection shown = (CommunityMenuDataCollection)Field<UIExtendDataView>(map, "m_DataView").DataCollection;
                // The table's page holds two entries (the baker and a hint); the mini map keeps
                // one, the baker, because tips are left out.
                Assert.Equal(2, menu.count);
                Assert.Equal(1, shown.count);
                Assert.Equal("Baker", shown.GetDataValueAt(0).M_Name);
            });
        }

        [Fact]
        public void ClickedNpcThatWalksIsAskedToStopThenFramedWithItsTaskList()
        {
            WithServer(stream =>
            {
                // The start's NPC 2 walks between two points.
                CommunityNPCView view = EngineLoop.Place<CommunityNPCView>();
                RoleActionBase npc = new GameObject("Npc").AddComponent<RoleActionBase>();
                SetField(npc, "m_Uid", 2u);
                // The factory walks the player up to the NPC, then calls back.
                EventHandler walk = args => ((System.Action)args[2])();
                GameEventControl.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, walk);
                try
                {
                    // Clicking a walking NPC first asks the server to stop it, before any panel
                    // opens.
                    Trigger(GameEvent.COMMUNITYNPC_ONCOMMUNITYNPC_CLICK, npc);
                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_NPC_OPER_REQ);
                    int serverId = 0, sceneId = 0;
                    uint uid = 0, npcId = 0;
                    // oper starts at 9 so the later check for 0 proves the value was read from the
                    // request.
                    byte oper = 9;
                    // Field order in the NPC operation request: server id, scene id, player uid,
                    // NPC id, operation byte; operation 0 is the stop request checked below.
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid).Pop(ref npcId).Pop(ref oper);
                    Assert.Equal(2u, npcId);
                    Assert.Equal(0, oper);

                    // npc id, state 0: stopped
                    List<object[]> shown = Listen(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, () =>
                        Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_NPC_OPERATE_ACK, 2u, (byte)0));
                    Assert.Equal(EInterActiveShowTaskType.TaskList, Assert.Single(shown)[0]);
                    Assert.Equal(2u, shown[0][1]);
                }
                finally
                {
                    GameEventControl.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, walk);
                    Object.DestroyImmediate(npc.gameObject);
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }
        [Fact]
        public void PlayerListShowsWhoIsInTheSceneAndTrackAsksWhereTheyAre()
        {
            WithServer(stream =>
            {
                // The user-detail reply has brought one other player into the scene.
                UserDetail zed = new UserDetail();
                // A user detail named Zed is set on community character 77, as a user-detail reply
                // would. The player list then includes uid 77.
                zed.GetAvatarInfo().ChangeName("Zed");
                DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(77u).SetUserDetail(zed);
                InterActivePlayerListView view = EngineLoop.Place<InterActivePlayerListView>();
                try
                {
                    // The list's order is not fixed by this test, so the loop finds Zed's row by
                    // uid. It keeps the last matching index, and -1 when none matches.
                    PlayerInfoDataCollection players = DataShortcut.M_InterActivePlayerListData.GetPlayerInfoDataCollection();
                    int index = -1;
                    for (int i = 0; i < players.count; i++)
                    {
                        if (players.GetDataValueAt(i).M_Uid == 77u) index = i;
                    }
                    Assert.Equal("Zed", players.GetDataValueAt(index).M_PlayerName);

                    // The track button sends the row index; the game maps it back to the uid.
                    Trigger(GameEvent.INTERACTIVEPLAYERLIST_ON_TRACKBTN_CLICK, index);

                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_TRACK_PLAYER_POS_REQ);
                    int serverId = 0, sceneId = 0;
                    uint target = 0;
                    // Track request fields: server id, scene id, then the target uid, 77.
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref target);
                    Assert.Equal(77u, target);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    // Removing 77 from the character dictionary undoes the detail set above, so
                    // later player lists do not show Zed.
                    DataShortcut.M_InterActiveCommunityData.M_CharacterDic.Remove(77u);
                }
            });
        }

        [Fact]
        public void LobbySceneWaitsForTheTaskRedPointReply()
        {
            WithServer(stream =>
            {
                // The start's protocol table lists the task red point among the replies to wait for.
                StateLobby lobby = EngineLoop.Place<StateLobby>();
                try
                {
                    // One frame lets the lobby send its startup requests, among them the task red
                    // point request below.
                    EngineLoop.Step();
                    Expect(stream, (int)Major.TASK_BASE + 14);
                    // The waiting panel stays up while any listed reply is still due.
                    Assert.True(lobby.PanelWaiting.activeSelf);

                    // has tasks, active tasks
                    byte[] reply = Message.ToFrame((int)Major.TASK_BASE + 15, 0, (byte)1, (byte)0);
                    stream.Write(reply, 0, reply.Length);
                    // RunUntil keeps stepping until the waiting panel hides, so the test does not
                    // depend on how many frames the reply takes.
                    BlogJobsTests.RunUntil(() => !lobby.PanelWaiting.activeSelf);
                    Assert.False(lobby.PanelWaiting.activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(lobby.gameObject);
                }
            });
        }

        /// <summary> A room as the room replies carry it: no song, nine slots open, the player alone in it. </summary>
        static object[] Room(string name, DANCE_MODE mode)
        {
            // The room header fields in the order the reply carries them: room type, name at the
            // third place, dance mode, and the rest. The nine zero bytes that follow are one per
            // slot.
            List<object> room = new List<object> { (byte)ROOM_TYPE.GENERAL, 12, name, (byte)mode, (byte)0, 1, (byte)0, 11, (byte)0, (byte)2 };
            for (int i = 0; i < 9; i++) room.Add((byte)0);
            // users: slot, ready, nickname, sex, level, server, user index, member, VIP, items worn
            // the player, in slot 0
            room.AddRange(new object[] { (byte)1, (byte)0, (byte)0, "Me", (byte)1, (ushort)5, DataShortcut.GetMyDetail().M_GSCode, 100, (byte)0, (byte)0, (byte)0 });
            return room.ToArray();
        }

        /// <summary>
        /// The dancer prefabs PlaceRoomView set on the factory: man at index 0, woman at index 1.
        /// RemoveRoomView clears a factory prefab only when it is one of these, leaving prefabs set
        /// elsewhere alone.
        /// </summary>
        static readonly GameObject[] s_Dancers = new GameObject[2];
        /// <summary> Takes away the room view, its dancers and what PlaceRoomView gave the factory. </summary>
        static void RemoveRoomView(RoomView view)
        {
            // The view takes its dancers away as it goes.
            Object.DestroyImmediate(view.gameObject);
            // The factory compares against the remembered prefabs, so a prefab it held before
            // PlaceRoomView ran is kept.
            RoleFactory factory = SingletonBehaviour<RoleFactory>.instance;
            if (factory.ManPrefab == s_Dancers[0]) factory.ManPrefab = null;
            if (factory.WomenPrefab == s_Dancers[1]) factory.WomenPrefab = null;
        }

        /// <summary> The room views sit under a UIPanel in their scenes; their title reads its clip. </summary>
        static T PlaceRoomView<T>() where T : RoomView
        {
            // The scene's role factory holds the dancers' prefabs.
            RoleFactory factory = SingletonBehaviour<RoleFactory>.instance;
            // Only an empty slot is filled, so a factory prefab set elsewhere is never replaced.
            if (factory.ManPrefab == null) factory.ManPrefab = s_Dancers[0] = EngineLoop.Prefab<Transform>("Man").gameObject;
            if (factory.WomenPrefab == null) factory.WomenPrefab = s_Dancers[1] = EngineLoop.Prefab<Transform>("Woman").gameObject;
            // The setup runs on the new view before it starts. It adds the UIPanel the title reads
            // its clip from, and nine seats through the mahjong tests' Fill helper.
            T view = EngineLoop.Place<T>(v =>
            {
                v.gameObject.AddComponent<UIPanel>();
                // The scene's nine seats: a stand point, a turn and each seat's widgets.
                MahjongTableJobsTests.Fill(v, 9);
            });
            // One frame lets the view start and send its opening requests before the test reads
            // them.
            EngineLoop.Step();
            return view;
        }

        [Fact]
        public void RoomScreenShowsTheRoomAndSendsTheRevertModeAndTalkPathRequests()
        {
            WithServer(stream =>
            {
                // The all-info reply comes before the view is placed, so the view builds from the
                // stored room "Party".
                Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, Room("Party", DANCE_MODE.DANCEMODE_FREE));
                RoomView view = PlaceRoomView<RoomView>();
                try
                {
                    Assert.Equal("Party", Field<UILabel>(view, "m_RoomName").text);
                    // The revert-mode request goes out first and carries one byte, the dance
                    // data's revert-mode difference.
                    Message revert = Expect(stream, (int)Major.RM_BASE + (int)RM_BASE.RM_CHANGE_REVERTMODE_REQ);
                    // diff starts at 9 so a matching value shows it was read from the request.
                    byte diff = 9;
                    revert.Pop(ref diff);
                    Assert.Equal((byte)DataShortcut.M_DanceData.M_RevertModeDiff, diff);
                    // The talk-path request follows the revert-mode request; reading them in this
                    // order checks the order they are sent.
                    Expect(stream, (int)Major.RM_BASE + (int)RM_BASE.RM_TALK_PATH_REQ);
                }
                finally
                {
                    RemoveRoomView(view);
                }
            });
        }

        [Fact]
        public void WorldRoomScreenShowsTheRoomAndSendsItsRevertMode()
        {
            WithServer(stream =>
            {
                // The world room's all-info reply puts an int before the same room fields the
                // plain room reply uses.
                List<object> info = new List<object> { 5 };
                info.AddRange(Room("Globe", DANCE_MODE.DANCEMODE_FREE));
                Reply(MESSAGE_PROTOCOL.MSG_WORLDROOM_ALLINFO_ACK, info.ToArray());
                WorldRoomView view = PlaceRoomView<WorldRoomView>();
                try
                {
                    // This view's title is reached by child name through transform.Find instead of
                    // a private field.
                    Assert.Equal("Globe", view.transform.Find("m_RoomName").GetComponent<UILabel>().text);
                    // The world room sends its revert mode under the new-scene transfer codes
                    // rather than the room codes.
                    Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_CHANGE_REVERTMODE_REQ);
                }
                finally
                {
                    RemoveRoomView(view);
                }
            });
        }

        [Fact]
        public void SoundEffectPlaysUnderItsParentAndGoesWhenDone()
        {
            WithServer(stream =>
            {
                GameObject parent = new GameObject("Speaker");
                try
                {
                    // Plays the clip "click" as a sound effect parented under the speaker object.
                    GameMainControl.instance.GetSoundSystem().Play("click", "SoundEffect", parent.transform);
                    // Polls up to 100 times, sleeping 10 ms and stepping a frame each time (about
                    // one second at most), until the sound object appears under the parent.
                    for (int i = 0; i < 100 && parent.transform.childCount == 0; i++)
                    {
                        System.Threading.Thread.Sleep(10);
                        EngineLoop.Step();
                    }
                    AudioSource sound = parent.GetComponentInChildren<AudioSource>();
                    Assert.NotNull(sound.clip);
                    // A spatial blend of 1 makes the sound fully 3D, positioned at its parent.
                    Assert.Equal(1f, sound.spatialBlend);

                    // Running past the clip's length plus 1.5 s gives the sound time to finish and
                    // remove itself.
                    EngineLoop.RunFor(sound.clip.length + 1.5f);
                    Assert.Equal(0, parent.transform.childCount);
                }
                finally
                {
                    Object.DestroyImmediate(parent);
                }
            });
        }
        [Fact]
        public void NpcTaskDialogAsksForTheTasksThenShowsTheNpcAndItsTask()
        {
            WithServer(stream =>
            {
                // The start's NPC 1, the baker, gives task 1.
                Trigger(GameEvent.INTERACTIVENPCTASK_VIEW_CREATE, EInterActiveShowTaskType.TaskList, 1u);
                InterActiveNpcTaskView view = EngineLoop.Place<InterActiveNpcTaskView>();
                try
                {
                    Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_LIST_REQ);
                    // server time, count, then task id, times done, state, condition count
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_TASK_LIST_ACK, 0L, (short)1, 1, (byte)0, (byte)TaskState.OnGoing, (byte)0);

                    // Title and speech come from NPC 1's table row, not from the reply.
                    Assert.Equal("Baker", Field<UILabel>(view, "m_TitleLabel").text);
                    Assert.Equal("Fresh bread!", Field<UILabel>(view, "m_NpcSpeak").text);
                    InterActiveTaskDataColl tasks = DataShortcut.M_InterActiveTaskData.GetTaskDataColl();
                    Assert.Equal(1, tasks.count);
                    Assert.Equal(1, tasks.GetDataValueAt(0).M_TaskId);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    // Removes task 1 from the shared task data so later task lists start without
                    // it.
                    DataShortcut.M_InterActiveTaskData.RemoveTaskInfo(1);
                }
            });
        }
        [Fact]
        public void ActionCardPageListsTheShopsCardsAndPlayingOneAsksTheServer()
        {
            WithServer(stream =>
            {
                // The start's interaction shop sells two action cards (products 305001 and 305002), the
                // first a single action by the start's rules.
                // The player has ticked "don't remind" on the buy confirmation.
                DataShortcut.M_PlayerInteractionData.M_ShowTip = false;
                // The factory walks up to the other player, then plays the card.
                EventHandler play = args => ((System.Action)args[2])();
                GameEventControl.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_PLAY_ACTION_CARD, play);
                // Opens the interaction panel aimed at player 88, which becomes the target of the
                // card.
                Trigger(GameEvent.PLAYERINTERACTION_VIEW_CREATE, 88u);
                PlayerInteractionView view = EngineLoop.Place<PlayerInteractionView>();
                try
                {
                    // Picking the action-card page fills the card collection, which the view shows
                    // as the same object.
                    Trigger(GameEvent.PLAYERINTERACTION_ON_PAGE_CLICK, (int)InterActionCardType.ActionCard);
                    InterActionCardDataCollection cards = DataShortcut.M_PlayerInteractionData.GetInterActionCardDataCollection();
                    Assert.Same(cards, view.M_DataView.DataCollection);
                    Assert.Equal(2, cards.count);
                    Assert.Equal(305001, cards.GetDataValueAt(0).M_ProductID);

                    // Clicking card 0 plays product 305001.
                    Trigger(GameEvent.PLAYERINTERACTION_ON_INTERACTION_CARD_CLICKED, 0);

                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_PROP_ACTION_REQ);
                    int serverId = 0, sceneId = 0;
                    uint uid = 0, productId = 0, target = 0;
                    byte rule = 0;
                    // Prop action request order: server id, scene id, own uid, product id, rule
                    // byte, then target uid.
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid).Pop(ref productId).Pop(ref rule).Pop(ref target);
                    Assert.Equal(305001u, productId);
                    Assert.Equal((byte)InteractAction.SingleAction, rule);
                    Assert.Equal(88u, target);
                }
                finally
                {
                    GameEventControl.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_PLAY_ACTION_CARD, play);
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_PlayerInteractionData.M_ShowTip = true;
                }
            });
        }
        [Fact]
        public void PlayerMenuAsksForTheClickedPlayersDetailAndOffersToAddThem()
        {
            WithServer(stream =>
            {
                // The scene's user-detail reply has brought player 78; the player's own role stands in the scene.
                UserDetail dee = new UserDetail();
                dee.GetAvatarInfo().ChangeName("Dee");
                DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(78u).SetUserDetail(dee);
                // Purging any cached detail for Dee makes the menu ask the server for it instead
                // of reading a cache.
                DataShortcut.M_UserData.PurgeUserDetail("Dee");
                // The player's own role is swapped for a fresh one and the previous one restored
                // in finally; the menu checks against this role.
                RoleActionBase before = DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase;
                RoleActionBase me = new GameObject("Me").AddComponent<RoleActionBase>();
                DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase = me;
                Trigger(GameEvent.INTERACTIVEMENU_VIEW_CREATE, 78u, RoleGroundState.Ground);
                InterActiveMenuView view = EngineLoop.Place<InterActiveMenuView>();
                try
                {
                    // The detail request goes to the community server and carries the nickname,
                    // found from uid 78's stored detail.
                    Message request = Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL);
                    string nick = null;
                    request.Pop(ref nick);
                    Assert.Equal("Dee", nick);

                    // Detail builds a user-detail reply for Dee.
                    Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Dee"));

                    Assert.Equal("Dee", Field<string>(view, "m_Nickname"));
                    Assert.Equal(78u, Field<uint>(view, "m_Uid"));
                    // For another player the add-friend button shows and the self-add version
                    // stays hidden.
                    Assert.True(Field<GameObject>(view, "m_AddFriendBtn").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_SelfAddFriend").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase = before;
                    Object.DestroyImmediate(me.gameObject);
                    DataShortcut.M_InterActiveCommunityData.M_CharacterDic.Remove(78u);
                }
            });
        }
        [Fact]
        public void EvolutionConfirmAsksTheServerToEvolveTheChosenItem()
        {
            WithServer(stream =>
            {
                AvatarEvolutionView view = EngineLoop.Place<AvatarEvolutionView>();
                try
                {
                    // The player has picked item 130001 in the effect bag.
                    DataShortcut.M_EffectBagData.SetSelectItemCode(130001);
                    Trigger(GameEvent.AVATAREVOLUTION_CONFIRM_CLICK);

                    // The request reads only one int, the selected item's code.
                    Message request = Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_AVTAR_EVOLVE_REQ);
                    int itemCode = 0;
                    request.Pop(ref itemCode);
                    Assert.Equal(130001, itemCode);
                }
                finally
                {
                    DataShortcut.M_EffectBagData.SetSelectItemCode(0);
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }
        [Fact]
        public void MiniMapClickWalksThePlayerThereAndDrawsTheRouteToIt()
        {
            WithServer(stream =>
            {
                // The player's role in the community scene, with its path seeker.
                MasterActionController walker = EngineLoop.Place<MasterActionController>(c => c.gameObject.AddComponent<Seeker>());
                RoleActionBase before = DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase;
                // The community data must point at this controller's role for the mini map's click
                // to move it.
                DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase = walker.GetComponent<MasterRoleActionBase>();
                EngineLoop.Step();
                MiniMapView view = EngineLoop.Place<MiniMapView>();
                try
                {
                    // A map click makes the controller plan a path whose last point is the clicked
                    // spot, (10, 0, 5).
                    view.OnMapClick(new Vector3(10f, 0f, 5f));
                    Assert.Equal(new Vector3(10f, 0f, 5f), walker.path.vectorPath[walker.path.vectorPath.Count - 1]);

                    // After 0.3 s the map's line renderer holds the route; its last point is the
                    // target raised to the view's lineHeight.
                    EngineLoop.RunFor(0.3f);
                    Vector3[] line = Field<Vector3[]>(view.lineRender, "m_Positions");
                    Assert.True(line.Length >= 2);
                    Assert.Equal(new Vector3(10f, view.lineHeight, 5f), line[line.Length - 1]);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase = before;
                    Object.DestroyImmediate(walker.gameObject);
                }
            });
        }
        /// <summary>A walk to the nearest of no targets finds no path: the player stays without one.</summary>
        [Fact]
        public void AWalkToNoTargetsLeavesThePlayerWithoutAPath()
        {
            WithServer(stream =>
            {
                MasterActionController walker = EngineLoop.Place<MasterActionController>(c => c.gameObject.AddComponent<Seeker>());
                try
                {
                    EngineLoop.Step();
                    // targets, callback, stop distance
                    Trigger(GameEvent.INTERACTIVECOMMUNITY_FIND_MUILTY_PATH_CLICK, new List<Vector3>(), null, 0.4f);
                    Assert.Null(walker.path);
                }
                finally
                {
                    Object.DestroyImmediate(walker.gameObject);
                }
            });
        }
        /// <summary>A jump pressed when two frames draw before the next physics step still reaches that step.</summary>
        [Fact]
        public void AJumpPressedBetweenPhysicsStepsWaitsForTheNextOne()
        {
            WithServer(stream =>
            {
                MasterActionController walker = EngineLoop.Place<MasterActionController>(c => c.gameObject.AddComponent<Seeker>());
                try
                {
                    // the role's body, held from moving (its animator is not set up here)
                    walker.gameObject.AddComponent<CapsuleCollider>();
                    Click(walker.GetComponent<MasterRoleActionBase>(), "Init");
                    walker.GetComponent<MasterRoleActionBase>().SetCanControlActive(false);
                    EngineLoop.Step();
                    // The button goes down between two frames; the frame after it reads the press.
                    UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown("Jump");
                    EngineLoop.Step();
                    // the next frame draws with no physics step (the frame rate is above the physics rate)
                    typeof(Time).GetMethod("Advance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 1f / 60f });
                    Click(walker, "Update");
                    // The press is still held in m_IsJump because no physics step has used it yet.
                    Assert.True(Field<bool>(walker, "m_IsJump"));

                    // the physics step takes the press once
                    EngineLoop.Step();
                    Assert.False(Field<bool>(walker, "m_IsJump"));
                }
                finally
                {
                    Object.DestroyImmediate(walker.gameObject);
                }
            });
        }
        [Fact]
        public void GiftShopOpensOnItsFirstTabAndBuyingAnItemAsksTheShop()
        {
            WithServer(stream =>
            {
                // The start's gift shop: a flower and a cake (products 100208001 and 100208002) under
                // its title 1, "Flowers".
                DataShortcut.M_RoomShopData.Reset();
                // The shop type is set before the view starts, so it opens on the gift shop's
                // first tab.
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => SetField(v, "m_ShopType", ShopType.Gift));
                try
                {
                    // The list for this tab holds the flower and the cake, in table order.
                    Assert.Equal(new List<int> { 100208001, 100208002 }, DataShortcut.M_RoomShopData.GetItemsByType(ShopType.Gift, 201));

                    // The cake, which the player does not hold.
                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 100208002, (int)ShopType.Gift);
                    // the buy notice, in the start's text: the price and the gift (no seat is picked)
                    Assert.Equal("Buy Cake for 20 diamonds and give it to ?", ConfirmNotice());

                    Message request = Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BUYITEM_REQ);
                    int productId = 0;
                    // The buy request carries only the product id, here the cake's.
                    request.Pop(ref productId);
                    Assert.Equal(100208002, productId);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_RoomShopData.Reset();
                }
            });
        }
        [Fact]
        public void CommunitySceneAsksForTheOtherPlayersThenSaysItHasLoaded()
        {
            WithServer(stream =>
            {
                // The enter reply has listed player 90 in the scene; this is the player's first visit.
                InterActiveCommunityData community = DataShortcut.M_InterActiveCommunityData;
                // Saves the first-enter flag, sets it true for this visit and restores it in
                // finally.
                bool firstBefore = community.IsFirstEnter;
                community.IsFirstEnter = true;
                // Registers player 90 as listed by the enter reply, so the factory view asks for
                // its details.
                community.AddPlayerId(90u, false);
                // The scene's role factory: the details build the player's role.
                InterActiveCreateFactoryView view = EngineLoop.Place<InterActiveCreateFactoryView>(Program.Community);
                try
                {
                    // Detail request: server id, scene id, a short count, then that many uids. It
                    // must include 90 and never the player's own uid.
                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_OBJECT_DEATAIL_REQ);
                    int serverId = 0, sceneId = 0;
                    short count = 0;
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref count);
                    List<uint> asked = new List<uint>();
                    for (int i = 0; i < count; i++)
                    {
                        uint uid = 0;
                        request.Pop(ref uid);
                        asked.Add(uid);
                    }
                    Assert.Contains(90u, asked);
                    Assert.DoesNotContain(community.M_Uid, asked);

                    // count, then uid, colour, new-player flag, first-enter flag and the user
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_USER_DETAIL_ACK, (short)asked.Count, 90u, (byte)0, (byte)0, (byte)0,
                        "Vic", (byte)1, (ushort)5, 9, 190, (byte)0, (byte)0, (byte)0);

                    // Once the details arrive, the view tells the server the scene has loaded. The
                    // request carries the player's own uid, and 90 is gone from the player id
                    // list.
                    Message loaded = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_LOAD_FINISH_REQ);
                    uint me = 1;
                    loaded.Pop(ref serverId).Pop(ref sceneId).Pop(ref me);
                    Assert.Equal(community.M_Uid, me);
                    Assert.DoesNotContain(90u, community.GetPlayerIdList());
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    community.IsFirstEnter = firstBefore;
                    community.RemovePlayerId(90u);
                    community.M_CharacterDic.Remove(90u);
                    // Removes player 90's entries and resets the player's view so the next test
                    // starts from an empty scene.
                    community.ResetMyView();
                }
            });
        }
    }
}
