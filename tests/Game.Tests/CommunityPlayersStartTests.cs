using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The start's community and its other players: each one in view gets his role, one a second, where the
    /// server puts him; one who leaves goes, from the roles and the player list, and is not built again.
    /// </summary>
    [Collection("Engine")]
    public class CommunityPlayersStartTests
    {
        [Fact]
        public void Community_EveryPlayerInViewIsBuilt_OneWhoLeavesGoes()
        {
            string log = InTheCommunity(_ =>
            {
                Program.Run(1f);
                InterActiveCreateFactoryView community = Object.FindObjectOfType<InterActiveCreateFactoryView>();
                InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;

                // Where players 91 and 92 stand: uid, time stamp, state, position and rotation (hundredths).
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_PLAYER_ACK, (short)2,
                    91u, 0u, (byte)0, 150, 0, -200, 0, 90, 0,
                    92u, 0u, (byte)0, 300, 0, 400, 0, 0, 0);
                // Their details: uid, colour, new-player flag, first-enter flag, then the user.
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_USER_DETAIL_ACK, (short)2,
                    91u, (byte)0, (byte)0, (byte)0, "Ann", (byte)0, (ushort)5, 1, 191, (byte)0, (byte)0, (byte)0,
                    92u, (byte)0, (byte)0, (byte)0, "Bob", (byte)1, (ushort)5, 1, 192, (byte)0, (byte)0, (byte)0);
                // A third player comes in, his details after him.
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_ENTER_NTF, 93u, (byte)0);
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_USER_DETAIL_ACK, (short)1,
                    93u, (byte)0, (byte)0, (byte)0, "Cid", (byte)1, (ushort)5, 1, 193, (byte)0, (byte)0, (byte)0);

                // A role a second, on the community's own tick: all three stand within a few seconds.
                for (float end = Time.time + 5f; Time.time < end && community.GetPlayerBase(93u) == null; ) Program.Run(0.1f);
                Assert.Equal(new Vector3(1.5f, 0f, -2f), community.GetPlayerBase(91u).transform.localPosition);
                Assert.Equal(new Vector3(3f, 0f, 4f), community.GetPlayerBase(92u).transform.localPosition);
                Assert.NotNull(community.GetPlayerBase(93u));

                // 92 leaves: his role goes, he is out of view and out of the details that the player list
                // shows, and the refreshes that follow build him no more.
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_QUIT_NTF, 92u);
                Program.Run(3f);
                Assert.Null(community.GetPlayerBase(92u));
                Assert.False(data.InMyView(92u));
                Assert.False(data.M_CharacterDic.ContainsKey(92u));
                Assert.NotNull(community.GetPlayerBase(91u));
            });
            // The other players' roles are built whole, their head UI's chat bubble too.
            Assert.DoesNotContain("Exception", log);
        }

        /// <summary>The menu for another player opens beside his role and, with his details, names him: the start's
        /// replies have answered the own details that entering the community asked for first.</summary>
        [Fact]
        public void Community_AClickOnAnotherPlayersRole_OpensTheMenuBesideIt()
        {
            string all = InTheCommunity(log =>
            {
                Program.Run(1f);
                InterActiveCreateFactoryView community = Object.FindObjectOfType<InterActiveCreateFactoryView>();
                InterActiveCommunityView screen = Object.FindObjectOfType<InterActiveCommunityView>();
                // Player 91 stands a step from the own role.
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_PLAYER_ACK, (short)1, 91u, 0u, (byte)0, 100, 0, 0, 0, 90, 0);
                Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_USER_DETAIL_ACK, (short)1,
                    91u, (byte)0, (byte)0, (byte)0, "Ann", (byte)0, (ushort)5, 1, 191, (byte)0, (byte)0, (byte)0);
                for (float end = Time.time + 3f; Time.time < end && community.GetPlayerBase(91u) == null; ) Program.Run(0.1f);

                // The menu, as its prefab holds it; the click opens it where the main camera sees the role.
                Popup menu = Field<Popup>(screen, "m_PopupMenu");
                menu.resource.resource = EngineLoop.Prefab<InterActiveMenuView>("Menu").gameObject;
                RoleActionBase ann = community.GetPlayerBase(91u);
                Vector3 role = Camera.main.WorldToScreenPoint(ann.transform.position + ann.GetCapsuleCollider().center);
                ann.SendMessage("OnFingerClick", ann.gameObject);
                Program.Run(0.2f);
                Assert.NotNull(menu.dialog.GetComponent<InterActiveMenuView>());
                // beside the role: where the dialog camera shows the menu, the main camera shows the role
                Vector3 shown = Field<Camera>(screen, "m_DialogCamera").WorldToScreenPoint(menu.dialog.transform.position);
                Assert.NotEqual(Vector3.zero, menu.dialog.transform.position);
                Assert.Equal(role.x, shown.x, 2);
                Assert.Equal(role.y, shown.y, 2);

                // the menu asks for Ann's details (user name "Ann"); her details name her in the menu
                PanelScenesStartTests.Logged(log, "[server] request 700 182 (882) fields: 03-00-00-00-41-6E-6E");
                Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Ann"));
                Assert.Equal("Ann", Field<string>(menu.dialog.GetComponent<InterActiveMenuView>(), "m_Nickname"));
            });
            Assert.DoesNotContain("Exception", all);
        }

        // The send of flowers (XG_SEND_FLOWER_REQ), answered: the bag's use notice (HO_ITEM_CHANGE_USE_NTF: one item,
        // the rose, none left), then the send's answer: accepted, Tester to Ann, three roses.
        static readonly string s_RosesUsed = (int)Major.XG_BASE + " " + (int)XG_BASE.XG_SEND_FLOWER_REQ + " => "
            + (int)Major.HO_BASE + " " + (int)HO_BASE.HO_ITEM_CHANGE_USE_NTF + " byte:1 int:800001 int:0";
        static readonly string s_RosesSent = Rule(Major.XG_BASE, (int)XG_BASE.XG_SEND_FLOWER_REQ, (int)XG_BASE.XG_SEND_FLOWER_REQ + 1,
            "int:0 string:Tester string:Ann int:800001 int:3");

        [Fact]
        public void Community_FlowersSentToAPlayer_TheirSlotShowsTheFlowersLeft()
        {
            string log = InTheCommunity(_ =>
            {
                // the server's notice that the player holds three roses
                Reply(MESSAGE_PROTOCOL.MSG_HOI_ITEMUSE_NTF, (byte)1, 800001, 3);
                // The community's flower dialog as its prefab holds it: the five flowers' slots, each icon with its
                // picture and frame.
                Popup dialog = Field<Popup>(Object.FindObjectOfType<InterActiveCommunityView>(), "m_SendFlowerDlg");
                dialog.resource.resource = EngineLoop.Prefab<GiveFlowerView>("GiveFlower", v =>
                {
                    foreach (string slots in new[] { "flowerCountsGroup", "flowerNamesGroup", "flowerVIPGroup", "flowerIconGroup", "flowerSelectedGroup" })
                    {
                        System.Type type = Field<System.Array>(v, slots).GetType().GetElementType();
                        System.Array group = System.Array.CreateInstance(type, 5);
                        for (int i = 0; i < 5; i++)
                        {
                            GameObject slot = new GameObject(slots + i);
                            slot.transform.SetParent(v.transform);
                            new GameObject("load").AddComponent<ResourceLoad>().transform.SetParent(slot.transform);
                            new GameObject("frame").AddComponent<UISprite>().transform.SetParent(slot.transform);
                            group.SetValue(type == typeof(GameObject) ? slot : (object)slot.AddComponent(type), i);
                        }
                        SetField(v, slots, group);
                    }
                }).gameObject;

                // The menu's send flower for Ann; plus twice, send.
                Trigger(GameEvent.GIVEFLOWER_VIEW_CREATE, "Ann");
                Trigger(GameEvent.PLAYERINFO_ONCLICK_SENDFLOWER);
                GiveFlowerView view = dialog.dialog.GetComponent<GiveFlowerView>();
                UILabel rose = Field<UILabel[]>(view, "flowerCountsGroup")[0];
                string x = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X];
                Assert.Equal(x + "3", rose.text);
                view.SendMessage("OnClickJiaHao");
                view.SendMessage("OnClickJiaHao");
                view.SendMessage("OnClickSendFlower");
                Program.Run(0.5f);
                Assert.Equal(0, DataShortcut.M_BagData.GetItemTimes(800001));
                Assert.Equal(x + "0", rose.text);
            }, s_RosesUsed, s_RosesSent);
            Assert.DoesNotContain("Exception", log);
        }
    }
}
