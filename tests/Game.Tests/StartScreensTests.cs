using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// What the start places of the first scene's kept objects and of the login's, the community's and
    /// the hall's screens, pressed as a player presses them.
    /// </summary>
    [Collection("Engine")]
    public class StartScreensTests
    {
        /// <summary>A share from the community goes through the share object that the first scene keeps:
        /// with no account on this machine it fails, the server still hears of it, and the prompt (under the
        /// kept object tagged Prompt, its sound played) shows why.</summary>
        [Fact]
        public void Share_FailsWithoutAnAccount_APromptShowsWhy()
        {
            string log = StartTests.InTheCommunity(_ =>
            {
                // The share pop-up, as its prefab holds it.
                ShareView view = EngineLoop.Place<ShareView>();
                Field<UIEventListener>(view, "m_ButtonWeChatSession").SendMessage("OnClick");
                Program.Run(1.5f);
                Assert.Equal("no WeChat account on this device", GameObject.FindWithTag("Prompt").GetComponentInChildren<UILabel>().text);
            });
            // XG_GAME_SHARE_REQ: mode 3, the platform (WeChat, 22)
            Assert.Contains("request 700 166 (866) fields: 03-16-00-00-00", log);
            Assert.DoesNotContain("Exception", log);
        }

        /// <summary>At the login the server list opens with the server collection as its data, its row
        /// showing the start's server, which a tap picks; closing it connects again.</summary>
        [Fact]
        public void Login_ServerListOpened_ItsServerPicked_AndClosed_ConnectsAgain()
        {
            string log = StartTests.WithLog(_ => TestSetup.WithFreshStart(() =>
            {
                using (Program.StartServers(TestSetup.Example("lobby.replies"), TestSetup.Example("data")))
                {
                    Program.Boot();
                    Assert.True(StartTests.RunUntil("StateLogin", 20f), "did not reach the login: " + Application.loadedLevelName);
                    Object.FindObjectOfType<LoginView>().SendMessage("OpenPatchDlg");
                    ServerListView list = Object.FindObjectOfType<ServerListView>();
                    Program.Run(0.1f);
                    Assert.Same(Singleton<ServerCollection>.instance, list.m_ServerListDataView.DataCollection);
                    UIDataCell row = Assert.Single(list.m_ServerListDataView.cellCollection).GetComponent<UIDataCell>();
                    Assert.Equal(0, row.CellIndex);
                    // The row's first server (the start's server 1) tapped: the game's server is the one picked.
                    Msg.serverID = 0;
                    row.transform.Find("Server1").SendMessage("OnSelect", true);
                    Assert.Equal(1, Msg.serverID);
                    list.SendMessage("Close");
                    Assert.False(list.gameObject.activeSelf);
                    Program.Run(0.5f);
                }
            }));
            Assert.Equal(2, log.Split("[server] client connected").Length - 1);
            Assert.DoesNotContain("Exception", log);
        }

        /// <summary>In the hall the guide's finish button asks for the month's sign state, then for the
        /// activity list; the start's activity 1 has a poster, so the new-activity pop-up opens showing it;
        /// pressed again the same day, it stays closed.</summary>
        [Fact]
        public void Hall_GuideFinished_OpensTheNewActivityOnceADay()
        {
            StartTests.InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateCommunityHall);
                Assert.True(StartTests.RunUntil("StateCommunityHall", 10f), "did not reach the hall: " + Application.loadedLevelName);
                Popup popup = Field<Popup>(Object.FindObjectOfType<CommunityHallView>(), "m_NewActivity");
                // The guide's finish button, as the guide's prefab holds it.
                InterActiveButtonMessage finish = EngineLoop.Place<InterActiveButtonMessage>(b => SetField(b, "GameEventName", "COMMUNITYHALL_NEW_GUILD_FINISH"));
                for (int day = 0; day < 2; day++)
                {
                    SetField(DataShortcut.M_UserData, "m_isGetSignInfoOnce", true);
                    finish.SendMessage("OnFingerClick", finish.gameObject);
                    Program.Run(1f);
                    if (day == 0)
                    {
                        Assert.Equal("poster1", Field<UISprite[]>(popup.dialog.GetComponent<NewActivityView>(), "m_BigImages")[0].spriteName);
                        popup.ClosePopup();
                    }
                    else Assert.Null(popup.dialog);
                }
                Assert.DoesNotContain("Exception", log());
            },
                // year, month, day, flag, signs today, signs allowed
                StartTests.Rule(Major.OTHER_BASE, 28, 29, "int:2026 int:12 int:13 byte:0 byte:1 byte:1"),
                // count; activity id, task count
                "4500 0 => 4500 1 byte:1 int:1 byte:0");
        }

        /// <summary>The community's screen syncs the time (27203). An NPC clicked is walked to by the own
        /// role (its velocity heads along the path; the stand-in's physics moves nothing, so the test sets the
        /// role at the path's end), the camera following, and then shows its task list.</summary>
        [Fact]
        public void Community_SyncsTheTime_TheRoleWalksToAClickedNpc()
        {
            StartTests.InTheCommunity(log =>
            {
                Program.Run(1f);
                Assert.Contains("[server] request 27200 3 ", log());
                InterActiveCreateFactoryView community = Object.FindObjectOfType<InterActiveCreateFactoryView>();
                Transform role = community.GetPlayerBase(1001u).transform;
                Transform pivot = Object.FindObjectOfType<CameraSetting>().transform.GetChild(0);
                // The start's baker (NPC 1, standing where the role starts), set 4 m from the role.
                RoleActionBase npc = community.GetNpcRole(1u);
                npc.transform.position = role.position + new Vector3(4f, 0f, 0f);
                Vector3 camera = pivot.position;
                List<object[]> shown = Listen(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, () =>
                {
                    community.RoleInfoClick(RoleActionInterface.RoleType.Npc, 1u);
                    Program.Run(0.5f);
                    List<Vector3> path = role.GetComponent<MasterActionController>().path.vectorPath;
                    Assert.Equal(npc.transform.position, path[path.Count - 1]);
                    Assert.True(role.GetComponent<Rigidbody>().velocity.x > 0f);
                    role.position = path[path.Count - 1];
                    Program.Run(1f);
                });
                Assert.InRange(pivot.position.x - camera.x, 3f, 5f);
                Assert.Equal(new object[] { EInterActiveShowTaskType.TaskList, 1u }, Assert.Single(shown));
            });
        }
    }
}
