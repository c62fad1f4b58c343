using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using static Game.Tests.GroupScenesStartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The parts that the start's group scenes hold in their panels (the own family's screen, the baby's
    /// bag, the ring screen) and the textures that the first scene keeps (the super group's flags), each
    /// scene entered from the community and pressed as a player presses it.
    /// </summary>
    [Collection("Engine")]
    public class ScenePartsStartTests
    {
        // No reply's handler threw: the game keeps what they threw.
        static void NoneThrown()
        {
            Assert.Empty(Field<System.Collections.Generic.List<string>>(GameMainControl.instance, "m_ExceptionError"));
        }

        /// <summary>A player who joins a family at once sees it in the my-family panel (its name and notice
        /// from the family's info); as its master he changes the notice, and the panel shows the new one.</summary>
        [Fact]
        public void Family_TheMyFamilyPanelShowsTheJoinedFamily_ItsMasterChangesTheNotice()
        {
            Major family = Major.FAMILY_BASE;
            InTheCommunity(log =>
            {
                FamilyView view = Press<FamilyView>("OnFamilyClick", "StateFamily");
                Object.FindObjectOfType<FamilyRankView>().SendMessage("OnQuickEnterFamily");
                Program.Run(0.5f);
                view.SendMessage("OnMyFamilyClick", true);
                Program.Run(0.5f);
                MyFamilyView mine = Object.FindObjectOfType<MyFamilyView>();
                Assert.Equal("Roses", Field<UILabel>(mine, "m_FamilyName").text);
                Assert.Equal("Hello", Field<UILabel>(mine, "m_Notice").text);
                Assert.True(Field<GameObject>(mine, "m_ChangeNotice").activeSelf);

                // The notice dialog, a pop-up's prefab, as it opens.
                FamilyNoticeView notice = EngineLoop.Place<FamilyNoticeView>();
                Field<UIInput>(notice, "m_NoticeText").text = "Welcome";
                notice.SendMessage("OnChangeNotice");
                Program.Run(0.5f);
                Assert.Equal("Welcome", Field<UILabel>(mine, "m_Notice").text);
                NoneThrown();
            },
                // joined (not refused) "Roses": family 7, level 2
                Rule(family, (int)FAMILY_BASE.FAMILY_QUICK_APPLY_REQ, (int)FAMILY_BASE.FAMILY_QUICK_APPLY_ACK, "int:0 byte:0 string:Roses int:7 int:2"),
                // family 7 "Roses", notice, rank, master (the player), exp, members, limit, no transfer, insignia, apply state, level, max exp
                Rule(family, (int)FAMILY_BASE.FAMILY_BASE_INFO_REQ, (int)FAMILY_BASE.FAMILY_BASE_INFO_ACK,
                    "int:0 int:7 string:Roses string:Hello int:3 int:1001 string:Tester int:50 int:2 int:30 int:0 int:0 byte:4 byte:0 int:2 int:100"),
                Rule(family, (int)FAMILY_BASE.FAMILY_ALTER_NOTICE_REQ, (int)FAMILY_BASE.FAMILY_ALTER_NOTICE_ACK, "int:0 string:Welcome"));
        }

        /// <summary>The baby hall's bag button shows the bag panel, whose bag asks for the baby's items and
        /// keeps the reply's; its back button hides it.</summary>
        [Fact]
        public void Baby_TheBagPanelAsksForTheBabysItems()
        {
            int baby = (int)Major.BABY_BASE;
            InTheCommunity(log =>
            {
                BabyHallView hall = Press<BabyHallView>("OnBabyClick", "StateBaby");
                hall.SendMessage("OnBabyPackageClick");
                Program.Run(0.5f);
                Assert.True(Object.FindObjectOfType<BabyBagView>().gameObject.activeInHierarchy);
                Assert.Contains(217001, DataShortcut.M_BagData.GetBabyBagItems());
                hall.SendMessage("OnPackageBackClick");
                Assert.Null(Object.FindObjectOfType<BabyBagView>());
                NoneThrown();
                Assert.DoesNotContain("Exception", log());
            },
                // who, no baby rows
                baby + " 0 => " + baby + " 1 byte:0 int:0",
                // count, then item code (the start's baby bib), times, equipped
                Rule(Major.BABY_BASE, (int)BABY_CLI_SRV_CODE.BABY_PACKAGE_REQ, (int)BABY_CLI_SRV_CODE.BABY_PACKAGE_REQ + 1, "int:1 int:217001 int:0 byte:1"));
        }

        /// <summary>A married player's ring button shows the ring panel with the next ring's price from the
        /// start's ring table; its upgrade button asks for the upgrade.</summary>
        [Fact]
        public void Marry_TheRingPanelShowsTheNextRingsPrice_AndAsksForTheUpgrade()
        {
            InTheCommunity(log =>
            {
                UntilCoupled();
                MarryView marry = Press<MarryView>("OnMarryClick", "StateMarry");
                marry.SendMessage("ShowUpdateRingButtonClicked");
                Program.Run(0.5f);
                WeddingRingView ring = Object.FindObjectOfType<WeddingRingView>();
                Assert.Equal("100", Field<UILabel>(ring, "m_lblUpdateRingNeedPrice").text);
                ring.SendMessage("OnUpdateRingButtonClicked");
                Program.Run(0.5f);
                Assert.Contains("[server] request 3000 " + (int)MG_BASE.MG_CHANGERING_REQ + " ", log());
                NoneThrown();
            }, Coupled(2));
        }

        /// <summary>The super group's menu reply (no team of last week) shows the first built-in flag that
        /// the first scene keeps; a team created (the create dialog, a pop-up's prefab) shows it as its flag.</summary>
        [Fact]
        public void SuperGroup_ShowsTheBuiltInFlag_ForLastWeeksAndACreatedTeam()
        {
            Major group = Major.SUPER_GROUP_BASE;
            InTheCommunity(log =>
            {
                SuperGroupView view = Press<SuperGroupView>("OnSuperGroupClick", "StateSuperGroup");
                Texture flag = SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[0];
                Assert.Same(flag, Field<UIPhoto>(Field<SuperTeamFlagPhoto>(view, "m_LastWeekFlagPhoto"), "m_GroupPhoto").mainTexture);

                SuperGroupCreateView create = EngineLoop.Place<SuperGroupCreateView>();
                Field<UIInput>(create, "m_CreateName").text = "Stars";
                create.SendMessage("OnCreateGroupClick");
                Program.Run(0.5f);
                Assert.Equal("Stars", Field<UILabel>(view, "m_MyGroupName").text);
                Assert.Same(flag, Field<UIPhoto>(Field<SuperTeamFlagPhoto>(view, "m_TeamFlagPhoto"), "m_GroupPhoto").mainTexture);
                NoneThrown();
                Assert.DoesNotContain("Exception", log());
            },
                // result, own team and last week's team (none), no mail tip
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_INIT_ACK, "int:0 int:-1 int:-1 byte:0"),
                // result, "Stars", team 3, slot 0, edit flag, match time, team and match state, the times and tips
                Rule(group, (int)SUPER_GROUP_BASE.SUPER_GROUP_CREATE_REQ, (int)SUPER_GROUP_BASE.SUPER_GROUP_CREATE_ACK,
                    "int:0 string:Stars int:3 byte:0 int:0 int:0 byte:0 byte:0 int:0 int:0 string:\"\""));
        }
    }
}
