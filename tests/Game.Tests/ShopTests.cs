using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Server replies of the shop part (lottery, month card, first pay, ladder shop, buying, ride
    /// licences), handed to GameMessageControl as the game's main loop hands them, and read back
    /// from the data the views show.
    /// </summary>
    [Collection("Engine")]
    public class ShopTests
    {
        static readonly object s_Lock = new object();

        static void EnsureGame()
        {
            lock (s_Lock)
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                // The player's own details, as login gives them (until then each read is a new
                // throwaway).
                if (!ReferenceEquals(DataShortcut.GetMyDetail(), DataShortcut.GetMyDetail()))
                {
                    DataShortcut.M_UserData.InitMyDetail(new UserDetail());
                }
                // Login gives the account id too (the platform listener reports money changes with it).
                DataShortcut.GetMyDetail().strUserId = "acc_1";
            }
        }

        /// <summary> A bag record as BackPackMessage reads it: code, times, expired, date, equipped, quality, effect, remind, reserve, use. </summary>
        static object[] Record(int itemCode, int times, int quality)
        {
            return new object[] { itemCode, times, (byte)0, "", (byte)0, quality, 0, 0, 0, 0 };
        }

        [Fact]
        public void LotteryInfoAndCouponRepliesFillTheLotteryData()
        {
            EnsureGame();
            // coin price, diamond price, seconds to a free coin draw, to a free diamond draw, free coin draws left, a day
            Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_INFO_ACK, 100, 50, 0, 30, (byte)2, (byte)5);
            Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_EGG_QUAN_ACK, 3, 12);

            NiuDanData data = DataShortcut.M_NiuDanData;
            Assert.Equal(100, data.GCash);
            Assert.Equal(50, data.MCash);
            Assert.Equal(0f, data.M_EndGTime);
            Assert.True(data.M_EndMTime > Time.time);
            Assert.Equal(2, data.M_FreeGTimes);
            Assert.Equal(5, data.M_AllFreeGTimes);
            Assert.Equal(3, data.CoinQuanNum);
            Assert.Equal(12, data.DiamondQuanNum);
        }

        [Fact]
        public void ADrawKeepsItsRewardsAndChargesOnlyWhenNoCouponPaid()
        {
            EnsureGame();
            NiuDanData data = DataShortcut.M_NiuDanData;
            List<object[]> charged = Listen(GameEvent.NIUDAN_UPDATEMONEY, () =>
            {
                // ok, paid by coupon, coupons left, one reward: item, days, times, resolved item, times
                Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, 0, (byte)1, 2, 12, (byte)1, 1001, 7, 1, 0, 0);
                Assert.Equal(1001, Assert.Single(data.RewardItemInfoList).itemcode);
                Assert.Equal(7, data.RewardItemInfoList[0].nDays);
                Assert.Equal(2, data.CoinQuanNum);

                Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, 0, (byte)0, 2, 12, (byte)1, 1002, -1, 1, 3001, 5);
            });
            Assert.Single(charged);
            Assert.Equal(3001, data.RewardItemInfoList[0].resolveItemcode);

            List<object[]> acks = Listen(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, () =>
                Reply(MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, 4));
            Assert.Equal(4, (int)Assert.Single(acks)[0]);
            Assert.Equal(1002, Assert.Single(data.RewardItemInfoList).itemcode);
        }

        [Fact]
        public void TenDrawsCostNineCoinDrawsOrTenDiscountedDiamondDraws()
        {
            NiuDanData data = new NiuDanData();
            data.GCash = 100;
            data.MCash = 50;
            data.CurNiuDanType = NiuDanData.NiuDanType.Coin;
            Assert.Equal("900", data.GetTenPrice());
            Assert.Equal(string.Empty, data.GetTenBeforePrice());

            // The ten-draw discount is 70 percent when the settings table gives none.
            data.CurNiuDanType = NiuDanData.NiuDanType.Diamond;
            Assert.Equal("350", data.GetTenPrice());
            Assert.Equal("500", data.GetTenBeforePrice());
        }

        [Fact]
        public void MonthCardInfoThenItsPrizeMarksTheCardClaimed()
        {
            EnsureGame();
            // state (0: reward ready), days left, rewards: item code and times
            Reply(MESSAGE_PROTOCOL.MSG_MRRTH_GET_INFO_ACK, (byte)0, 25, (byte)2, 2, "50", 900001, "3");
            PayData pay = DataShortcut.M_PayData;
            Assert.Equal(0, pay.GetMonthCardState());
            Assert.Equal(25, pay.GetMonthCardEndDays());
            Assert.Equal("50", pay.GetMonthCardData()[2].GetTimes());
            Assert.Equal(2, pay.GetMonthCardData().Count);

            Reply(MESSAGE_PROTOCOL.MSG_MRRTH_GET_REWARD_ACK, 0);
            Assert.Equal(1, pay.GetMonthCardState());
            Assert.Equal(25, pay.GetMonthCardEndDays());
        }

        [Fact]
        public void FirstPayInfoFillsTheOffer()
        {
            EnsureGame();
            // state, seconds left, expiry, amount to pay, rewards: item, times, days
            Reply(MESSAGE_PROTOCOL.MSG_FP_GETINFO_ACK, 0, 3600, "", 6, (byte)2, 2, 100, -1, 300001, -1, 7);
            PropleManager offer = Singleton<PropleManager>.instance;
            Assert.Equal(0, offer.state);
            Assert.Equal(3600, offer.remainingTime);
            Assert.Equal(6, offer.rechargeNum);
            Assert.Equal(2, offer.count);
            Assert.Equal(new List<int> { 2, 300001 }, offer.itemcode);
            Assert.Equal(new List<int> { -1, 7 }, offer.datelimits);

            Reply(MESSAGE_PROTOCOL.MSG_FP_GETREWARD_ACK, 0);
            Assert.Equal(2, offer.state);
        }

        [Fact]
        public void LadderShopUnlockListThenASlotUnlock()
        {
            EnsureGame();
            ShopData shop = DataShortcut.M_ShopData;
            // state, seasons: season and lock value (bit 0 set)
            Reply(MESSAGE_PROTOCOL.MSG_LM_UNLOCK_LIST_ACK, 0, (byte)1, 3, 1);
            Assert.True(shop.IsLadderSlotUnlock(3, 0));
            Assert.False(shop.IsLadderSlotUnlock(3, 2));

            List<object[]> acks = Listen(GameEvent.SHOP_LADDERUNLOCK_ACK, () =>
                Reply(MESSAGE_PROTOCOL.MSG_LM_UNLOCK_SLOT_ACK, 0, 3, (byte)2));
            Assert.True(shop.IsLadderSlotUnlock(3, 2));
            Assert.Equal(new object[] { 0, 3, 2 }, Assert.Single(acks));
        }

        [Fact]
        public void ABuyReplySetsTheMoneyOnlyWhenItSucceeded()
        {
            EnsureGame();
            UserDetail me = DataShortcut.GetMyDetail();
            List<object[]> acks = Listen(GameEvent.SHOP_SHBUYITEM_ACK, () =>
            {
                // result, product, gold, diamonds, no item records
                Reply(MESSAGE_PROTOCOL.MSG_SH_BUYITEM_ACK, 0, 77, 1000, 200, (short)0);
                Assert.Equal(1000, me.M_GoldCash);
                Assert.Equal(200, me.M_DiamondCash);

                Reply(MESSAGE_PROTOCOL.MSG_SH_BUYITEM_ACK, 15, 78);
            });
            Assert.Equal(1000, me.M_GoldCash);
            Assert.Equal(new object[] { 0, 77 }, acks[0]);
            Assert.Equal(new object[] { 15, 78 }, acks[1]);
        }

        [Fact]
        public void RideLicencesComeWithTheListAndWithAComposition()
        {
            EnsureGame();
            RideCompositeData rides = DataShortcut.M_RideCompositeData;
            Reply(MESSAGE_PROTOCOL.MSG_FLIGHT_GET_ALL_LICENSE_ACK, (short)2, 5001, 5002);
            Assert.True(rides.ContainRideLicense(5002));
            Assert.False(rides.ContainRideLicense(5003));

            // result, ride, no material changes
            Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITERIDE_ACK, 0, 5003, (byte)0);
            Assert.True(rides.ContainRideLicense(5003));

            Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITERIDE_ACK, 7, 5004);
            Assert.False(rides.ContainRideLicense(5004));
        }

        [Fact]
        public void WardrobeRepliesFillTheBagAndUsingAPropCountsItDown()
        {
            EnsureGame();
            StartSession();
            // The start's red coat++ and its crystal.
            Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK, Concat(new object[] { (short)1 }, Record(215002, -1, 3)));
            Reply(MESSAGE_PROTOCOL.MSG_HOI_WARDROBEITEM_ACK, Concat(new object[] { (short)1 }, Record(207003, 5, 1)));

            BagData bag = DataShortcut.M_BagData;
            Assert.Equal(3, bag.GetItemQuality(215002));
            Assert.Contains(215002, bag.GetItemcodesByType((int)AvatarType.Avatar, (int)PlayerPart.Coat));
            Assert.Equal(5, bag.GetItemTimes(207003));

            // result, item, now worn, times left
            Reply(MESSAGE_PROTOCOL.MSG_HOI_BACKPACK_DBLCLICK_ACK, 0, 207003, (byte)0, 3);
            Assert.Equal(3, bag.GetItemTimes(207003));
            Reply(MESSAGE_PROTOCOL.MSG_HOI_BACKPACK_DBLCLICK_ACK, 0, 207003, (byte)0, 0);
            Assert.Null(bag.GetBagInfoByItemcode(207003));
        }

        [Fact]
        public void ItemFilterKeepsTheChosenPartsAndCurrencies()
        {
            StartSession();
            // The start's gold (quality 1), red coat (1), red coat++ (3) and blue shoes (2).
            GameItemFilter filter = new GameItemFilter();
            filter.SetDataSource(new List<int> { 1, 201001, 215002, 201002 });
            Assert.Equal(4, filter.GetResult().Count);

            filter.SetCondition(FilterType.COAT, true);
            filter.SetCondition(FilterType.ITEM_GOLD, true);
            Assert.Equal(new List<int> { 1, 201001, 215002 }, filter.GetResult());

            // The shop's quality boxes are the filter's quality bits: only quality 2 and 3 kept.
            filter.ResetCondition();
            filter.SetCondition(FilterType.QUALITY2, true);
            filter.SetCondition(FilterType.QUALITY3, true);
            Assert.Equal(new List<int> { 215002, 201002 }, filter.GetResult());
        }

        [Fact]
        public void ItemFilterKeepsTheGirdleSlotsAndTheNewItemsApart()
        {
            StartSession();
            // The start's red coat (new in the shop), blue shoes (not new) and the pate-slot item
            // 218001, one of the girdle filter's slots.
            GameItemFilter filter = new GameItemFilter();
            filter.SetDataSource(new List<int> { 201001, 201002, 218001 });

            // The shop's new box with the coat and shoes tabs: the new coat alone.
            filter.SetCondition(FilterType.COAT, true);
            filter.SetCondition(FilterType.SHOES, true);
            filter.SetCondition(FilterType.NEW, true);
            Assert.Equal(new List<int> { 201001 }, filter.GetResult());

            // The girdle part chosen: its slot's item, new or not.
            filter.ResetCondition();
            filter.SetConditionByAvatarSmallType(PlayerPart.Girdle, true);
            Assert.Equal(new List<int> { 218001 }, filter.GetResult());
        }

        [Fact]
        public void AStarUpgradeReplyAddsTheStarsAndReportsTheCost()
        {
            EnsureGame();
            UserDetail me = DataShortcut.GetMyDetail();
            int before = me.GetAvatarStar();
            List<object[]> acks = Listen(GameEvent.HO_FORCEITEM_ACK, () =>
            {
                // result, stars gained, cost
                Reply(MESSAGE_PROTOCOL.MSG_SHOP_FORGE_ACK, 0, 5, 300);
                Reply(MESSAGE_PROTOCOL.MSG_SHOP_FORGE_ACK, 2);
            });
            Assert.Equal(before + 5, me.GetAvatarStar());
            Assert.Equal(new object[] { 0, 5, 300 }, acks[0]);
            Assert.Equal(new object[] { 2 }, acks[1]);
        }

        [Fact]
        public void RenameAndRedeemCodeRepliesReachTheirScreens()
        {
            EnsureGame();
            List<object[]> booked = Listen(GameEvent.RENAMECARD_CHECK_NAME_IS_BOOK_ACK, () =>
                Reply(MESSAGE_PROTOCOL.MSG_XG_USER_CHECK_NAME_USED_ACK, 1, "Ann"));
            Assert.Equal(new object[] { 1, "Ann" }, Assert.Single(booked));

            List<object[]> prizes = Listen(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK, () =>
            {
                // result, prize, type, parameter; a failure carries the result alone
                Reply(MESSAGE_PROTOCOL.MSG_EXCHANGE_USER_RECORDER_ACK, 0, 123, 1, 0);
                Reply(MESSAGE_PROTOCOL.MSG_EXCHANGE_USER_RECORDER_ACK, 9);
            });
            Assert.Equal(new object[] { 0, 123 }, prizes[0]);
            Assert.Equal(new object[] { 9, 0 }, prizes[1]);
        }
    }
}
