using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The shop scenes entered from the start's community (the menu's buttons or the events they
    /// raise), each screen as the start places it, pressed as a player presses it.
    /// </summary>
    [Collection("Engine")]
    public class ShopScenesStartTests
    {
        // The main shop's answer to its timed products: none.
        static readonly string s_NoTimedProducts = Rule(Major.SH_BASE, (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ, (int)SH_BASE.SH_GET_TIMER_PRODUCT_ACK, "short:0");

        // Steps into the scene and hands on its screen.
        static T Reach<T>(string scene) where T : Component
        {
            Assert.True(RunUntil(scene, 10f), "did not reach " + scene + ": " + Application.loadedLevelName);
            Program.Run(0.5f);
            return Object.FindObjectOfType<T>();
        }

        // From the community's menu into the shop entrance, whose button of the event is pressed.
        static void FromTheEntrance(GameEvent button)
        {
            Object.FindObjectOfType<ViewHelper>().SendMessage("OnShopClick");
            Reach<Transform>("StateShopEntry");
            InterActiveButtonMessage pressed = Object.FindObjectsOfType<InterActiveButtonMessage>().First(b => Field<string>(b, "GameEventName") == button.ToString());
            pressed.SendMessage("OnFingerClick", pressed.gameObject);
        }

        /// <summary>The shop entrance's way out leads to the lobby.</summary>
        [Fact]
        public void ShopEntrance_ItsExitLeadsToTheLobby()
        {
            InTheCommunity(log =>
            {
                FromTheEntrance(GameEvent.SHOPENTRY_EXITCLICK);
                Assert.NotNull(Reach<StateLobbyView>("StateLobby"));
            });
        }

        /// <summary>The entrance's shop button opens the shop: its list shows the start's shop items once the
        /// timed products are answered; the filter bar's coat tab keeps the coat. The coat picked is tried
        /// on and put in the cart, which the cart button counts; the cart, opened there, buys it, and, made
        /// a gift, opens its friend picker, which shows the friends and asks for them afresh.</summary>
        [Fact]
        public void Shop_ListsTheItems_APickedItemGoesToTheCartWhichBuysIt()
        {
            InTheCommunity(log =>
            {
                FromTheEntrance(GameEvent.SHOPENTRY_NORMALSHOPCLICK);
                ShopMainView shop = Reach<ShopMainView>("StateShop");
                GameObject list = Field<GameObject>(shop, "objShopList");
                Assert.Equal(new List<int> { 201001, 201002 }, list.GetComponent<GridIntContents>().intContents);
                Assert.Equal(2, list.transform.childCount);
                Field<UIEventListener>(Object.FindObjectOfType<ShopFilterSingleSelectionView>(), "m_BtnCoat").SendMessage("OnClick");
                Assert.Equal(new List<int> { 201001 }, list.GetComponent<GridIntContents>().intContents);

                Trigger(GameEvent.SHOP_LISTCELLCONTENT_CLICK, 201001);
                Assert.True(DataShortcut.M_ShopData.M_AvatarInfoRole.IsEquip(201001));
                Trigger(GameEvent.SHOP_ADDTOCART_CLICK, 201001, list.transform.GetChild(0));
                CartButtonView button = Object.FindObjectOfType<CartButtonView>();
                Assert.Equal("1", Field<UILabel>(button, "m_LabelCartItemCount").text);

                Popup popup = button.GetComponent<Popup>();
                popup.Open();
                Program.Run(0.2f);
                ShopCartView cart = popup.dialog.GetComponent<ShopCartView>();
                Assert.Equal("1000", Field<UILabel>(cart, "labelGoldCount").text);
                Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                Program.Run(0.5f);
                Assert.Contains("[server] request 1500 " + (int)SH_BASE.SH_BATCHBUY_REQ + " ", log());
                Field<UICheckbox>(cart, "btnGift").isChecked = true;
                Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                ShopFriendListView picker = Object.FindObjectOfType<ShopFriendListView>();
                Assert.Same(DataShortcut.M_SocialData.GetAttentionFriendsDataCollection(), Field<UIDataView>(picker, "dataViewFriendList").DataCollection);
                Program.Run(0.2f);
                Assert.Contains("(" + ((int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK - 1), log());
                Assert.Equal(2, Field<UIDataView>(picker, "dataViewFriendList").DataCollection.count);
                Assert.DoesNotContain("Exception", log());
            }, s_NoTimedProducts,
                // two friends: user index, nickname, head, head frame, sex, couple, vip, state
                Rule((Major)((int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK - 1), 0, 1, "int:2 int:42 string:Ann string:ann.png int:3 byte:0 byte:0 byte:2 byte:1 "
                    + "int:43 string:Bob string:bob.png int:3 byte:1 byte:0 byte:0 byte:0"));
        }

        /// <summary>The cart opened empty: its confirm prompts that nothing is picked, the prompt listed over
        /// the pop-up; the prompt goes when its tween ends, and the same confirm prompts again.</summary>
        [Fact]
        public void Shop_AnEmptyCartsConfirmPrompts_AgainOnceThePromptHasGone()
        {
            InTheCommunity(log =>
            {
                FromTheEntrance(GameEvent.SHOPENTRY_NORMALSHOPCLICK);
                Reach<ShopMainView>("StateShop");
                Object.FindObjectOfType<CartButtonView>().GetComponent<Popup>().Open();
                Program.Run(0.2f);
                string text = UserMgr.getInstance.languageReader["PANEL_PURCHASE_NOITEM"];
                System.Func<GameObject> prompt = () => PromptDlg.getInstance.gameObjects.SingleOrDefault(o => o != null && o.transform.Find("Label").GetComponent<UILabel>().text == text);

                Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                Program.Run(0.2f);
                GameObject first = prompt();
                Assert.NotNull(first);
                Program.Run(2f);
                Assert.True(first == null, "the prompt stayed");
                Trigger(GameEvent.SHOP_CART_CONFIRM_CLICK);
                Program.Run(0.2f);
                Assert.NotNull(prompt());
                Assert.DoesNotContain("Exception", log());
            }, s_NoTimedProducts);
        }

        /// <summary>The entrance's Disney button opens the Disney shop: it shows the player's money and its
        /// product types; the first type picked lists the start's Disney items; an item's detail button
        /// places its tip.</summary>
        [Fact]
        public void DisneyShop_ShowsTheMoney_ItsTypeListsItsItems_AnItemsDetailShowsItsTip()
        {
            InTheCommunity(log =>
            {
                FromTheEntrance(GameEvent.SHOPENTRY_DISNEYSHOPCLICK);
                DisneyShopView shop = Reach<DisneyShopView>("StateDisneyShop");
                Assert.Equal("1000", Field<UILabel>(shop, "m_LabelGlodCount").text);
                UIDataView types = Field<UIDataView>(shop, "m_DataViewProductType");
                types.ItemClicked(0, 0, "ProductType");
                Assert.Equal(new List<int> { 218001, 218002 }, Field<GameObject>(shop, "objShopList").GetComponent<GridIntContents>().intContents);
                Trigger(GameEvent.SHOP_ITEMDETAIL_CLICK, 218001);
                Program.Run(0.2f);
                Assert.NotNull(Object.FindObjectOfType<TipsView>());
                Assert.DoesNotContain("Exception", log());
            });
        }

        /// <summary>The ladder panel's shop button opens the ladder shop: once the timed products and the
        /// unlocked slots are answered it lists the first season's items; a locked item picked and its
        /// unlock pressed show the unlock panel with its credits, whose confirm unlocks its slot; the filter
        /// opens with its multi-selection, whose quality picked filters the list.</summary>
        [Fact]
        public void LadderShop_ListsTheSeasonsItems_APickedItemIsUnlocked_ItsFilterPicksAQuality()
        {
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateLadderShop);
                LadderShopView shop = Reach<LadderShopView>("StateLadderShop");
                Assert.Equal(new List<int> { 212001, 212002 }, Field<GameObject>(shop, "objShopList").GetComponent<GridIntContents>().intContents);

                // the start's second ladder item, locked in slot 2 of season 1
                Trigger(GameEvent.SHOP_LISTCELLCONTENT_CLICK, 212002);
                Trigger(GameEvent.SHOP_LADDERUNLOCK_CLICK, 212002);
                Assert.True(Field<GameObject>(shop, "m_ObjPanelUnlock").activeSelf);
                Assert.Equal("40", Field<UILabel>(shop, "m_LabelUnlockCredits").text);
                Field<UIEventListener>(shop, "m_ButtonUnlockConfirm").SendMessage("OnClick");
                Program.Run(0.5f);
                Assert.Contains("[server] request 20000 " + (int)LM_BASE.LM_SHOP_UNLOCK_SLOT_REQ + " (20033) fields: 01-00-00-00-02", log());
                Assert.True(DataShortcut.M_ShopData.IsLadderSlotUnlock(1, 2));

                // the filter opened: its multi-selection's blue quality picked leaves none of the season's white items
                Field<UIEventListener>(shop, "m_ButtonMultiSelection").SendMessage("OnClick");
                Program.Run(0.1f);
                Field<UICheckbox[]>(Object.FindObjectOfType<ShopFilterMultiSelectionView>(), "m_QualityBoxes")[1].isChecked = true;
                Field<UIEventListener>(shop, "m_ButtonFilterConfirm").SendMessage("OnClick");
                Assert.Empty(Field<GameObject>(shop, "objShopList").GetComponent<GridIntContents>().intContents);
                Assert.DoesNotContain("Exception", log());
            }, s_NoTimedProducts,
                // season 1, no slot unlocked yet; then its slot 2 unlocked
                Rule(Major.LM_BASE, (int)LM_BASE.LM_SHOP_UNLOCK_LIST_REQ, (int)LM_BASE.LM_SHOP_UNLOCK_LIST_ACK, "int:0 byte:1 int:1 int:0"),
                Rule(Major.LM_BASE, (int)LM_BASE.LM_SHOP_UNLOCK_SLOT_REQ, (int)LM_BASE.LM_SHOP_UNLOCK_SLOT_ACK, "int:0 int:1 byte:2"));
        }

        /// <summary>The magic room's dress maker opens compose: it asks for its tasks, and the reply's task
        /// fills its grid; the task picked shows its conditions and asks for its reward; its back button
        /// leads back to the community.</summary>
        [Fact]
        public void Compose_ListsTheTasks_APickedTaskAsksForItsReward_ItsBackLeadsHome()
        {
            Major other = Major.OTHER_BASE;
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateCompose);
                ComposeView compose = Reach<ComposeView>("StateCompose");
                Assert.Equal("01:00", Field<UILabel>(compose, "m_RefreshTime").param);
                UIResourceGrid grid = Field<GridIntContents>(compose, "m_intContent").resourceGrid;
                // a cell for each of its three task slots
                Assert.Equal(3, grid.resourceCount);

                // the first cell pressed: it selects itself and hands its press to the grid
                Transform cell = grid.transform.GetChild(0);
                grid.selection = cell;
                grid.OnItemSelect(null, cell);
                Program.Run(0.5f);
                Assert.StartsWith(UserMgr.getInstance.languageReader[Singleton<ComposeInformationModel>.instance[1001].GetConditionLanguage(0)], Field<UILabel[]>(compose, "m_conditions")[0].text);
                Assert.Contains("[server] request 5000 " + (int)OTHER_BASE.COMPOSE_GET_REWARD_REQ + " ", log());

                compose.SendMessage("OnComposeBackClick");
                Assert.True(RunUntil("StateInterActiveCommunity", 10f), "did not go back: " + Application.loadedLevelName);
                Assert.DoesNotContain("Exception", log());
            },
                // result, refresh cost, seconds and text; one task: the start's compose product 1001, reward,
                // count, weight, condition type and count, state, level
                Rule(other, (int)OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ, (int)OTHER_BASE.COMPOSE_REWARD_GET_INFO_ACK, "int:0 int:10 int:3600 string:01:00 int:1 int:1001 int:0 int:0 int:1 int:1 int:3 int:0 int:1"));
        }

        /// <summary>The menu's baby shop button opens the baby shop on its hair tab, which lists the baby
        /// shop's hair outfits; the outfit picked shows the materials it takes.</summary>
        [Fact]
        public void BabyShop_ListsTheHairOutfits_APickedOneShowsItsMaterials()
        {
            InTheCommunity(log =>
            {
                Object.FindObjectOfType<ViewHelper>().SendMessage("OnBabyShopClick");
                BabyShopView shop = Reach<BabyShopView>("StateBabyShop");
                GridIntContents list = Field<GridIntContents>(shop, "m_IntContents");
                List<int> hair = DataShortcut.M_BabyShopData.GetItemCodes(PlayerPart.Hair);
                Assert.NotEmpty(hair);
                Assert.Equal(hair, list.intContents);

                list.resourceGrid.OnItemSelect(hair[0], list.transform.GetChild(0));
                Assert.Equal(DataShortcut.M_BabyShopData.GetShopInfo(hair[0]).NeedGoodCount(0), Field<UILabel[]>(shop, "m_CailiaoItemCount")[0].text);
                Assert.DoesNotContain("Exception", log());
            });
        }

        /// <summary>The menu's rift button opens the rift's shop: it shows the player's rift coins and lists
        /// the rift shop's items; the item bought goes to the server as its rift product, whose reply
        /// leaves the money the server says; the menu's back button leads back to the community.</summary>
        [Fact]
        public void Rift_ItsShopListsAndBuys_TheMenuLeadsBack()
        {
            InTheCommunity(log =>
            {
                Object.FindObjectOfType<ViewHelper>().SendMessage("OnRiftClick");
                RiftShopView shop = Reach<RiftShopView>("StateRift");
                Assert.Equal("0", Field<UILabel>(shop, "m_LabelRiftCoin").text);
                List<int> items = Field<GameObject>(shop, "objShopList").GetComponent<GridIntContents>().intContents;
                Assert.Equal(DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.Rift), items);
                Assert.NotEmpty(items);

                // the start's rift charm, its rift product 325001; the reply's gold and diamonds
                Trigger(GameEvent.SHOP_BUYNOW_CLICK, 225001);
                Program.Run(0.5f);
                Assert.Contains("[server] request 12000 6 (12006) fields: 89-F5-04-00", log());
                Assert.Equal(20, DataShortcut.GetMyDetail().M_DiamondCash);

                Object.FindObjectOfType<ViewHelper>().SendMessage("OnBackToLastSceneClick");
                Assert.True(RunUntil("StateInterActiveCommunity", 10f), "did not go back: " + Application.loadedLevelName);
                Assert.DoesNotContain("Exception", log());
            },
                // bought: gold and diamonds now held, no item records
                Rule(Major.TUITU_BASE, 6, 7, "int:0 int:10 int:20 short:0"));
        }
    }
}
