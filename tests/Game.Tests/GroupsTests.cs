/*
 * Drives the family, baby, wedding and marriage screens and their data along the path the running
 * game takes. Each test first seeds the player's detail through DataShortcut, then places a view
 * or raises a game event. Where a socket is involved, it reads the request the client wrote to the
 * stream, feeds a reply, and checks the stored data and the view's private fields. Tests that talk
 * to a socket run inside WithServer; the others only call StartSession before replying. Every
 * placed view or added handler is removed in a finally block, because the Engine collection shares
 * one scene and one set of singletons between tests, and xUnit runs a collection's tests one after
 * another.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.GroupsJobsTests;

namespace Game.Tests
{
    /// <summary>
    /// The groups part (family, baby, wedding, marriage): the controllers made by GameMainControl,
    /// the views placed as their scenes place them, the requests read off a local server socket
    /// and the replies handed to GameMessageControl; then the rules of the part's data.
    /// </summary>
    [Collection("Engine")]
    public class GroupsTests
    {
        [Fact]
        public void FamilyApplyScreenAsksForApplicantsAndListsThem()
        {
            WithServer(stream =>
            {
                // The player is put in family 7 and its base info is replied before the view is
                // placed, so the view's opening request already has a family to refer to.
                DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
                ReplyBaseInfo(7, 1, "Ann");
                FamilyApplyView view = EngineLoop.Place<FamilyApplyView>();
                try
                {
                    Message request = Message.ReadFrame(stream);
                    // The first frame the view writes must be the apply-list request; its protocol
                    // number is the family major base plus the request's minor code.
                    Assert.Equal((int)Major.FAMILY_BASE + (int)FAMILY_BASE.FAMILY_APPLY_LIST_REQ, request.protocol);

                    // result, auto pass, members, limit, count, then gender, index, name, exp
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_LIST_ACK, 0, (byte)1, 3, 30, 1, (byte)1, 9, "Bob", 100);

                    // The reply fills the family data's apply collection, and the next assert
                    // checks that the view's data view is bound to that very instance rather than
                    // to a copy of it.
                    FamilyUserColletion applicants = DataShortcut.M_FamilyData.GetApplyColletion();
                    Assert.Same(applicants, Field<UIDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal("Bob", applicants.GetDataValueAt(0).M_NickName);
                    // The count string joins the reply's member count and limit, so 3 and 30 give
                    // "3/30".
                    Assert.Equal("3/30", DataShortcut.M_FamilyData.GetFamilyMemberCount());
                    // The auto-pass byte 1 in the reply ticks the view's auto checkbox.
                    Assert.True(Field<UICheckbox>(view, "m_AutoCheckBox").isChecked);
                }
                finally
                {
                    // The view is destroyed at once so that later tests start without it in the
                    // shared scene.
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void FamilyListReplyFillsTheRankRowsTheApplyDialogReads()
        {
            StartSession();
            // Clearing the player's family and the total family rank rows makes the single row in
            // the reply the only entry, at index 0.
            DataShortcut.GetMyDetail().ClearFamilyInfo();
            DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
            // result, page, pages, refresh flag, own rank (-1), rows, then the row
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                12, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);

            // The reply's family row becomes a generic rank row; the apply dialog reads its fields
            // by slot, not by name.
            RankInfo row = DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, 0);
            Assert.Equal("Ann", row.M_PlayerName);
            // VAL0 joins the row's member count and limit, so 5 and 30 give "5/30".
            Assert.Equal("5/30", row.M_VAL0);
            Assert.Equal("Roses", row.M_VAL1);
            // The family id 12 is kept as a string in the rank row.
            Assert.Equal("12", row.M_id);
            // Without a family and with room left the player may apply.
            Assert.Equal("True", row.M_VAL5);
        }

        [Fact]
        public void MemberListSortsByDutyAndLeavesTheMasterOutOfTheManagerList()
        {
            StartSession();
            // The player is in family 8, and the member list reply is also for family 8, with
            // three members.
            DataShortcut.GetMyDetail().SetFamilyInfo(8, "Lilies", 1);
            ReplyBaseInfo(8, 1, "Ann");
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 8, 3 },
                Member(2, "Cid", 50), Member(1, "Ann", 1), Member(3, "Bob", 20)));

            // The reply lists Cid, Ann and Bob, but the stored order puts Ann first and Bob
            // second, so the collection is reordered rather than kept in reply order.
            FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(8);
            Assert.Equal("Ann", members.GetDataValueAt(0).M_NickName);
            Assert.Equal("Bob", members.GetDataValueAt(1).M_NickName);
            // The manager collection holds only two of the three members, and Ann, the first
            // member after sorting, is not one of them.
            FamilyUserColletion managed = DataShortcut.M_FamilyData.GetManagerColletion();
            Assert.Equal(2, managed.count);
            Assert.DoesNotContain("Ann", new[] { managed.GetDataValueAt(0).M_NickName, managed.GetDataValueAt(1).M_NickName });
        }

        [Fact]
        public void QuitReplyTakesThePlayerOutOfTheFamilyOnlyOnSuccess()
        {
            StartSession();
            DataShortcut.GetMyDetail().SetFamilyInfo(9, "Tulips", 1);
            // A non-zero result must leave the family id at 9.
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_QUIT_ACK, 1);
            Assert.Equal(9, DataShortcut.GetMyDetail().GetFamilyID());
            // Only result 0 clears the player's family.
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_QUIT_ACK, 0);
            Assert.False(DataShortcut.GetMyDetail().HasFamily());
        }

        [Fact]
        public void FamilyTaskReplyFillsTheBoxesTheActivityAndEachTasksCount()
        {
            StartSession();
            // result, families, activity, max, shown box, got box, three box flags, tasks, then
            // task id, state, count
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)1, (byte)0,
                (byte)1, (byte)2, (byte)0, 1, 5, (byte)1, 3);

            FamilyData data = DataShortcut.M_FamilyData;
            // The activity bounds come from the reply: minimum 30 and maximum 100.
            Assert.Equal(30, data.M_iMinActivity);
            Assert.Equal(100, data.M_iMaxActivity);
            // Reward box 1 is read from the box flags as locked.
            Assert.Equal(FamilyData.eBoxRewardFlag.eBoxReward_Lock, data.M_DicReward[1]);
            // The finish count for task 5 comes back as the string "3". The task's state is kept
            // in the FamilyTaskDataCollection singleton, where state byte 1 reads as finished.
            Assert.Equal("3", data.GetCurFinishCount(5));
            Assert.Equal(FamilyData.eTaskFlag.eTaskFlag_Finish, Singleton<FamilyTaskDataCollection>.instance[5].State);
        }

        [Fact]
        public void BabyStageScreenAsksForStagesAndShowsTheExploreButton()
        {
            WithServer(stream =>
            {
                // Placing the view sends two requests in a fixed order: first the stage info, then
                // the left times. The two reads below depend on that order.
                BabyStageView view = EngineLoop.Place<BabyStageView>();
                try
                {
                    Assert.Equal((int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_GK_INFO_REQ, Message.ReadFrame(stream).protocol);
                    Assert.Equal((int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_ST_LEFT_TIMES_REQ, Message.ReadFrame(stream).protocol);

                    // totals, stage count, then code, explored, max, left time, bought, locked
                    Reply(MESSAGE_PROTOCOL.MSG_BABY_GK_INFO_ACK, 3, 0, 2, 1, 0, 5, -1, 0, 0, 2, 0, 5, -1, 0, 1);
                    // The second reply gives 4 left times.
                    Reply(MESSAGE_PROTOCOL.MSG_BABY_ST_LEFT_TIMES_ACK, 4, -1);

                    BabyStageData stages = DataShortcut.M_BabyStageData;
                    // There are two stages. Stage 2's last byte, 1, marks it as locked. Stage 1 is
                    // unexplored and unlocked, so it gets the Explore button state.
                    Assert.Equal(2, stages.M_StageCount);
                    Assert.True(stages.GetStageInfo(2).IsLocked);
                    Assert.Equal(StageBtnStage.Explore, stages.GetStageInfo(1).M_BtnStage);
                    // The view shows Explore and hides Reward to match stage 1's button state.
                    Assert.True(Field<GameObject>(view, "m_BtnExplore").activeSelf);
                    Assert.False(Field<GameObject>(view, "m_BtnReward").activeSelf);
                    Assert.Equal(4, stages.M_LeftTimes);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void WeddingStartReplyStartsTheCountdownAndTheTimeOverClearsIt()
        {
            StartSession();
            // The handler counts raises of the countdown event. GameEventControl is a shared
            // singleton, so the handler is removed in finally.
            int raised = 0;
            EventHandler handler = args => raised++;
            GameEventControl.instance.AddEventHandler(GameEvent.WEDDING_BEGIN_COUNTDOWN, handler);
            try
            {
                // Result 0 with time 30 raises the countdown event once and stores 30 as the
                // countdown time.
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_START_MARRY_ACK, 0, 30);
                Assert.Equal(1, raised);
                Assert.Equal(30, DataShortcut.M_WeddingData.M_CountDownTime);
                // The countdown's end starts the ceremony and clears the stored time.
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_TIME_OVER_ACK, 0);
                // After the time-over reply the stored countdown is back to 0.
                Assert.Equal(0, DataShortcut.M_WeddingData.M_CountDownTime);
            }
            finally
            {
                GameEventControl.instance.RemoveEventHandler(GameEvent.WEDDING_BEGIN_COUNTDOWN, handler);
            }
        }

        [Fact]
        public void CheckRoomReplyTellsWhetherTheWeddingRoomExistsAndIsFree()
        {
            StartSession();
            // result 0: max free level, state, free type
            Reply(MESSAGE_PROTOCOL.MSG_MG_CHECK_ROOM_ACK, 0, (byte)3, (byte)1, (byte)2);
            // State byte 1 marks the room as created, and an existing room means it cannot be
            // created for free.
            Assert.True(DataShortcut.M_WeddingData.M_IsWeddingRoomCreated);
            Assert.False(DataShortcut.M_WeddingData.M_IsFreeCreate);
            // The free type is the reply's last byte, 2.
            Assert.Equal(2, DataShortcut.M_WeddingData.GetFreeType());
            // result 1 only says the wedding is free.
            Reply(MESSAGE_PROTOCOL.MSG_MG_CHECK_ROOM_ACK, 1);
            // A reply that carries only result 1 clears the created flag and sets free creation.
            Assert.False(DataShortcut.M_WeddingData.M_IsWeddingRoomCreated);
            Assert.True(DataShortcut.M_WeddingData.M_IsFreeCreate);
        }

        [Fact]
        public void ProposalFromAPlayerMenuGoesToTheServer()
        {
            WithServer(stream =>
            {
                // The player is set to couple state 0 before the marry-button event is raised with
                // the target "Bob".
                DataShortcut.GetMyDetail().SetCoupleState(0);
                Trigger(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, "Bob");
                Message request = Message.ReadFrame(stream);
                // The proposal must be the next frame on the stream, sent under the marriage major
                // base plus the application request code.
                Assert.Equal((int)Major.MG_BASE + (int)MG_BASE.MG_MRGAPP_REQ, request.protocol);
                string nickName = null;
                request.Clear();
                // The request body carries the nickname that was passed as the event's argument.
                request.Pop(ref nickName);
                Assert.Equal("Bob", nickName);
            });
        }
    }
}
