using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.GroupsJobsTests;

namespace Game.Tests
{
    /// <summary>
    /// More of the groups part's jobs (family tasks, the house ranking, the wedding room) run as
    /// the program joins them, and the rules they rest on.
    /// </summary>
    [Collection("Engine")]
    public class GroupsFamilyTasksAndWeddingJobsTests
    {
        /// <summary>
        /// Runs the action with the scene changer deaf: a scene the job asks for is seen through its
        /// event, and no load is left pending for the other tests.
        /// </summary>
        internal static void WithoutSceneChange(System.Action run)
        {
            List<BaseControl> group = (List<BaseControl>)typeof(GameMainControl)
                .GetField("m_PreGameControlGroup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameMainControl.instance);
            BaseControl scenes = group.Find(c => c is SceneEnterControl);
            scenes.ClearEvents();
            try
            {
                run();
            }
            finally
            {
                scenes.Init();
            }
        }

        #region Family tasks

        /// <summary>Runs the job on the task panel of family 7, led by the master named, once it asked for the tasks.</summary>
        static void WithFamilyTask(string master, System.Action<NetworkStream, FamilyTaskView> run)
        {
            WithView<FamilyTaskView>(stream =>
            {
                DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
                ReplyBaseInfo(7, 1, master);
            }, (stream, view) =>
            {
                Expect(stream, Family(FAMILY_BASE.FAMILY_TASK_INIT_REQ));
                run(stream, view);
            }, v => v.M_ActivitySlider.foreground = new GameObject("bar").transform);
        }

        [Fact]
        public void FamilyTaskPanelAsksForTheTasksAndTheLeaderClaimsTheOpenBox()
        {
            // The player ("Me") leads family 7.
            WithFamilyTask("Me", (stream, view) =>
            {
                // result, families, activity, max, shown box, got box, box flags (open, lock,
                // not open), no tasks
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)0, (byte)0,
                    (byte)1, (byte)2, (byte)0, 0);
                Assert.Equal("30/100", view.M_ActivityLabel.text);
                Assert.Equal(0.3f, view.M_ActivitySlider.sliderValue, 3);
                Assert.Equal(1f, view.M_GetRewardBtn.alpha);
                Assert.Equal(0f, view.M_SendRewardBtn.alpha);
                Assert.Equal(1f, view.M_RewardBox1Guang.alpha);

                Click(view, "OnClickGetReward");
                Expect(stream, Family(FAMILY_BASE.FAMILY_TASK_BOX_REWARD_REQ));
                // result, box, no items
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_BOX_REWARD_ACK, 0, (byte)0, 0);
                Assert.Equal(1f, view.M_RewardBox1Get.alpha);
                Assert.Equal(0f, view.M_RewardBox1Guang.alpha);
            });
        }

        [Fact]
        public void AMemberSeesTheAskButtonAndTheLockedBoxInsteadOfTheClaim()
        {
            // Ann leads family 7; the player is a member.
            WithFamilyTask("Ann", (stream, view) =>
            {
                // the first box waits for the leader (lock), the last is already claimed
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)0, (byte)0,
                    (byte)2, (byte)0, (byte)3, 0);
                Assert.Equal(0f, view.M_GetRewardBtn.alpha);
                Assert.Equal(0f, view.M_SendRewardBtn.alpha);
                Assert.Equal(1f, view.M_RewardFinishBtn.alpha);

                // With the last box still to come, the member may ask and sees the lock.
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)0, (byte)0,
                    (byte)2, (byte)0, (byte)0, 0);
                Assert.Equal(1f, view.M_SendRewardBtn.alpha);
                Assert.Equal(0f, view.M_GetRewardBtn.alpha);
                Assert.Equal(1f, view.M_RewardBox1Lock.alpha);
                Assert.True(view.M_NoSendBoxCollider.enabled);
            });
        }

        #endregion

        #region Wedding room

        static int Marry(MARRY_SYS_BASE minor)
        {
            return (int)Major.MARRY_SYS_BASE + (int)minor;
        }

        /// <summary>
        /// The wedding room 5 "Hall" as the room's replies leave it: the player ("Me") hosts in
        /// seat 0, Bob sits in seat 1, and the guests given (name, blessing) watch from seat 4 on.
        /// </summary>
        static RoomData WeddingRoom(params object[] guests)
        {
            RoomData room = DataShortcut.M_RoomData;
            room.Reset();
            room.SetRoomBaseInfo((byte)ROOM_TYPE.WEDDING, 5, "Hall", 0);
            room.SetRoomLimit(8);
            room.SetMasterSlot(0);
            room.AddRoomUserData(0, DataShortcut.GetMyDetail(), 0);
            UserDetail bob = new UserDetail();
            bob.GetAvatarInfo().ChangeName("Bob");
            room.AddRoomUserData(1, bob, 0);
            for (int i = 0; i < guests.Length; i += 2)
            {
                UserDetail guest = new UserDetail();
                guest.GetAvatarInfo().ChangeName((string)guests[i]);
                room.AddRoomUserData((byte)(4 + i / 2), guest, 0, (int)guests[i + 1]);
            }
            return room;
        }

        /// <summary>
        /// Runs the job in that room (with the guests given) on the wedding scene's root, with the
        /// seats the start gives it; the scene goes after, and the room and the wedding are cleared.
        /// </summary>
        internal static void WithWedding(System.Action<NetworkStream, StateWedding> run, params object[] guests)
        {
            try
            {
                WithView<StateWedding>(stream => WeddingRoom(guests), run, Program.WeddingSeats);
            }
            finally
            {
                DataShortcut.M_RoomData.Reset();
                DataShortcut.M_WeddingData.Reset();
            }
        }

        [Fact]
        public void WeddingHostStartsTheCeremonyWhichEndsWhenTheCouplesMotionsHavePlayed()
        {
            WithWedding((stream, view) =>
            {
                EngineLoop.Step();
                Assert.Equal("Hall", Field<UILabel>(view, "m_LabelRoomName").text);
                Assert.True(Field<UIButton>(view, "m_BtnStart").gameObject.activeSelf);
                Assert.NotNull(Field<RoleGroup[]>(view, "m_RoleGroups")[1]);

                Click(view, "OnClickStart");
                Expect(stream, Marry(MARRY_SYS_BASE.MR_START_MARRY_REQ));
                // result, seconds
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_START_MARRY_ACK, 0, 30);
                Assert.False(Field<UIButton>(view, "m_BtnStart").isEnabled);
                EngineLoop.Step(1f);
                Assert.Equal("29", Field<UILabel>(view, "m_LabelCountDown").text);
                for (int i = 0; i < 29; i++)
                {
                    EngineLoop.Step(1f);
                }
                Expect(stream, Marry(MARRY_SYS_BASE.MR_TIME_OVER_REQ));
                // result: the ceremony begins, and ends when the couple's motions have played
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_TIME_OVER_ACK, 0);
                Assert.True(DataShortcut.M_WeddingData.M_IsWeddingPlaying);
                for (int i = 0; i < 10; i++)
                {
                    EngineLoop.Step();
                }
                Expect(stream, 57014);
            });
        }

        [Fact]
        public void ThePartnerLeavingDuringTheCountdownCancelsItAndFreesTheStartButton()
        {
            WithWedding((stream, view) =>
            {
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_START_MARRY_ACK, 0, 30);
                Assert.False(Field<UIButton>(view, "m_BtnStart").isEnabled);

                // Bob (seat 1) leaves; the player stays master.
                Reply(MESSAGE_PROTOCOL.MSG_RM_OUTOF_BROADCAST_ACK, (byte)1, (byte)0);
                Assert.Null(Field<RoleGroup[]>(view, "m_RoleGroups")[1]);
                Assert.True(Field<UIButton>(view, "m_BtnStart").isEnabled);
                Assert.False(Field<UILabel>(view, "m_LabelCountDown").gameObject.activeSelf);
                Assert.Equal(0, DataShortcut.M_WeddingData.M_CountDownTime);
            });
        }

        [Fact]
        public void GuestListRanksTheWatchersByBlessingAndPullsTheChosenOneIntoTheInvitedSeat()
        {
            WithWedding((stream, wedding) =>
            {
                WeddingWatchListView view = null;
                try
                {
                    EngineLoop.Step();
                    // The host's invite button over the right seat opens the guest list.
                    Click(wedding, "OnClickRightSlotInvite");
                    view = EngineLoop.Place<WeddingWatchListView>();
                    EngineLoop.Step();
                    WacthDataCollection guests = Singleton<WacthDataCollection>.instance;
                    // Host and partner first, then the watchers by blessing spent.
                    Assert.Equal(new[] { "Me", "Bob", "Dan", "Cid" }, new[] {
                        guests.GetDataValueAt(0).m_SlotContent, guests.GetDataValueAt(1).m_SlotContent,
                        guests.GetDataValueAt(2).m_SlotContent, guests.GetDataValueAt(3).m_SlotContent });

                    Field<UIDataView>(view, "m_DataView").ItemClicked(0, 2, "join");
                    byte seat = 0;
                    string nickName = null;
                    Expect(stream, Marry(MARRY_SYS_BASE.MR_PULLIN_REQ)).Pop(ref seat).Pop(ref nickName);
                    Assert.Equal(2, seat);
                    Assert.Equal("Dan", nickName);
                    Assert.Equal(-1, DataShortcut.M_WeddingData.GetCurrentJoinSlot());
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                }
            }, "Cid", 5, "Dan", 50);
        }

        [Fact]
        public void AGuestJoiningWithNoSeatChosenTakesTheFirstFreeSideSeat()
        {
            WithWedding((stream, wedding) =>
            {
                UserDetail eve = new UserDetail();
                eve.GetAvatarInfo().ChangeName("Eve");
                DataShortcut.M_RoomData.AddRoomUserData(2, eve, 0);
                WeddingWatchListView view = null;
                try
                {
                    // The guest list opened from the room's menu: no seat picked.
                    view = EngineLoop.Place<WeddingWatchListView>();
                    EngineLoop.Step();
                    Assert.Equal("Dan", Singleton<WacthDataCollection>.instance.GetDataValueAt(3).m_SlotContent);
                    Field<UIDataView>(view, "m_DataView").ItemClicked(0, 3, "join");
                    byte seat = 0;
                    string nickName = null;
                    Expect(stream, Marry(MARRY_SYS_BASE.MR_PULLIN_REQ)).Pop(ref seat).Pop(ref nickName);
                    // Seat 2 is Eve's.
                    Assert.Equal(3, seat);
                    Assert.Equal("Dan", nickName);
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                }
            }, "Dan", 50);
        }

        [Fact]
        public void AWishIsConfirmedOnceThenBoughtAndItsBlessingCountsForTheRoom()
        {
            // The start's marry shop: its rose (product 302001) is a first-tab wish for 10 gold and 5 blessing.
            WithWedding((stream, view) =>
            {
                DataShortcut.GetMyDetail().SetGoldCash(120);
                try
                {
                    EngineLoop.Step();
                    // The wish panel's first tab; the rose's button.
                    DataShortcut.M_WeddingData.SetCurrnetSelectTabIndex(1);
                    List<object[]> asked = Listen(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, () => Trigger(GameEvent.WEDDING_ON_WISHITEM_CLICKED, 202001));
                    Assert.Equal("10", asked[0][0]);

                    // Told not to ask again, the next wish is bought at once.
                    PlayerPrefs.SetInt("WishConfirm", 1);
                    Trigger(GameEvent.WEDDING_ON_WISHITEM_CLICKED, 202001);
                    int productID = 0;
                    Expect(stream, Marry(MARRY_SYS_BASE.MR_USEITEM_REQ)).Pop(ref productID);
                    Assert.Equal(302001, productID);

                    // who used which item
                    Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_USEITEM_NTF, "Me", 202001);
                    Assert.Equal("5", Field<UILabel>(view, "m_LabelBlessing").text);
                }
                finally
                {
                    PlayerPrefs.DeleteKey("WishConfirm");
                }
            });
        }

        #endregion
    }
}
