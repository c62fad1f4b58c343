/*
 * Drives the mahjong client with made-up server replies through Reply, then reads the data
 * singletons reached through DataShortcut; a few tests also read the requests the client writes to
 * a test server stream. EnsureGame must run before any test that uses the session. It starts the
 * session, sets the lobby uid to MyUid and resets the protocol filter, and EnterRoom then seats
 * that uid in slot 0 of room 77. Seat and Flow build the field arrays that the room and settlement
 * replies carry. Game broadcasts are queued, so tests that expect them step frames before
 * asserting, while the hand-judging and refund tests build their inputs directly.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The mahjong part: lobby, room, the game's messages and its rules, with the server's replies
    /// handed to GameMessageControl as the game's main loop hands them.
    /// </summary>
    [Collection("Engine")]
    public class MahjongTests
    {
        /// <summary>
        /// Guards EnsureGame so two callers cannot interleave the session start with the filter
        /// resets.
        /// </summary>
        static readonly object s_Lock = new object();
        /// <summary>
        /// The uid given to the lobby and seated in slot 0 by EnterRoom; the deal and discard
        /// replies also carry it, cast to int.
        /// </summary>
        internal const uint MyUid = 500;

        internal static void EnsureGame()
        {
            lock (s_Lock)
            {
                // What login gives (entering a room switches scene, which loads on AssetUpdate).
                StartSession();
                DataShortcut.M_MahjongLobbyData.SetUid(MyUid);
                // A fresh game for the protocol filter: empty queues, and its clock restarted as
                // other tests reset the engine's time.
                GameEventControl.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET);
                GameEventControl.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET_TIME);
            }
        }

        /// <summary> A seat as MahjongRoomMsg reads it: slot, ready, master, then the player, wearing nothing. </summary>
        internal static object[] Seat(byte slot, byte ready, byte master, uint uid, string nickname, Gender gender)
        {
            // The uid appears twice, first as uint and then cast to int; the other fields are
            // fixed, so seats built here differ only in slot, flags, uid, nickname and gender.
            return new object[] { slot, ready, master, uid, (int)uid, nickname, (byte)gender, "", 0, 0, (uint)1000, (byte)0, (byte)0,
                0, 0, 0, 0, 0, (byte)0, 0, (byte)0 };
        }

        /// <summary> Enters room 77 on channel 3 as host of slot 0, with Bob ready in slot 1. </summary>
        internal static void EnterRoom()
        {
            // The header's last byte, 2, comes just before the two seats: Me (uid 500) is host of
            // slot 0 and not ready, and Bob (600) is ready in slot 1, as the first test checks.
            Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_OPEN_ACK, Concat(
                new object[] { 0, (short)1, 3, 1, 77, "", (byte)0, (byte)2 },
                Seat(0, 0, 1, MyUid, "Me", Gender.Male), Seat(1, 1, 0, 600, "Bob", Gender.Male)));
        }

        /// <summary> A settlement flow: coin type, kong kind, hu type, hu bonus, gen, times, score, slots. </summary>
        internal static object[] Flow(ECAL_COINTYPE type, int times, int score, params byte[] slots)
        {
            // Kong kind, hu bonus and gen are always 0 and hu type is always 1. The slot count is
            // a byte placed before the slots, so Flow(GANG, 1, 100, 1, 2, 3) gives eleven
            // elements: eight fixed and three slots.
            List<object> flow = new List<object> { (byte)type, (byte)0, (byte)1, (byte)0, (byte)0, times, score, (byte)slots.Length };
            foreach (byte slot in slots)
            {
                flow.Add(slot);
            }
            return flow.ToArray();
        }

        /// <summary>
        /// Follows one room from a single fast-open reply through ready, a stake change, a master
        /// handover, a new seat and the master's timeout.
        /// </summary>
        [Fact]
        public void EnteringARoomSeatsThePlayersAndRoomBroadcastsChangeThem()
        {
            EnsureGame();
            List<object[]> acks = Listen(GameEvent.ROOM_GOTO_ACK, EnterRoom);
            // Listen records the arguments of each ROOM_GOTO_ACK raised during EnterRoom; the
            // first one, 0, is the reply's error field.
            Assert.Equal(0, (int)acks[0][0]);

            MahjongRoomData room = DataShortcut.M_MahjongRoomData;
            Assert.Equal(77, room.M_RoomId);
            Assert.Equal(5, room.M_Ticket);
            Assert.Equal(MyUid, room.M_MyUid);
            Assert.True(room.CheckSelfIsMaster());
            Assert.Equal("Bob", room.GetNickname(1));
            Assert.True(room.IsReady(1));
            Assert.False(room.M_MyReady);

            Reply(MESSAGE_PROTOCOL.MSG_MJ_ROOM_READY_BRD, (byte)0, (byte)1);
            Assert.True(room.M_MyReady);

            // The host's new stake and password come to every seat.
            Reply(MESSAGE_PROTOCOL.MSG_ROOM_GAME_SET_UPDATE_BRD, 4, "123");
            // The stake 4 in the broadcast reads back as a room score of 400, and the ticket moves
            // from 5 to 8.
            Assert.Equal(400, room.GetRoomScore());
            Assert.Equal(8, room.M_Ticket);
            Assert.Equal("123", room.M_Password);

            Reply(MESSAGE_PROTOCOL.MSG_MJ_CHANGE_ROOM_MASTER_BRD, (byte)0, (byte)1);
            Assert.True(room.IsMaster(1));
            Assert.False(room.CheckSelfIsMaster());

            // Seat broadcasts go through the player filter by their protocol numbers.
            Reply(MESSAGE_PROTOCOL.MSG_MJ_CHANGE_SLOT_ACK, Seat(2, 0, 0, 700, "Cid", Gender.Male));
            Assert.Equal("Cid", room.GetNickname(2));

            Reply(MESSAGE_PROTOCOL.MSG_MJ_ROOM_MASTER_QUIT_TIMEOUT_BRD, (byte)1, (byte)0);
            Assert.False(room.ContainsUser(1));
            // With slot 1 gone by timeout, the master flag is back on the player's own slot 0.
            Assert.True(room.CheckSelfIsMaster());
        }

        [Fact]
        public void MySeatIsKnownByMyUserIndex()
        {
            EnsureGame();
            // Set before entering, so the own seat's member id comes from the user index and not
            // from the int uid 500 that Seat puts in the reply.
            DataShortcut.GetMyDetail().SetUserIndex(4321);
            EnterRoom();

            Assert.Equal(4321, DataShortcut.M_MahjongRoomData.GetRoomUser(0).M_MemberId);
        }

        [Fact]
        public void AFailedEnterLeavesTheRoomEmpty()
        {
            EnsureGame();
            // Kept so the check below can tell whether the failed reply's room id, one higher, was
            // applied.
            int roomId = DataShortcut.M_MahjongRoomData.M_RoomId;
            // An error ends the reply: what follows is not read as a room.
            List<object[]> acks = Listen(GameEvent.ROOM_GOTO_ACK, () => Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_ENTER_ACK, 7, (short)1, 3, 1, roomId + 1));

            Assert.Equal(7, (int)acks[0][0]);
            Assert.Equal(roomId, DataShortcut.M_MahjongRoomData.M_RoomId);
        }

        [Fact]
        public void DealThenADiscardThenTheSettlementRunFromTheServersMessages()
        {
            EnsureGame();
            EnterRoom();
            MahjongData data = DataShortcut.M_MahjongData;
            // uid, room, error, 13 cards, two dice, banker slot 1, seconds left, sequence id
            Reply(MESSAGE_PROTOCOL.MSG_MJ_ROLL_CARD_ACK, Concat(new object[] { (int)MyUid, 77, 0, (byte)13 },
                new object[] { (byte)1, (byte)2, (byte)3, (byte)4, (byte)5, (byte)6, (byte)7, (byte)8, (byte)9, (byte)11, (byte)12, (byte)13, (byte)15 },
                new object[] { (byte)3, (byte)4, (byte)1, (byte)15, 9 }));
            Assert.True(DataShortcut.M_MahjongRoomData.M_IsStartGame);
            // Index 12 is the thirteenth and last card sent, 15. The tail 3, 4, 1, 15, 9 gives
            // banker 1 and sequence id 9.
            Assert.Equal(15, data.GetMyServerPai(12));
            Assert.Equal(1, data.GetBanker());
            Assert.Equal(9, data.GetSeqId());

            // Game broadcasts are queued and released one by one on the frame loop.
            List<object[]> discards = Listen(GameEvent.MAHJONG_OUTCARD_BROAD, () =>
            {
                // Slot 1 and card 15 come back as the discard event's arguments, and the final 10
                // replaces sequence id 9.
                Reply(MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD, (int)MyUid, 77, (byte)1, (byte)15, (byte)0, (byte)15, 10);
                // Without these frames the queued broadcast is never released, and Listen would
                // return an empty list.
                MahjongTableJobsTests.Frames(2f);
            });
            Assert.Equal((byte)1, (byte)discards[0][0]);
            Assert.Equal((byte)15, (byte)discards[0][1]);
            Assert.Equal(10, data.GetSeqId());

            // mvp slot, one player (the others' walls go to the table's tiles): score, wall, hu
            // type, shown cards, flows
            Reply(MESSAGE_PROTOCOL.MSG_MJ_SETTLE_GAME_BRD, Concat(new object[] { (byte)0, (byte)1 },
                new object[] { 0, "", (byte)1, (byte)0, (byte)2 },
                Flow(ECAL_COINTYPE.ECAL_COINTYPE_HU, 2, 200, 1), Flow(ECAL_COINTYPE.ECAL_COINTYPE_GANG, 1, 50, 1)));
            MahjongTableJobsTests.Frames(2f);

            MJGameOverCalData over = DataShortcut.M_MJGameOverCalData;
            // 250 is the hu flow's 200 plus the kong flow's 50, both listed under the single
            // player.
            Assert.Equal(250, over.getPlayers()[0].getTotalChangeScore());
            Assert.True(over.getPlayers()[0].isPoChan());
            Assert.Equal(50, over.getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_GANG, 0).m_changeScore);
        }

        [Fact]
        public void HuNeedsAPairAndSetsOrSevenPairs()
        {
            // Fourteen tiles split as 1 1 1, 2 3 4, 5 6 7, 11 12 13 and the pair 15 15.
            Assert.True(MjHuJudge.JudgeHu(new List<int> { 1, 1, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 15, 15 }));
            Assert.True(MjHuJudge.JudgeHu(new List<int> { 1, 1, 3, 3, 5, 5, 7, 7, 9, 9, 11, 11, 21, 21 }));
            // Same as the first hand, except that 15 16 leaves the last two tiles as neither a
            // pair nor part of a set.
            Assert.False(MjHuJudge.JudgeHu(new List<int> { 1, 1, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 15, 16 }));
            // A nine and the next suit's one are not a run.
            Assert.False(MjHuJudge.JudgeHu(new List<int> { 8, 9, 11, 2, 2 }));
        }

        [Fact]
        public void RefundsAreSummedOverBothSidesAndShownAsPaid()
        {
            MJGameOverCalData over = new MJGameOverCalData();
            MJCalEvdevanShuiCell refund = new MJCalEvdevanShuiCell { m_eCoinType = ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE, m_changeScore = 300 };
            over.getPlayers()[2].addCalInfo(refund);
            over.getPlayers()[2].addCalInfo(new MJCalEvdevanShuiCell { m_eCoinType = ECAL_COINTYPE.ECAL_COINTYPE_TuiShui, m_changeScore = -100 });

            int score = 0;
            Assert.True(over.getTotalScoreTuiShui(2, ref score));
            // 200 is the opposite refund's 300 plus the own refund's -100.
            Assert.Equal(200, score);
            // Although stored as +300, the opposite refund shows with a minus sign, and its times
            // text is empty.
            Assert.StartsWith("-", refund.M_getChangeScore);
            Assert.Equal(string.Empty, refund.M_getTimes);
            Assert.False(over.getTotalScoreTuiShui(4, ref score));
            // For slot 2, getCoinType gives the TuiShui cell with its -100.
            Assert.Equal(-100, over.getCoinType(2).m_changeScore);
        }

        /// <summary>
        /// Placing the record view makes the client send a game flow request to the test server;
        /// two flows are then sent back and the view's list and total are checked.
        /// </summary>
        [Fact]
        public void GameRecordScreenAsksForTheRoomsFlowAndShowsItsTotal()
        {
            WithServer(stream =>
            {
                EnsureGame();
                EnterRoom();
                MahjongRoomGamingInfoView view = EngineLoop.Place<MahjongRoomGamingInfoView>();
                try
                {
                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)Major.MJ_BASE + (int)MJ_BASE.MJ_GAME_FLOW_REQ, request.protocol);
                    int serverId = 0, roomId = 0;
                    uint uid = 0;
                    // Fields are popped in the order they were written: server id, room id, uid.
                    request.Pop(ref serverId).Pop(ref roomId).Pop(ref uid);
                    Assert.Equal(77, roomId);
                    Assert.Equal(MyUid, uid);

                    // The byte 2 comes before a kong flow of 100 over slots 1, 2 and 3 and a
                    // HuaZhu flow of -40 on slot 2.
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_BGM_BRD, Concat(new object[] { (byte)2 },
                        Flow(ECAL_COINTYPE.ECAL_COINTYPE_GANG, 1, 100, 1, 2, 3), Flow(ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu, 4, -40, 2)));

                    MahjongRoomGamingInfoData info = DataShortcut.M_MahjongRoomGamingInfoData;
                    // Same instance, so the view lists whatever the data object holds.
                    Assert.Same(info.GetDataCollection(), Field<UIExtendDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal(2, info.GetDataCollection().count);
                    Assert.Equal(3, info.GetDataCollection().GetDataValueAt(0).m_relationsPlayers.Count);
                    // +60 is 100 plus -40, wrapped in green color markup.
                    Assert.Equal("[00ff00]+60[-]", Field<UILabel>(view, "m_Score").text);
                }
                finally
                {
                    // Destroyed in finally so a failed assertion does not leave the view in the
                    // scene for later tests.
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void WelfareAndCoinExchangeRepliesSetTheCoins()
        {
            WithServer(stream =>
            {
                EnsureGame();
                MahjongWelfareView view = EngineLoop.Place<MahjongWelfareView>();
                try
                {
                    // The click handler sends the welfare request that is read from the stream
                    // below.
                    view.gameObject.SendMessage("OnGetWelfareClick");
                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)Major.MJ_BASE + (int)MJ_BASE.MJ_WELFARE_GET_REQ, request.protocol);

                    // result, times claimed, coins
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_GIVE_WELFARE_ACK, 0, 2, (uint)3000);
                    Assert.Equal(2, DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes);
                    Assert.Equal(3000, DataShortcut.GetMyDetail().M_RelaxationCoin);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });

            // result, flag, diamonds, coins
            Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
            // Reply also works after WithServer has returned, so the dice update is checked
            // without a server.
            Assert.Equal(50, DataShortcut.GetMyDetail().M_DiamondCash);
            Assert.Equal(7000, DataShortcut.GetMyDetail().M_RelaxationCoin);

            // A refused claim changes nothing.
            Reply(MESSAGE_PROTOCOL.MSG_MJ_GIVE_WELFARE_ACK, 3);
            // The count stays at the 2 set by the earlier successful claim.
            Assert.Equal(2, DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes);
        }
    }
}
