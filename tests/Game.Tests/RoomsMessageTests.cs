using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Server replies of the rooms part, handed to GameMessageControl as the game's main loop
    /// hands them, and read back from the data the views show.
    /// </summary>
    [Collection("Engine")]
    public class RoomsMessageTests
    {
        static readonly object s_Lock = new object();

        static void EnsureGame()
        {
            lock (s_Lock)
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                // As a new connection does: the in-game controllers that other tests made stop
                // listening, so only the controllers a test makes answer its replies.
                GameEventControl.instance.TriggerEvent(GameEvent.SOCKET_CONNECT_SUCESS);
            }
        }

        /// <summary> A room user as RoomMessage reads it, wearing nothing. </summary>
        static object[] User(byte slot, string nickName)
        {
            return new object[] { slot, (byte)0, nickName, (byte)1, (ushort)5, 9, 100 + slot, (byte)0, (byte)0, (byte)0 };
        }

        static object[] OpenSlots(int count)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat<object>((byte)SLOT_STATE.SLOT_OPEN, count));
        }

        static object[] Room(byte num, string name)
        {
            // number, state, name, players, watchers, lock, mode, type, VIP level, VIP new,
            // couple number, couple name, chased name, new-room flag, photo, head frame
            return new object[] { num, (byte)1, name, (byte)2, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, 0, "", "", (byte)0, "", 0 };
        }

        [Fact]
        public void LobbyOpensWithOnlyTheRoomsOfTheServersList()
        {
            EnsureGame();
            LobbyControl lobby = new LobbyControl();
            lobby.Init();
            StateLobbyView view = null;
            try
            {
                DataShortcut.M_RoomListData.AddRoomInfo(9, 1, "Old", 1, 0, 0, 0, 0, 0, 0, 0, 0, "", 0);
                view = EngineLoop.Place<StateLobbyView>();

                Reply(MESSAGE_PROTOCOL.MSG_ROOMALLINFO_ACK, Concat(new object[] { 1, (byte)0 }, Room(3, "Hall")));

                RoomListData rooms = DataShortcut.M_RoomListData;
                Assert.Null(rooms.GetRoomInfoByNum(9));
                Assert.Equal("Hall", rooms.GetRoomInfoByIndex(0).strRoomName);
                Assert.Null(rooms.GetRoomInfoByIndex(1));
            }
            finally
            {
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                lobby.ClearEvents();
            }
        }

        [Fact]
        public void RoomInfoFillsTheRoomAndPlayersComeAndGo()
        {
            EnsureGame();
            object[] head = { (byte)ROOM_TYPE.GENERAL, 7, "Dance", (byte)0, (byte)0, 3, (byte)0, 11, (byte)0, (byte)2 };
            object[] slots = { (byte)1, (byte)0, (byte)2, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0 };
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, Concat(head, slots, new object[] { (byte)1 }, User(0, "Ann")));

            RoomData room = DataShortcut.M_RoomData;
            Assert.Equal(7, room.GetRoomNum());
            Assert.Equal("Dance", room.GetRoomName());
            Assert.Equal(3, room.M_RoomMapID);
            Assert.Equal("Ann", room.GetNickName(0));
            Assert.True(room.isMaster(0));
            Assert.Equal(SLOT_STATE.SLOT_CLOSE, room.GetRoomSlotState(2));

            Reply(MESSAGE_PROTOCOL.MSG_RM_INTO_BROADCAST_ACK, User(1, "Bob"));
            Assert.Equal("Bob", room.GetNickName(1));
            Assert.Equal(RoomUserState.IsCancel, room.GetRoomUserState(1));

            Reply(MESSAGE_PROTOCOL.MSG_RM_OUTOF_BROADCAST_ACK, (byte)0, (byte)1);
            Assert.False(room.PlayerIsInRoom(0));
            Assert.True(room.isMaster(1));
        }

        [Fact]
        public void AWeddingRoomAfterANormalOneSeatsTheCouple()
        {
            EnsureGame();
            object[] general = { (byte)ROOM_TYPE.GENERAL, 7, "Dance", (byte)0, (byte)0, 3, (byte)0, 11, (byte)0, (byte)2 };
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, Concat(general, OpenSlots(9), new object[] { (byte)0 }));
            // The wedding room: one slot state for each of its places (the global table's number), the
            // couple's two taken.
            object[] wedding = { (byte)ROOM_TYPE.WEDDING, 5, "Hall", (byte)0, (byte)0, 3, (byte)0, 11, (byte)0, (byte)2 };
            object[] slots = OpenSlots(Singleton<GlobalManager>.instance.Marry_limit_number);
            slots[0] = slots[1] = (byte)SLOT_STATE.SLOT_USER;
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, Concat(wedding, slots, new object[] { (byte)2 }, User(0, "Ann"), User(1, "Bob")));

            RoomData room = DataShortcut.M_RoomData;
            Assert.Equal("Ann", room.GetNickName(0));
            Assert.Equal("Bob", room.GetNickName(1));
        }

        [Fact]
        public void RoomViewShowsTheRoomTheServerSent()
        {
            EnsureGame();
            object[] head = { (byte)ROOM_TYPE.GENERAL, 12, "Party", (byte)0, (byte)0, 1, (byte)0, 11, (byte)0, (byte)2 };
            object[] slots = { (byte)1, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0 };
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, Concat(head, slots, new object[] { (byte)1 }, User(0, "Ann")));
            RoomControl control = new RoomControl();
            control.Init();
            RoomView view = null;
            try
            {
                view = EngineLoop.Place<RoomView>();
                EngineLoop.Step();

                Assert.Equal("12", view.transform.Find("m_RoomNum").GetComponent<UILabel>().text);
                Assert.Equal("Party", view.transform.Find("m_RoomName").GetComponent<UILabel>().text);
            }
            finally
            {
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                control.ClearEvents();
            }
        }

        [Fact]
        public void WheelLoginThenOneSpinAddsTheResultAfterTheWheelsState()
        {
            EnsureGame();
            // result, table type, next table type, spins, seconds to free spin, seconds to the end, tickets
            Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, (byte)1, 2, 60, 3600, 1);
            CasinoData data = DataShortcut.M_CasinoData;
            Assert.Equal(CasinoData.TurnTableType.Normal, Assert.Single(data.turnInfoList).tableType);
            Assert.Equal(3600, data.activeRemindTime);

            Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_TURN_ONE_ACK, 0, 880, 0, 120,
                (byte)0, (byte)1, 3, 5, 4001, 2, -1, -1, 0, 0, 0, 0);
            Assert.Equal(2, data.turnInfoList.Count);
            Assert.Equal(5, data.turnInfoList[1].winnerGrid);
            Assert.Equal(CasinoData.TurnTableType.Gold, data.turnInfoList[1].next_tableType);
            Assert.True(data.isTurnOneAck);
        }

        [Fact]
        public void WheelViewShowsTheTicketsOfTheLoginReply()
        {
            EnsureGame();
            CasinoControl casino = new CasinoControl();
            casino.Init();
            StateCasino view = null;
            try
            {
                view = EngineLoop.Place<StateCasino>();
                EngineLoop.Step();

                Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, (byte)0, 1, 60, 3600, 4);

                Assert.Equal("4", view.exchangeCountLabel.text);
            }
            finally
            {
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                casino.ClearEvents();
            }
        }

        /// <summary>
        /// Tickets that come while the free spin cools down take the price's place on the single
        /// spin; once the free spin is ready, only it is offered.
        /// </summary>
        [Fact]
        public void WheelTicketsTakeThePricesPlaceUntilTheFreeSpinIsReady()
        {
            EnsureGame();
            CasinoControl casino = new CasinoControl();
            casino.Init();
            StateCasino view = null;
            try
            {
                view = EngineLoop.Place<StateCasino>();
                EngineLoop.Step();
                // result, table type, next table type, spins, a second to the free spin, an hour to the end, no tickets
                Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, (byte)0, 1, 1, 3600, 0);
                Assert.True(view.turnOneCost.gameObject.activeSelf);

                // A ten-spin's reply brings two tickets: result, cash, tickets, one result of a spin
                Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_TURN_TEN_ACK, 0, 880, 2, (byte)1,
                    (byte)0, (byte)0, 2, 5, 4001, 1, -1, -1, 0, 0, 0, 0);
                Assert.True(view.exchangeOneObject.activeSelf);
                Assert.False(view.turnOneCost.gameObject.activeSelf);

                // The countdown counts whole seconds, every 0.3 s.
                EngineLoop.RunFor(2.5f);
                Assert.True(view.turnOneFree.gameObject.activeSelf);
                view.RefreshExchangeItemCount();
                Assert.False(view.exchangeOneObject.activeSelf);
                Assert.False(view.turnOneCost.gameObject.activeSelf);
            }
            finally
            {
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                casino.ClearEvents();
            }
        }

        /// <summary>
        /// With the wheel's event over, the end dialog pops once: its confirm leads back, and it
        /// does not pop again while the screen stays.
        /// </summary>
        [Fact]
        public void WheelEventOverPopsTheEndDialogOnce()
        {
            EnsureGame();
            if (SingletonBehaviour<AssetUpdate>.instance == null)
            {
                EngineLoop.Fill(new GameObject("AssetUpdate").AddComponent<AssetUpdate>());
            }
            // result, table type, next table type, spins, seconds to free spin, none to the end, tickets
            Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, (byte)0, 0, 0, 0, 0);
            CasinoControl casino = new CasinoControl();
            casino.Init();
            StateCasino view = null;
            try
            {
                GroupsFamilyTasksAndWeddingJobsTests.WithoutSceneChange(() =>
                {
                    view = EngineLoop.Place<StateCasino>();
                    List<object[]> backs = Listen(GameEvent.SCENE_BACK_TO_LAST_MAIN, () =>
                    {
                        EngineLoop.RunFor(1f);
                        Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ENDNOTICE], ConfirmNotice());
                        EngineLoop.RunFor(1f);
                        ConfirmNotice();
                    });
                    Assert.Single(backs);
                });
            }
            finally
            {
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                casino.ClearEvents();
            }
        }

        [Fact]
        public void AFailedSpinLeavesTheWheelAsItWas()
        {
            EnsureGame();
            Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, (byte)0, 0, 0, 0, 0);
            Reply(MESSAGE_PROTOCOL.MSG_LUCKDIAL_TURN_ONE_ACK, 5);

            Assert.Single(DataShortcut.M_CasinoData.turnInfoList);
        }

        [Fact]
        public void WorldRoomModeListOpensTheListedModes()
        {
            EnsureGame();
            WorldRoomEntranceData entrance = DataShortcut.M_WorldRoomEntranceData;
            entrance.Init();

            // result, count, then mode, players, most players
            Reply(MESSAGE_PROTOCOL.MSG_WORLDROOM_CELL_LIST_ACK, 0, 1, (int)DANCE_MODE.DANCEMODE_CHAT, 12, 50);

            WorldRoomEntranceCellInfo cell = entrance.GetCellData().GetInfoByMode(DANCE_MODE.DANCEMODE_CHAT);
            Assert.True(cell.M_IsOpen);
        }

        [Fact]
        public void CommunitySceneListIsRebuiltFromTheReply()
        {
            EnsureGame();
            // count, then id, most players, players, name
            Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_LIST_ACK, 2, 1, 100, 40, "East", 2, 100, 90, "West");

            CommunitySceneList list = DataShortcut.M_ActiveCommunitySceneListData.getSceneList();
            Assert.Equal(2, list.count);
            Assert.Equal(2, list.GetDataValueAt(1).M_id);
        }
    }
}
