/*
 * Drives the groups part's screens end to end against a local server stream. Each test places a
 * view, either directly, through WithView, or through the community start. It then reads the
 * request the view writes with Expect, feeds a canned reply through Reply, and checks the widgets
 * and the shared DataShortcut stores. WithView, Family, ReplyBaseInfo and Member are also used by
 * the family-task and wedding tests. Requests must be expected in the order the views send them,
 * because Expect reads the stream in sequence. Shared stores and GlobalManager entries that a test
 * changes are reset or restored in finally blocks, and the Engine collection keeps these tests
 * from running side by side.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The groups part's jobs (family, super group, wedding, lovers, house, baby, garden) as the
    /// program joins them: the controllers made by GameMainControl, the view placed as its scene
    /// places it, the request read off a local server socket, the reply handed to
    /// GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class GroupsJobsTests
    {
        /// <summary>Runs the job on a placed view (setup gives what its scene holds) with the server connected; the view goes after.</summary>
        internal static void WithView<TView>(System.Action<NetworkStream> before, System.Action<NetworkStream, TView> run,
            System.Action<TView> setup = null) where TView : MonoBehaviour
        {
            // The whole job runs inside WithServer, so the view is placed only once the stream
            // exists, and any request it sends on start can be read by run.
            WithServer(stream =>
            {
                // before is optional; the family and wedding helpers use it to fill the shared
                // data the view reads when placed, while null goes straight to placing.
                if (before != null)
                {
                    before(stream);
                }
                // Placing comes after before, so data set there is already present when the view
                // first looks. setup, when given, goes through Place's overload to fill widgets
                // its scene would provide, such as the slider foreground the family task helper
                // supplies.
                TView view = setup == null ? EngineLoop.Place<TView>() : EngineLoop.Place<TView>(setup);
                try
                {
                    run(stream, view);
                }
                finally
                {
                    // Destroyed in finally so that a failed assertion still removes the view, and
                    // the next test in the Engine collection does not find it left in the scene.
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// A request's code on the wire is the major base plus the minor value, so Expect is given
        /// this sum; Group and Marry build their codes the same way.
        /// </summary>
        internal static int Family(FAMILY_BASE minor)
        {
            return (int)Major.FAMILY_BASE + (int)minor;
        }

        /// <summary>
        /// Reads a private label through Field, so a check can name the view's field as it stands.
        /// </summary>
        static string Text(object view, string name)
        {
            return Field<UILabel>(view, name).text;
        }

        #region Family

        /// <summary>familyID, name, notice, rank, master, exp, members, limit, transfer, insignia ...</summary>
        internal static void ReplyBaseInfo(int familyID, int masterIndex, string masterName)
        {
            // The leading 0 is the result. Member count 2 and limit 30 are what the manager screen
            // shows as 2/30. "Hello" is the notice shown by MyFamilyView, the notice editor and
            // the rank apply dialog.
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_BASE_INFO_ACK, 0, familyID, "Roses", "Hello", 3, masterIndex, masterName, 50,
                2, 30, 0, 0, (byte)4, (byte)0, 2, 100);
        }

        internal static object[] Member(int userIndex, string nickName, byte duty)
        {
            // Exp 10 sits below level 1's threshold, so the member reads as level 1; duty is
            // passed through as given, and JoinFamilySeven uses it to set Ann, Bob and Cid apart.
            return new object[] { (byte)0, (byte)0, (byte)1, userIndex, nickName, 10, duty, 5, 1, (byte)1, 0 };
        }

        [Fact]
        public void FamilyScreenTurnsToMyFamilyWhenOneIsCreated()
        {
            // InTheCommunity drives the real start path; the Rule passed last makes the scripted
            // server answer the create request with family 7.
            StartTests.InTheCommunity(log =>
            {
                // Press opens the family screen the way its button does; before any family exists,
                // the invite button shows.
                FamilyView view = GroupScenesStartTests.Press<FamilyView>("OnFamilyClick", "StateFamily");
                Assert.True(Field<GameObject>(view, "m_MyInviteBtn").activeSelf);

                // The create panel sends the name and insignia; the reply makes the player a member.
                FamilyCreateView create = EngineLoop.Place<FamilyCreateView>();
                Field<UIInput>(create, "m_Input").text = "Roses";
                // Click calls the private handler, which sends the typed name and the insignia.
                Click(create, "OnCreateClick");
                // Half a second of frames passes, so the scripted reply arrives and is handled
                // before the checks.
                Program.Run(0.5f);
                // Family ID 7 comes from the int:7 in the rule's reply.
                Assert.Equal(7, DataShortcut.GetMyDetail().GetFamilyID());
                // The same screen switches to the my-family button and checkbox without being
                // reopened.
                Assert.True(Field<GameObject>(view, "m_MyFamilyBtn").activeSelf);
                Assert.True(Field<UICheckbox>(view, "m_CheckBoxMyFamily").isChecked);
            },
                // result, family 7 "Roses", level 1, cost 500
                StartTests.Rule(Major.FAMILY_BASE, (int)FAMILY_BASE.FAMILY_CREATE_REQ, (int)FAMILY_BASE.FAMILY_CREATE_ACK, "int:0 int:7 string:Roses int:1 int:500"));
        }

        [Fact]
        public void CreatePanelRefusesANameWithAStarWithoutAsking()
        {
            // No before step is given, since the create panel reads no prior data.
            WithView<FamilyCreateView>(null, (stream, view) =>
            {
                // A name with a star is refused locally, so this click sends nothing and the
                // single Expect below meets the second click's request.
                Field<UIInput>(view, "m_Input").text = "Ro*ses";
                Click(view, "OnCreateClick");
                Field<UIInput>(view, "m_Input").text = "Roses";
                Click(view, "OnCreateClick");
                // The first request on the wire is the second, clean name.
                Message request = Expect(stream, Family(FAMILY_BASE.FAMILY_CREATE_REQ));
                string name = null;
                request.Pop(ref name);
                Assert.Equal("Roses", name);
            });
        }

        [Fact]
        public void MyFamilyScreenAsksForBaseInfoThenMembersAndShowsThem()
        {
            // Setting family 7 before placing makes the view's first request the base info of that
            // family.
            WithView<MyFamilyView>(stream => DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2), (stream, view) =>
            {
                int familyID = 0;
                Expect(stream, Family(FAMILY_BASE.FAMILY_BASE_INFO_REQ)).Pop(ref familyID);
                Assert.Equal(7, familyID);

                // Only after the base info reply does the view ask for the member list and then
                // the sign state; the two Expect calls check that order.
                ReplyBaseInfo(7, 1, "Ann");
                Assert.Equal("Roses", Text(view, "m_FamilyName"));
                Assert.Equal("Ann", Text(view, "m_MasterName"));
                Assert.Equal("Hello", Text(view, "m_Notice"));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_SIGN_STATE_REQ));

                // The leading values are result, family and row count; the count matches the
                // Member rows appended, 1 here and 3 in JoinFamilySeven.
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 7, 1 }, Member(1, "Ann", 1)));
                FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(7);
                // Same checks that the view shows the very collection kept for family 7, not an
                // equal one.
                Assert.Same(members, Field<UIDataView>(view, "m_DataView").DataCollection);
                Assert.Equal("Ann", members.GetDataValueAt(0).M_NickName);
                // 10 exp is below level 1's 100 in the start's level table
                Assert.Equal(1, members.GetDataValueAt(0).M_UserLevel);

                // signed flag, pending applications
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_SIGN_STATE_ACK, 0, (byte)1, 2);
                // Signed flag 1 makes the signed label visible.
                Assert.Equal(1f, Field<UILabel>(view, "m_Signed").alpha);
                // Two pending applications light the red apply sprite.
                Assert.Equal(1f, Field<UISprite>(view, "m_SpriteApplyRed").alpha);
            });
        }

        [Fact]
        public void FamilyDetailAsksOnceForTheMembersOfTheRankedFamily()
        {
            WithServer(stream =>
            {
                // The player is left in no family, so the family shown can only come from the rank
                // row.
                DataShortcut.GetMyDetail().ClearFamilyInfo();
                // The family rank list is emptied so the reply's single row lands at index 0, the
                // index the create event picks.
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                    31, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);
                // The create event is raised before placing, so the view opens on row 0.
                Trigger(GameEvent.FAMILYDETAIL_VIEW_CREATE, 0);
                FamilyDetailView view = EngineLoop.Place<FamilyDetailView>();
                try
                {
                    // The family's name, not its master's.
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    // The member count 5 and limit 30 come from the rank row; the 5/30 goes into
                    // the label's param, not its text.
                    Assert.Equal("5", Text(view, "m_Num"));
                    Assert.Equal("5/30", Field<UILabel>(view, "m_Num1").param);
                    int familyID = 0;
                    // Opening the detail sends a member list request for family 31, the ranked
                    // row's ID.
                    Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);

                    // These rows are filed under family 31, apart from any family of the player.
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 31, 1 }, Member(4, "Dan", 1)));
                    FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(31);
                    Assert.Same(members, Field<UIDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal("Dan", members.GetDataValueAt(0).M_NickName);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void InviteNoticeFillsTheInvitePopupAndItsButtonAppliesToThatFamily()
        {
            WithServer(stream =>
            {
                // familyID, name, rank, inviter index, inviter, level, members, limit, insignia
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_INVITE_NOTICE, 44, "Roses", 3, 9, "Ann", 2, 5, 30, (byte)1);
                // The popup is placed after the notice arrived, so it reads the stored invitation.
                FamilyInviteView view = EngineLoop.Place<FamilyInviteView>();
                try
                {
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    // Its button applies to the inviting family, whose ID 44 came in the notice.
                    Click(view, "OnInviteClick");
                    int familyID = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_APPLY_REQ)).Pop(ref familyID);
                    Assert.Equal(44, familyID);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>The player leads family 7 with Ann (master), Bob and Cid as members.</summary>
        static void JoinFamilySeven()
        {
            // SetFamilyInfo makes family 7 the player's; the base info and member replies then
            // fill the family store without any view having asked.
            DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
            ReplyBaseInfo(7, 1, "Ann");
            // Three rows: Ann with index 1, Bob with index 2 and Cid with index 3, each with a
            // different duty value.
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 7, 3 },
                Member(1, "Ann", 1), Member(2, "Bob", 20), Member(3, "Cid", 50)));
        }

        [Fact]
        public void ManagerScreenListsTheMembersAndPromotesTheClickedOne()
        {
            WithServer(stream =>
            {
                JoinFamilySeven();
                MyFamilyManagerView view = EngineLoop.Place<MyFamilyManagerView>();
                try
                {
                    // The count comes from the base info's 2 and 30, not from the three member
                    // rows.
                    Assert.Equal("2/30", Text(view, "m_MemberCount"));
                    // The manager collection is built from the member rows, and the view shows
                    // this same instance.
                    FamilyUserColletion managed = DataShortcut.M_FamilyData.GetManagerColletion();
                    Assert.Same(managed, Field<UIDataView>(view, "m_DataView").DataCollection);
                    string first = managed.GetDataValueAt(0).M_NickName;

                    // Row 0's Promote action sends that member's user index.
                    Click(view, "OnItemClick", 0, 0, "Promote");
                    int userIndex = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_PROMOTED_TO_MANAGER_REQ)).Pop(ref userIndex);
                    // The test does not fix the order of Bob and Cid, so the expected index
                    // follows whichever name came first; Ann's index 1 would fail either way.
                    Assert.Equal(first == "Bob" ? 2 : 3, userIndex);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void RankApplyDialogShowsTheFamilysNoticeAndAppliesToIt()
        {
            WithServer(stream =>
            {
                // Emptying the family rank list puts the reply's row at index 0 for the create
                // event.
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                    31, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);
                Trigger(GameEvent.FAMILYRANKAPPLY_VIEW_CREATE, 0);
                FamilyRankApplyView view = EngineLoop.Place<FamilyRankApplyView>();
                try
                {
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    int familyID = 0;
                    // The dialog asks for the ranked family's base info to get its notice.
                    Expect(stream, Family(FAMILY_BASE.FAMILY_BASE_INFO_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);
                    // Answering for family 31 fills the notice "Hello" into the content label.
                    ReplyBaseInfo(31, 1, "Ann");
                    Assert.Equal("Hello", Text(view, "m_Content"));

                    Click(view, "OnInviteClick");
                    // The apply request carries the same family 31.
                    Expect(stream, Family(FAMILY_BASE.FAMILY_APPLY_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);

                    // result, sent to the family (1), not joined yet: the row shows it applied.
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_ACK, 0, (byte)1, (byte)0);
                    // The apply reply updates rank row 0, so it reads as applied and can no longer
                    // be applied to.
                    RankInfo row = DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, 0);
                    Assert.True(row.M_AlreadyApply);
                    Assert.False(row.M_CanApply);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void MedalChangeIsSentOnConfirmAndTheReplyShowsTheNewMedal()
        {
            WithServer(stream =>
            {
                JoinFamilySeven();
                // MyFamilyView is placed first so the test can see its icon change after the medal
                // reply.
                MyFamilyView family = EngineLoop.Place<MyFamilyView>();
                FamilyChangeMedalView view = EngineLoop.Place<FamilyChangeMedalView>();
                try
                {
                    // The selected medal is written straight into the private field; it must be a
                    // byte, since reflection does not convert the boxed value.
                    typeof(FamilyChangeMedalView).GetField("m_SelectIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, (byte)2);
                    Click(view, "OnChangeMedalClick");
                    // The change waits for the confirm notice, and only accepting it sends the
                    // request.
                    ConfirmNotice();
                    byte medal = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_ALTER_MEDAL_REQ)).Pop(ref medal);
                    Assert.Equal(2, medal);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_MEDAL_ACK, 0, (byte)2);
                    // The reply's medal 2 is stored for family 7, and the family screen's icon
                    // sprite is the one the store derives from it.
                    Assert.Equal(2, DataShortcut.M_FamilyData.GetFamilyMedal(7));
                    Assert.Equal(DataShortcut.M_FamilyData.GetFamilyIcon(7), Field<UISprite>(family, "m_Icon").spriteName);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(family.gameObject);
                }
            });
        }

        [Fact]
        public void NoticeEditorShowsTheNoticeAndSendsOnlyOneWithoutAStar()
        {
            WithServer(stream =>
            {
                JoinFamilySeven();
                FamilyNoticeView view = EngineLoop.Place<FamilyNoticeView>();
                try
                {
                    // The editor opens on the notice "Hello" from ReplyBaseInfo.
                    UIInput input = Field<UIInput>(view, "m_NoticeText");
                    Assert.Equal("Hello", input.text);
                    // A notice with a star is refused without a request, so the single Expect
                    // below reads the second one.
                    input.text = "No *";
                    Click(view, "OnChangeNotice");
                    input.text = "Welcome";
                    Click(view, "OnChangeNotice");
                    string notice = null;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_ALTER_NOTICE_REQ)).Pop(ref notice);
                    Assert.Equal("Welcome", notice);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_NOTICE_ACK, 0, "Welcome");
                    // The reply writes the new notice into the family store.
                    Assert.Equal("Welcome", DataShortcut.M_FamilyData.GetFamilyNotice(7));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DiamondDonationSendsTheTypedAmountAndTheReplyRaisesTheFamilyExp()
        {
            WithServer(stream =>
            {
                JoinFamilySeven();
                FamilyContributionView view = EngineLoop.Place<FamilyContributionView>();
                try
                {
                    // The gold tab's 1000 tier is checked before the player turns to diamonds.
                    UICheckbox tier = new GameObject("Gold1").AddComponent<UICheckbox>();
                    tier.SetState(true);
                    SetField(view, "m_GoldCheckBox", new[] { tier });
                    // OnCheckBox(true) lets the view take the checked tier; OnDiamondTweenFinish
                    // then turns it to the diamond tab.
                    Click(view, "OnCheckBox", true);
                    Click(view, "OnDiamondTweenFinish");
                    Field<UIInput>(view, "m_DiamondInput").text = "30";
                    Click(view, "OnConfirmClick");
                    byte type = 0;
                    int num = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_DONATE_REQ)).Pop(ref type).Pop(ref num);
                    // Type 1 is the diamond donation, and the amount is the typed 30.
                    Assert.Equal(1, type);
                    Assert.Equal(30, num);

                    // result, type, num, contribution, exp, max exp, level
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_DONATE_ACK, 0, (byte)1, 30, 30, 80, 100, 2);
                    // The reply's exp 80 and max exp 100 read back as 80/100.
                    Assert.Equal("80/100", DataShortcut.M_FamilyData.GetFamilyExp(7));

                    // Back on the gold tab, the checked tier is sent, not the diamonds typed.
                    Click(view, "OnGoldTweenFinish");
                    Click(view, "OnConfirmClick");
                    Expect(stream, Family(FAMILY_BASE.FAMILY_DONATE_REQ)).Pop(ref type).Pop(ref num);
                    // Gold is type 0, and the amount is the checked tier's 1000, not the 30 typed
                    // earlier.
                    Assert.Equal(0, type);
                    Assert.Equal(1000, num);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        #endregion

        #region Super group

        static int Group(int minor)
        {
            // Minor codes are taken as int, so callers cast their enum value themselves.
            return (int)Major.SUPER_GROUP_BASE + minor;
        }

        /// <summary>
        /// The player's own team 3 "Stars", led by the player (index 0), with one member; then the
        /// show state with the flag "abc", the times and the mail tip flag.
        /// </summary>
        static void ReplySelfInit()
        {
            Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELF_INIT_ACK, 0, 3, "Stars", 0, 0, 1,
                (byte)1, 0, "Ann", (byte)1, (byte)0, "", 0, 10,
                (byte)0, "abc", (byte)0, 0, 0, (byte)0, "",
                0, 0, "", (byte)0);
        }

        [Fact]
        public void CreateTeamPopupSendsTheNameAndTheReplyMakesTheTeam()
        {
            WithView<SuperGroupCreateView>(null, (stream, view) =>
            {
                Field<UIInput>(view, "m_CreateName").text = "Stars";
                Click(view, "OnCreateGroupClick");
                string name = null;
                Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_CREATE_REQ)).Pop(ref name);
                // The create request carries the typed name as its string.
                Assert.Equal("Stars", name);

                // name, id, slot, edit flag, match time, team state, match state, then the times
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CREATE_ACK, 0, "Stars", 3, (byte)1, 0, 0, (byte)0, (byte)0, 0, 0, "");
                // The reply's ID 3 and name become the player's own team.
                Assert.Equal(3, DataShortcut.M_SuperGroupData.GetMyGroupID());
                Assert.Equal("Stars", DataShortcut.M_SuperGroupData.GetMyGroupName());
            });
        }

        [Fact]
        public void TeamInfoAsksTheLeaderForApplicantsAndTheApplyListRejectsOne()
        {
            WithServer(stream =>
            {
                // The self-init reply makes the player leader of team 3, so placing the info view
                // sends an applicant list request.
                ReplySelfInit();
                SuperGroupInfoView info = EngineLoop.Place<SuperGroupInfoView>();
                SuperGroupApplyView view = null;
                try
                {
                    Assert.Same(DataShortcut.M_SuperGroupData.GetGroupData(), Field<UIDataView>(info, "m_DataView").DataCollection);
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_APPLY_LIST_REQ));
                    // The apply view is placed before the list reply, so it shows the applicants
                    // as they arrive.
                    view = EngineLoop.Place<SuperGroupApplyView>();
                    // count, then name, index, level, fashion value
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_LIST_ACK, 0, 1, "Bob", 9, 3, 100);
                    Assert.Same(DataShortcut.M_SuperGroupData.GetApplyData(), Field<UIDataView>(view, "m_DataView").DataCollection);
                    // With one applicant, the remove-all button is enabled.
                    Assert.True(Field<UIChangeButton>(view, "m_RemoveAll").isEnabled);

                    Click(view, "OnItemSelect", 0, 0, "Delete");
                    // oper starts at 9, so the check below proves the popped byte was written.
                    byte oper = 9;
                    int userIndex = 0;
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_APPLY_OPER_REQ)).Pop(ref oper).Pop(ref userIndex);
                    // Delete sends operation 1 with Bob's index 9.
                    Assert.Equal(1, oper);
                    Assert.Equal(9, userIndex);

                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_OPER_ACK, 0, (byte)1, 9);
                    // Once the reply removes Bob, the list is empty and remove-all is disabled.
                    Assert.False(Field<UIChangeButton>(view, "m_RemoveAll").isEnabled);
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    Object.DestroyImmediate(info.gameObject);
                }
            });
        }

        [Fact]
        public void MemberDetailAsksForTheMembersTeamDetailAndShowsItsPraise()
        {
            WithServer(stream =>
            {
                UserDetail member = new UserDetail();
                member.userIndex = 5;
                member.province = "Here";
                member.city = "Here";
                // The member is handed over through the create event before placing, so the view
                // asks for user 5's detail when it opens.
                Trigger(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE, member);
                GameObject popups = new GameObject("popups");
                // A node tagged PopupNode is put in the scene for the view, and it is destroyed in
                // finally.
                popups.tag = "PopupNode";
                SuperGroupDetailView view = EngineLoop.Place<SuperGroupDetailView>();
                try
                {
                    int userIndex = 0;
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_USERDETAIL_REQ)).Pop(ref userIndex);
                    Assert.Equal(5, userIndex);
                    // user, team, then name, cloth group, charisma (the praise shown), daily,
                    // weekly, flag, channel, free praise, vip state
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_ADMIN_LIST_ACK, 0, 5, 3, "Stars", 0, 42, 0, 0, 0, "", 2, (byte)0);
                    // The charisma value 42 is what the praise label shows.
                    Assert.Equal("42", Text(view, "m_PraiseValue"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(popups);
                }
            });
        }

        /// <summary>A member of a browsed team offline for two whole days reads as out for days.</summary>
        [Fact]
        public void TeamMemberOfflineForTwoWholeDaysReadsAsOutForDays()
        {
            SuperGroupData data = DataShortcut.M_SuperGroupData;
            try
            {
                data.InitSelectGroupInfo(5, "Moon", 0, 11);
                // The last argument is 2 * 24 * 3600 = 172800 seconds offline, two whole days,
                // which M_Time turns into the language's days-out text.
                data.AddSelectUserInfo(0, "Ann", 11, 0, "", 0, 2 * 24 * 3600);
                Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEDAYSOUT],
                    data.GetSelectGroup().GetUserInfoByUserIndex(11).M_Time);
            }
            finally
            {
                // Reset clears the shared team data so later tests start empty.
                data.Reset();
            }
        }

        /// <summary>A member whose detail was shown before the team's list came is counted once and
        /// holds its own slot.</summary>
        [Fact]
        public void MemberShownBeforeTheTeamListIsCountedOnceInItsSlot()
        {
            StartSession();
            SuperGroupData data = DataShortcut.M_SuperGroupData;
            try
            {
                // User 12's detail is stored before the team is initialised.
                data.SetSelectUserInfo(5, 12, 0, 42, 0, 0, 0, "", 0);
                data.InitSelectGroupInfo(5, "Moon", 0, 11);
                // Initialising the team does not count that early detail as a member.
                Assert.Empty(data.GetSelectUserIndexs());
                data.AddSelectUserInfo(0, "Ann", 11);
                data.AddSelectUserInfo(1, "Bob", 12);
                // Adding Ann and Bob gives two indexes, not three, and Bob holds slot 1.
                Assert.Equal(2, data.GetSelectUserIndexs().Count);
                Assert.Equal("Bob", data.GetMyUserInfo(1).M_NickName);
            }
            finally
            {
                data.Reset();
            }
        }

        #endregion

        #region Marriage and wedding

        [Fact]
        public void ProposalThatArrivesIsAcceptedThroughTheNotice()
        {
            WithServer(stream =>
            {
                // result 0: the named player proposes and waits for the answer
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MARRY_REQUESTER_GET_ACK, 0, "Bob");
                // Accepting the notice sends the answer with the proposer's name and accept flag
                // 1.
                ConfirmNotice();
                string nickName = null;
                byte accept = 0;
                Expect(stream, (int)Major.MG_BASE + (int)MG_BASE.MG_MRGACP_REQ).Pop(ref nickName).Pop(ref accept);
                Assert.Equal("Bob", nickName);
                Assert.Equal(1, accept);
            });
        }

        [Fact]
        public void AnniversaryRecordAsksForTheFirstPageAndListsItsRows()
        {
            WithView<WeddingCommemorativeView>(null, (stream, view) =>
            {
                int page = -1;
                // The record request code is taken as one below its ack code. page starts at -1,
                // so the check shows that the first page asked for, 0, was really popped.
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_CHECK_RECORD_ACK - 1).Pop(ref page);
                Assert.Equal(0, page);
                // result, pages, page, groom, bride, rows, then date and index
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_CHECK_RECORD_ACK, 0, 1, 0, "Ann", "Bob", 1, "2026-01-01", 3);
                CommemorativeModel rows = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();
                // The rows are kept in the wedding commemorative store, and the view's list shows
                // that same collection.
                Assert.Same(rows, Field<UIDataView>(view, "m_dataview").DataCollection);
                Assert.Equal("2026-01-01", rows.GetDataValueAt(0).m_WeddingDate);
                Assert.Equal("Ann", rows.GetDataValueAt(0).m_MasterName);
            });
        }

        [Fact]
        public void RingScreenShowsTheNextRingsPriceAndAsksForTheUpgrade()
        {
            // The start's ring table: the first ring's upgrade costs 100 gold.
            WithView<WeddingRingView>(null, (stream, view) =>
            {
                Assert.Equal("100", Text(view, "m_lblUpdateRingNeedPrice"));
                Assert.True(Field<GameObject>(view, "m_GlodIcon").activeSelf);
                Assert.True(Field<UIChangeButton>(view, "m_UpgradeButton").isEnabled);
                // With the upgrade button enabled, the click sends the ring change request.
                Click(view, "OnUpdateRingButtonClicked");
                Expect(stream, (int)Major.MG_BASE + (int)MG_BASE.MG_CHANGERING_REQ);
            });
        }

        [Fact]
        public void WeddingShopShowsTheMoneyAndUsesAnOwnedScene()
        {
            WithServer(stream =>
            {
                DataShortcut.GetMyDetail().SetGoldCash(120);
                // setup gives the shop list object a panel, a resource grid and grid contents
                // before the view starts.
                WeddingShopView view = EngineLoop.Place<WeddingShopView>(v =>
                {
                    GameObject list = Field<GameObject>(v, "objShopList");
                    list.AddComponent<UIPanel>();
                    list.AddComponent<UIResourceGrid>();
                    list.AddComponent<GridIntContents>();
                });
                try
                {
                    // Placing the wedding shop sets the shop type to Marry.
                    Assert.Equal(ShopType.Marry, DataShortcut.M_ShopData.M_ShopType);
                    // The gold label shows the 120 set before placing.
                    Assert.Equal("120", Text(view, "m_LabelGold"));
                    // The start's rose is used through its marry shop product.
                    Trigger(GameEvent.WEDDING_SHOPLISTUSE_CLICK, 202001);
                    // Pop<int> reads the request's first int, the product ID.
                    Assert.Equal(302001, Pop<int>(Expect(stream, (int)Major.MARRY_SYS_BASE + (int)MARRY_SYS_BASE.MR_USEITEM_REQ)));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>The wedding shop dresses a man in the global table's bridegroom set and a woman in the bride's.</summary>
        [Fact]
        public void TheWeddingSetOfAManIsTheBridegroomsAndOfAWomanTheBrides()
        {
            StartSession();
            // The current Bride and Bridegroom entries are saved so that finally can put them
            // back.
            GlobalManager.GlobalData bride = GlobalManager.instance["Bride"];
            GlobalManager.GlobalData groom = GlobalManager.instance["Bridegroom"];
            // the start's red coat for the bride and its second coat for the bridegroom
            GlobalManager.instance.AddInformation("Bride", new GlobalManager.GlobalData { key = "Bride", value = "201001" });
            GlobalManager.instance.AddInformation("Bridegroom", new GlobalManager.GlobalData { key = "Bridegroom", value = "201002" });
            try
            {
                AvatarInfo man = new AvatarInfo();
                man.Init(Gender.Male);
                // The wedding change replaces the equipped items with the gender's set from the
                // global table.
                man.MotifyRoleInfoWhenWedding();
                Assert.Equal(new List<int> { 201002 }, man.GetEquipItems());

                AvatarInfo woman = new AvatarInfo();
                woman.Init(Gender.Female);
                woman.MotifyRoleInfoWhenWedding();
                Assert.Equal(new List<int> { 201001 }, woman.GetEquipItems());
            }
            finally
            {
                // Both keys are removed first; an entry that was null before is not added back, so
                // it stays absent.
                GlobalManager.instance.Remove("Bride");
                GlobalManager.instance.Remove("Bridegroom");
                if (bride != null)
                {
                    GlobalManager.instance.AddInformation("Bride", bride);
                }
                if (groom != null)
                {
                    GlobalManager.instance.AddInformation("Bridegroom", groom);
                }
            }
        }

        #endregion

        #region Baby

        /// <summary>A baby girl's plain face is of her own face material (400002), as her happy face is.</summary>
        [Fact]
        public void ABabyGirlsPlainFaceIsOfHerOwnFaceMaterial()
        {
            // A plain lookup with no server or scene.
            Assert.Equal("400002_girl_face_01", AvatarUtil.GetNormalTexNameByGender(Gender.Female, true));
        }

        [Fact]
        public void BabyBagAsksForTheBabysItemsAndKeepsThem()
        {
            WithView<BabyBagView>(null, (stream, view) =>
            {
                // Placing the bag asks for the baby's package.
                Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_PACKAGE_REQ);
                // count, then item code (the start's baby bib), times, equipped
                Reply(MESSAGE_PROTOCOL.MSG_HOI_BABY_PACKAGE_ACK, 1, 217001, 0, (byte)1);
                // The item from the reply is kept among the bag data's baby items.
                Assert.Contains(217001, DataShortcut.M_BagData.GetBabyBagItems());
            });
        }

        [Fact]
        public void AnAdoptedBabyIsStoredSoTheHallShowsItAndItsNewNameSticks()
        {
            // The major code as an int, so the rule strings can be built from it.
            int baby = (int)Major.BABY_BASE;
            StartTests.InTheCommunity(log =>
            {
                // The player has no baby yet: the hall offers the adoption.
                BabyHallView hall = GroupScenesStartTests.Press<BabyHallView>("OnBabyClick", "StateBaby");
                // The first baby info answer has no rows, so the hall shows the adoption panel.
                Assert.True(Field<GameObject>(hall, "m_PanelBabyAdopt").activeSelf);
                BabyAdoptView adopt = Object.FindObjectOfType<BabyAdoptView>();
                // Choosing a boy and accepting the notice sends the adopt request, which the adopt
                // rule answers.
                Click(adopt, "OnBabyAdoptMaleClick");
                ConfirmNotice();
                // Adopted: the own baby's avatar info is asked for and stored, and the hall asks again.
                Program.Run(1f);
                // The second baby info rule answers with one row, so the adoption panel is hidden
                // after the hall asks again.
                Assert.False(Field<GameObject>(hall, "m_PanelBabyAdopt").activeSelf);

                BabyChangeNameView rename = EngineLoop.Place<BabyChangeNameView>();
                Field<UIInput>(rename, "m_Input").text = "Bo";
                Click(rename, "OnClickChangeBabyName");
                Program.Run(0.5f);
                // The name from the rename reply is written to the player's baby detail and to the
                // hall's label.
                Assert.Equal("Bo", DataShortcut.M_UserData.GetMyBabyDetail().M_NickName);
                Assert.Equal("Bo", Field<UILabel>(hall, "m_BabyName").text);
            },
                // the baby info: who, no rows; then one row: state, gender, food, play, sleep, status, online end
                baby + " 0 1 => " + baby + " 1 byte:0 int:0",
                baby + " 0 2 => " + baby + " 1 byte:0 int:1 int:1 int:1 int:50 int:50 int:50 int:0 int:0",
                // adopted (result 0); the avatar info: owner, error, lineage, egg index, gender, avatar, points,
                // export nick, parent, no outfit; renamed: status, name, renames so far
                StartTests.Rule(Major.BABY_BASE, (int)BABY_CLI_SRV_CODE.BABY_ADOPT_BABY_REQ, (int)BABY_CLI_SRV_CODE.BABY_ADOPT_BABY_REQ + 1, "int:0"),
                StartTests.Rule(Major.BABY_BASE, (int)BABY_CLI_SRV_CODE.BABY_AVATARINFO, (int)BABY_CLI_SRV_CODE.BABY_AVATARINFO + 1,
                    "string:Tester byte:0 byte:0 int:9 byte:1 int:0 int:0 string:\"\" int:0 byte:0"),
                StartTests.Rule(Major.BABY_BASE, (int)BABY_CLI_SRV_CODE.BABY_CHANGE_NAME_REQ, (int)BABY_CLI_SRV_CODE.BABY_CHANGE_NAME_REQ + 1, "byte:0 string:Bo int:1"));
        }

        #endregion
    }
}
