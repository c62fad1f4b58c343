using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The start's community and its NPCs: the reply to the load's end brings the baker and the guide
    /// (the start's community_npc rows) into view; a clicked NPC gives its task list; one that goes is
    /// removed. A task view that closes gives the HUD its buttons back from the own player's details.
    /// </summary>
    [Collection("Engine")]
    public class CommunityNpcStartTests
    {
        // The baker's task list: server time, count, then task id, times done, state, condition count.
        static readonly string TaskList = Rule(Major.NEW_SCENE_BASE_TRANSFER, (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_LIST_REQ,
            (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_LIST_ACK, "long:0 short:1 int:1 byte:0 byte:1 byte:0");

        // The NPC task pop-up of the community's screen, as its prefab holds it: its lists in
        // their clipping panels, a blank row their cells' template.
        static Popup NpcTaskPopup()
        {
            Popup popup = Field<Popup>(Object.FindObjectOfType<InterActiveCommunityView>(), "m_PopupNpcTask");
            InterActiveNpcTaskView view = EngineLoop.Prefab<InterActiveNpcTaskView>("NpcTask");
            foreach (string name in new[] { "m_TaskDataView", "m_RewardDataView" })
            {
                UIBaseDataView list = Field<UIBaseDataView>(view, name);
                list.gameObject.AddComponent<UIPanel>();
                list.GetComponent<Resource>().resource = EngineLoop.Prefab<Transform>("Row").gameObject;
            }
            popup.resource.resource = view.gameObject;
            return popup;
        }

        [Fact]
        public void Community_TheStartsNpcsAppear_AClickedOneGivesItsTasks_OneThatGoesIsRemoved()
        {
            string log = InTheCommunity(_ =>
            {
                Program.Run(1f);
                InterActiveCreateFactoryView community = Object.FindObjectOfType<InterActiveCreateFactoryView>();
                RoleActionBase baker = community.GetNpcRole(1u);
                Assert.Equal("Baker", Field<UILabel>(baker.GetComponent<NPCUIController>(), "m_name").text);
                Assert.NotNull(community.GetNpcRole(2u));

                // The baker stands where the own role starts: clicked, he shows his task list at once.
                Popup popup = NpcTaskPopup();
                baker.SendMessage("OnFingerClick", baker.gameObject);
                Program.Run(0.5f);
                InterActiveNpcTaskView view = popup.dialog.GetComponent<InterActiveNpcTaskView>();
                Assert.Equal("Baker", Field<UILabel>(view, "m_TitleLabel").text);
                Assert.Equal(1, DataShortcut.M_InterActiveTaskData.GetTaskDataColl().GetDataValueAt(0).M_TaskId);

                // The guide goes (count, kind 2 an NPC, id): his role goes, the baker stays.
                Reply(MESSAGE_PROTOCOL.MSG_NEW_OBJECT_DISAPPEAR_NTF, (short)1, (byte)2, 2u);
                Assert.Null(community.GetNpcRole(2u));
                Assert.NotNull(community.GetNpcRole(1u));
            }, TaskList);
            Assert.DoesNotContain("Exception", log);
        }

        /// <summary>
        /// An NPC walks at the speed of its community_npc row: the baker, his row's speed made 3,
        /// goes and comes into view again (kind 2, id; then state, route point, time passed) and walks
        /// at 3; the own role keeps the players' speed.
        /// </summary>
        [Fact]
        public void Community_AnNpcKeepsItsOwnSpeed_ThePlayerThePlayersSpeed()
        {
            string log = InTheCommunity(_ =>
            {
                Program.Run(1f);
                InterActiveCreateFactoryView community = Object.FindObjectOfType<InterActiveCreateFactoryView>();
                NPCInfo baker = Singleton<CommunityNPCModel>.instance[1u];
                int speed = baker.speed;
                baker.speed = 3;
                try
                {
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_OBJECT_DISAPPEAR_NTF, (short)1, (byte)2, 1u);
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_OBJECT_APPEAR_NTF, (short)1, (byte)2, 1u, (byte)0, 0, 0u);
                    Assert.Equal(3f, community.GetNpcRole(1u).M_MoveSpeed);
                    Assert.Equal(Singleton<CommunityGlobalManager>.instance.M_PlayerMoveSpeed, community.GetPlayerBase(1001u).M_MoveSpeed);
                }
                finally
                {
                    baker.speed = speed;
                }
            });
            Assert.DoesNotContain("Exception", log);
        }

        [Fact]
        public void Community_ATaskViewThatCloses_RefreshesTheHud()
        {
            string log = InTheCommunity(_ =>
            {
                Program.Run(1f);
                InterActiveCommunityView hud = Object.FindObjectOfType<InterActiveCommunityView>();
                Popup popup = NpcTaskPopup();
                // The baker's task list opens, as his click ends; while it shows, the HUD's stick is hidden.
                Trigger(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, EInterActiveShowTaskType.TaskList, 1u);
                Program.Run(0.5f);
                Assert.False(Field<GameObject>(hud, "m_JoyStick").activeSelf);

                popup.dialog.SendMessage("OnCloseClick");
                Program.Run(0.1f);
                Assert.Null(popup.dialog);
                Assert.True(Field<GameObject>(hud, "m_JoyStick").activeSelf);
                Assert.True(Field<GameObject>(hud, "m_JumpBtn").activeSelf);
            }, TaskList);
            Assert.DoesNotContain("Exception", log);
        }
    }
}
