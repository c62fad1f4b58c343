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
            WithServer(stream =>
            {
                if (before != null)
                {
                    before(stream);
                }
                TView view = setup == null ? EngineLoop.Place<TView>() : EngineLoop.Place<TView>(setup);
                try
                {
                    run(stream, view);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        internal static int Family(FAMILY_BASE minor)
        {
            return (int)Major.FAMILY_BASE + (int)minor;
        }

        static string Text(object view, string name)
        {
            return Field<UILabel>(view, name).text;
        }

        #region Family

        /// <summary>familyID, name, notice, rank, master, exp, members, limit, transfer, insignia ...</summary>
        internal static void ReplyBaseInfo(int familyID, int masterIndex, string masterName)
        {
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_BASE_INFO_ACK, 0, familyID, "Roses", "Hello", 3, masterIndex, masterName, 50,
                2, 30, 0, 0, (byte)4, (byte)0, 2, 100);
        }

        internal static object[] Member(int userIndex, string nickName, byte duty)
        {
            return new object[] { (byte)0, (byte)0, (byte)1, userIndex, nickName, 10, duty, 5, 1, (byte)1, 0 };
        }

        [Fact]
        public void FamilyScreenShowsTheMoneyAndTurnsToMyFamilyWhenOneIsCreated()
        {
            WithView<FamilyView>(stream => DataShortcut.GetMyDetail().SetGoldCash(120), (stream, view) =>
            {
                Assert.Equal("120", Text(view, "m_GCash"));
                Assert.True(Field<GameObject>(view, "m_MyInviteBtn").activeSelf);

                // The create panel sends the name and insignia; the reply makes the player a member.
                FamilyCreateView create = EngineLoop.Place<FamilyCreateView>();
                try
                {
                    Field<UIInput>(create, "m_Input").text = "Roses";
                    Click(create, "OnCreateClick");
                    Message request = Expect(stream, Family(FAMILY_BASE.FAMILY_CREATE_REQ));
                    string name = null;
                    request.Pop(ref name);
                    Assert.Equal("Roses", name);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_CREATE_ACK, 0, 7, "Roses", 1, 500);
                    Assert.Equal(7, DataShortcut.GetMyDetail().GetFamilyID());
                    Assert.True(Field<GameObject>(view, "m_MyFamilyBtn").activeSelf);
                    Assert.True(Field<UICheckbox>(view, "m_CheckBoxMyFamily").isChecked);
                }
                finally
                {
                    Object.DestroyImmediate(create.gameObject);
                }
            });
        }

        [Fact]
        public void CreatePanelRefusesANameWithAStarWithoutAsking()
        {
            WithView<FamilyCreateView>(null, (stream, view) =>
            {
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
            WithView<MyFamilyView>(stream => DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2), (stream, view) =>
            {
                int familyID = 0;
                Expect(stream, Family(FAMILY_BASE.FAMILY_BASE_INFO_REQ)).Pop(ref familyID);
                Assert.Equal(7, familyID);

                ReplyBaseInfo(7, 1, "Ann");
                Assert.Equal("Roses", Text(view, "m_FamilyName"));
                Assert.Equal("Ann", Text(view, "m_MasterName"));
                Assert.Equal("Hello", Text(view, "m_Notice"));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_SIGN_STATE_REQ));

                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 7, 1 }, Member(1, "Ann", 1)));
                FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(7);
                Assert.Same(members, Field<UIDataView>(view, "m_DataView").DataCollection);
                Assert.Equal("Ann", members.GetDataValueAt(0).M_NickName);
                // 10 exp is below level 1's 100 in the start's level table
                Assert.Equal(1, members.GetDataValueAt(0).M_UserLevel);

                // signed flag, pending applications
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_SIGN_STATE_ACK, 0, (byte)1, 2);
                Assert.Equal(1f, Field<UILabel>(view, "m_Signed").alpha);
                Assert.Equal(1f, Field<UISprite>(view, "m_SpriteApplyRed").alpha);
            });
        }

        [Fact]
        public void FamilyDetailAsksOnceForTheMembersOfTheRankedFamily()
        {
            WithServer(stream =>
            {
                DataShortcut.GetMyDetail().ClearFamilyInfo();
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                    31, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);
                Trigger(GameEvent.FAMILYDETAIL_VIEW_CREATE, 0);
                FamilyDetailView view = EngineLoop.Place<FamilyDetailView>();
                try
                {
                    // The family's name, not its master's.
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    Assert.Equal("5", Text(view, "m_Num"));
                    Assert.Equal("5/30", Field<UILabel>(view, "m_Num1").param);
                    int familyID = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);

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
                FamilyInviteView view = EngineLoop.Place<FamilyInviteView>();
                try
                {
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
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
            DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
            ReplyBaseInfo(7, 1, "Ann");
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
                    Assert.Equal("2/30", Text(view, "m_MemberCount"));
                    FamilyUserColletion managed = DataShortcut.M_FamilyData.GetManagerColletion();
                    Assert.Same(managed, Field<UIDataView>(view, "m_DataView").DataCollection);
                    string first = managed.GetDataValueAt(0).M_NickName;

                    Click(view, "OnItemClick", 0, 0, "Promote");
                    int userIndex = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_PROMOTED_TO_MANAGER_REQ)).Pop(ref userIndex);
                    Assert.Equal(first == "Bob" ? 2 : 3, userIndex);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void RankScreenAsksForTheFamilyListAndHidesTheNoRankPanelForAMember()
        {
            WithServer(stream =>
            {
                DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2);
                // The scene holds one list and one own-row list for the total ranking.
                FamilyRankView view = EngineLoop.Place<FamilyRankView>(v =>
                {
                    Field<System.Collections.Generic.List<UIBaseDataView>>(v, "m_DataView").Add(EngineLoop.Place<UIDataView>());
                    Field<System.Collections.Generic.List<UIDataView>>(v, "m_SelfDataView").Add(EngineLoop.Place<UIDataView>());
                });
                try
                {
                    // The family screen's list tab asks for page 0.
                    Trigger(GameEvent.FAMILY_RANK_LIST_CLICK);
                    int page = -1;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_GET_FAMILY_LIST_REQ)).Pop(ref page);
                    Assert.Equal(0, page);

                    // result, page, pages, refresh flag, own rank 0 and own row, rows, then a row
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0,
                        0, 7, "Roses", "Ann", 2, 3, 30, (byte)0, (byte)4,
                        1, 12, "Lilies", "Bob", 3, 5, 30, (byte)0, (byte)2);
                    Assert.False(Field<GameObject>(view, "m_NoRankPanel").activeSelf);
                    StateRankDataCollection rows = DataShortcut.M_StateRankData.GetStateRankDataCollection(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                    Assert.Same(rows, Field<System.Collections.Generic.List<UIBaseDataView>>(view, "m_DataView")[0].DataCollection);
                    Assert.Equal("Bob", DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, 0).M_PlayerName);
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
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                    31, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);
                Trigger(GameEvent.FAMILYRANKAPPLY_VIEW_CREATE, 0);
                FamilyRankApplyView view = EngineLoop.Place<FamilyRankApplyView>();
                try
                {
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    int familyID = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_BASE_INFO_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);
                    ReplyBaseInfo(31, 1, "Ann");
                    Assert.Equal("Hello", Text(view, "m_Content"));

                    Click(view, "OnInviteClick");
                    Expect(stream, Family(FAMILY_BASE.FAMILY_APPLY_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);

                    // result, sent to the family (1), not joined yet: the row shows it applied.
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_ACK, 0, (byte)1, (byte)0);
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
                MyFamilyView family = EngineLoop.Place<MyFamilyView>();
                FamilyChangeMedalView view = EngineLoop.Place<FamilyChangeMedalView>();
                try
                {
                    typeof(FamilyChangeMedalView).GetField("m_SelectIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, (byte)2);
                    Click(view, "OnChangeMedalClick");
                    ConfirmNotice();
                    byte medal = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_ALTER_MEDAL_REQ)).Pop(ref medal);
                    Assert.Equal(2, medal);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_MEDAL_ACK, 0, (byte)2);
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
                    UIInput input = Field<UIInput>(view, "m_NoticeText");
                    Assert.Equal("Hello", input.text);
                    input.text = "No *";
                    Click(view, "OnChangeNotice");
                    input.text = "Welcome";
                    Click(view, "OnChangeNotice");
                    string notice = null;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_ALTER_NOTICE_REQ)).Pop(ref notice);
                    Assert.Equal("Welcome", notice);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_NOTICE_ACK, 0, "Welcome");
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
                    Click(view, "OnDiamondTweenFinish");
                    Field<UIInput>(view, "m_DiamondInput").text = "30";
                    Click(view, "OnConfirmClick");
                    byte type = 0;
                    int num = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_DONATE_REQ)).Pop(ref type).Pop(ref num);
                    Assert.Equal(1, type);
                    Assert.Equal(30, num);

                    // result, type, num, contribution, exp, max exp, level
                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_DONATE_ACK, 0, (byte)1, 30, 30, 80, 100, 2);
                    Assert.Equal("80/100", DataShortcut.M_FamilyData.GetFamilyExp(7));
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
        public void MyTeamScreenAsksForTheOwnTeamAndShowsItsName()
        {
            WithServer(stream =>
            {
                // The team scene is asked for, and no load is left pending for the other tests.
                GroupsJobs2Tests.WithoutSceneChange(() => Trigger(GameEvent.SUPERGROUP_VIEW_CREATE, (int)CurSuperGroupState.MyGroup));
                // The scene holds a head node, a name and a title for each of the eight places.
                SuperGroupView view = EngineLoop.Place<SuperGroupView>(v =>
                {
                    Transform[] heads = new Transform[8];
                    UILabel[] names = new UILabel[8];
                    UILabel[] titles = new UILabel[8];
                    for (int i = 0; i < 8; i++)
                    {
                        heads[i] = new GameObject("head" + i).transform;
                        names[i] = EngineLoop.Place<UILabel>();
                        titles[i] = EngineLoop.Place<UILabel>();
                    }
                    typeof(SuperGroupView).GetField("m_HeadNodes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(v, heads);
                    typeof(SuperGroupView).GetField("m_NickNames", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(v, names);
                    typeof(SuperGroupView).GetField("m_Appellation", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(v, titles);
                    typeof(SuperTeamFlagPhoto).GetField("m_GroupPhoto", BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(Field<SuperTeamFlagPhoto>(v, "m_TeamFlagPhoto"), EngineLoop.Place<UIPhoto>());
                });
                try
                {
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_SELF_INIT_REQ));
                    ReplySelfInit();
                    Assert.Equal("Stars", Text(view, "m_MyGroupName"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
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
                Assert.Equal("Stars", name);

                // name, id, slot, edit flag, match time, team state, match state, then the times
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CREATE_ACK, 0, "Stars", 3, (byte)1, 0, 0, (byte)0, (byte)0, 0, 0, "");
                Assert.Equal(3, DataShortcut.M_SuperGroupData.GetMyGroupID());
                Assert.Equal("Stars", DataShortcut.M_SuperGroupData.GetMyGroupName());
            });
        }

        [Fact]
        public void TeamInfoAsksTheLeaderForApplicantsAndTheApplyListRejectsOne()
        {
            WithServer(stream =>
            {
                ReplySelfInit();
                SuperGroupInfoView info = EngineLoop.Place<SuperGroupInfoView>();
                SuperGroupApplyView view = null;
                try
                {
                    Assert.Same(DataShortcut.M_SuperGroupData.GetGroupData(), Field<UIDataView>(info, "m_DataView").DataCollection);
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_APPLY_LIST_REQ));
                    view = EngineLoop.Place<SuperGroupApplyView>();
                    // count, then name, index, level, fashion value
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_LIST_ACK, 0, 1, "Bob", 9, 3, 100);
                    Assert.Same(DataShortcut.M_SuperGroupData.GetApplyData(), Field<UIDataView>(view, "m_DataView").DataCollection);
                    Assert.True(Field<UIChangeButton>(view, "m_RemoveAll").isEnabled);

                    Click(view, "OnItemSelect", 0, 0, "Delete");
                    byte oper = 9;
                    int userIndex = 0;
                    Expect(stream, Group((int)SUPER_GROUP_BASE.SUPER_GROUP_APPLY_OPER_REQ)).Pop(ref oper).Pop(ref userIndex);
                    Assert.Equal(1, oper);
                    Assert.Equal(9, userIndex);

                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_OPER_ACK, 0, (byte)1, 9);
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
                Trigger(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE, member);
                GameObject popups = new GameObject("popups");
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
                    Assert.Equal("42", Text(view, "m_PraiseValue"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(popups);
                }
            });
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
                ConfirmNotice();
                string nickName = null;
                byte accept = 0;
                Expect(stream, (int)Major.MG_BASE + (int)MG_BASE.MG_MRGACP_REQ).Pop(ref nickName).Pop(ref accept);
                Assert.Equal("Bob", nickName);
                Assert.Equal(1, accept);
            });
        }

        [Fact]
        public void LoversScreenChecksTheWeddingRoom()
        {
            WithView<MarryView>(stream => DataShortcut.GetMyDetail().GetAvatarInfo().ChangeName("Ann"), (stream, view) =>
            {
                Expect(stream, (int)Major.MG_BASE + (int)MG_BASE.MG_CHECK_ROOM_REQ);
                // result 0: max free level, state, free type
                Reply(MESSAGE_PROTOCOL.MSG_MG_CHECK_ROOM_ACK, 0, (byte)3, (byte)1, (byte)2);
                Assert.True(DataShortcut.M_WeddingData.M_IsWeddingRoomCreated);
            });
        }

        [Fact]
        public void WeddingFriendListShowsThePlayersFriendsAndInvitesTheOneChosen()
        {
            WithServer(stream =>
            {
                // count, then userIndex, nickname, head, headFrame, sex, couple, vip, state (Bob offline)
                Reply(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, 2, 42, "Ann", "ann.png", 3, (byte)0, (byte)0, (byte)2, (byte)1,
                    43, "Bob", "bob.png", 3, (byte)1, (byte)0, (byte)0, (byte)0);
                DataShortcut.M_RoomData.SetRoomBaseInfo((byte)ROOM_TYPE.WEDDING, 5, "Hall", 0);
                WeddingFriendListView view = EngineLoop.Place<WeddingFriendListView>();
                try
                {
                    UIDataView list = Field<UIDataView>(view, "m_DataView");
                    SocialDataCollection friends = (SocialDataCollection)list.DataCollection;
                    Assert.Equal(new[] { "Ann", "Bob" }, new[] { friends.GetDataValueAt(0).nickName, friends.GetDataValueAt(1).nickName });
                    list.ItemClicked(0, 1, "invite");
                    string nickName = null;
                    int room = 0;
                    Expect(stream, (int)Major.XG_BASE + 130).Pop(ref nickName).Pop(ref room);
                    Assert.Equal("Bob", nickName);
                    Assert.Equal(5, room);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_RoomData.Reset();
                }
            });
        }

        [Fact]
        public void AnniversaryRecordAsksForTheFirstPageAndListsItsRows()
        {
            WithView<WeddingCommemorativeView>(null, (stream, view) =>
            {
                int page = -1;
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_CHECK_RECORD_ACK - 1).Pop(ref page);
                Assert.Equal(0, page);
                // result, pages, page, groom, bride, rows, then date and index
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_CHECK_RECORD_ACK, 0, 1, 0, "Ann", "Bob", 1, "2026-01-01", 3);
                CommemorativeModel rows = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();
                Assert.Same(rows, Field<UIDataView>(view, "m_dataview").DataCollection);
                Assert.Equal("2026-01-01", rows.GetDataValueAt(0).m_WeddingDate);
                Assert.Equal("Ann", rows.GetDataValueAt(0).m_MasterName);
            });
        }

        [Fact]
        public void RingScreenShowsTheNextRingsPriceAndAsksForTheUpgrade()
        {
            // The ring table's first three levels.
            for (int level = 1; level <= 3; level++)
            {
                if (!Singleton<RingModel>.instance.ContainsKey(level))
                {
                    RingInfo ring = new RingInfo();
                    ring.m_RingLv = level;
                    ring.m_RingCost = level * 100;
                    ring.m_RingPriceType = "G";
                    Singleton<RingModel>.instance.AddInformation(level, ring);
                }
            }
            WithView<WeddingRingView>(null, (stream, view) =>
            {
                Assert.Equal("100", Text(view, "m_lblUpdateRingNeedPrice"));
                Assert.True(Field<GameObject>(view, "m_GlodIcon").activeSelf);
                Assert.True(Field<UIChangeButton>(view, "m_UpgradeButton").isEnabled);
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
                WeddingShopView view = EngineLoop.Place<WeddingShopView>(v =>
                {
                    GameObject list = Field<GameObject>(v, "objShopList");
                    list.AddComponent<UIPanel>();
                    list.AddComponent<UIResourceGrid>();
                    list.AddComponent<GridIntContents>();
                });
                try
                {
                    Assert.Equal(ShopType.Marry, DataShortcut.M_ShopData.M_ShopType);
                    Assert.Equal("120", Text(view, "m_LabelGold"));
                    // The start's rose is used through its marry shop product.
                    Trigger(GameEvent.WEDDING_SHOPLISTUSE_CLICK, 202001);
                    Assert.Equal(302001, Pop<int>(Expect(stream, (int)Major.MARRY_SYS_BASE + (int)MARRY_SYS_BASE.MR_USEITEM_REQ)));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        #endregion

        #region Baby

        [Fact]
        public void BabyBagAsksForTheBabysItemsAndKeepsThem()
        {
            WithView<BabyBagView>(null, (stream, view) =>
            {
                Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_PACKAGE_REQ);
                // count, then item code (the start's baby bib), times, equipped
                Reply(MESSAGE_PROTOCOL.MSG_HOI_BABY_PACKAGE_ACK, 1, 217001, 0, (byte)1);
                Assert.Contains(217001, DataShortcut.M_BagData.GetBabyBagItems());
            });
        }

        [Fact]
        public void BabyHallAsksForTheBabyAndOffersAdoptionWithoutOne()
        {
            WithView<BabyHallView>(stream => DataShortcut.M_UserData.SetBabyDetail(null), (stream, view) =>
            {
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK - 1);
                Field<GameObject>(view, "m_PanelBabyAdopt").SetActive(false);
                // who, then no baby rows
                Reply(MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK, (byte)0, 0);
                Assert.True(Field<GameObject>(view, "m_PanelBabyAdopt").activeSelf);
            });
        }

        [Fact]
        public void AnAdoptedBabyIsStoredSoTheHallShowsItAndItsNewNameSticks()
        {
            // The player has no baby yet.
            WithView<BabyAdoptView>(stream => DataShortcut.M_UserData.SetBabyDetail(null), (stream, view) =>
            {
                Click(view, "OnBabyAdoptMaleClick");
                ConfirmNotice();
                int type = 0;
                int gender = -1;
                Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_ADOPT_BABY_REQ).Pop(ref type).Pop(ref gender);
                Assert.Equal(1, type);
                Assert.Equal(1, gender);

                // result 0: adopted; the own baby's avatar info is asked for
                Reply(MESSAGE_PROTOCOL.MSG_BABY_ADOPT_BABY_ACK, 0);
                string owner = null;
                Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_AVATARINFO).Pop(ref owner);
                Assert.Equal("Me", owner);
                // owner, error, lineage, egg index, gender, avatar, points, export nick, parent, no outfit
                Reply(MESSAGE_PROTOCOL.MSG_HOI_BABY_AVATAR_INFO_ACK, "Me", (byte)0, (byte)0, 9, (byte)1, 0, 0, "", 0, (byte)0);

                EventsJobs3Tests.DancerPlaces();
                BabyHallView hall = EngineLoop.Place<BabyHallView>();
                BabyChangeNameView rename = null;
                try
                {
                    Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK - 1);
                    // who, one row: state, gender, food, play, sleep, status, online end
                    Reply(MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK, (byte)0, 1, 1, 1, 50, 50, 50, 0, 0);
                    Assert.False(Field<GameObject>(hall, "m_PanelBabyAdopt").activeSelf);

                    rename = EngineLoop.Place<BabyChangeNameView>();
                    Field<UIInput>(rename, "m_Input").text = "Bo";
                    Click(rename, "OnClickChangeBabyName");
                    string name = null;
                    Expect(stream, (int)Major.BABY_BASE + (int)BABY_CLI_SRV_CODE.BABY_CHANGE_NAME_REQ).Pop(ref type).Pop(ref name);
                    Assert.Equal("Bo", name);
                    // status, name, renames so far
                    Reply(MESSAGE_PROTOCOL.MSG_HOI_BABY_CHANGE_NAME_ACK, (byte)0, "Bo", 1);
                    Assert.Equal("Bo", DataShortcut.M_UserData.GetMyBabyDetail().M_NickName);
                    Assert.Equal("Bo", Field<UILabel>(hall, "m_BabyName").text);
                }
                finally
                {
                    if (rename != null)
                    {
                        Object.DestroyImmediate(rename.gameObject);
                    }
                    Object.DestroyImmediate(hall.gameObject);
                    DataShortcut.M_UserData.SetBabyDetail(null);
                }
            });
        }

        #endregion

        #region Garden

        [Fact]
        public void GardenAsksForItsSlotsThenForTheFlowers()
        {
            WithView<GardenView>(null, (stream, view) =>
            {
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_INFO_ACK - 1);
                // result, slot count
                Reply(MESSAGE_PROTOCOL.MSG_XG_GARDEN_INFO_ACK, 0, (ushort)6);
                Assert.Equal(6, DataShortcut.M_GardenData.M_TotalSlotCount);
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_FLOWER_INFO_ACK - 1);
            });
        }

        #endregion

        #region House

        [Fact]
        public void HouseEntryAsksForTheHostAndRichWeekBoardsAndKeepsTheRows()
        {
            WithView<HouseFavouriteEntryView>(null, (stream, view) =>
            {
                byte type = 0;
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_INFO_ACK - 1).Pop(ref type);
                Assert.Equal((byte)StateRankData.RankListType.Host, type);
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_INFO_ACK - 1).Pop(ref type);
                Assert.Equal((byte)StateRankData.RankListType.Forbes, type);

                // board, rows, then name, sex, hero, grey, text, level, value
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Week, StateRankData.RankListType.Host);
                Reply(MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_INFO_ACK, (byte)StateRankData.RankListType.Host, 1,
                    "Ann", (byte)1, (byte)0, (ushort)0, "", 3, 500);
                Assert.Equal("Ann", DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Week, 0).M_PlayerName);
            });
        }

        #endregion

    }
}
