using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
    /// <summary>The rest of the shop part's screens as the game joins them (harness: JobHelpers).</summary>
    [Collection("Engine")]
    public class ShopComposeBagAndDressUpJobsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Close(Component view)
        {
            if (view != null)
            {
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            }
        }

        /// <summary>count blank widgets under the view, as its scene's list of slots holds them.</summary>
        internal static List<T> Placed<T>(Component view, int count) where T : MonoBehaviour
        {
            List<T> placed = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T widget = EngineLoop.Place<T>();
                widget.transform.parent = view.transform;
                placed.Add(widget);
            }
            return placed;
        }

        /// <summary>The shop list as a scene gives it: a clipped panel with a grid of item codes.</summary>
        internal static void ShopList(ShopBaseView v)
        {
            GameObject list = Field<GameObject>(v, "objShopList");
            list.AddComponent<UIPanel>();
            list.AddComponent<UIResourceGrid>();
            list.AddComponent<GridIntContents>();
        }

        // ---------------------------------------------------------------- shop entry, shops

        /// <summary>
        /// The lottery shop asks for its timed products and shows the lottery coins; an exchange
        /// reply shows the coins left.
        /// </summary>
        [Fact]
        public void NiuDanShopShowsTheCoinsAndTheExchangeLeftover()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int coins = me.M_NiudanCash;
                ShopNiuDanView view = EngineLoop.Place<ShopNiuDanView>(ShopList);
                try
                {
                    Assert.Equal((byte)ShopType.NiuDan, Pop<byte>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ)));
                    Assert.Equal(coins.ToString(), Field<UILabel>(view, "labelDuiHuanBi").text);
                    // No timed products: the list shows the start's two lottery items.
                    Reply(MESSAGE_PROTOCOL.MSG_SH_GET_TIMER_PRODUCT_ACK, (short)0);
                    Assert.Equal(new List<int> { 206001, 206002 }, Field<GameObject>(view, "objShopList").GetComponent<GridIntContents>().intContents);

                    // result, coins left, the item won (the start's egg badge) and its record
                    Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_NiuDan_EXCHANGE_EGG_ACK, 0, 55, 206002, 206002, 1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
                    Assert.Equal("55", Field<UILabel>(view, "labelDuiHuanBi").text);
                    Assert.Equal(55, me.M_NiudanCash);
                }
                finally
                {
                    me.SetNiuDanCash(coins);
                    Close(view);
                }
            });
        }

        /// <summary>
        /// The lottery exchange popup, opened for the chosen item, counts up with its plus button
        /// and exchanges that many of the item's product.
        /// </summary>
        [Fact]
        public void NiuDanBuySingleExchangesTheChosenCount()
        {
            WithServer(stream =>
            {
                // The start's lottery product 306001: its egg charm for 5 coins.
                ShopType shopType = DataShortcut.M_ShopData.M_ShopType;
                PanelNiuDanBuySingleView view = null;
                try
                {
                    DataShortcut.M_ShopData.SetShopType(ShopType.NiuDan);
                    DataShortcut.M_ShopData.m_ItemCodeSelected = 206001;
                    // the item cell as the popup's prefab holds it
                    view = EngineLoop.Place<PanelNiuDanBuySingleView>(v => SetField(v, "itemCell", Placed<ShopListResCell>(v, 1)[0]));
                    Assert.Equal("5", Field<UILabel>(view, "labelTotCost").text);
                    Field<UILabel>(view, "labelCount").text = "1";
                    Field<UIEventListener>(view, "btnCountAdd").gameObject.SendMessage("OnClick");
                    Assert.Equal("10", Field<UILabel>(view, "labelTotCost").text);

                    Field<UIEventListener>(view, "btnDuiHuan").gameObject.SendMessage("OnClick");
                    Message request = Expect(stream, (int)Major.LOTTERY_BASE + (int)LOTTERY_BASE.LOTTERY_EXCHANGE_REQ);
                    Assert.Equal(306001, Pop<int>(request));
                    Assert.Equal(2, Pop<int>(request));
                    Assert.True(view == null);
                }
                finally
                {
                    DataShortcut.M_ShopData.SetShopType(shopType);
                    Close(view);
                }
            });
        }

        /// <summary>
        /// The cart shows the money; settling it buys the selected products, and the reply's
        /// balance shows while the bought products leave the cart.
        /// </summary>
        [Fact]
        public void ShopCartBuysTheSelectedProducts()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int gold = me.M_GoldCash, diamond = me.M_DiamondCash;
                // The start's shop product 301001: its red coat for 50 gold.
                DataShortcut.M_ShopData.ClearCartData();
                DataShortcut.M_ShopData.AddToCart(301001);
                ShopCartView view = EngineLoop.Place<ShopCartView>();
                try
                {
                    Assert.Equal(gold.ToString(), Field<UILabel>(view, "labelGoldCount").text);
                    Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                    Message request = Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BATCHBUY_REQ);
                    Pop<int>(request);
                    Pop<int>(request);
                    Assert.Equal((short)1, Pop<short>(request));
                    Assert.Equal(301001, Pop<int>(request));

                    // result, gold and diamonds now held, no item records
                    Reply(MESSAGE_PROTOCOL.MSG_SH_BATCH_BUY_ACK, 0, gold + 7, diamond, (short)0);
                    Assert.Equal((gold + 7).ToString(), Field<UILabel>(view, "labelGoldCount").text);
                    Assert.Equal(0, DataShortcut.M_ShopData.GetCartItemCount());
                }
                finally
                {
                    me.SetGoldCash(gold);
                    DataShortcut.M_ShopData.ClearCartData();
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- bag

        /// <summary>
        /// The batch-use popup, made for an item, shows its name; the count confirmed in it is what
        /// the bag sends to use.
        /// </summary>
        [Fact]
        public void BagBatchUseSendsTheConfirmedCount()
        {
            WithServer(stream =>
            {
                GameObject prompt = new GameObject("prompt");
                prompt.tag = "Prompt";
                BagView bag = EngineLoop.Place<BagView>();
                BagBatchUseView view = null;
                try
                {
                    Trigger(GameEvent.BAGBATCHUSE_VIEW_CREATE, 204001);
                    view = EngineLoop.Place<BagBatchUseView>();
                    Assert.Equal("Lucky Charm", Field<UILabel>(view, "m_NameLabel").text);

                    Field<UIInput>(view, "m_NumInput").text = "3";
                    Field<UIEventListener>(view, "m_BtnOK").gameObject.SendMessage("OnClick");
                    Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_DBLCLICK_REQ);
                    Assert.Equal(204001, Pop<int>(request));
                    Assert.Equal(3, Pop<int>(request));
                    Assert.True(view == null);

                    // A cleared count confirms the lowest count, 1.
                    Trigger(GameEvent.BAGBATCHUSE_VIEW_CREATE, 204001);
                    view = EngineLoop.Place<BagBatchUseView>();
                    Field<UIInput>(view, "m_NumInput").text = string.Empty;
                    Field<UIEventListener>(view, "m_BtnOK").gameObject.SendMessage("OnClick");
                    request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_DBLCLICK_REQ);
                    Assert.Equal(204001, Pop<int>(request));
                    Assert.Equal(1, Pop<int>(request));
                    Assert.True(view == null);
                }
                finally
                {
                    Close(view);
                    Close(bag);
                    UnityEngine.Object.DestroyImmediate(prompt);
                }
            });
        }

        /// <summary>
        /// The bag filter: a quality box checked and the filter confirmed leave only the bag's
        /// items of that quality in the list, and the filter mark lights.
        /// </summary>
        [Fact]
        public void BagFilterKeepsTheCheckedQuality()
        {
            WithServer(stream =>
            {
                BagView bag = EngineLoop.Place<BagView>();
                BagFilterView filter = EngineLoop.Place<BagFilterView>(v =>
                {
                    foreach (FieldInfo f in typeof(BagFilterView).GetFields(Any))
                    {
                        if (f.FieldType == typeof(UICheckbox))
                        {
                            ((UICheckbox)f.GetValue(v)).startsChecked = false;
                        }
                    }
                });
                try
                {
                    // two records, the start's plain shirt of quality 2 and red coat++ of quality 3: code,
                    // times, expired, date, equipped, quality, effect, remind, reserve, use; the bag's
                    // coat tab
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, (short)2,
                        221002, -1, (byte)0, "", (byte)0, 2, 0, 0, 0, 0,
                        215002, -1, (byte)0, "", (byte)0, 3, 0, 0, 0, 0);
                    Trigger(GameEvent.BACKPACK_TYPE_SELECT, (int)DisplayType.Coat);
                    EngineLoop.Step();
                    List<int> shown = Field<GridIntContents>(bag, "m_GridIntContents").intContents;
                    Assert.Contains(221002, shown);

                    Field<UICheckbox>(filter, "m_CheckboxQuality3").gameObject.SendMessage("OnClick");
                    Field<UIEventListener>(filter, "m_BtnFilterConfirm").gameObject.SendMessage("OnClick");
                    shown = Field<GridIntContents>(bag, "m_GridIntContents").intContents;
                    Assert.Contains(215002, shown);
                    Assert.DoesNotContain(221002, shown);
                    Assert.Equal(1f, Field<UISprite>(filter, "m_SpriteFilter").alpha);
                }
                finally
                {
                    Close(filter);
                    Close(bag);
                }
            });
        }

        /// <summary>
        /// The fly-chip upgrade: the chosen wing goes to the server; its reply sets the chips and
        /// diamonds left, which the screen shows.
        /// </summary>
        [Fact]
        public void FlyChipUpSendsTheChosenWingAndShowsTheChipsLeft()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash;
                FlyChipUpView view = EngineLoop.Place<FlyChipUpView>(v =>
                {
                    SetField(v, "m_tip", Placed<UILabel>(v, 3).ToArray());
                    SetField(v, "m_UI", Placed<UISprite>(v, 2).ConvertAll(c => c.gameObject).ToArray());
                });
                try
                {
                    FlyChipListModelnfo wing = new FlyChipListModelnfo();
                    wing.SetInfo(9930021, "wing", SignType.CanUp, 100);
                    DataShortcut.M_FlyChipUpData.SetCurInfo(wing);
                    view.OnConfigBuyClick();
                    Assert.Equal(9930021, Pop<int>(Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_FLIGHT_LICENSE_UPGRADE_REQ)));

                    // result, chips left, the wing, diamonds left
                    Reply(MESSAGE_PROTOCOL.MSG_FLIGHT_UPGRADE_LICENSE_ACK, 0, 30, 9930021, 777);
                    Assert.Equal(777, me.M_DiamondCash);
                    Assert.EndsWith("30", Field<UILabel>(view, "m_HaveChipCount").text);
                    Assert.Null(DataShortcut.M_FlyChipUpData.GetCurInfo());
                }
                finally
                {
                    me.SetDiamondCash(diamond);
                    Close(view);
                }
            });
        }

        /// <summary>The beauty shop lights the entries that the settings open and greys the others.</summary>
        [Fact]
        public void BeautyShopLightsTheOpenEntries()
        {
            WithServer(stream =>
            {
                // the start's settings table opens the evolve entry and not the effect inset
                BeautyShopView view = EngineLoop.Place<BeautyShopView>();
                try
                {
                    Assert.True(Field<GameObject>(view, "m_AvatarEvolveObjOfLight").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_AvatarEvolveObjOfGrey").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_EffectInsetObjOfLight").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_EffectInsetObjOfGrey").activeSelf);
                }
                finally
                {
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- compose

        /// <summary>
        /// The star compose screen shows its first recipe, with all-compose offered while the bag
        /// holds material for two; a single compose goes to the server and its reply's material
        /// count leaves one compose, so the plain success state shows.
        /// </summary>
        [Fact]
        public void StarComposeComposesOnceAndShowsWhatIsLeft()
        {
            // the start's first recipe: two crystals into the red coat+, the shop's shoes as the extra
            StarComposeView view = null;
            try
            {
                WithServer(stream =>
                {
                    DataShortcut.M_BagData.AddItemToBag(207003, 4);
                    view = EngineLoop.Place<StarComposeView>(v =>
                    {
                        foreach (string item in new[] { "m_MatItem", "m_ComposeItem", "m_ExtraItem", "m_AllComposePanelItem", "m_AllComposeSuccessItem" })
                        {
                            SetField(v, item, Placed<StarComposeItem>(v, 1)[0]);
                        }
                    });
                    Assert.True(Field<GameObject>(view, "m_StateAllCompose").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_StateSuccess").activeSelf);

                    Trigger(GameEvent.STARCOMPOSE_SINGLE_COMPOSE_CLICK, false);
                    Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_ITEM_COMPOSTAR_ITEM_REQ);
                    Assert.Equal(215001, Pop<int>(request));
                    Assert.Equal((byte)0, Pop<byte>(request));

                    // result, state (1: composed), the item; one count record: the material, 2 left
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITE_ACK, 0, (byte)1, 215001, (byte)1, 207003, 2);
                    Assert.False(Field<GameObject>(view, "m_StateAllCompose").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_StateSuccess").activeSelf);
                });
            }
            finally
            {
                Close(view);
                DataShortcut.M_BagData.AddItemTimes(207003, -DataShortcut.M_BagData.GetItemTimes(207003));
                DataShortcut.M_StarComposeData.M_StarComposeColletion.Remove(207003);
            }
        }

        /// <summary>The fashion manual asks for the player's manual and records; the records reply fills its labels.</summary>
        [Fact]
        public void FashionManualShowsThePlayersRecords()
        {
            WithServer(stream =>
            {
                FashionMaualView view = EngineLoop.Place<FashionMaualView>();
                Expect(stream, 23000 + 95);
                Expect(stream, 23000 + 97);
                // result, then sixteen counts in wire order: likes got, score, ..., barrages sent
                object[] reply = new object[17];
                reply[0] = 0;
                for (int i = 1; i < reply.Length; i++)
                {
                    reply[i] = 100 + i;
                }
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_GET_ACHIEVEMENT_ACK, reply);
                Assert.Equal("101", Field<UILabel>(view, "m_LabelGetLike").text);
                Assert.Equal("102", Field<UILabel>(view, "m_LabelScore").text);
                Assert.Equal("116", Field<UILabel>(view, "m_LabelSendBarrage").text);
                Close(view);
            });
        }

        /// <summary>
        /// The star ranking asks for its first page; its help shows the rewards of the player's
        /// star rank from the star table.
        /// </summary>
        [Fact]
        public void StarRankAsksForItsPageAndHelpShowsTheRanksRewards()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                StateRankData ranks = DataShortcut.M_StateRankData;
                StateRankData.RankListType type = ranks.CurRankType;
                ranks.CurRankType = StateRankData.RankListType.Star;
                ranks.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Star);
                // the start's star table: rank 1 gives 50 and two of item 1001
                me.SetAvatarStarRank(1);
                StateRankView view = EngineLoop.Place<StateRankView>(v =>
                {
                    EventsJobsTests.RankWidgets(v);
                    SetField(v, "HelpReward", Placed<UISprite>(v, 3).ConvertAll(c => c.gameObject).ToArray());
                    SetField(v, "HelpRewardAvatar", Placed<ResourceLoad>(v, 3).ToArray());
                    SetField(v, "HelpRewardName", Placed<UILabel>(v, 3).ToArray());
                    SetField(v, "HelpRewardCount", Placed<UILabel>(v, 3).ToArray());
                });
                try
                {
                    Assert.Equal(0, Pop<int>(Expect(stream, 2000 + 26)));
                    Trigger(GameEvent.STARRANK_OPENHELP_CLICK);
                    Assert.True(Field<GameObject>(view, "PanelHelpOnList").activeSelf);
                    Assert.Equal(ItemInformationManager.instance[1001].itemName, Field<UILabel[]>(view, "HelpRewardName")[1].text);
                    Assert.Equal("x2", Field<UILabel[]>(view, "HelpRewardCount")[1].text);
                    Assert.False(Field<GameObject[]>(view, "HelpReward")[2].activeSelf);
                }
                finally
                {
                    Close(view);
                    me.SetAvatarStarRank(0);
                    ranks.CurRankType = type;
                }
            });
        }

        /// <summary>
        /// The compose shop asks for its timed products and shows the money; a product chosen and
        /// composed goes to the server, and the reply's material count and product land in the bag.
        /// </summary>
        [Fact]
        public void ComposeShopComposesTheChosenProduct()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                ShopType shopType = DataShortcut.M_ShopData.M_ShopType;
                // the start's compose shop: its crystal wing (product 307001) of two crystals, the
                // start's settings naming the crystal its material
                DataShortcut.M_BagData.AddItemToBag(207003, 5);
                ComposeShopView view = EngineLoop.Place<ComposeShopView>(ShopList);
                try
                {
                    Assert.Equal((byte)ShopType.Compose, Pop<byte>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ)));
                    Assert.Equal(me.M_GoldCash.ToString(), Field<UILabel>(view, "m_GoldLabel").text);
                    Reply(MESSAGE_PROTOCOL.MSG_SH_GET_TIMER_PRODUCT_ACK, (short)0);
                    Assert.Equal(new List<int> { 207001, 207002 }, Field<GameObject>(view, "objShopList").GetComponent<GridIntContents>().intContents);
                    // the bag's item records arriving while no product is chosen
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_HEADFRAME_LIST_ACK, (short)0);

                    Trigger(GameEvent.SHOP_LISTCELLCONTENT_CLICK, 207001);
                    Trigger(GameEvent.COMPOSESHOP_SEND_MESSAGE);
                    Assert.Equal(307001, Pop<int>(Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_COMPOSE_REQ)));

                    // result; one count record: the material, 3 left; the product's record
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_SHOP_COMPOSE_ACK, 0, (byte)1, 207003, 3, 207001, 1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
                    Assert.Equal(3, DataShortcut.M_BagData.GetItemTimes(207003));
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(207001));
                }
                finally
                {
                    Close(view);
                    foreach (int code in new[] { 207003, 207001 })
                    {
                        DataShortcut.M_BagData.AddItemTimes(code, -DataShortcut.M_BagData.GetItemTimes(code));
                    }
                    DataShortcut.M_ShopData.SetShopType(shopType);
                }
            });
        }

        /// <summary>
        /// The dress maker's task info reply keeps its refresh cost, which the refresh notice shows,
        /// apart from its refresh time.
        /// </summary>
        [Fact]
        public void ComposeTaskInfoKeepsTheRefreshCost()
        {
            StartSession();
            // result, refresh cost 10, seconds and text, no tasks
            Reply(MESSAGE_PROTOCOL.MSG_COMPOSE_ALL_INFO_ACK, 0, 10, 3600, "01:00", 0);
            Assert.Equal(10, DataShortcut.M_ComposeData.M_RefreshCost);
            Assert.Equal("01:00", DataShortcut.M_ComposeData.M_RefreshTime);
        }

        /// <summary>
        /// The fragment compose screen shows the four fragment counts and asks for its products;
        /// the reply's three products show the bottom bar and set the diamonds held.
        /// </summary>
        [Fact]
        public void FragmentComposeShowsTheFragmentsAndTheServersProducts()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash;
                DataShortcut.M_BagData.AddItemToBag(900050, 7);
                FragmentComposeView view = EngineLoop.Place<FragmentComposeView>(v =>
                {
                    GameObject grid = Field<GridIntContents>(v, "m_intContent").gameObject;
                    grid.AddComponent<UIPanel>();
                    grid.AddComponent<UIResourceGrid>();
                });
                try
                {
                    // the view announces itself when it starts
                    EngineLoop.Step();
                    Assert.Equal((int)FragmentComposeType.Check, Pop<int>(Expect(stream, 24100 + 1)));
                    Assert.Equal("7", Field<UILabel>(view, "m_labelHair").text);

                    // result, free refreshes, cost, three products (id, converted), seconds to refresh, vouchers, diamonds
                    Reply(MESSAGE_PROTOCOL.MSG_SHOP_CHIP_REFRESH_ACK, 0, (byte)1, (byte)10, (byte)3, 9930091, (byte)0, 9930092, (byte)0, 9930093, (byte)1, 3600, 0, 500);
                    Assert.Equal(500, me.M_DiamondCash);
                    Assert.True(Field<GameObject>(view, "m_BottomObj").activeSelf);
                }
                finally
                {
                    Close(view);
                    me.SetDiamondCash(diamond);
                    DataShortcut.M_BagData.AddItemTimes(900050, -DataShortcut.M_BagData.GetItemTimes(900050));
                }
            });
        }

        /// <summary>
        /// The black market's refresh, with no free refresh or coupon left, asks to pay diamonds;
        /// confirmed, it goes to the server, whose reply brings the new products and the diamonds left.
        /// </summary>
        [Fact]
        public void BlackMarketRefreshPaysDiamondsAndTakesTheNewProducts()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash;
                BlackMarketShopView view = EngineLoop.Place<BlackMarketShopView>();
                try
                {
                    Trigger(GameEvent.BLACKMARKET_REFRESH_PRAY_CLICK);
                    Assert.True(Field<GameObject>(view, "m_Notice").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_Diamond").activeSelf);
                    view.NoticeComfirm();
                    Expect(stream, 24000 + (int)BLACK_MARKET_BASE.BLACK_MARKET_REFRESH_REQ);

                    // result, free refreshes, cost, the start's two black market products; refresh and close
                    // seconds, coupons, diamonds
                    Reply(MESSAGE_PROTOCOL.MSG_BLACKMARKET_REFRESH_ACK, 0, (byte)0, (byte)20, (byte)2, 304001, 304002, 3600, 7200, 0, 321);
                    Assert.Equal(321, me.M_DiamondCash);
                    Assert.Equal(304001, DataShortcut.M_BlackMarketData.GetProductIdByIndex(0));
                    Assert.Equal(304002, DataShortcut.M_BlackMarketData.GetProductIdByIndex(1));
                }
                finally
                {
                    Close(view);
                    me.SetDiamondCash(diamond);
                }
            });
        }

        /// <summary>
        /// The baby shop lists the chosen part's outfits; a chosen outfit shows the materials held
        /// against those needed, and its exchange goes to the server, whose reply takes the
        /// materials and gives the outfit.
        /// </summary>
        [Fact]
        public void BabyShopExchangesMaterialsForTheChosenOutfit()
        {
            WithServer(stream =>
            {
                // the start's baby shop: its baby bow (product 326001) for two of its crystals
                DataShortcut.M_BagData.AddItemToBag(207003, 3);
                BabyShopView view = EngineLoop.Place<BabyShopView>(v =>
                {
                    Field<GridIntContents>(v, "m_IntContents").gameObject.AddComponent<UIPanel>();
                    Field<GridIntContents>(v, "m_IntContents").gameObject.AddComponent<UIResourceGrid>();
                    SetField(v, "m_CailiaoItemIcon", Placed<ResourceLoad>(v, 4).ToArray());
                    SetField(v, "m_CailiaoItemCount", Placed<UILabel>(v, 4).ToArray());
                    SetField(v, "m_CailiaoItemBG", Placed<UISprite>(v, 4).ToArray());
                });
                try
                {
                    Trigger(GameEvent.BABYSHOP_CHECK_BOX_CLICK, PlayerPart.Hair);
                    Assert.Equal(new List<int> { 226001 }, Field<GridIntContents>(view, "m_IntContents").intContents);
                    Trigger(GameEvent.BABYSHOP_ITEM_SELECTED, 226001);
                    Assert.Equal("3/2", Field<UILabel[]>(view, "m_CailiaoItemCount")[0].text);
                    Assert.True(Field<UIButton>(view, "m_BuyBtn").isEnabled);

                    Trigger(GameEvent.BABYSHOP_RECHARGE_CLICK);
                    Assert.Equal(326001, Pop<int>(Expect(stream, (int)AppNetServerCode.BABY + (int)BABY_CLI_SRV_CODE.BABY_SHOP_BUY_REQ)));
                    // result, the outfit; one material spent: code, times
                    Reply(MESSAGE_PROTOCOL.Msg_Hoi_baby_shop_buy_ack, 0, 226001, 1, 207003, 2);
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(226001));
                    Assert.Equal("1/2", Field<UILabel[]>(view, "m_CailiaoItemCount")[0].text);
                    Assert.False(Field<UIButton>(view, "m_BuyBtn").isEnabled);
                }
                finally
                {
                    Close(view);
                    foreach (int code in new[] { 226001, 207003 })
                    {
                        DataShortcut.M_BagData.AddItemTimes(code, -DataShortcut.M_BagData.GetItemTimes(code));
                    }
                }
            });
        }

        /// <summary>
        /// The effect inset screen shows the material cost; a held outfit and a matching effect
        /// chosen, the inset goes to the server with both.
        /// </summary>
        [Fact]
        public void EffectExtractInsetsTheChosenEffectIntoTheOutfit()
        {
            WithServer(stream =>
            {
                // the start's blue shoes and its effect for shoes; the player's default parts, as login
                // gives them, are the start's plain parts
                DataShortcut.GetMyDetail().GetAvatarInfo().SetDefaultParts(221000, 221001, 221002, 221003, 221004);
                DataShortcut.M_BagData.AddItemToBag(201002, -1);
                EffectExtractView view = EngineLoop.Place<EffectExtractView>();
                try
                {
                    Assert.Equal("0/0", Field<UILabel>(view, "m_CostForExtract").text);
                    Trigger(GameEvent.EFFECTEXTRACT_SELECT_ITEM, 201002);
                    Trigger(GameEvent.EFFECTEXTRACT_SELECT_ITEM, 220001);
                    Trigger(GameEvent.EFFECTEXTRACT_INSET_CLICK);
                    Message request = Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_AVTAR_EFFECT_OP_REQ);
                    Assert.Equal(201002, Pop<int>(request));
                    Assert.Equal(220001, Pop<int>(request));
                }
                finally
                {
                    Close(view);
                    DataShortcut.M_BagData.AddItemTimes(201002, -DataShortcut.M_BagData.GetItemTimes(201002));
                }
            });
        }

        // ---------------------------------------------------------------- VIP

        /// <summary>
        /// The VIP screen asks for the player's VIP record and shows the way to the next level;
        /// a waiting reward is taken through the server, after which its button is off.
        /// </summary>
        [Fact]
        public void VipRechargeShowsTheProgressAndTakesTheWaitingReward()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int vip = me.M_VIPLevel;
                VipRechargeView view = EngineLoop.Place<VipRechargeView>(v =>
                {
                    Field<UIResourceGrid>(v, "m_UIResourceGrid").gameObject.AddComponent<UIPanel>();
                    Field<GameObject>(v, "m_UIDesLabel").AddComponent<UIPanel>();
                });
                try
                {
                    Expect(stream, 4800 + 14);
                    // experience; two level records: level, state (1 taken, 2 waiting), no items. The
                    // start's VIP table: level 1 from 100.
                    Reply(MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_INFO_RESPOND, 50, 2, 0, (byte)1, 0, 1, (byte)2, 0);
                    Assert.Equal(0, (int)me.M_VIPLevel);
                    Assert.Equal("50/100", Field<UILabel>(view, "m_LblRechargeExp").text);
                    Assert.Equal("50", Field<UILabel>(view, "m_LblNextRecharge").text);
                    Assert.True(Field<BoxCollider>(view, "m_RewardBtnColl").enabled);

                    Trigger(GameEvent.VIPRECHARGE_GET_REWARD_CLICK);
                    Assert.Equal(1, Pop<int>(Expect(stream, 4800 + 16)));
                    Reply(MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_GET_REWARD_RESPOND, 0, 1);
                    Assert.Equal(VipRechargeRewardState.Received, DataShortcut.M_VipRechargeData.GetRewardState(1));
                    Assert.False(Field<BoxCollider>(view, "m_RewardBtnColl").enabled);
                }
                finally
                {
                    Close(view);
                    me.SetVIPLevel(vip);
                }
            });
        }

        /// <summary>
        /// An item not held, clicked in the transfiguration shop, is bought on confirm; the
        /// server's purchase reply then uses it on the chosen seat at once.
        /// </summary>
        [Fact]
        public void TransfigurationBuysAnItemNotHeldAndUsesIt()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int gold = me.M_GoldCash, diamond = me.M_DiamondCash;
                // The start's transfiguration shop: its frog form (product 319001), not held.
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => SetField(v, "m_ShopType", ShopType.ChangeModel));
                try
                {
                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 319001, (int)ShopType.ChangeModel);
                    ConfirmNotice();
                    Assert.Equal(319001, Pop<int>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BUYITEM_REQ)));

                    // result, product; gold and diamonds now held, no item records
                    Reply(MESSAGE_PROTOCOL.MSG_SH_BUYITEM_ACK, 0, 319001, gold, diamond - 5, (short)0);
                    Message use = Expect(stream, 5000 + 88);
                    Pop<byte>(use);
                    Assert.Equal(219001, Pop<int>(use));
                }
                finally
                {
                    me.SetDiamondCash(diamond);
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- dress-up, effects

        /// <summary>An outfit's star reply pops the star effect for a player of the level that sees it.</summary>
        [Fact]
        public void StarEffectPopsOnTheStarReply()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                ushort level = me.M_Level;
                // the popup's prefab, as the scene gives it
                GameObject panel = new GameObject("PanelStarEft");
                StarEffectView view = EngineLoop.Place<StarEffectView>(v => Field<Popup>(v, "m_PopupStarEft").resource.resource = panel);
                try
                {
                    me.SetLevel((ushort)GlobalManager.instance.CanPlayStarEftLevelLimit);
                    Popup popup = Field<Popup>(view, "m_PopupStarEft");
                    Assert.Null(popup.dialog);
                    Reply(MESSAGE_PROTOCOL.MSG_GET_STAR_FASHION_ACK);
                    Assert.NotNull(popup.dialog);
                    popup.ClosePopup();
                }
                finally
                {
                    me.SetLevel(level);
                    Close(view);
                    UnityEngine.Object.DestroyImmediate(panel);
                }
            });
        }

        /// <summary>A player's head frame, when their details are refreshed, shows on the frame sprite.</summary>
        [Fact]
        public void DressUpSpecificShowsThePlayersHeadFrame()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                // the start's star frame
                me.AddDressItemCode(203001);
                DressUpSpecificView view = EngineLoop.Place<DressUpSpecificView>();
                try
                {
                    Trigger(GameEvent.DRESSUPSPECIFIC_HEADFRAME_REFRESH, me.M_NickName);
                    Assert.Equal("203001", Field<UISprite>(view, "m_HeadFrame").spriteName);
                }
                finally
                {
                    me.RemoveDressItemCode(203001, (byte)DressUpType.HeadFrame);
                    Close(view);
                }
            });
        }

        /// <summary>A profile card with no card item shows the default card and no head frame, then says it is done.</summary>
        [Fact]
        public void DressUpPersonalPanelShowsTheDefaultCard()
        {
            WithServer(stream =>
            {
                DressUpPersonalPanelView view = EngineLoop.Place<DressUpPersonalPanelView>();
                int done = 0;
                EventHandler over = args => done++;
                GameEventControl.instance.AddEventHandler(GameEvent.DRESSUPPERSONALPANEL_REFRESH_OVER, over);
                Trigger(GameEvent.DRESSUPPERSONALPANEL_REFRESH_VIEW, 0, 0);
                // the card's atlas loads over a few frames
                for (int i = 0; i < 300 && done == 0; i++)
                {
                    EngineLoop.Step();
                }
                GameEventControl.instance.RemoveEventHandler(GameEvent.DRESSUPPERSONALPANEL_REFRESH_OVER, over);
                Assert.Equal(1, done);
                Assert.Equal("0", Field<UISprite>(view, "m_HeadFrame").spriteName);
                Assert.Equal("0", Field<UISprite>(view, "m_DefaultDi").spriteName);
                Assert.False(Field<UISprite>(view, "m_SpecialDi").gameObject.activeSelf);
                Close(view);
            });
        }

        /// <summary>
        /// A click on a ride without a licence keeps the ride; the compose click sends the bag's
        /// material and the ride, and the reply gives the ride its licence.
        /// </summary>
        [Fact]
        public void RideCompositeSendsMaterialAndRideAndTheReplyGivesTheLicence()
        {
            WithServer(stream =>
            {
                DataShortcut.M_RideCompositeData.SetMatItemCode(9930002);
                int opened = Listen(GameEvent.RIDECOMPOSITE_POPUP_OPEN, () => Trigger(GameEvent.RIDECOMPOSITE_POPUP_CLICK, 9930003)).Count;
                Assert.Equal(1, opened);
                Trigger(GameEvent.RIDECOMPOSITE_CLICK);
                Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_ITEM_COMPOSITE_RIDE_REQ);
                Assert.Equal(9930002, Pop<int>(request));
                Assert.Equal(9930003, Pop<int>(request));

                Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITERIDE_ACK, 0, 9930003, (byte)0);
                Assert.True(DataShortcut.M_RideCompositeData.ContainRideLicense(9930003));
                DataShortcut.M_RideCompositeData.Reset();
            });
        }

        /// <summary>
        /// The transfiguration shop: a held item clicked asks to confirm its use on the chosen
        /// seat; confirming sends it, and the server's success closes the panel.
        /// </summary>
        [Fact]
        public void TransfigurationUsesAHeldItemAndClosesOnSuccess()
        {
            WithServer(stream =>
            {
                // The start's cat form (product 319002), two held.
                DataShortcut.M_BagData.AddItemToBag(219002, 2);
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => SetField(v, "m_ShopType", ShopType.ChangeModel));
                try
                {
                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 319002, (int)ShopType.ChangeModel);
                    ConfirmNotice();
                    Message request = Expect(stream, 5000 + 88);
                    Assert.Equal((byte)DataShortcut.M_RoomData.M_SlotSelected, Pop<byte>(request));
                    Assert.Equal(219002, Pop<int>(request));

                    Reply(MESSAGE_PROTOCOL.MSG_XG_TRANSFIGURATION_ACK, 0, 219002);
                    Assert.False(view.gameObject.activeSelf);
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(219002));
                }
                finally
                {
                    DataShortcut.M_BagData.AddItemTimes(219002, -DataShortcut.M_BagData.GetItemTimes(219002));
                    Close(view);
                }
            });
        }
    }
}
