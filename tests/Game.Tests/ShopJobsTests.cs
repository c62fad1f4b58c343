using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.ShopComposeBagAndDressUpJobsTests;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
    /// <summary>
    /// The shop part's screens as the game joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the request reaching a local game server, the
    /// server's reply handed to GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class ShopJobsTests
    {
        /// <summary>n blank components, as a scene's array of n slots holds them.</summary>
        static T[] Slots<T>(int n) where T : Component
        {
            T[] slots = new T[n];
            for (int i = 0; i < n; i++)
            {
                GameObject go = new GameObject(typeof(T).Name + i);
                slots[i] = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
            }
            return slots;
        }

        /// <summary>
        /// Runs a pay attempt with the start scene's platform objects in place (the platform and
        /// its listener), then takes them away again so that they leave no handlers behind.
        /// </summary>
        static void Pay(Action attempt)
        {
            PlatformInit init = EngineLoop.Place<PlatformInit>();
            PlatformListener listener = SingletonBehaviour<PlatformListener>.instance == null ? EngineLoop.Place<PlatformListener>() : null;
            try
            {
                attempt();
            }
            finally
            {
                Close(init);
                if (listener != null)
                {
                    TestSetup.Remove(listener);
                }
            }
        }

        // ---------------------------------------------------------------- shop

        // ---------------------------------------------------------------- lottery

        /// <summary>
        /// The lottery asks for its prices and coupons on open; the coupon reply shows the coin
        /// coupons on the coin lottery. Its tip button shows the tip of item 17, the lottery coin.
        /// </summary>
        [Fact]
        public void LotteryAsksForPricesAndShowsTheCoupons()
        {
            WithServer(stream =>
            {
                DataShortcut.M_NiuDanData.CurNiuDanType = NiuDanData.NiuDanType.Coin;
                NiuDanView view = EngineLoop.Place<NiuDanView>(v =>
                {
                    SetField(v, "m_MainUI", Slots<UISprite>(6));
                    SetField(v, "M_GameObj", Array.ConvertAll(Slots<Transform>(16), t => t.gameObject));
                    SetField(v, "m_UISprite", Slots<UISprite>(14));
                    SetField(v, "m_UILabel", Slots<UILabel>(16));
                    SetField(v, "m_Animation", Slots<Animation>(4));
                    SetField(v, "M_ResLoad", Slots<ResourceLoad>(2));
                });
                Expect(stream, (int)Major.LOTTERY_BASE + (int)LOTTERY_BASE.LOTTERY_GET_NiuDan_INFO_REQ);
                Expect(stream, (int)Major.LOTTERY_BASE + (int)LOTTERY_BASE.LOTTERY_GET_EGG_QUAN_REQ);

                Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_EGG_QUAN_ACK, 6, 9);
                // the coupon count and icon are the view's label 15 and sprite 13
                Assert.Equal("6", Field<UILabel[]>(view, "m_UILabel")[15].text);
                Assert.Equal("iconJinBiiNiuDanJuan", Field<UISprite[]>(view, "m_UISprite")[13].spriteName);

                // the tip, as its prefab is placed when it loads, names the start's item 17
                GameObject prompt = new GameObject("prompt");
                prompt.tag = "Prompt";
                try
                {
                    view.SendMessage("OnTipsClick");
                    TipsView tip = EngineLoop.Place<TipsView>();
                    Assert.Equal("Lottery Coin", Field<UILabel>(tip, "m_TipsName").text);
                }
                finally
                {
                    Trigger(GameEvent.TIPS_CLICK);
                    UnityEngine.Object.DestroyImmediate(prompt);
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- month card, pay

        /// <summary>
        /// The month card asks for its state on open and shows the days left; with no card the
        /// button buys one through the platform, which leaves the card unpaid.
        /// </summary>
        [Fact]
        public void MonthCardShowsItsStateAndABuyStaysUnpaid()
        {
            WithServer(stream =>
            {
                MonthCardView view = EngineLoop.Place<MonthCardView>(v =>
                {
                    SetField(v, "m_Avatar2D", Slots<ResourceLoad>(3));
                    SetField(v, "m_ItemTime", Slots<UILabel>(3));
                    SetField(v, "m_Listener", Slots<UIEventListener>(3));
                    Field<UIImageButton>(v, "m_ButtonImage").target = v.gameObject.AddComponent<UISprite>();
                });
                Expect(stream, (int)Major.MONTH_CARD_BASE + (int)MONTH_CARD_BASE.GET_MONTH_CARD_INFO_REQ);

                // state 2: no card, days left, no rewards
                Reply(MESSAGE_PROTOCOL.MSG_MRRTH_GET_INFO_ACK, (byte)2, 0, (byte)0);
                Assert.False(Field<UILabel>(view, "m_endTime").gameObject.activeSelf);
                Assert.Equal("goumai", Field<UIImageButton>(view, "m_ButtonImage").normalSprite);

                DataShortcut.GetMyDetail().strUserId = "acc_42";
                Pay(() => Trigger(GameEvent.MONTHCARD_BUTTON_CLICK));
                Expect(stream, 5000 + 66);
                Assert.Equal(2, DataShortcut.M_PayData.GetMonthCardState());
                Close(view);
            });
        }

        /// <summary>
        /// The membership screen asks for the player's membership and opens the pay page and shows
        /// a tier's description rows; buying a membership goes to the platform, which leaves the
        /// player without one.
        /// </summary>
        [Fact]
        public void MembershipBuyGoesToThePlatformAndStaysUnpaid()
        {
            WithServer(stream =>
            {
                MemberRechargeView view = EngineLoop.Place<MemberRechargeView>(v =>
                {
                    SetField(v, "m_MemberBoxs", Slots<UICheckbox>(4));
                    SetField(v, "PanelReward", Array.ConvertAll(Slots<Transform>(4), t => t.gameObject));
                });
                Expect(stream, 4800);
                Expect(stream, 5000 + 74);

                DataShortcut.GetMyDetail().strUserId = "acc_42";
                Trigger(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, 1);
                // The tier's description rows, as many as the start's language table counts.
                Assert.Equal(2, Field<GridIntContents>(view, "m_MemberDesItem").resourceGrid.resourceCount);
                Pay(() => Trigger(GameEvent.MEMBERRECHARGE_RECHARGE_CLICK));
                Expect(stream, 5000 + 66);
                Assert.Equal(0, DataShortcut.GetMyDetail().M_Membership);
                Close(view);
            });
        }

        /// <summary>
        /// The recharge entry shows its red point when the VIP reply holds a reward waiting at the
        /// player's level, and hides it when none waits.
        /// </summary>
        [Fact]
        public void RechargeEntryMarksAWaitingVipReward()
        {
            WithServer(stream =>
            {
                RechargeEntryView view = EngineLoop.Place<RechargeEntryView>();
                GameObject redPoint = Field<GameObject>(view, "m_RedPointOfVip");
                // experience, one level record: level, state (2: reward waiting), no items
                Reply(MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_INFO_RESPOND, 0, 1, 0, (byte)2, 0);
                Assert.True(redPoint.activeSelf);

                Reply(MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_INFO_RESPOND, 0, 1, 0, (byte)1, 0);
                Assert.False(redPoint.activeSelf);
                Close(view);
            });
        }

        /// <summary> The first-pay offer is asked for through the pay controller. </summary>
        [Fact]
        public void FirstPayOfferIsAskedForOnRequest()
        {
            WithServer(stream =>
            {
                Trigger(GameEvent.PAY_FP_GETINFO);
                Expect(stream, (int)Major.FIRST_PAY_BASE + (int)FIRST_PAY_BASE.FP_GETINFO_REQ);
                int acks = Listen(GameEvent.PAY_FP_GETINFO_ACK, () =>
                    Reply(MESSAGE_PROTOCOL.MSG_FP_GETINFO_ACK, 1, 60, "", 30, (byte)0)).Count;
                Assert.Equal(1, acks);
                Assert.Equal(30, Singleton<PropleManager>.instance.rechargeNum);
            });
        }

        // ---------------------------------------------------------------- bag

        /// <summary>
        /// Opening the bag asks for the wardrobe and the props; the wardrobe's hair items fill the
        /// first tab's grid.
        /// </summary>
        [Fact]
        public void BagAsksForTheWardrobeAndListsItsItems()
        {
            WithServer(stream =>
            {
                BagView view = EngineLoop.Place<BagView>();
                Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_WARDROBE_REQ);
                Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_WARDROBE_ITEM_REQ);

                // one record (the start's plain hair): code, times, expired, date, equipped, quality, effect, remind, reserve, use
                Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, (short)1, 221000, -1, (byte)0, "", (byte)0, 1, 0, 0, 0, 0);
                Assert.Contains(221000, Field<GridIntContents>(view, "m_GridIntContents").intContents);
                Close(view);
            });
        }

        /// <summary>
        /// The star forge shows the player's stars; forging the chosen item asks the server, and
        /// its reply's added stars show on the label.
        /// </summary>
        [Fact]
        public void StarForgeSendsTheChosenItemAndShowsTheNewStars()
        {
            WithServer(stream =>
            {
                int before = DataShortcut.GetMyDetail().GetAvatarStar();
                StarForceView view = EngineLoop.Place<StarForceView>();
                UILabel stars = Field<UILabel>(view, "m_StarLabel");
                Assert.Equal(before.ToString(), stars.text);

                DataShortcut.M_StarForceData.SetItemCodeSelected(9910001);
                Trigger(GameEvent.STARFORCE_BTNFORCE_CLICK);
                Assert.Equal(9910001, Pop<int>(Expect(stream, 1900 + 10)));

                // result, stars gained, cost
                Reply(MESSAGE_PROTOCOL.MSG_SHOP_FORGE_ACK, 0, 5, 300);
                Assert.Equal((before + 5).ToString(), stars.text);
                DataShortcut.M_StarForceData.SetItemCodeSelected(0);
                Close(view);
            });
        }

        // ---------------------------------------------------------------- dress-up

        /// <summary>
        /// The dress-up screen shows the player's money on open; its head frame tab lists the start's
        /// head frame, and using it asks the server to use one of it.
        /// </summary>
        [Fact]
        public void DressUpShowsTheMoneyAndUsesAnItemThroughTheServer()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                DressUpView view = EngineLoop.Place<DressUpView>();
                Assert.Equal(me.M_GoldCash.ToString(), Field<UILabel>(view, "m_GCash").text);
                Assert.Equal(me.M_DiamondCash.ToString(), Field<UILabel>(view, "m_MCash").text);

                Trigger(GameEvent.DRESSUP_TYPEBTN_CLICK, (int)DressUpType.HeadFrame);
                Assert.Equal(new System.Collections.Generic.List<int> { 203001 }, Field<GridIntContents>(view, "m_GridInContent").intContents);
                Trigger(GameEvent.DRESSUP_USE_CLICK, 203001);
                Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_DBLCLICK_REQ);
                Assert.Equal(203001, Pop<int>(request));
                Assert.Equal(1, Pop<int>(request));
                Close(view);
            });
        }

        /// <summary>
        /// The wardrobe asks for the saved outfits on open and lists its slots; unlocking a slot asks
        /// the server for that slot.
        /// </summary>
        [Fact]
        public void WardrobeAsksForTheOutfitsAndUnlocksASlot()
        {
            WithServer(stream =>
            {
                WardrobeView view = EngineLoop.Place<WardrobeView>();
                Expect(stream, 26500);
                // slot used, slots unlocked (1): slot 0 "Look"; the start's global table gives two slots
                Reply(MESSAGE_PROTOCOL.MSG_CLOSET_LIST_ACK, (byte)0, (byte)1, (byte)0, "Look");
                Assert.Equal(2, DataShortcut.M_WardrobeData.GetMyWardrobeCollection().count);

                Trigger(GameEvent.WARDROBE_ON_UNLOCK_CLICK, 2);
                Assert.Equal((byte)2, Pop<byte>(Expect(stream, 26500 + 2)));
                Close(view);
            });
        }

        // ---------------------------------------------------------------- small buys, codes, names

        /// <summary> The energy popup shows the labels it was made with; buying asks the server. </summary>
        [Fact]
        public void EnergyBuyShowsItsOfferAndAsksTheServerToBuy()
        {
            WithServer(stream =>
            {
                Trigger(GameEvent.ENERGYBUY_VIEW_CREATE, "20 energy", "10 diamonds");
                EnergyBuyView view = EngineLoop.Place<EnergyBuyView>();
                Assert.Equal("20 energy", Field<UILabel>(view, "m_Label1").text);
                Assert.Equal("10 diamonds", Field<UILabel>(view, "m_Label2").text);

                Trigger(GameEvent.ENERGYBUY_VIEW_BUY_CLICK);
                Expect(stream, 4800 + 20);
                Close(view);
            });
        }

        /// <summary>
        /// A redeem code goes to the server; a prize in reply makes the activity screen ask again
        /// for its rewards.
        /// </summary>
        [Fact]
        public void RedeemCodeIsSentAndAPrizeRefreshesTheActivityRewards()
        {
            WithServer(stream =>
            {
                ExchangeView view = EngineLoop.Place<ExchangeView>();
                Trigger(GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, "CODE42");
                Assert.Equal("CODE42", Pop<string>(Expect(stream, 700 + 156)));

                Reply(MESSAGE_PROTOCOL.MSG_EXCHANGE_USER_RECORDER_ACK, 0, 0, 1, 0);
                Expect(stream, 4500 + 4);
                Close(view);
            });
        }

        /// <summary>
        /// The rename card opens hidden and asks whether a name is booked; with none the rename
        /// panel shows.
        /// </summary>
        [Fact]
        public void RenameCardChecksForABookedNameThenShowsThePanel()
        {
            WithServer(stream =>
            {
                RenameCardView view = EngineLoop.Place<RenameCardView>();
                Assert.False(view.gameObject.activeSelf);
                Expect(stream, MsgID.Player + (int)PlayerMsgSubID.emPlayerCheckRandomName);

                Reply(MESSAGE_PROTOCOL.MSG_XG_USER_CHECK_NAME_USED_ACK, 0, "");
                Assert.True(view.gameObject.activeSelf);
                Close(view);
            });
        }
    }
}
