using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that read the tables the start's data serves since they were handed to their models: the
    /// baby's stages (`baby_copy`) and the family's tasks (`family_task`).
    /// </summary>
    [Collection("Engine")]
    public class StartTablesBabyAndFamilyTests
    {
        /// <summary>The baby's stage screen lists the stage table's stages; exploring the first one starts
        /// its timer at the table's explore time (600 s) and shows its energy against the table's.</summary>
        [Fact]
        public void BabyStageScreenListsTheTablesStagesAndExploresForTheTablesTime()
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
                    Assert.Equal(new[] { 1, 2 }, Field<GridIntContents>(view, "m_IntContents").intContents);

                    Trigger(GameEvent.BABYSTAGE_BUTTON_CLICK);
                    Message request = Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_ST_EXPLORE_REQ);
                    Assert.Equal(1, Pop<int>(request));
                    // result 0: started
                    Reply(MESSAGE_PROTOCOL.MSG_BABY_ST_EXPLORE_ACK, 0, 0);
                    BabyStageData stages = DataShortcut.M_BabyStageData;
                    Assert.Equal(600 + stages.M_StartCorTime, stages.GetStageInfo(1).M_LeftTime);
                    Assert.Equal("4/5", stages.GetStageInfo(1).exptimeLabel);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_BabyStageData.Reset();
                }
            });
        }

        /// <summary>The family task panel lists the server's task with the task table's text, activity,
        /// reward and target count.</summary>
        [Fact]
        public void FamilyTaskPanelListsTheTasksWithTheTablesTexts()
        {
            GroupsJobsTests.WithView<FamilyTaskView>(stream =>
            {
                DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
                GroupsJobsTests.ReplyBaseInfo(7, 1, "Me");
            }, (stream, view) =>
            {
                Expect(stream, GroupsJobsTests.Family(FAMILY_BASE.FAMILY_TASK_INIT_REQ));
                // result, families, activity, max, shown box, got box, box flags; one task: id 1, state
                // 0 (taken on), 4 done
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK, 0, 12, 30, 100, (byte)0, (byte)0, (byte)1, (byte)2, (byte)0, 1, 1, (byte)0, 4);
                FamilyTaskDataCollection.FamilyTaskDataInfo task = Singleton<FamilyTaskDataCollection>.instance[1];
                Assert.Equal("Dance 10 rounds", task.Content);
                Assert.Equal("5", task.Activity);
                Assert.Equal("1001", task.ItemCode);
                Assert.Equal("4", task.FinishCurCount);
                Assert.Equal("/10", task.FinishAllCount);
            }, v =>
            {
                v.M_ActivitySlider.foreground = new GameObject("bar").transform;
                v.M_BoxGameObject = new[] { new GameObject("chest1"), new GameObject("chest2"), new GameObject("chest3") };
            });
        }
    }
}
