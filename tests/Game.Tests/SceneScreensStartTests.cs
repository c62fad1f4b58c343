using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The screens that the start places in the lobby, world room, casino and mahjong scenes, each
    /// entered from the start's community and pressed as a player presses it.
    /// </summary>
    [Collection("Engine")]
    public class SceneScreensStartTests
    {
        /// <summary>Entered from the community, the lobby lists the rooms of the server's reply; the room
        /// picked from the list is asked for.</summary>
        [Fact]
        public void Lobby_ListsTheServersRooms_APickedRoomIsAskedFor()
        {
            // ROOMALLINFO_ACK: one room, the last part; room 3, waiting, "Hall", two players, no
            // watchers, open, free mode, general, no VIP, no couple, not a new players' room, no photo
            string rooms = "700 2 => 700 3 int:1 byte:0 byte:3 byte:1 string:Hall byte:2 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 int:0 string:\"\" string:\"\" byte:0 string:\"\" int:0";
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateLobby);
                Assert.True(RunUntil("StateLobby", 10f), "did not reach the lobby: " + Application.loadedLevelName);
                Program.Run(0.5f);
                // the task red point that the protocol table has the lobby wait for has come
                Assert.False(Object.FindObjectOfType<StateLobby>().PanelWaiting.activeSelf);
                UIBaseDataView list = Field<UIBaseDataView>(Object.FindObjectOfType<StateLobbyView>(), "m_DataView");
                Assert.Equal("Hall", ((RoomInfo)list.GetViewDataAt(0)).strRoomName);

                list.ItemClicked(0, 0, "");
                Program.Run(0.5f);
                Assert.Contains("[server] request 1000 " + (int)RM_BASE.RM_INTO_REQ + " (" + (1000 + (int)RM_BASE.RM_INTO_REQ) + ") fields: 03-00-00-00", log());
                Assert.DoesNotContain("Exception", log());
            }, rooms);
        }

        /// <summary>The lobby's bag, opened, places its item's tip; once it is shut, the VIP new item's tip is
        /// placed (through the lobby's UI camera, which the open bag turned off).</summary>
        [Fact]
        public void Lobby_ItsBagOpenedAndShut_TheVipNewItemsTipIsPlaced()
        {
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateLobby);
                Assert.True(RunUntil("StateLobby", 10f), "did not reach the lobby: " + Application.loadedLevelName);
                Object.FindObjectOfType<StateLobbyView>().SendMessage("OnOpenBagView");
                Program.Run(0.5f);
                BagView bag = Object.FindObjectOfType<BagView>();
                bag.transform.Find("Prop0").SendMessage("OnClick");
                GridIntContents list = Field<GridIntContents>(bag, "m_GridIntContents");
                list.resourceGrid.OnItemSelect(224001, list.transform.GetChild(0));
                Program.Run(0.2f);
                Object.Destroy(Object.FindObjectOfType<TipsView>().gameObject);
                bag.OnBackBtnClick();
                Program.Run(1f);
                Assert.False(bag.gameObject.activeSelf);

                // the VIP new item pressed: its icon holds the candy box
                Object.FindObjectOfType<StateLobbyView>().transform.Find("VIPNEWItem0").SendMessage("OnClick");
                Program.Run(0.2f);
                Assert.NotNull(Object.FindObjectOfType<TipsView>());
                Assert.DoesNotContain("Exception", log());
            });
        }

        /// <summary>A player who joins a world room from the community sees the room (its name, himself and
        /// its master seated, his ready button); his ready goes to the server, and its answer shows his
        /// cancel button in place of it.</summary>
        [Fact]
        public void WorldRoom_APlayerJoinsAndReadies()
        {
            // QUICK_ADD_ACK: result, server 1, a general room 3 "Party" in free mode, Ann (slot 1) its master,
            // map 0, song 0, nine open slots, two users: slot, not ready, nickname, sex, level, server
            // code (the player's 1), user index, member and vip level, nothing worn
            string room = "int:0 int:1 byte:0 int:3 string:Party byte:0 byte:1 int:0 byte:0 int:0 byte:0 byte:0 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 9)) + "byte:2 "
                + "byte:1 byte:0 string:Ann byte:0 ushort:1 int:0 int:1002 byte:0 byte:0 byte:0 "
                + "byte:0 byte:0 string:Tester byte:1 ushort:1 int:1 int:1001 byte:0 byte:0 byte:0";
            Major transfer = Major.NEW_SCENE_BASE_TRANSFER;
            InTheCommunity(log =>
            {
                try
                {
                    SceneEnterParams enter = new SceneEnterParams();
                    enter.FastWorldRoom((byte)DANCE_MODE.DANCEMODE_FREE);
                    Trigger(GameEvent.ROOM_GOTO, State.StateWorldRoom, enter);
                    Assert.True(RunUntil("StateWorldRoom", 10f), "did not reach the world room: " + Application.loadedLevelName);
                    Program.Run(0.5f);
                    WorldRoomView view = Object.FindObjectOfType<WorldRoomView>();
                    Assert.Equal("Party", Field<UILabel>(view, "m_RoomName").text);
                    Assert.Equal("Master", Field<UISprite[]>(view, "m_IconGamePlay")[1].spriteName);
                    Assert.True(Field<GameObject>(view, "m_BtnReady").activeSelf);

                    view.gameObject.SendMessage("ReadyCancelClick");
                    Program.Run(0.5f);
                    Assert.Contains("[server] request 27200 " + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_READY_REQ + " ", log());
                    Assert.Equal("Readyhead", Field<UISprite[]>(view, "m_IconGamePlay")[0].spriteName);
                    Assert.False(Field<GameObject>(view, "m_BtnReady").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_BtnCancel").activeSelf);
                    Assert.DoesNotContain("Exception", log());
                }
                finally
                {
                    DataShortcut.M_RoomData.Reset();
                }
            }, Rule(Major.NEW_SCENE_BASE, (int)NEW_SCENE_BASE.NEW_SCENE_DAMCE_QUICK_ADD_REQ, (int)NEW_SCENE_BASE.NEW_SCENE_DAMCE_QUICK_ADD_ACK, room),
                // the player in slot 0 is ready
                Rule(transfer, (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_READY_REQ, (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_READY_ACK, "byte:0 byte:1"));
        }

        // A spin's result as the wheel's replies carry it: the normal table staying normal, one spin so
        // far, the grid, one of the start's prize item 204001 for ever, nothing to resolve, no extra item.
        static string Spin(int grid)
        {
            return "byte:0 byte:0 int:1 int:" + grid + " int:204001 int:1 int:-1 int:-1 int:0 int:0 int:0 int:0 ";
        }

        /// <summary>The casino, entered from the community, spins once: the roll ends on the prize's grid
        /// and its dialog names the prize; closed, the wheel spins ten times, a press on the screen skips
        /// the lights to the ten prizes' dialog, and a press there shows every card.</summary>
        [Fact]
        public void Casino_SpinsOnceThenTenTimes()
        {
            Major wheel = Major.LUCKDIAL_BASE;
            string tenSpins = string.Concat(Enumerable.Range(0, 10).Select(Spin));
            // The start reads afresh the tables that the wheel reads: a table that other tests filled is not read again.
            Singleton<ItemInformationManager>.instance.Clear();
            Singleton<StateCasinoBonusCSVModel>.instance.Clear();
            InTheCommunity(log =>
            {
                try
                {
                    // The community's casino entrance asks for the wheel's scene.
                    CasinoMessage.OnGetMidReq();
                    Assert.True(RunUntil("StateCasino", 10f), "did not reach the casino: " + Application.loadedLevelName);
                    Program.Run(0.5f);
                    StateCasino casino = Object.FindObjectOfType<StateCasino>();

                    casino.gameObject.SendMessage("OnClickOnceTable");
                    Program.Run(5f);
                    Assert.Equal("880", casino.mCash.text);
                    Assert.True(casino.winOneDialog.activeSelf);
                    Assert.StartsWith("Lucky Charm", casino.winOneScript.itemNameLabel.text);
                    casino.winOneDialog.SendMessage("MyClickHanle");
                    Assert.False(casino.winOneDialog.activeSelf);

                    casino.gameObject.SendMessage("OnClickTenTable");
                    Program.Run(4f);
                    Assert.Equal("500", casino.mCash.text);
                    Assert.True(casino.tenWordTip.activeSelf);
                    UICamera.meetScreen();
                    Assert.True(casino.winTenDialog.activeSelf);
                    casino.winTenDialog.SendMessage("MyClickHanle");
                    Program.Run(0.5f);
                    Assert.All(casino.winTenScript.cardArr, card => Assert.True(card.activeSelf));
                    Assert.StartsWith("Lucky Charm", casino.winTenScript.cardNameArr[9].text);
                }
                finally
                {
                    DataShortcut.M_CasinoData.Reset();
                }
            },
                Rule(wheel, (int)LUCKDIAL_BASE.GET_MID_REQ, (int)LUCKDIAL_BASE.GET_MID_ACK, "int:0"),
                // the normal table staying normal, no spins yet, a minute to the free spin, an hour to the end, no tickets
                Rule(wheel, (int)LUCKDIAL_BASE.LUCKDIAL_LOGIN_REQ, (int)LUCKDIAL_BASE.LUCKDIAL_LOGIN_ACK, "int:0 byte:0 byte:0 int:0 int:60 int:3600 int:0"),
                // 880 diamonds left, no tickets, two minutes to the free spin, the spin on grid 5
                Rule(wheel, (int)LUCKDIAL_BASE.LUCKDIAL_TURN_ONE_REQ, (int)LUCKDIAL_BASE.LUCKDIAL_TURN_ONE_ACK, "int:0 int:880 int:0 int:120 " + Spin(5)),
                // 500 diamonds left, no tickets, ten spins on the grids 0 to 9
                Rule(wheel, (int)LUCKDIAL_BASE.LUCKDIAL_TURN_TEN_REQ, (int)LUCKDIAL_BASE.LUCKDIAL_TURN_TEN_ACK, "int:0 int:500 int:0 byte:10 " + tenSpins));
        }

        // A seat of the mahjong room as its replies carry it: slot, ready, master, uid, user index,
        // nickname, sex, no photo, frame or server code, 1000 coins, status, default parts, nothing worn.
        static string Seat(int slot, int ready, int master, int uid, string nickname, Gender sex)
        {
            return "byte:" + slot + " byte:" + ready + " byte:" + master + " uint:" + uid + " int:" + uid + " string:" + nickname + " byte:" + (int)sex
                + " string:\"\" int:0 int:0 uint:1000 byte:0 byte:0 int:0 int:0 int:0 int:0 int:0 byte:0 int:0 byte:0 ";
        }

        /// <summary>The mahjong lobby, opened in the community, lists the server's channels; the player
        /// picks one and is seated at a table of the mahjong scene with three others who are ready; a
        /// seat's head opens that player's detail, which asks for him. He readies, and the server's deal
        /// is played on the table: washed, diced, his fourteen tiles dealt into his hand, then the lost
        /// suit to choose. The round goes on: his discard, Bob's draw and discard (Bob's last tile shown
        /// over his seat), which he pongs; his next discard wins Cid the round, her score rises, and the
        /// results follow.</summary>
        [Fact]
        public void Mahjong_TheLobbysChannelSeatsThePlayer_HeReadies_APongAndAWinEndTheRound()
        {
            Major mj = Major.MJ_BASE;
            // the enter reply: result, rule, channel 3, server 1, room 77, no password, the own slot 0,
            // four seats, the player's (uid 7001, the world uid of level3.replies) its master's
            string seats = "int:0 short:1 int:3 int:1 int:77 string:\"\" byte:0 byte:4 " + Seat(0, 0, 1, 7001, "Tester", Gender.Male)
                + Seat(1, 1, 0, 600, "Bob", Gender.Male) + Seat(2, 1, 0, 700, "Cid", Gender.Female) + Seat(3, 1, 0, 800, "Dan", Gender.Female);
            // the deal: uid, room, no error, fourteen tiles (characters 1-9, bamboos 1-3, dots 1-2),
            // dice 3 and 4, the player the banker, 15 s, sequence 9
            string deal = "int:7001 int:77 int:0 byte:14 " + string.Concat(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0x11, 0x12, 0x13, 0x21, 0x22 }.Select(t => "byte:" + t + " "))
                + "byte:3 byte:4 byte:0 byte:15 int:9";
            InTheCommunity("level3.replies", log =>
            {
                // The community's mahjong entrance opens the lobby, a pop-up (a prefab that the project does
                // not hold), placed as it shows: its list of channels, in its panel.
                MahjongLobbyView lobby = EngineLoop.Place<MahjongLobbyView>(view =>
                {
                    Object.DestroyImmediate(Field<UIBaseDataView>(view, "m_DataView").gameObject);
                    SetField(view, "m_DataView", EngineLoop.Place<UIExtendDataView>(list =>
                    {
                        list.gameObject.AddComponent<UIPanel>();
                        list.resource.resource = new GameObject("channel");
                    }));
                });
                Program.Run(0.5f);
                UIBaseDataView channels = Field<UIBaseDataView>(lobby, "m_DataView");
                MahjongChannelInfomation channel = (MahjongChannelInfomation)channels.GetViewDataAt(0);
                Assert.Equal(3, channel.m_ChannelId);
                Assert.Equal(40, channel.m_Population);

                channels.ItemClicked(0, 0, "EnterChannel");
                Assert.True(RunUntil("StateMahjong", 10f), "did not reach the table: " + Application.loadedLevelName);
                Program.Run(0.5f);
                Assert.Equal(77, DataShortcut.M_MahjongRoomData.M_RoomId);
                MahjongRoomView room = Object.FindObjectOfType<MahjongRoomView>();
                MahjongRoomPlayerInfo bob = System.Array.Find(room.GetComponentsInChildren<MahjongRoomPlayerInfo>(), seat => Field<byte>(seat, "m_Slot") == 1);
                Assert.Equal("Bob", Field<UILabel>(bob, "m_Nickname").text);
                bob.SendMessage("OnHeadClick");
                // The detail, a pop-up's prefab, as it opens: it asks for Bob's (uid 600).
                EngineLoop.Place<MahjongUserDetailView>();
                Program.Run(0.5f);
                Assert.Contains("[server] request 25000 " + (int)MJ_BASE.MJ_USER_INFO_REQ + " (25" + (int)MJ_BASE.MJ_USER_INFO_REQ + ") fields: 58-02-00-00", log());
                room.gameObject.SendMessage("OnReadyClick");
                Program.Run(12f);
                Assert.Contains("[server] request 25000 " + (int)MJ_BASE.MJ_ROOM_READY_REQ + " ", log());
                MahjongView table = Object.FindObjectOfType<MahjongView>();
                System.Collections.Generic.List<MjPai> hand = DataShortcut.M_MahjongData.GetPlayerMj(0);
                Assert.Equal(14, hand.Count);
                Assert.Equal(new byte[] { 1, 2, 3 }, hand.GetRange(0, 3).ConvertAll(tile => tile.M_ServerNum).ToArray());
                Assert.True(Field<GameObject>(table, "m_SelectLost").activeSelf);

                // He loses bamboos and, as banker, plays the one of bamboos (two taps); Bob's discard, the
                // one of characters, shows as Bob's last tile, and he may pong it.
                table.gameObject.SendMessage("OnSelectLost3");
                Program.Run(2f);
                Discard(0x11);
                Program.Run(6f);
                Assert.True(Field<GameObject[]>(room, "m_LastMjPaiPrefab")[1].activeSelf);
                Assert.Equal(1, Field<MjPai[]>(room, "m_LastMjPai")[1].M_ServerNum);
                Assert.True(Field<GameObject>(table, "m_PengBtn").activeSelf);
                table.gameObject.SendMessage("OnPengClick");
                Program.Run(3f);
                Assert.Single(DataShortcut.M_MahjongData.GetPengPai(0));
                // The turn is his again: the two of bamboos wins Cid the round, then the results show.
                Discard(0x12);
                System.Collections.Generic.List<object[]> results = Listen(GameEvent.MJGAMEOVERCAL_VIEW_SHOW, () => Program.Run(11f));
                Assert.Equal("1250", DataShortcut.M_MahjongRoomData.GetRoomUser(2).M_CasualCash);
                Assert.Equal(new object[] { true }, Assert.Single(results));
                Assert.DoesNotContain("Exception", log());
            },
                // one channel: 3, 40 players
                Rule(mj, (int)MJ_BASE.MJ_CHANNEL_LIST_REQ, (int)MJ_BASE.MJ_CHANNEL_LIST_ACK, "byte:1 int:3 int:40"),
                Rule(mj, (int)MJ_BASE.MJ_FAST_ENTER_ROOM_REQ, (int)MJ_BASE.MJ_FAST_ENTER_ROOM_ACK, seats),
                // the ready taken, the player ready, and (the others being ready) the deal
                Rule(mj, (int)MJ_BASE.MJ_ROOM_READY_REQ, (int)MJ_BASE.MJ_ROOM_READY_ACK, "int:0"),
                Rule(mj, (int)MJ_BASE.MJ_ROOM_READY_REQ, (int)MJ_BASE.MJ_BROAD_ROOM_READY_ACK, "byte:0 byte:1"),
                Rule(mj, (int)MJ_BASE.MJ_ROOM_READY_REQ, (int)MJ_BASE.PLAY_CARDS_PUSH_CARD_ACK, deal),
                // the lost suits: his bamboos (1), the others' characters
                Rule(mj, (int)MJ_BASE.PLAY_CARDS_DING_QUE_REQ, (int)MJ_BASE.PLAY_CARDS_DING_QUE_BRD, "int:7001 int:77 byte:4 byte:1 byte:0 byte:0 byte:0 byte:15 int:10"),
                // each play taken (uid, room, no error), then the broadcasts: slot, tile, options (to slot 0: 8,
                // the pong), 15 s, sequence. His one of bamboos; Bob draws and discards the one of characters
                Play(1, (int)MJ_BASE.MJ_OUTCARD_ACK, "int:0"),
                Play(1, (int)MJ_BASE.MJ_OUTCARD_BRD_ACK, "byte:0 byte:17 byte:0 byte:15 int:11"),
                Play(1, (int)MJ_BASE.MJ_BROAD_CATCH_CARD_ACK, "byte:1 byte:9 byte:0 byte:15 int:12"),
                Play(1, (int)MJ_BASE.MJ_OUTCARD_BRD_ACK, "byte:1 byte:1 byte:1 byte:0 int:8 byte:15 int:13"),
                // his pong of Bob's tile (combo 2)
                Play(2, (int)MJ_BASE.MJ_OUTCARD_ACK, "int:0"),
                Play(2, (int)MJ_BASE.MJ_PENGCARD_BRD_ACK, "byte:0 byte:2 byte:1 int:14"),
                // his two of bamboos; Cid alone wins on it (a plain win, +250), the money: Cid's 1250, his 750; the
                // results: no best hand shown (255), four seats: score, wall, hu type, no shown tiles, the flows
                // (a win's: times, score, the other seat)
                Play(3, (int)MJ_BASE.MJ_OUTCARD_ACK, "int:0"),
                Play(3, (int)MJ_BASE.MJ_OUTCARD_BRD_ACK, "byte:0 byte:18 byte:0 byte:15 int:15"),
                Play(3, (int)MJ_BASE.MJ_BROAD_HU_ACK, "byte:1 byte:2 byte:1 byte:0 byte:0 byte:18 int:250 byte:2 byte:2 int:250 int:1250 byte:0 byte:0 int:-250 int:750 byte:0 int:16"),
                "25000 108 3 => 25000 124 byte:255 byte:4 int:750 string:\"\" byte:0 byte:0 byte:1 byte:1 byte:0 byte:1 byte:0 byte:0 int:1 int:-250 byte:1 byte:2"
                    + " int:1000 string:\"\" byte:0 byte:0 byte:0 int:1250 string:\"\" byte:1 byte:0 byte:1 byte:1 byte:0 byte:1 byte:0 byte:0 int:1 int:250 byte:1 byte:0"
                    + " int:1000 string:\"\" byte:0 byte:0 byte:0");
        }

        // The player's Nth play (25000 108) answered with a reply of the table (uid 7001, room 77 first).
        static string Play(int n, int reply, string fields)
        {
            return "25000 108 " + n + " => 25000 " + reply + " int:7001 int:77 " + fields;
        }

        // Two taps on the player's tile play it.
        static void Discard(byte tile)
        {
            MjPai pai = DataShortcut.M_MahjongData.GetPlayerMjByServerNum(0, tile);
            pai.gameObject.SendMessage("OnClick");
            pai.gameObject.SendMessage("OnClick");
        }
    }
}
