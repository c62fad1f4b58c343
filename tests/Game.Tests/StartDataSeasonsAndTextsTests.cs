using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.ShopComposeBagAndDressUpJobsTests;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that the start's data reaches since it holds their rows: the forge's materials, the current
    /// season's shop, the team show's default motions, the error codes' texts, the garden's flowers and the
    /// mahjong exchange's text.
    /// </summary>
    [Collection("Engine")]
    public class StartDataSeasonsAndTextsTests
    {
        /// <summary>The forge, on the start's red coat (quality 1), names its material: the coats' stone of
        /// quality 1 (900101).</summary>
        [Fact]
        public void ForgeNamesTheMaterialOfTheChosenOutfit()
        {
            WithServer(stream =>
            {
                StarForceView view = EngineLoop.Place<StarForceView>();
                try
                {
                    // one record: code, times, expired, date, equipped, quality, effect, remind, reserve, use
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, (short)1, 201001, -1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
                    Trigger(GameEvent.BAG_ITEM_SELECT, 201001);
                    Assert.StartsWith("Coat Stone I ", Field<UILabel>(view, "m_Mat1Label").text);
                }
                finally
                {
                    DataShortcut.M_StarForceData.SetItemCodeSelected(0);
                    Close(view);
                    DataShortcut.M_BagData.AddItemTimes(201001, -DataShortcut.M_BagData.GetItemTimes(201001));
                }
            });
        }

        /// <summary>With no daily task list naming a season, the current season is 0: its shop pop-up shows
        /// the start's season 0 products (1001 for 30 coins, 1002 for 50); the first one picked and
        /// exchanged is asked for after the confirmation.</summary>
        [Fact]
        public void CurrentSeasonShowsItsRewardsAndExchangesThePickedOne()
        {
            WithServer(stream =>
            {
                ActiveRewardData rewards = DataShortcut.M_ActiveRewardData;
                int coins = rewards.M_ActiveCoin;
                rewards.SetActiveCoin(50);
                ActiveCurrentSeasonView view = SeasonShop();
                try
                {
                    Assert.Equal(0, rewards.M_CurrentSeasonID);
                    Assert.Equal("1002", Field<ResourceLoad[]>(view, "m_IconRewards")[1].resourceName);
                    Assert.Equal("30", Field<UILabel[]>(view, "m_LabelActiveCoin")[0].text);

                    Trigger(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 0, true);
                    Trigger(GameEvent.ACTIVECURRENTSEASON_EXCHANGE_CLICK);
                    ConfirmNotice();
                    Message request = Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_TASK_EXCHANGE_ACK - 1);
                    Assert.Equal(0, Pop<int>(request));
                    Assert.Equal((byte)0, Pop<byte>(request));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    rewards.SetActiveCoin(coins);
                }
            });
        }

        // The current season's shop pop-up with its five reward slots, as its prefab holds them.
        static ActiveCurrentSeasonView SeasonShop()
        {
            return EngineLoop.Place<ActiveCurrentSeasonView>(v =>
            {
                SetField(v, "m_CkbRewards", Placed<UICheckbox>(v, 5).ToArray());
                SetField(v, "m_IconRewards", Placed<ResourceLoad>(v, 5).ToArray());
                SetField(v, "m_SpriteOwns", Placed<UISprite>(v, 5).ToArray());
                foreach (string labels in new[] { "m_LabelActiveCoin", "m_LabelActiveTime", "m_LabelItemName" })
                    SetField(v, labels, Placed<UILabel>(v, 5).ToArray());
            });
        }

        /// <summary>When the daily task list names season 2 (the season whose dates hold today), its shop
        /// pop-up fills its slots with the start's season 2 products (1001 for 40 coins, 1002 for 60); the second
        /// one picked and exchanged asks for more coins than the player's 50.</summary>
        [Fact]
        public void TheSeasonTheDailyTasksNameFillsItsShop()
        {
            WithServer(stream =>
            {
                int coins = DataShortcut.M_ActiveRewardData.M_ActiveCoin;
                // the daily task list: result 0, activity 0, 50 coins, season 2, no tasks, no milestones
                Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK, 0, 0, 50, 2, (byte)0, (byte)0);
                ActiveCurrentSeasonView view = SeasonShop();
                try
                {
                    Assert.Equal(new[] { "40", "60" }, Field<UILabel[]>(view, "m_LabelActiveCoin").Take(2).Select(l => l.text));
                    Assert.Equal("1002", Field<ResourceLoad[]>(view, "m_IconRewards")[1].resourceName);
                    Trigger(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, 1, true);
                    Trigger(GameEvent.ACTIVECURRENTSEASON_EXCHANGE_CLICK);
                    Assert.True(Field<GameObject>(view, "m_PanelActiveCoinNotEnough").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_ActiveRewardData.SetActiveSeasonID(0);
                    DataShortcut.M_ActiveRewardData.SetActiveCoin(coins);
                }
            });
        }

        /// <summary>The mahjong coin exchange pop-up, its second offer pressed, asks in the language table's
        /// words, the offer's figures in their places.</summary>
        [Fact]
        public void TheMahjongExchangeAsksInTheTablesWords()
        {
            InTheCommunity(log =>
            {
                Mahjong_biduihuanView view = EngineLoop.Place<Mahjong_biduihuanView>();
                Trigger(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLICK_CELL, 1);
                Assert.Equal("Exchange 30 diamonds for 330 coins?", ConfirmNotice());
            });
        }

        /// <summary>The next show's message with two dancers, each wearing the start's default walk, keeps
        /// both: each walks the stage with the walk's motion, and the curtain call (the start's bow)
        /// takes both.</summary>
        [Fact]
        public void NextShowWithTwoDancersKeepsBoth()
        {
            StartSession();
            // name, gender, no parts, no outfits, one motion: the default walk
            object[] ann = { 55, "Ann", (byte)0, (byte)0, (byte)0, (byte)1, 223001 };
            object[] bob = { 56, "Bob", (byte)1, (byte)0, (byte)0, (byte)1, 223001 };
            // time past, time left, team, team name, scene, curtain call; no music, two dancers; seat cost
            List<object[]> told = Listen(GameEvent.SUPERTEAMSHOW_NEXTSHOW_ACK, () => Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SYNCHRONOUS_NEW_ROOM_ACK,
                Concat(new object[] { 0, 60, 7, "Stars", 1001, 223004, (byte)0, (byte)2 }, ann, bob, new object[] { 10 })));
            Assert.Single(told);
            SuperTeamShowData show = DataShortcut.M_SuperTeamShowData;
            Assert.Equal(2, show.M_UGCShowInfo.M_UGCRoles.Count);
            Assert.Equal(new[] { "Ann", "Bob" }, show.M_UGCShowInfo.M_UGCEvents.OfType<MotionInfo>().Where(m => m.M_MotionName == "catwalk")
                .Select(m => Field<UGCRoleInfo>(m, "m_RoleInfo").M_RoleName).Distinct());
            Assert.Equal(2, show.M_UGCCurtainInfo.M_UGCEvents.OfType<MotionInfo>().Count(m => m.M_MotionName == "bow"));
        }

        /// <summary>The month card's reward, refused by the server with code 1, shows the error code table's
        /// text for it in the prompt.</summary>
        [Fact]
        public void ARefusalShowsItsErrorText()
        {
            Major card = Major.MONTH_CARD_BASE;
            InTheCommunity(log =>
            {
                // The month card pop-up, its button's image as the prefab holds it.
                MonthCardView view = EngineLoop.Place<MonthCardView>(v => Field<UIImageButton>(v, "m_ButtonImage").target = v.gameObject.AddComponent<UISprite>());
                Program.Run(0.5f);
                view.SendMessage("ButtonClick");
                Program.Run(1.5f);
                Assert.Equal("Not allowed now", GameObject.FindWithTag("Prompt").GetComponentInChildren<UILabel>().text);
            },
                // the card: claimable (state 0), 30 days left, no rewards listed; its reward refused (1)
                Rule(card, (int)MONTH_CARD_BASE.GET_MONTH_CARD_INFO_REQ, (int)MONTH_CARD_BASE.GET_MONTH_CARD_INFO_ACK, "byte:0 int:30 byte:0"),
                Rule(card, (int)MONTH_CARD_BASE.GET_MONTH_CARD_PRIZE_REQ, (int)MONTH_CARD_BASE.GET_MONTH_CARD_PRIZE_ACK, "int:1"));
        }

        /// <summary>In the garden a slot planted with the start's rose shows the rose.</summary>
        [Fact]
        public void AGardenSlotShowsItsPlantedFlower()
        {
            InTheCommunity(log =>
            {
                GardenView garden = GroupScenesStartTests.Press<GardenView>("OnStateGardenClick", "StateGarden");
                Assert.Equal("1", Field<UILabel>(garden, "m_FlowerCount").text);
                Assert.Equal("Rose", DataShortcut.M_GardenData.GetGarderDataInfo(2).M_FlowerName);
            },
                // result, slot count; then one flower: slot 2, the rose, 600 s to grow; the last part
                Rule(Major.XG_BASE, 43, 44, "int:0 ushort:6"),
                Rule(Major.XG_BASE, 47, 48, "int:1 ushort:2 int:800001 int:600 byte:0"));
        }
    }
}
