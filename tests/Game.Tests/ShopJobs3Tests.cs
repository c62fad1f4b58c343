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
    public class ShopJobs3Tests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Puts a product on sale in a shop's table, as the config table would, and lets the shop
        /// data list it afresh; the returned action takes it out again.
        /// </summary>
        internal static Action Product(int productID, int itemCode, ShopType shopType = ShopType.Normal, int cost = 0)
        {
            var products = Field<SortedDictionary<int, ShopInformationManager.ShopInformation>>(ShopInformationManager.instance, "_shopInformations");
            var byShop = Field<Dictionary<ShopType, List<int>>>(ShopInformationManager.instance, "m_ProductIDs");
            var listed = Field<System.Collections.IDictionary>(DataShortcut.M_ShopData, "m_DicProductIDsByItem");
            ShopInformationManager.ShopInformation product = new ShopInformationManager.ShopInformation();
            product.productID = productID;
            product.itemCode = itemCode;
            product.isSale = 1;
            product.costMoney = cost;
            product.discount = 100;
            products[productID] = product;
            if (!byShop.ContainsKey(shopType))
            {
                byShop[shopType] = new List<int>();
            }
            byShop[shopType].Add(productID);
            listed.Remove(shopType);
            return () =>
            {
                products.Remove(productID);
                byShop[shopType].Remove(productID);
                listed.Remove(shopType);
            };
        }

        /// <summary>Sets a row of the settings table, as the config table gives it; the returned action puts
        /// back the row that it replaced (the start's table's), or takes it out.</summary>
        internal static Action Global(string key, string value)
        {
            GlobalManager.GlobalData before = GlobalManager.instance[key];
            GlobalManager.instance.AddInformation(key, new GlobalManager.GlobalData { key = key, value = value });
            return () => { if (before == null) GlobalManager.instance.Remove(key); else GlobalManager.instance.AddInformation(key, before); };
        }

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

        /// <summary>The shop entrance's buttons go to the shop mall, the Disney shop and back to the lobby.</summary>
        [Fact]
        public void ShopEntryButtonsGoToTheirScenes()
        {
            WithServer(stream =>
            {
                // the scene controller stops listening, so that no scene is loaded
                List<BaseControl> group = Field<List<BaseControl>>(GameMainControl.instance, "m_PreGameControlGroup");
                BaseControl scenes = group.Find(c => c is SceneEnterControl);
                scenes.ClearEvents();
                List<object[]> gone;
                try
                {
                    gone = Listen(GameEvent.ROOM_GOTO, () =>
                    {
                        Trigger(GameEvent.SHOPENTRY_NORMALSHOPCLICK);
                        Trigger(GameEvent.SHOPENTRY_DISNEYSHOPCLICK);
                        Trigger(GameEvent.SHOPENTRY_EXITCLICK);
                    });
                }
                finally
                {
                    scenes.Init();
                }
                Assert.Equal(new object[] { State.StateShop, State.StateDisneyShop, State.StateLobby }, gone.ConvertAll(a => a[0]).ToArray());
            });
        }

        /// <summary>The Disney shop shows the player's money and vouchers when it opens.</summary>
        [Fact]
        public void DisneyShopShowsTheMoneyOnOpen()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                DisneyShopView view = EngineLoop.Place<DisneyShopView>(ShopList);
                Assert.Equal(me.M_GoldCash.ToString(), Field<UILabel>(view, "m_LabelGlodCount").text);
                Assert.Equal(me.M_DiamondCash.ToString(), Field<UILabel>(view, "m_LabelDiamondCount").text);
                Assert.Equal("x" + DataShortcut.M_BagData.GetSmallDeductionCount(), Field<UILabel>(view, "m_LabelDeductionTenCount").text);
                Assert.Equal(ShopType.Disney, DataShortcut.M_ShopData.M_ShopType);
                Close(view);
            });
        }

        /// <summary>The shop's friend picker shows the friend list and asks the server for it afresh.</summary>
        [Fact]
        public void ShopFriendListShowsTheFriendsAndAsksForThem()
        {
            WithServer(stream =>
            {
                ShopFriendListView view = EngineLoop.Place<ShopFriendListView>();
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK - 1);
                Assert.Same(DataShortcut.M_SocialData.GetAttentionFriendsDataCollection(), Field<UIDataView>(view, "dataViewFriendList").DataCollection);
                Close(view);
            });
        }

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
                Item(9930031, (byte)AvatarType.Prop, 0);
                ShopNiuDanView view = EngineLoop.Place<ShopNiuDanView>(ShopList);
                try
                {
                    Assert.Equal((byte)ShopType.NiuDan, Pop<byte>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ)));
                    Assert.Equal(coins.ToString(), Field<UILabel>(view, "labelDuiHuanBi").text);

                    // result, coins left, the item won and its record
                    Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_NiuDan_EXCHANGE_EGG_ACK, 0, 55, 9930031, 9930031, 1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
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
                Item(9930032, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930033, 9930032, ShopType.NiuDan, 5);
                ShopType shopType = DataShortcut.M_ShopData.M_ShopType;
                PanelNiuDanBuySingleView view = null;
                try
                {
                    DataShortcut.M_ShopData.SetShopType(ShopType.NiuDan);
                    DataShortcut.M_ShopData.m_ItemCodeSelected = 9930032;
                    // the item cell as the popup's prefab holds it
                    view = EngineLoop.Place<PanelNiuDanBuySingleView>(v => SetField(v, "itemCell", Placed<ShopListResCell>(v, 1)[0]));
                    Assert.Equal("5", Field<UILabel>(view, "labelTotCost").text);
                    Field<UILabel>(view, "labelCount").text = "1";
                    Field<UIEventListener>(view, "btnCountAdd").gameObject.SendMessage("OnClick");
                    Assert.Equal("10", Field<UILabel>(view, "labelTotCost").text);

                    Field<UIEventListener>(view, "btnDuiHuan").gameObject.SendMessage("OnClick");
                    Message request = Expect(stream, (int)Major.LOTTERY_BASE + (int)LOTTERY_BASE.LOTTERY_EXCHANGE_REQ);
                    Assert.Equal(9930033, Pop<int>(request));
                    Assert.Equal(2, Pop<int>(request));
                    Assert.True(view == null);
                }
                finally
                {
                    DataShortcut.M_ShopData.SetShopType(shopType);
                    removeProduct();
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
                Item(9930051, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930052, 9930051, ShopType.Normal, 50);
                DataShortcut.M_ShopData.ClearCartData();
                DataShortcut.M_ShopData.AddToCart(9930052);
                ShopCartView view = EngineLoop.Place<ShopCartView>();
                try
                {
                    Assert.Equal(gold.ToString(), Field<UILabel>(view, "labelGoldCount").text);
                    Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                    Message request = Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BATCHBUY_REQ);
                    Pop<int>(request);
                    Pop<int>(request);
                    Assert.Equal((short)1, Pop<short>(request));
                    Assert.Equal(9930052, Pop<int>(request));

                    // result, gold and diamonds now held, no item records
                    Reply(MESSAGE_PROTOCOL.MSG_SH_BATCH_BUY_ACK, 0, gold + 7, diamond, (short)0);
                    Assert.Equal((gold + 7).ToString(), Field<UILabel>(view, "labelGoldCount").text);
                    Assert.Equal(0, DataShortcut.M_ShopData.GetCartItemCount());
                }
                finally
                {
                    me.SetGoldCash(gold);
                    DataShortcut.M_ShopData.ClearCartData();
                    removeProduct();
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
                    Item(9930001, (byte)AvatarType.Prop, 0);
                    Trigger(GameEvent.BAGBATCHUSE_VIEW_CREATE, 9930001);
                    view = EngineLoop.Place<BagBatchUseView>();
                    Assert.Equal("item9930001", Field<UILabel>(view, "m_NameLabel").text);

                    Field<UIInput>(view, "m_NumInput").text = "3";
                    Field<UIEventListener>(view, "m_BtnOK").gameObject.SendMessage("OnClick");
                    Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_DBLCLICK_REQ);
                    Assert.Equal(9930001, Pop<int>(request));
                    Assert.Equal(3, Pop<int>(request));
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
                    OutfitOfQuality(9930011, 2);
                    OutfitOfQuality(9930012, 3);
                    // two records: code, times, expired, date, equipped, quality, effect, remind, reserve, use
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, (short)2,
                        9930011, -1, (byte)0, "", (byte)0, 2, 0, 0, 0, 0,
                        9930012, -1, (byte)0, "", (byte)0, 3, 0, 0, 0, 0);
                    EngineLoop.Step();
                    List<int> shown = Field<GridIntContents>(bag, "m_GridIntContents").intContents;
                    Assert.Contains(9930011, shown);

                    Field<UICheckbox>(filter, "m_CheckboxQuality3").gameObject.SendMessage("OnClick");
                    Field<UIEventListener>(filter, "m_BtnFilterConfirm").gameObject.SendMessage("OnClick");
                    shown = Field<GridIntContents>(bag, "m_GridIntContents").intContents;
                    Assert.Contains(9930012, shown);
                    Assert.DoesNotContain(9930011, shown);
                    Assert.Equal(1f, Field<UISprite>(filter, "m_SpriteFilter").alpha);
                }
                finally
                {
                    Close(filter);
                    Close(bag);
                }
            });
        }

        static void OutfitOfQuality(int itemCode, byte quality)
        {
            Item(itemCode, (byte)AvatarType.Avatar, 0).quality = quality;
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
                // the settings table opens the evolve entry and not the effect inset
                Action removeGlobal = Global("evolve_open", "1");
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
                    removeGlobal();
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
            // the recipe, its items and the quality limit, as the config tables give them
            Action removeGlobal = Global("star_compose_quality_limit", "9");
            Item(9930061, (byte)AvatarType.Prop, 0).itemName = "xxMaterial";
            Item(9930062, (byte)AvatarType.Prop, 0).itemName = "xxStar";
            Item(9930063, (byte)AvatarType.Prop, 0).itemName = "xxExtra";
            Action removeProduct = Product(9930064, 9930063);
            StarComposeModel.instance.AddInformation(9930061, new StarComposeInfo
            {
                m_MatItemCode = 9930061, m_MatCount = 2, m_ComposeItemCode = 9930062, m_ComposeCount = 1, m_ComposeQuality = 2,
                m_SuccessRate = 100, m_CostPrice = 10, m_ExtraProductID = 9930064, m_ExtraCount = 1,
            });
            StarComposeView view = null;
            try
            {
                WithServer(stream =>
                {
                    DataShortcut.M_BagData.AddItemToBag(9930061, 4);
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
                    Assert.Equal(9930062, Pop<int>(request));
                    Assert.Equal((byte)0, Pop<byte>(request));

                    // result, state (1: composed), the item; one count record: the material, 2 left
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITE_ACK, 0, (byte)1, 9930062, (byte)1, 9930061, 2);
                    Assert.False(Field<GameObject>(view, "m_StateAllCompose").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_StateSuccess").activeSelf);
                });
            }
            finally
            {
                Close(view);
                DataShortcut.M_BagData.AddItemTimes(9930061, -DataShortcut.M_BagData.GetItemTimes(9930061));
                DataShortcut.M_StarComposeData.M_StarComposeColletion.Remove(9930061);
                StarComposeModel.instance.Remove(9930061);
                removeGlobal();
                removeProduct();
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
                // the star table's row for rank 3, as the config table gives it
                Item(9930071, (byte)AvatarType.Prop, 0);
                StarLevelManager.instance.AddInformation(3, new StarLevelManager.StarLevelInfo { level = 3, reward1 = 50, itemcode1 = 9930071, num1 = 2 });
                me.SetAvatarStarRank(3);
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
                    Assert.Equal("item9930071", Field<UILabel[]>(view, "HelpRewardName")[1].text);
                    Assert.Equal("x2", Field<UILabel[]>(view, "HelpRewardCount")[1].text);
                    Assert.False(Field<GameObject[]>(view, "HelpReward")[2].activeSelf);
                }
                finally
                {
                    Close(view);
                    me.SetAvatarStarRank(0);
                    StarLevelManager.instance.Remove(3);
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
                // the shop's material and product, as the config tables give them
                Action removeGlobal = Global("compose_shop_mat_itemcodes", "9930081");
                Item(9930081, (byte)AvatarType.Prop, 0);
                Item(9930082, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930083, 9930082, ShopType.Compose);
                var recipes = ShopInformationManager.instance.GetComposeShopInformation();
                recipes[9930083] = new ShopInformationManager.ComposeShopInformation { productID = 9930083, ItemId1 = 9930081, Amount1 = 2 };
                DataShortcut.M_BagData.AddItemToBag(9930081, 5);
                ComposeShopView view = EngineLoop.Place<ComposeShopView>(ShopList);
                try
                {
                    Assert.Equal((byte)ShopType.Compose, Pop<byte>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ)));
                    Assert.Equal(me.M_GoldCash.ToString(), Field<UILabel>(view, "m_GoldLabel").text);

                    Trigger(GameEvent.SHOP_LISTCELLCONTENT_CLICK, 9930082);
                    Trigger(GameEvent.COMPOSESHOP_SEND_MESSAGE);
                    Assert.Equal(9930083, Pop<int>(Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_COMPOSE_REQ)));

                    // result; one count record: the material, 3 left; the product's record
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_SHOP_COMPOSE_ACK, 0, (byte)1, 9930081, 3, 9930082, 1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
                    Assert.Equal(3, DataShortcut.M_BagData.GetItemTimes(9930081));
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(9930082));
                }
                finally
                {
                    Close(view);
                    foreach (int code in new[] { 9930081, 9930082 })
                    {
                        DataShortcut.M_BagData.AddItemTimes(code, -DataShortcut.M_BagData.GetItemTimes(code));
                    }
                    removeGlobal();
                    recipes.Remove(9930083);
                    DataShortcut.M_ShopData.SetShopType(shopType);
                    removeProduct();
                }
            });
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
                // where the settings place a lone role
                Action removeGlobal = Global("Avatar_location_man", "0,0,0");
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash;
                Item(900050, (byte)AvatarType.Prop, 0);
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
                    removeGlobal();
                    Close(view);
                    me.SetDiamondCash(diamond);
                    DataShortcut.M_BagData.AddItemTimes(900050, -DataShortcut.M_BagData.GetItemTimes(900050));
                }
            });
        }

        /// <summary>
        /// The dress maker asks for its tasks and shows the money; the reply's refresh time shows
        /// and the scene is let through.
        /// </summary>
        [Fact]
        public void ComposeAsksForTheTasksAndShowsTheRefreshTime()
        {
            WithServer(stream =>
            {
                // where the settings place a lone role
                Action removeGlobal = Global("Avatar_location_man", "0,0,0");
                UserDetail me = DataShortcut.GetMyDetail();
                GameObject popupParent = Popup.popupParent;
                ComposeView view = EngineLoop.Place<ComposeView>(v =>
                {
                    GameObject grid = Field<GridIntContents>(v, "m_intContent").gameObject;
                    grid.AddComponent<UIPanel>();
                    grid.AddComponent<UIResourceGrid>();
                    SetField(v, "m_Conditions", Placed<UISprite>(v, 6).ConvertAll(c => c.gameObject));
                });
                try
                {
                    Expect(stream, 5000 + (int)OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
                    Assert.Equal(me.M_GoldCash.ToString(), Field<UILabel>(view, "m_GoldLabel").text);

                    HideSceneLoad.ShowScene = false;
                    // result, refresh cost, seconds and text; one task: product, reward, count, weight, condition type and count, state, level
                    Reply(MESSAGE_PROTOCOL.MSG_COMPOSE_ALL_INFO_ACK, 0, 10, 3600, "01:00", 1, 9930101, 0, 0, 1, 1, 3, 0, 1);
                    Assert.Equal("01:00", Field<UILabel>(view, "m_RefreshTime").param);
                    Assert.True(HideSceneLoad.ShowScene);
                }
                finally
                {
                    removeGlobal();
                    Close(view);
                    Popup.popupParent = popupParent;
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
                // where the settings place a lone role
                Action removeGlobal = Global("Avatar_location_man", "0,0,0");
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash;
                Item(9930111, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930112, 9930111, ShopType.BlackMarket);
                BlackMarketShopView view = EngineLoop.Place<BlackMarketShopView>();
                try
                {
                    Trigger(GameEvent.BLACKMARKET_REFRESH_PRAY_CLICK);
                    Assert.True(Field<GameObject>(view, "m_Notice").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_Diamond").activeSelf);
                    view.NoticeComfirm();
                    Expect(stream, 24000 + (int)BLACK_MARKET_BASE.BLACK_MARKET_REFRESH_REQ);

                    // result, free refreshes, cost, one product; refresh and close seconds, coupons, diamonds
                    Reply(MESSAGE_PROTOCOL.MSG_BLACKMARKET_REFRESH_ACK, 0, (byte)0, (byte)20, (byte)1, 9930112, 3600, 7200, 0, 321);
                    Assert.Equal(321, me.M_DiamondCash);
                    Assert.Equal(9930112, DataShortcut.M_BlackMarketData.GetProductIdByIndex(0));
                }
                finally
                {
                    removeGlobal();
                    Close(view);
                    me.SetDiamondCash(diamond);
                    removeProduct();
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
                // where the settings place a lone role
                Action removeGlobal = Global("Avatar_location_man", "0,0,0");
                // the outfit and its material, as the config tables give them
                Item(9930121, (byte)AvatarType.Avatar, (byte)PlayerPart.Hair);
                Item(9930123, (byte)AvatarType.Prop, 0);
                DataShortcut.M_BabyShopData.AddShopInfo(new BabyShopModelInformation
                {
                    productID = 9930122, itemCode = 9930121, matItemCodes = new[] { 9930123, 0, 0, 0 }, matCounts = new[] { 2, 0, 0, 0 },
                });
                DataShortcut.M_BagData.AddItemToBag(9930123, 3);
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
                    Assert.Contains(9930121, Field<GridIntContents>(view, "m_IntContents").intContents);
                    Trigger(GameEvent.BABYSHOP_ITEM_SELECTED, 9930121);
                    Assert.Equal("3/2", Field<UILabel[]>(view, "m_CailiaoItemCount")[0].text);
                    Assert.True(Field<UIButton>(view, "m_BuyBtn").isEnabled);

                    Trigger(GameEvent.BABYSHOP_RECHARGE_CLICK);
                    Assert.Equal(9930122, Pop<int>(Expect(stream, (int)AppNetServerCode.BABY + (int)BABY_CLI_SRV_CODE.BABY_SHOP_BUY_REQ)));
                    // result, the outfit; one material spent: code, times
                    Reply(MESSAGE_PROTOCOL.Msg_Hoi_baby_shop_buy_ack, 0, 9930121, 1, 9930123, 2);
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(9930121));
                    Assert.Equal("1/2", Field<UILabel[]>(view, "m_CailiaoItemCount")[0].text);
                    Assert.False(Field<UIButton>(view, "m_BuyBtn").isEnabled);
                }
                finally
                {
                    removeGlobal();
                    Close(view);
                    foreach (int code in new[] { 9930121, 9930123 })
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
                // where the settings place a lone role
                Action removeGlobal = Global("Avatar_location_man", "0,0,0");
                // an outfit and an effect for the same part, as the item table gives them
                ItemInformationManager.ItemInformation outfit = Item(9930131, (byte)AvatarType.Avatar, 3);
                ItemInformationManager.ItemInformation effect = Item(9930132, 11, 103);
                outfit.lt = effect.lt = "1";
                // the player's default parts, as login gives them, are items of the table too
                for (int part = 1; part <= 5; part++)
                {
                    Item(9930140 + part, (byte)AvatarType.Avatar, (byte)part).lt = "-1";
                }
                DataShortcut.GetMyDetail().GetAvatarInfo().SetDefaultParts(9930141, 9930142, 9930143, 9930144, 9930145);
                DataShortcut.M_BagData.AddItemToBag(9930131, -1);
                EffectExtractView view = EngineLoop.Place<EffectExtractView>();
                try
                {
                    Assert.Equal("0/0", Field<UILabel>(view, "m_CostForExtract").text);
                    Trigger(GameEvent.EFFECTEXTRACT_SELECT_ITEM, 9930131);
                    Trigger(GameEvent.EFFECTEXTRACT_SELECT_ITEM, 9930132);
                    Trigger(GameEvent.EFFECTEXTRACT_INSET_CLICK);
                    Message request = Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_AVTAR_EFFECT_OP_REQ);
                    Assert.Equal(9930131, Pop<int>(request));
                    Assert.Equal(9930132, Pop<int>(request));
                }
                finally
                {
                    removeGlobal();
                    Close(view);
                    DataShortcut.M_BagData.AddItemTimes(9930131, -DataShortcut.M_BagData.GetItemTimes(9930131));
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
                // the VIP table's costs, as the config table gives them
                int[] costs = { 0, 100, 300 };
                for (int i = 0; i < costs.Length; i++)
                {
                    VipRechargeModel.instance.AddInformation(i, new VipRechargeModelInfo { Lv = i, cost = costs[i] });
                }
                VipRechargeView view = EngineLoop.Place<VipRechargeView>(v =>
                {
                    Field<UIResourceGrid>(v, "m_UIResourceGrid").gameObject.AddComponent<UIPanel>();
                    Field<GameObject>(v, "m_UIDesLabel").AddComponent<UIPanel>();
                });
                try
                {
                    Expect(stream, 4800 + 14);
                    // experience; three level records: level, state (1 taken, 2 waiting, 0 none), no items
                    Reply(MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_INFO_RESPOND, 150, 3, 0, (byte)1, 0, 1, (byte)2, 0, 2, (byte)0, 0);
                    Assert.Equal(1, (int)me.M_VIPLevel);
                    Assert.Equal("150/300", Field<UILabel>(view, "m_LblRechargeExp").text);
                    Assert.Equal("150", Field<UILabel>(view, "m_LblNextRecharge").text);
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
                    for (int i = 0; i < costs.Length; i++)
                    {
                        VipRechargeModel.instance.Remove(i);
                    }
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
                Item(9930006, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930007, 9930006);
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => SetField(v, "m_ShopType", ShopType.ChangeModel));
                try
                {
                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 9930007, (int)ShopType.ChangeModel);
                    ConfirmNotice();
                    Assert.Equal(9930007, Pop<int>(Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BUYITEM_REQ)));

                    // result, product; gold and diamonds now held, no item records
                    Reply(MESSAGE_PROTOCOL.MSG_SH_BUYITEM_ACK, 0, 9930007, gold, diamond - 5, (short)0);
                    Message use = Expect(stream, 5000 + 88);
                    Pop<byte>(use);
                    Assert.Equal(9930006, Pop<int>(use));
                }
                finally
                {
                    me.SetDiamondCash(diamond);
                    removeProduct();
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
                ItemInformationManager.ItemInformation frame = Item(9930041, (byte)AvatarType.Prop, (byte)DressUpType.HeadFrame);
                frame.icon = "frame7";
                me.AddDressItemCode(9930041);
                DressUpSpecificView view = EngineLoop.Place<DressUpSpecificView>();
                try
                {
                    Trigger(GameEvent.DRESSUPSPECIFIC_HEADFRAME_REFRESH, me.M_NickName);
                    Assert.Equal("frame7", Field<UISprite>(view, "m_HeadFrame").spriteName);
                }
                finally
                {
                    me.RemoveDressItemCode(9930041, (byte)DressUpType.HeadFrame);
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
                Item(9930004, (byte)AvatarType.Prop, 0);
                Action removeProduct = Product(9930005, 9930004);
                DataShortcut.M_BagData.AddItemToBag(9930004, 2);
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => SetField(v, "m_ShopType", ShopType.ChangeModel));
                try
                {
                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 9930005, (int)ShopType.ChangeModel);
                    ConfirmNotice();
                    Message request = Expect(stream, 5000 + 88);
                    Assert.Equal((byte)DataShortcut.M_RoomData.M_SlotSelected, Pop<byte>(request));
                    Assert.Equal(9930004, Pop<int>(request));

                    Reply(MESSAGE_PROTOCOL.MSG_XG_TRANSFIGURATION_ACK, 0, 9930004);
                    Assert.False(view.gameObject.activeSelf);
                    Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(9930004));
                }
                finally
                {
                    DataShortcut.M_BagData.AddItemTimes(9930004, -DataShortcut.M_BagData.GetItemTimes(9930004));
                    removeProduct();
                    Close(view);
                }
            });
        }
    }
}
