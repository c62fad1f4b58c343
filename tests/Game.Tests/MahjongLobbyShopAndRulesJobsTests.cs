using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.MahjongTests;

namespace Game.Tests
{
    /// <summary>
    /// The mahjong lobby's channel entry and the mahjong shop's purchase as the game joins them:
    /// views placed as their scenes place them, requests reaching a local game server, replies
    /// handed to GameMessageControl; and the winning-hand rules the table's scoring rests on.
    /// </summary>
    [Collection("Engine")]
    public class MahjongLobbyShopAndRulesJobsTests
    {
        [Fact]
        public void PickingAChannelEntersItFastOrOffersWelfareToAPlayerShortOfTheMinimum()
        {
            WithServer(stream =>
            {
                EnsureGame();
                // The scene gives the lobby its channel list and the welfare popup.
                GameObject welfare = new GameObject("welfare");
                Popup coins = welfare.AddComponent<Popup>();
                GameObject dialog = new GameObject("welfareDialog");
                coins.resource.resource = dialog;
                UIExtendDataView list = new GameObject("list").AddComponent<UIExtendDataView>();
                MahjongLobbyView view = EngineLoop.Place<MahjongLobbyView>(v =>
                {
                    SetField(v, "m_DataView", list);
                    SetField(v, "m_WelfarePopup", coins);
                });
                try
                {
                    Expect(stream, (int)Major.MJ_BASE + (int)MJ_BASE.MJ_CHANNEL_LIST_REQ);
                    Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_LIST_ACK, (byte)1, 3, 40);
                    Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);

                    Click(view, "OnItemClick", 0, 0, "EnterChannel");
                    Message enter = Expect(stream, (int)Major.MJ_BASE + (int)MJ_BASE.MJ_FAST_ENTER_ROOM_REQ);
                    Assert.Equal(3, Pop<int>(enter));
                    Assert.Null(coins.dialog);

                    // Five coins, under the channel's minimum of ten and the start's welfare floor, with
                    // claims left: no request, the welfare offer opens.
                    Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)5);
                    Click(view, "OnItemClick", 0, 0, "EnterChannel");
                    Assert.NotNull(coins.dialog);
                }
                finally
                {
                    if (coins.dialog != null)
                    {
                        coins.ClosePopup();
                    }
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(welfare);
                    Object.DestroyImmediate(dialog);
                    Object.DestroyImmediate(list.gameObject);
                }
            });
        }

        [Fact]
        public void ABoughtItemsReplyShowsTheCoinsLeftInTheShop()
        {
            WithServer(stream =>
            {
                EnsureGame();
                // The start's mahjong shop sells its jade hand (product 311001) for 30 diamonds.
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
                MahJongShopView view = EngineLoop.Place<MahJongShopView>();
                try
                {
                    Assert.Equal("7000", Field<UILabel>(view, "m_RCash").text);
                    // result, product, coins held now, no items
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_ROOM_BUY_ACK, 0, 311001, (uint)6500, (short)0);
                    Assert.Equal("6500", Field<UILabel>(view, "m_RCash").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary> A tile made from the table's prefab, set from the server's byte. </summary>
        static MjPai Tile(byte server, List<GameObject> made)
        {
            MjPai pai = Object.Instantiate(MahjongTableJobsTests.TilePrefab()).GetComponent<MjPai>();
            made.Add(pai.gameObject);
            pai.SetData(server);
            return pai;
        }

        static MahjongPengInfo Pong(byte server, List<GameObject> made)
        {
            MahjongPengInfo pong = new MahjongPengInfo();
            for (int i = 0; i < 3; i++)
            {
                pong.AddMjPai(Tile(server, made));
            }
            return pong;
        }

        [Fact]
        public void AHandHoldingTheLostSuitNeverWinsAndALonePairOnPongsPaysAsAGoldHook()
        {
            List<GameObject> made = new List<GameObject>();
            try
            {
                // Characters 1-2-3, 5-5-5, 9-9 and bamboos 1-1-1, 5-6-7: a winning shape.
                List<MjPai> hand = new List<MjPai>();
                foreach (byte server in new byte[] { 0x01, 0x02, 0x03, 0x05, 0x05, 0x05, 0x09, 0x09, 0x11, 0x11, 0x11, 0x15, 0x16, 0x17 })
                {
                    hand.Add(Tile(server, made));
                }
                Assert.True(MjHuJudge.JudgeHu(hand, PaiType.Tong));
                Assert.False(MjHuJudge.JudgeHu(hand, PaiType.Wang));

                // Everything melded but one pair: four times, and four again when every set is a 2, 5 or 8.
                Assert.Equal(4, MjHuJudge.CheckJinGouDiao(new List<byte> { 0x05, 0x05 }));
                Assert.Equal(1, MjHuJudge.CheckJinGouDiao(new List<byte> { 0x05, 0x06 }));
                List<MahjongPengInfo> pongs = new List<MahjongPengInfo> { Pong(0x12, made), Pong(0x28, made) };
                Assert.Equal(4, MjHuJudge.CheckJiangJinGouDiao(new List<byte> { 0x05, 0x05 }, pongs));
                pongs.Add(Pong(0x13, made));
                Assert.Equal(1, MjHuJudge.CheckJiangJinGouDiao(new List<byte> { 0x05, 0x05 }, pongs));
            }
            finally
            {
                foreach (GameObject tile in made)
                {
                    Object.DestroyImmediate(tile);
                }
            }
        }
    }
}
