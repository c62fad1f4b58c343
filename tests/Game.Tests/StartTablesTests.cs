using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that read the tables the start's data serves and that no test read before: the ladder's
    /// identity check, the fashion manual's levels, the baby stages' energy price, the family chests,
    /// the bag's evolved outfits, the gift shop's gift rows and the Disney shop's tab.
    /// </summary>
    [Collection("Engine")]
    public class StartTablesTests
    {
        /// <summary>Entered from the community, the ladder room's master starts the matching; the server's
        /// identity check shows the three items to pick from and names the wanted part (the coat), its
        /// panel fading in.</summary>
        [Fact]
        public void LadderIdentityCheckShowsTheItemsAndNamesThePartToPick()
        {
            List<string> replies = new List<string>(StartTests.LadderRoom)
            {
                // result, the ladder's check, items to pick: one set, the first of three (coat, shoes, rose)
                StartTests.Rule(Major.IDENTIFY_CODE_BASE, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_REQ, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_ACK,
                    "int:0 byte:0 byte:1 byte:1 byte:0 byte:3 int:201001 int:201002 int:202001"),
            };
            StartTests.InTheCommunity(log =>
            {
                try
                {
                    Trigger(GameEvent.ROOM_GOTO, State.StateLadder);
                    Assert.True(StartTests.RunUntil("StateLadder", 10f), "did not reach the ladder: " + Application.loadedLevelName);
                    Program.Run(0.5f);
                    Object.FindObjectOfType<StateLadder>().gameObject.SendMessage("ClickStartMatch");
                    Program.Run(0.5f);

                    IdentifyCodeView check = Object.FindObjectOfType<IdentifyCodeView>();
                    Assert.Equal(new[] { "201001", "201002", "202001" }, Array.ConvertAll(Field<ResourceLoad[]>(check, "m_threeIems"), slot => slot.resourceName));
                    Assert.Equal("Pick the coat", Field<UILabel>(check, "m_labalTitle").text);
                    // Its fade plays, the panel kept while faded out.
                    Assert.False(Field<TweenAlpha>(check, "m_spritePanel").GetComponent<UIPanelAlpha>().inactiveWhenHide);
                }
                finally
                {
                    DataShortcut.M_LadderData.Reset();
                }
            }, replies.ToArray());
        }

        /// <summary>The fashion manual's reply (level 1, 40 experience) shows the experience against the
        /// next level's and the two levels' rewards.</summary>
        [Fact]
        public void FashionManualShowsTheLevelsExperienceAndRewards()
        {
            WithServer(stream =>
            {
                FashionMaualView view = EngineLoop.Place<FashionMaualView>();
                try
                {
                    Expect(stream, 23000 + 95);
                    // result, level, experience, no reward taken
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_GET_MANUAL_ACK, 0, (byte)1, 40, (byte)0);
                    Assert.Equal("40/100", Field<UILabel>(view, "m_LabelExp").text);
                    Assert.Equal("Red Coat", Field<UILabel>(view, "m_LabelRewardNameLeft").text);
                    Assert.Equal("1 Crystal", Field<UILabel>(view, "m_LabelStarCountLeft").text);
                    Assert.Equal("Blue Shoes", Field<UILabel>(view, "m_LabelRewardNameRight").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>Adding energy to a baby stage asks to pay the first purchase's price; confirmed, the
        /// purchase for that stage goes to the server.</summary>
        [Fact]
        public void BabyStageEnergyIsBoughtAfterThePriceNotice()
        {
            WithServer(stream =>
            {
                BabyStageView view = EngineLoop.Place<BabyStageView>();
                try
                {
                    Message.ReadFrame(stream);
                    Message.ReadFrame(stream);
                    // totals, stage count, then code, explored, max, left time, bought, locked
                    Reply(MESSAGE_PROTOCOL.MSG_BABY_GK_INFO_ACK, 3, 0, 2, 1, 0, 5, -1, 0, 0, 2, 0, 5, -1, 0, 1);

                    // stage 1, its add button
                    Trigger(GameEvent.BABYSTAGE_ITEM_SELECTRD_CLICK, 1, true);
                    Assert.Equal("Buy energy for 10 diamonds?", ConfirmNotice());
                    Message request = Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_GK_BUY_TIMES_REQ);
                    Assert.Equal(1, Pop<int>(request));
                    Assert.Equal(1, Pop<int>(request));
                    Assert.Equal(1, Pop<int>(request));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>The family task panel places its three chests along the activity bar where the chest
        /// table opens them (20, 40 and 60 activity a member).</summary>
        [Fact]
        public void FamilyTaskPanelPlacesItsChestsAlongTheActivityBar()
        {
            GroupsJobsTests.WithView<FamilyTaskView>(stream =>
            {
                DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
                GroupsJobsTests.ReplyBaseInfo(7, 1, "Me");
            }, (stream, view) =>
            {
                Expect(stream, GroupsJobsTests.Family(FAMILY_BASE.FAMILY_TASK_INIT_REQ));
                // result, families, activity, max, shown box, got box, box flags, no tasks
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)0, (byte)0, (byte)1, (byte)2, (byte)0, 0);
                // along the filled bar (0.3 of 1): a third, two thirds, and its end less the last chest's margin
                Assert.Equal(new[] { 0.1f, 0.2f, -4.7f }, Array.ConvertAll(view.M_BoxGameObject, chest => chest.transform.localPosition.x), new RoundedEquality());
            }, v =>
            {
                v.M_ActivitySlider.foreground = new GameObject("bar").transform;
                v.M_BoxGameObject = new[] { new GameObject("chest1"), new GameObject("chest2"), new GameObject("chest3") };
            });
        }

        sealed class RoundedEquality : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.001f; }
            public int GetHashCode(float value) { return 0; }
        }

        /// <summary>The bag's coat tab, of a held outfit and its next evolved level, lists the evolved one
        /// only.</summary>
        [Fact]
        public void BagListsTheHighestHeldLevelOfAnEvolveChain()
        {
            WithServer(stream =>
            {
                BagView bag = EngineLoop.Place<BagView>();
                try
                {
                    // the start's red coat and red coat+, the level it evolves to: code, times, expired,
                    // date, equipped, quality, effect, remind, reserve, use
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, (short)2,
                        201001, -1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0,
                        215001, -1, (byte)0, "", (byte)0, 2, 0, 0, 0, 0);
                    Trigger(GameEvent.BACKPACK_TYPE_SELECT, (int)DisplayType.Coat);
                    List<int> shown = Field<GridIntContents>(bag, "m_GridIntContents").intContents;
                    Assert.Contains(215001, shown);
                    Assert.DoesNotContain(201001, shown);
                }
                finally
                {
                    Object.DestroyImmediate(bag.gameObject);
                    foreach (int code in new[] { 201001, 215001 })
                    {
                        DataShortcut.M_BagData.AddItemTimes(code, -DataShortcut.M_BagData.GetItemTimes(code));
                    }
                }
            });
        }

        /// <summary>The gift shop's cells show each gift's tickets, and the top gift's mark of its level.</summary>
        [Fact]
        public void GiftShopCellsShowTheTicketsAndTheTopGiftsMark()
        {
            WithServer(stream =>
            {
                RoomShopGiftResCell template = EngineLoop.Prefab<RoomShopGiftResCell>("GiftCell", c => SetField(c, "m_Pos", new Vector3[2]));
                DataShortcut.M_RoomShopData.Reset();
                RoomShopView view = EngineLoop.Place<RoomShopView>(v =>
                {
                    SetField(v, "m_ShopType", ShopType.Gift);
                    GameObject list = new GameObject("list");
                    list.AddComponent<UIPanel>();
                    SetField(v, "m_ResGridItem", list.AddComponent<UIResourceGrid>());
                    SetField(v, "m_GridIntItem", list.AddComponent<GridIntContents>());
                    list.AddComponent<Resource>().resource = template.gameObject;
                });
                try
                {
                    Transform list = Field<GridIntContents>(view, "m_GridIntItem").transform;
                    RoomShopGiftResCell flower = list.Find("0").GetComponent<RoomShopGiftResCell>();
                    RoomShopGiftResCell cake = list.Find("1").GetComponent<RoomShopGiftResCell>();
                    Assert.Equal("1", Field<UILabel>(flower, "m_Ticket").param);
                    Assert.Equal(0f, Field<UISprite>(flower, "m_GiftTop").alpha);
                    Assert.Equal("2", Field<UILabel>(cake, "m_Ticket").param);
                    Assert.Equal("Top2", Field<UISprite>(cake, "m_GiftTop").spriteName);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(template.gameObject);
                    DataShortcut.M_RoomShopData.Reset();
                }
            });
        }

        /// <summary>The Disney shop opens on the tab of its products' title and lists them.</summary>
        [Fact]
        public void DisneyShopOpensOnItsProductsTab()
        {
            WithServer(stream =>
            {
                DisneyShopView view = EngineLoop.Place<DisneyShopView>(ShopComposeBagAndDressUpJobsTests.ShopList);
                try
                {
                    DisneyProductTitleDataCollection tabs = DataShortcut.M_ShopData.GetDisneyProductTitle();
                    Assert.Equal(1, tabs.count);
                    Assert.Equal("Castle", tabs.GetDataValueAt(0).m_TypeSpriteName);
                    Assert.Equal(new List<int> { 318001, 318002 }, DataShortcut.M_ShopData.GetDisneyShopProducts());
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }
    }
}
