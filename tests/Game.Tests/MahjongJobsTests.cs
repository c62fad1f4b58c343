/*
 * Runs the mahjong side screens (coin exchange, defeat prompt, player detail, shop and seat menu)
 * against a local server stream. It checks what they show and the request bodies they send.
 * EnsureGame prepares the shared game and gives the role factory empty hand objects when it has
 * none, and tests that need a room call EnterRoom after it. The last two tests call MjHuJudge's
 * multiplier checks directly on tile lists built with Tile. Every placed view is destroyed in
 * finally so the shared scene stays empty between tests.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.MahjongTests;

namespace Game.Tests
{
    /// <summary>
    /// The mahjong part's other screens as the game joins them (controllers made by
    /// GameMainControl, views placed as their scenes place them, requests reaching a local game
    /// server, replies handed to GameMessageControl) and the scoring rules of a winning hand.
    /// </summary>
    [Collection("Engine")]
    public class MahjongJobsTests
    {
        /// <summary>
        /// Safe to call from every test: the account id is set each time, but the hand objects are
        /// created only while the factory has none, so later calls reuse the first pair.
        /// </summary>
        static void EnsureGame()
        {
            MahjongTests.EnsureGame();
            DataShortcut.GetMyDetail().strUserId = "acc_500";
            // The main scene's hand prefabs.
            if (SingletonBehaviour<RoleFactory>.instance.MJHandManPrefab == null)
            {
                SingletonBehaviour<RoleFactory>.instance.MJHandManPrefab = new GameObject("MJHandMan");
                SingletonBehaviour<RoleFactory>.instance.MJHandWomanPrefab = new GameObject("MJHandWoman");
            }
        }

        [Fact]
        public void CoinExchangeListsTheOffersAndSendsTheConfirmedOne()
        {
            WithServer(stream =>
            {
                EnsureGame();
                // 50 diamonds: enough for the 30 the start's second offer costs.
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
                // When placed, the view binds its data view to the exchange data's show list,
                // which holds the start's two offers.
                Mahjong_biduihuanView view = EngineLoop.Place<Mahjong_biduihuanView>();
                try
                {
                    IDataCollection list = Field<UIExtendDataView>(view, "m_dataView").DataCollection;
                    Assert.Same(DataShortcut.M_Mahjong_biduihuanData.getShowList(), list);
                    Assert.Equal(2, DataShortcut.M_Mahjong_biduihuanData.getShowList().count);

                    // Clicking cell index 1 (the second offer) only opens a confirmation notice;
                    // the exchange request goes out after ConfirmNotice, and it carries offer id
                    // 2.
                    GameEventControl.instance.TriggerEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLICK_CELL, 1);
                    ConfirmNotice();
                    Message request = Expect(stream, 25000 + (int)SC.C2S_MJ.QA_EXCCHANGE);
                    byte id = 0;
                    // The exchange request's body starts with the offer id as a byte.
                    request.Pop(ref id);
                    Assert.Equal(2, id);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DefeatPromptOffersTheFirstExchangeAboveTheStakeAndGivesUpOnTheServer()
        {
            WithServer(stream =>
            {
                EnsureGame();
                EnterRoom();
                MahjongDefeatView view = EngineLoop.Place<MahjongDefeatView>();
                try
                {
                    // The prompt takes its icon and amount from the room's stake: here the "big"
                    // sprite and 330 coins, formatted by CommonUtil.ForMatCoinNumber.
                    Assert.Equal("big", Field<UISprite>(view, "m_Icon").spriteName);
                    Assert.Equal("x" + CommonUtil.ForMatCoinNumber(330), Field<UILabel>(view, "m_Count").text);

                    // Confirming the recharge sends exchange id 2, the first offer above the
                    // stake.
                    view.gameObject.SendMessage("OnRechargeConfirmClick");
                    Message recharge = Expect(stream, 25000 + 14);
                    byte id = 0;
                    recharge.Pop(ref id);
                    Assert.Equal(2, id);

                    // Giving up sends server id, room id and uid in that order; the room is 77
                    // from EnterRoom and the uid is the player's own.
                    view.OnDefeatClick();
                    Message giveUp = Expect(stream, (int)Major.MJ_BASE + (int)MJ_BASE.MJ_GIVE_UP_REQ);
                    int serverId = 0, roomId = 0;
                    uint uid = 0;
                    giveUp.Pop(ref serverId).Pop(ref roomId).Pop(ref uid);
                    Assert.Equal(77, roomId);
                    Assert.Equal(MyUid, uid);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void UserDetailAsksTheServerForThePlayerAndShowsTheReply()
        {
            WithServer(stream =>
            {
                EnsureGame();
                EnterRoom();
                // The create event carries gid 600 and the nickname Bob; the view placed next asks
                // the server about that gid.
                GameEventControl.instance.TriggerEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_CREATE, (uint)600, "Bob");
                // The scene's wall holds its win marker.
                MahjongUserDetailView view = EngineLoop.Place<MahjongUserDetailView>(v => SetField(Field<MJPaiWall>(v, "m_paiWall"), "hu",
                    new GameObject("hu").AddComponent<UISprite>()));
                try
                {
                    Message request = Expect(stream, (int)Major.MJ_BASE + (int)MJ_BASE.MJ_USER_INFO_REQ);
                    uint gid = 0;
                    request.Pop(ref gid);
                    // The request's first field is the gid from the event.
                    Assert.Equal(600u, gid);

                    // result, gid, head, frame, nickname, server, uid, coins, games, wins, max fan,
                    // hu types, then the best hand: tiles and one pong combo
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_USER_DETAIL_ACK, 0, (uint)600, "h", 2, "Bob", "S1", (uint)600, 5000, 12, 3, 8,
                        (byte)1, (byte)0, (byte)0, "", (byte)0);
                    // The nickname label takes the reply's nickname, and the ID label prefixes the
                    // uid 600 with "ID:".
                    Assert.Equal("Bob", Field<UILabel>(view, "m_nickName").text);
                    Assert.Equal("ID:600", Field<UILabel>(view, "m_ID").text);
                    // The win rate is wins over games: 3 out of 12 is 25%.
                    Assert.EndsWith("25%", Field<UILabel>(view, "m_totalWinCount").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void ShopOpensOnTheHandTabWithTheMoneyAndAsksForOwnedItems()
        {
            WithServer(stream =>
            {
                EnsureGame();
                // The coin reply carries 50 and 7000, which the shop shows as its M cash and R
                // cash labels respectively.
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
                MahJongShopView view = EngineLoop.Place<MahJongShopView>();
                try
                {
                    // Opening the shop asks the server for owned items of the hand big type, which
                    // is the tab it opens on.
                    Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_ITEM_BIG_TYPE_REQ);
                    byte bigType = 0;
                    request.Pop(ref bigType);
                    Assert.Equal((byte)ItemBigType.MJHand, bigType);
                    Assert.Equal("7000", Field<UILabel>(view, "m_RCash").text);
                    Assert.Equal("50", Field<UILabel>(view, "m_MCash").text);
                    // The hand tab's object is active and the table tab's is hidden.
                    Assert.True(Field<GameObject>(view, "m_HandObj").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_TableObj").activeSelf);
                    // The hand tab lists the start's two hands.
                    Assert.Equal(new List<int> { 211001, 211002 }, Field<GridIntContents>(view, "m_GridInContent").intContents);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void SeatMenuOffersAddFriendForAStrangerAndSendsTheRequest()
        {
            EnsureGame();
            EnterRoom();
            // The event carries seat byte 1 and a position whose x is 5; the menu placed next
            // reads both.
            GameEventControl.instance.TriggerEvent(GameEvent.MAHJONGMENU_VIEW_CREATE, (byte)1, new Vector3(5, 0, 0));
            MahjongMenuView view = EngineLoop.Place<MahjongMenuView>();
            try
            {
                // The seat's player is not a friend, so Add shows and Delete is hidden.
                Assert.True(Field<GameObject>(view, "m_AddBtn").activeSelf);
                Assert.False(Field<GameObject>(view, "m_DelBtn").activeSelf);
                // The menu moves to the event's position, so its local x is 5.
                Assert.Equal(5f, Field<Transform>(view, "m_Trans").localPosition.x);

                // The add click raises the social add-friend event, with the seat's nickname as
                // the first argument.
                List<object[]> adds = Listen(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, () => view.gameObject.SendMessage("OnAddFriendClick"));
                Assert.Equal("Bob", (string)adds[0][0]);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        static byte Tile(int suit, int value)
        {
            // Packs the suit into the high four bits and the value into the low four, so Tile(1,
            // 2) is 0x12 and Tile(2, 4) is 0x24.
            return (byte)(suit << 4 | value);
        }

        [Fact]
        public void TerminalHandsScoreFourTimesOnlyWhenEverySetHoldsAOneOrANine()
        {
            // Pair of ones, 1-2-3, 7-8-9 twice, 1-2-3 in suit 1.
            List<byte> yaojiu = new List<byte> { Tile(1, 1), Tile(1, 1), Tile(1, 1), Tile(1, 2), Tile(1, 3),
                Tile(1, 7), Tile(1, 8), Tile(1, 9), Tile(1, 7), Tile(1, 8), Tile(1, 9), Tile(1, 1), Tile(1, 2), Tile(1, 3) };
            // An empty pong list means only the fourteen concealed tiles are judged; when every
            // set and the pair hold a 1 or a 9, the result is 4.
            Assert.Equal(4, MjHuJudge.CheckOneNine(yaojiu, new List<MahjongPengInfo>()));
            // A middle tile in hand breaks it.
            List<byte> middle = new List<byte>(yaojiu);
            // Index 3 was the 2 in the first 1-2-3. A 5 there leaves a set with no 1 or 9, so the
            // result drops to the base 1.
            middle[3] = Tile(1, 5);
            Assert.Equal(1, MjHuJudge.CheckOneNine(middle, new List<MahjongPengInfo>()));
        }

        [Fact]
        public void MultipliersForFlushPongsSevenPairsAndKongs()
        {
            List<MahjongPengInfo> none = new List<MahjongPengInfo>();
            List<byte> pongs = new List<byte> { Tile(1, 2), Tile(1, 2), Tile(1, 2), Tile(1, 5), Tile(1, 5), Tile(1, 5),
                Tile(1, 7), Tile(1, 7), Tile(1, 7), Tile(1, 8), Tile(1, 8), Tile(1, 8), Tile(1, 9), Tile(1, 9) };
            // All fourteen tiles are suit 1, a flush worth 4.
            Assert.Equal(4, MjHuJudge.CheckQingYiSe(pongs, none));
            // Four triples and a pair of 9s give the pongs result 2. The hand has only one pair,
            // so seven pairs stays at 1. Each check gets its own copy of the list.
            Assert.Equal(2, MjHuJudge.CheckDuiDuiHu(new List<byte>(pongs), none));
            Assert.Equal(1, MjHuJudge.CheckQiDui(new List<byte>(pongs), none));

            List<byte> pairs = new List<byte> { Tile(1, 1), Tile(1, 1), Tile(1, 3), Tile(1, 3), Tile(2, 4), Tile(2, 4), Tile(2, 4), Tile(2, 4),
                Tile(3, 6), Tile(3, 6), Tile(3, 8), Tile(3, 8), Tile(3, 9), Tile(3, 9) };
            // The hand has tiles of suits 1, 2 and 3, so there is no flush and the result is 1.
            Assert.Equal(1, MjHuJudge.CheckQingYiSe(pairs, none));
            // Seven pairs holds, with the four 4s of suit 2 counted as two pairs, worth 4.
            Assert.Equal(4, MjHuJudge.CheckQiDui(new List<byte>(pairs), none));
            // Four of a kind doubles.
            Assert.Equal(2, MjHuJudge.CheckGeng(pairs, none));
        }
    }
}
