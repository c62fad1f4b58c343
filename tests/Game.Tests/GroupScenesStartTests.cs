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
    /// The group scenes entered from the start's community through its menu (ViewHelper's buttons),
    /// each scene's screen as the start places it asking for what it shows; the wedding's friend picker.
    /// </summary>
    [Collection("Engine")]
    public class GroupScenesStartTests
    {
        // Presses the community menu's button, steps into the scene and hands on its screen.
        internal static T Press<T>(string button, string scene) where T : Component
        {
            Object.FindObjectOfType<ViewHelper>().SendMessage(button);
            Assert.True(RunUntil(scene, 10f), "did not reach " + scene + ": " + Application.loadedLevelName);
            Program.Run(0.5f);
            return Object.FindObjectOfType<T>();
        }

        // A reply line for a request sent as the reply's protocol less one, minor 0.
        static string Answer(MESSAGE_PROTOCOL reply, string fields)
        {
            return Rule((Major)((int)reply - 1), 0, 1, fields);
        }

        // The lobby's character info, first sent, with the player in the couple state (1 engaged, 2 married) with Bob;
        // on a second line the own details that entering the community asks for, the same, sent after the lobby's
        // (UntilCoupled waits for them).
        internal static string Coupled(int state)
        {
            string[] lobby = System.IO.File.ReadAllLines(TestSetup.Example("lobby.replies"));
            return lobby.First(line => line.StartsWith("700 0 =>")).Replace("700 0 =>", "700 0 1 =>")
                .Replace("int:0 byte:0 byte:0 byte:0 byte:0 int:0", "int:0 byte:0 byte:" + state + " string:Bob int:0 byte:0 ushort:0 byte:0 byte:0 byte:0 byte:0 int:0")
                + "\n" + lobby.First(line => line.StartsWith("700 182 string:Tester =>")).Replace("byte:0 string:\"\" ushort:0 short:0", "byte:" + state + " string:Bob ushort:0 short:0");
        }

        // Steps until Coupled's own details have come after the lobby's (they alone name the partner).
        internal static void UntilCoupled()
        {
            for (float end = Time.time + 5f; Time.time < end && DataShortcut.GetMyDetail().coupleName != "Bob"; ) Program.Run(0.1f);
        }

        /// <summary>The family screen shows the player's money; its list tab asks for the families'
        /// first page and the list screen shows the reply's rows.</summary>
        [Fact]
        public void Family_ShowsTheMoney_TheListTabListsTheFamilies()
        {
            InTheCommunity(log =>
            {
                FamilyView family = Press<FamilyView>("OnFamilyClick", "StateFamily");
                Assert.Equal("1000", Field<UILabel>(family, "m_GCash").text);
                family.SendMessage("OnFamilyListClick", true);
                Program.Run(0.5f);
                UIBaseDataView list = Field<List<UIBaseDataView>>(Object.FindObjectOfType<FamilyRankView>(), "m_DataView")[0];
                Assert.True(list.gameObject.activeSelf);
                Assert.Same(DataShortcut.M_StateRankData.GetStateRankDataCollection(StateRankData.RankSort.Total, StateRankData.RankListType.Family), list.DataCollection);
                Assert.Equal("Bob", DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, 0).M_PlayerName);
            },
                // result, page 0 of 1, no refresh, no own row, one row: id, name, master, level, members, limit, apply state, insignia
                Rule(Major.FAMILY_BASE, (int)FAMILY_BASE.FAMILY_GET_FAMILY_LIST_REQ, (int)FAMILY_BASE.FAMILY_GET_FAMILY_LIST_ACK,
                    "int:0 int:0 int:1 int:0 int:-1 int:1 int:12 string:Lilies string:Bob int:3 int:5 int:30 byte:0 byte:2"));
        }

        /// <summary>The family screen opens on its list tab; the my-family tab shows the own family's
        /// screen in place of the list, which asks for the family's details.</summary>
        [Fact]
        public void Family_TheMyFamilyTabShowsTheOwnFamily_AndAsksForIt()
        {
            InTheCommunity(log =>
            {
                FamilyView family = Press<FamilyView>("OnFamilyClick", "StateFamily");
                Assert.True(Field<GameObject>(family, "m_FamilyList").activeSelf);
                Field<UICheckbox>(family, "m_CheckBoxMyFamily").isChecked = true;
                Program.Run(0.2f);
                Assert.True(Field<GameObject>(family, "m_MyFamily").activeSelf);
                Assert.False(Field<GameObject>(family, "m_FamilyList").activeSelf);
                Assert.False(Field<UICheckbox>(family, "m_CheckBoxFamilyList").isChecked);
                Assert.Contains("[server] request " + (int)Major.FAMILY_BASE + " " + (int)FAMILY_BASE.FAMILY_BASE_INFO_REQ + " (", log());
            });
        }

        /// <summary>An engaged player's lovers screen asks whether the wedding room is made; with none
        /// it offers to start the wedding.</summary>
        [Fact]
        public void Marry_EngagedPlayer_IsOfferedToStartTheWedding()
        {
            InTheCommunity(log =>
            {
                UntilCoupled();
                MarryView marry = Press<MarryView>("OnMarryClick", "StateMarry");
                Assert.True(Field<GameObject>(marry, "m_StartButton").activeSelf);
                Assert.False(Field<GameObject>(marry, "m_JoinButton").activeSelf);
            }, Coupled(1),
                // result 0: max free level, no room made, level
                Rule(Major.MG_BASE, (int)MG_BASE.MG_CHECK_ROOM_REQ, (int)MG_BASE.MG_CHECK_ROOM_ACK, "int:0 byte:3 byte:0 byte:0"));
        }

        /// <summary>The baby hall asks for the baby; without one it offers the adoption.</summary>
        [Fact]
        public void Baby_TheHallOffersTheAdoptionWithoutABaby()
        {
            InTheCommunity(log =>
            {
                BabyHallView hall = Press<BabyHallView>("OnBabyClick", "StateBaby");
                Assert.True(Field<GameObject>(hall, "m_PanelBabyAdopt").activeSelf);
            },
                // who, no baby rows
                Answer(MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK, "byte:0 int:0"));
        }

        /// <summary>The garden asks for its slots, then for the flowers, and shows the counts.</summary>
        [Fact]
        public void Garden_AsksForTheSlotsThenTheFlowers_ShowsTheCounts()
        {
            InTheCommunity(log =>
            {
                GardenView garden = Press<GardenView>("OnStateGardenClick", "StateGarden");
                Assert.Equal("6", Field<UILabel>(garden, "m_SlotCount").text);
                Assert.Equal("0", Field<UILabel>(garden, "m_FlowerCount").text);
            },
                // result, slot count; then no flowers, the last part
                Rule(Major.XG_BASE, 43, 44, "int:0 ushort:6"),
                Rule(Major.XG_BASE, 47, 48, "int:0 byte:0"));
        }

        /// <summary>The super group screen asks for last week's team (none: it says so, its seats
        /// emptied); its own team button asks for the player's team and shows it.</summary>
        [Fact]
        public void SuperGroup_ShowsLastWeeksTeam_ThenTheOwnTeam()
        {
            Major group = Major.SUPER_GROUP_BASE;
            InTheCommunity(log =>
            {
                SuperGroupView view = Press<SuperGroupView>("OnSuperGroupClick", "StateSuperGroup");
                Assert.Equal(1f, Field<UISprite>(view, "m_NoHasLastWeekGroup").alpha);
                view.SendMessage("OnMyGroupClick");
                Program.Run(0.5f);
                Assert.Equal("Stars", Field<UILabel>(view, "m_MyGroupName").text);
                Assert.DoesNotContain("Exception", log());
            },
                // result, own team and last week's team (none), no mail tip
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_ACK, "int:0 int:-1 int:-1 byte:0"),
                // result, team 3 "Stars", master, one member (slot 1 "Ann": position, praise, richman, points),
                // the show state (flag "abc"), the times and the mail tip flag
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_SELF_INIT_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_SELF_INIT_ACK,
                    "int:0 int:3 string:Stars int:0 int:0 int:1 byte:1 int:0 string:Ann byte:1 byte:0 string:\"\" int:0 int:10 "
                    + "byte:0 string:abc byte:0 int:0 int:0 byte:0 string:\"\" int:0 int:0 string:\"\" byte:0"));
        }

        /// <summary>The own team's member takes her seat when her details come; once the curtain has
        /// opened, a click on her opens her detail pop-up, which asks for her team details.</summary>
        [Fact]
        public void SuperGroup_AClickOnASeatedRole_AsksForHerDetails()
        {
            Major group = Major.SUPER_GROUP_BASE;
            InTheCommunity(log =>
            {
                SuperGroupView view = Press<SuperGroupView>("OnSuperGroupClick", "StateSuperGroup");
                view.SendMessage("OnMyGroupClick");
                // the team's seats ask for Ann's details (user name "Ann")
                PanelScenesStartTests.Logged(log, "[server] request 700 182 (882) fields: 03-00-00-00-41-6E-6E");
                // Ann's details (the start's replies have answered the player's own)
                Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Ann"));
                // the seats take clicks once the curtain has opened
                for (float end = Time.time + 5f; Time.time < end && !Field<BoxCollider[]>(view, "m_BoxCollider")[0].enabled; ) Program.Run(0.1f);
                Program.Run(0.2f);
                // The detail pop-up, as its prefab holds it.
                Resources.Bundled["GroupDetail"] = EngineLoop.Prefab<SuperGroupDetailView>("GroupDetail").gameObject;
                try
                {
                    Field<RoleGroup[]>(view, "m_RoleGroups")[1].GetMainRole1().SendMessage("OnClick");
                    Program.Run(0.5f);
                }
                finally
                {
                    Resources.Bundled.Remove("GroupDetail");
                }
                Assert.Contains("[server] request 23000 20 (23020) fields: 05-00-00-00", log());
                Assert.DoesNotContain("Exception", log());
            },
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_ACK, "int:0 int:-1 int:-1 byte:0"),
                // team 3 "Stars" with Ann (user 5) in seat 1, as above
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_SELF_INIT_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_SELF_INIT_ACK,
                    "int:0 int:3 string:Stars int:0 int:0 int:1 byte:1 int:5 string:Ann byte:1 byte:0 string:\"\" int:0 int:10 "
                    + "byte:0 string:abc byte:0 int:0 int:0 byte:0 string:\"\" int:0 int:0 string:\"\" byte:0"));
        }

        /// <summary>The house favourites' entry asks for the host and rich week boards; its host button
        /// opens the ranking on the host board's first page, and the week tab asks for the week's rows.</summary>
        [Fact]
        public void HouseFavourites_EntryAsksForTheBoards_TheHostRankShowsItsFirstPage()
        {
            InTheCommunity(log =>
            {
                HouseFavouriteEntryView entry = Press<HouseFavouriteEntryView>("OnEntryHouseFavourite", "StateHouseFavouriteEntry");
                Assert.Equal(2, log().Split("[server] request 2000 40 ").Length - 1);
                entry.SendMessage("OnEntryHost");
                Assert.True(RunUntil("StateHouseFavouriteRank", 10f), "did not reach the ranking: " + Application.loadedLevelName);
                Program.Run(0.5f);
                HouseFavouriteRankView rank = Object.FindObjectOfType<HouseFavouriteRankView>();
                List<UIBaseDataView> boards = Field<List<UIBaseDataView>>(rank, "m_DataView");
                Assert.True(boards[2].gameObject.activeSelf);
                Assert.False(boards[0].gameObject.activeSelf);
                Assert.Equal("Ann", DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, 0).M_PlayerName);

                Field<List<UICheckbox>>(rank, "m_CheckBoxs")[3].isChecked = true;
                Program.Run(0.5f);
                Assert.True(boards[3].gameObject.activeSelf);
                Assert.Equal(3, log().Split("[server] request 2000 40 ").Length - 1);
            },
                // the host board (11), page 0 of 1, refresh time, no own rank, one row: name, vip,
                // member, level, head time, head frame, server
                Rule(Major.RK_BASE, 38, 39, "byte:11 int:0 int:1 int:0 int:-1 int:1 string:Ann byte:0 byte:0 ushort:3 string:\"\" int:0 int:1"));
        }

        /// <summary>In the wedding room 5 the friend picker asks for the player's friends, lists the
        /// reply's friends, and a row's invite invites that friend to the room.</summary>
        [Fact]
        public void WeddingFriendPicker_AsksForTheFriends_ListsThem_InvitesTheOneChosen()
        {
            // RM_INTO_ACK: result, a wedding room (type 1) "Hall", mode, master slot, map and song with their
            // flags, its 50 slot states, then the player: slot, ready, nickname, sex, level, server code,
            // user index, member and vip level, no worn items.
            string room = "int:0 byte:1 int:5 string:Hall byte:0 byte:0 int:0 byte:0 int:0 byte:0 byte:0 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 50)) + "byte:1 byte:0 byte:0 string:Tester byte:1 ushort:1 int:0 int:1001 byte:0 byte:0 byte:0";
            InTheCommunity(log =>
            {
                try
                {
                    StartTests.EnterWedding();
                    // The picker, a pop-up's prefab, as it opens.
                    WeddingFriendListView picker = EngineLoop.Place<WeddingFriendListView>();
                    Program.Run(0.5f);
                    UIDataView list = Field<UIDataView>(picker, "m_DataView");
                    SocialDataCollection friends = (SocialDataCollection)list.DataCollection;
                    Assert.Equal(new[] { "Ann", "Bob" }, new[] { friends.GetDataValueAt(0).nickName, friends.GetDataValueAt(1).nickName });
                    list.ItemClicked(0, 1, "invite");
                    Program.Run(0.5f);
                    // "Bob", room 5
                    Assert.Contains("[server] request 700 130 (830) fields: 03-00-00-00-42-6F-62-05-00-00-00", log());
                }
                finally
                {
                    DataShortcut.M_RoomData.Reset();
                    DataShortcut.M_WeddingData.Reset();
                }
            }, Rule(Major.RM_BASE, (int)RM_BASE.RM_INTO_REQ, (int)RM_BASE.RM_INTO_ACK, room),
                // count, then user index, nickname, head, head frame, sex, couple, vip, state (Bob offline)
                Answer(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, "int:2 int:42 string:Ann string:ann.png int:3 byte:0 byte:0 byte:2 byte:1 "
                    + "int:43 string:Bob string:bob.png int:3 byte:1 byte:0 byte:0 byte:0"));
        }
    }
}
