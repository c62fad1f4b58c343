using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.EventsTests;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
    /// <summary>
    /// More of the events part's screens as the game joins them: the controller made by
    /// GameMainControl, the view placed as its scene places it, the request read off a local game
    /// server and the reply handed to GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class EventsActivitiesRanksAndCardsJobsTests
    {
        /// <summary>Widgets that sit in a holder each, as the prefab's slots do.</summary>
        static T[] Slots<T>(Transform holder, int count) where T : MonoBehaviour
        {
            T[] slots = new T[count];
            for (int i = 0; i < count; i++)
            {
                slots[i] = EngineLoop.Place<T>();
                GameObject slot = new GameObject("slot" + i);
                slot.transform.SetParent(holder, false);
                slots[i].transform.SetParent(slot.transform, false);
            }
            return slots;
        }

        /// <summary>
        /// The server showcase asks for every board's first players across servers, asks for the
        /// portrait of each player of this server, and once the last portrait is in shows the
        /// boards.
        /// </summary>
        [Fact]
        public void ServerRankShowAsksForTheFirstPlayersAndTheirPortraitsThenShowsThem()
        {
            WithServer(stream =>
            {
                int gs = Singleton<ServerManager>.instance.M_MyGSCode;
                GameObject holder = new GameObject("slots");
                ServerRankShowContent content = EngineLoop.Place<ServerRankShowContent>(c =>
                {
                    SetField(c, "m_OnePlayerName", Slots<UILabel>(holder.transform, 3));
                    SetField(c, "m_OneServerName", Slots<UILabel>(holder.transform, 3));
                    SetField(c, "m_OneHead", Slots<UIPhoto>(holder.transform, 3));
                });
                ServerRankShowView view = EngineLoop.Place<ServerRankShowView>(v => SetField(v, "Contents", new[] { content }));
                try
                {
                    Expect(stream, (int)Major.WORLD_RANK_BEGIN + 3);
                    // server id 0, one group; per board: server, user, name, hero (couple: two
                    // players; wedding: status and text instead of the hero)
                    Reply(MESSAGE_PROTOCOL.MSG_WORLD_FRIENDRANK_ACK, 0, (byte)1,
                        gs, 301, "Ann", (byte)0,
                        0, 0, "", (byte)0,
                        0, 0, "", (byte)0,
                        0, 0, "", (byte)0,
                        0, 0, "", (byte)0, 0, "", (byte)0,
                        0, 0, "", 0, "",
                        0, 0, "", (byte)0);
                    Message portrait = Expect(stream, (int)Major.OTHER_BASE + (int)OTHER_BASE.SOCIAL_GET_SEND_MESSAGE_USER_INFO_REQ);
                    Assert.Equal(301, Pop<int>(portrait));

                    // result; user, display id, name, head, frame, bubble, remark, sex, vip,
                    // relation, line state, room type, room
                    Reply(MESSAGE_PROTOCOL.OnGetMessageUserInfoAck, 0, 301, 9, "Ann", "head301", 0, 0, "", (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, 0);

                    Assert.Equal("head301", DataShortcut.M_ServerRankShowData.GetTopDic()[ServerRankShowData.RankListType.LV][0].Head1);
                    Assert.Equal("Ann", Field<UILabel[]>(content, "m_OnePlayerName")[0].text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(content.gameObject);
                    Object.DestroyImmediate(holder);
                }
            });
        }

        /// <summary>
        /// The anniversary panel opens on the home picture and tab 1; a click on the second tab
        /// shows that tab's picture in its holder and hides the first.
        /// </summary>
        [Fact]
        public void OneYearPanelShowsTheClickedTabsPicture()
        {
            // The start's anniversary table: the home page and two tabs.
            StartSession();
            OneYearActivityPanelModel tabs = OneYearActivityPanelModel.instance;
            UISprite[] pictures = { EngineLoop.Place<UISprite>(), EngineLoop.Place<UISprite>() };
            OneYearActivityPanelView view = EngineLoop.Place<OneYearActivityPanelView>(v => SetField(v, "m_bigGroup", pictures));
            try
            {
                EngineLoop.Step();
                Assert.Equal("home", Field<UISprite>(view, "m_defaultURLSP").spriteName);
                Assert.Equal("dance", pictures[0].spriteName);

                Field<UIDataView>(view, "m_dataview").ItemSelected(1, 1, "");

                Assert.False(pictures[0].gameObject.activeSelf);
                Assert.True(pictures[1].gameObject.activeSelf);
                Assert.Equal("party", pictures[1].spriteName);
                Assert.True(tabs[2].isSelect);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                foreach (UISprite picture in pictures) Object.DestroyImmediate(picture.gameObject);
            }
        }

        /// <summary>
        /// The help pages: paging right moves the lit tab; closing them on the first community
        /// visit tells the server the first visit is over.
        /// </summary>
        [Fact]
        public void GuideHelperPagesAndClosingEndsTheFirstVisit()
        {
            WithServer(stream =>
            {
                InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
                data.GetPlayerCharacterInfo(data.M_Uid).SetFirstEnterCommunityState(1);
                UISprite[] tabs = { EngineLoop.Place<UISprite>(), EngineLoop.Place<UISprite>() };
                GameObject[] pages = { new GameObject("page0"), new GameObject("page1") };
                GuideHelperView view = EngineLoop.Place<GuideHelperView>(v =>
                {
                    SetField(v, "m_tabs", tabs);
                    SetField(v, "m_children", pages);
                    Field<UIDraggablePanel>(v, "m_draggablePanel").gameObject.AddComponent<UIPanel>();
                });
                try
                {
                    Assert.Equal("yuandianliang", tabs[0].spriteName);
                    view.SendMessage("Right");
                    Assert.Equal("yuandianan", tabs[0].spriteName);
                    Assert.Equal("yuandianliang", tabs[1].spriteName);
                    Assert.True(Field<GameObject>(view, "m_unselect").activeSelf);

                    Object.DestroyImmediate(view.gameObject);
                    Expect(stream, (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_SKIP_FIRST_REQ);
                }
                finally
                {
                    if (view != null) Object.DestroyImmediate(view.gameObject);
                    foreach (UISprite tab in tabs) Object.DestroyImmediate(tab.gameObject);
                    foreach (GameObject page in pages) Object.DestroyImmediate(page);
                    data.GetPlayerCharacterInfo(data.M_Uid).SetFirstEnterCommunityState(0);
                }
            });
        }

        /// <summary>
        /// The badge scene asks for the badge summary and shows itself on the reply; taking off a
        /// worn badge sends its id, and the reply marks it taken off.
        /// </summary>
        [Fact]
        public void BadgeSceneShowsOnTheSummaryAndTakesOffAWornBadge()
        {
            WithServer(stream =>
            {
                // The start's badge 2, worn in head slot 2.
                // The waiting layer that the game keeps across scenes.
                GameObject waiting = new GameObject("waiting");
                waiting.tag = "Waiting";
                new GameObject("panel").transform.SetParent(waiting.transform, false);
                HideSceneLoad.ShowScene = false;
                StateBadgeSystem scene = EngineLoop.Place<StateBadgeSystem>(s => s.intbadgeIds.intContents.Add(2));
                try
                {
                    EngineLoop.Step();
                    Expect(stream, (int)Major.BADGE_BASE + 10);
                    // result, count, then id, state, worn; five bonus totals
                    Reply(MESSAGE_PROTOCOL.MSG_XG_BADGE_CHECK_ACK, 0, 1, 2, (byte)2, (byte)1, 0, 0, 0, 0, 0);
                    Assert.True(HideSceneLoad.ShowScene);
                    Assert.Equal(2, Singleton<BadgeSystemManager>.instance.adornBadgeTable[1]);

                    scene.badgeEquipRemoveReq();
                    Assert.Equal(2, Pop<int>(Expect(stream, (int)Major.BADGE_BASE + 8)));
                    Reply(MESSAGE_PROTOCOL.MSG_XG_BADGE_NOUSE_ACK, 0, 2);

                    Assert.Equal(BadgeTickEquip.RemoveShow, BadgeCSVData.instance[2].badgeTickShow);
                    Assert.Equal(0, Singleton<BadgeSystemManager>.instance[2].isUsedBadge);
                }
                finally
                {
                    Object.DestroyImmediate(scene.gameObject);
                    Object.DestroyImmediate(waiting);
                }
            });
        }

        /// <summary>The own team's reply as the server sends it: two members, Ann (11) and Bo (12).</summary>
        static object[] OwnTeam()
        {
            // result, team, name, master, master's name index, count; per member: slot, index,
            // name, position, praises, praise text, rich index, points; the team show's state;
            // the times and tip; the show flag
            return new object[] { 0, 3, "Stars", 11, 11, 2,
                (byte)0, 11, "Ann", (byte)0, (byte)0, "", 0, 0,
                (byte)1, 12, "Bo", (byte)0, (byte)0, "", 0, 0,
                (byte)0, "", (byte)0, 0, 0, (byte)0, "",
                0, 0, "", (byte)0 };
        }

        /// <summary>
        /// The prize split of a team match: opened on the team's members, it splits the match's
        /// diamonds evenly, and confirm sends each member's share for that match.
        /// </summary>
        [Fact]
        public void RewardDistributionSplitsTheMatchPrizeAndSendsTheShares()
        {
            WithServer(stream =>
            {
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELF_INIT_ACK, OwnTeam());
                // result, count; match, diamonds, seconds left
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SGAMMATCH_GET_ALL_REWARDS_ACK, 0, 1, 55, 9, 600);
                RewardDistributionView view = EngineLoop.Place<RewardDistributionView>(v =>
                    Field<UIResourceGrid>(v, "m_GridMemberCell").gameObject.AddComponent<GridIntContents>());
                try
                {
                    Expect(stream, (int)Major.SUPER_GROUP_BASE + 32);
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELF_INIT_ACK, OwnTeam());

                    Assert.Equal(5, DataShortcut.M_RewardDistributionData.GetMemberReward(11));
                    Assert.Equal(4, DataShortcut.M_RewardDistributionData.GetMemberReward(12));
                    Assert.Equal("5", Field<UILabel>(view, "m_LabelDis").text);

                    Trigger(GameEvent.REWARDDISTRIBUTION_BUTTONCONFIRM_CLICK);
                    Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + 105);
                    Assert.Equal(55, Pop<int>(request));
                    Assert.Equal((byte)2, Pop<byte>(request));
                    Assert.Equal(new[] { 11, 5, 12, 4 }, new[] { Pop<int>(request), Pop<int>(request), Pop<int>(request), Pop<int>(request) });
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    DataShortcut.M_SuperGroupData.Reset();
                    DataShortcut.M_RewardDistributionData.ClearMatchRewardInfo();
                }
            });
        }

        /// <summary>
        /// An activity's reward previewed on the player's own dancer: the role is built with the
        /// item worn.
        /// </summary>
        [Fact]
        public void ActivityRoleShowDressesThePlayersDancerInTheReward()
        {
            StartSession();
            // The reward: the start's red coat.
            Trigger(GameEvent.ACTIVITYROLESHOW_VIEW_CREATE, 201001);
            ActivityRoleShowView view = EngineLoop.Place<ActivityRoleShowView>();
            try
            {
                RoleGroup role = Field<RoleGroup>(view, "m_RoleGroup");
                Assert.NotNull(role);
                Assert.True(role.IsEquip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, 201001));
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        /// <summary>
        /// The past seasons' shop: exchanging a product the coins cover asks for confirmation,
        /// sends the season and product, and the reply puts the item in the bag and leaves the
        /// coins the server counts.
        /// </summary>
        [Fact]
        public void SeasonShopExchangesAProductAfterConfirmation()
        {
            WithServer(stream =>
            {
                // The start's season shop: season 1 (past) sells item 1001 for 20 coins.
                int held = DataShortcut.M_BagData.GetItemTimes(1001);
                ActiveRewardData rewards = DataShortcut.M_ActiveRewardData;
                int season = rewards.M_CurrentSeasonID;
                rewards.SetActiveSeasonID(2);
                rewards.SetActiveCoin(50);
                ActiveRewardView view = EngineLoop.Place<ActiveRewardView>();
                try
                {
                    Trigger(GameEvent.ACTIVEREWARD_CELLEXCHANGE_CLICK, 0, 0);
                    ConfirmNotice();
                    Message request = Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_TASK_EXCHANGE_ACK - 1);
                    Assert.Equal(1, Pop<int>(request));
                    Assert.Equal((byte)0, Pop<byte>(request));

                    // result; item, count, days, coins left
                    Reply(MESSAGE_PROTOCOL.MSG_XG_TASK_EXCHANGE_ACK, 0, 1001, 1, 0, 30);

                    Assert.Equal(30, rewards.M_ActiveCoin);
                    Assert.Equal(held + 1, DataShortcut.M_BagData.GetItemTimes(1001));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    rewards.SetActiveSeasonID(season);
                }
            });
        }

        /// <summary>
        /// The week's first places: asked for on open, their dancers' details asked for, and each
        /// shown in its board's slot with the name.
        /// </summary>
        [Fact]
        public void RankRoleShowAsksForTheWeeksFirstPlacesAndShowsTheirDancers()
        {
            WithServer(stream =>
            {
                StateRankData ranks = DataShortcut.M_StateRankData;
                ranks.CurRanakSort = StateRankData.RankSort.Week;
                DataShortcut.M_UserData.PurgeUserDetail("Ann");
                HideSceneLoad.ShowScene = false;
                GameObject holder = new GameObject("slots");
                Transform[] slots = System.Array.ConvertAll(Slots<UILabel>(holder.transform, 8), l => l.transform.parent);
                UILabel[] names = System.Array.ConvertAll(slots, t => t.GetChild(0).GetComponent<UILabel>());
                RankRoleShowView view = EngineLoop.Place<RankRoleShowView>(v =>
                {
                    SetField(v, "m_FirstPos", slots);
                    SetField(v, "m_FirstNameLabel", names);
                    SetField(v, "m_NameTrans", System.Array.ConvertAll(slots, t =>
                    {
                        GameObject tag = new GameObject("nameTag");
                        tag.transform.SetParent(holder.transform, false);
                        return tag.transform;
                    }));
                });
                try
                {
                    Expect(stream, (int)Major.RK_BASE + (int)RK_BASE.LAST_WEEK_RK_REQ);
                    // per board its first: level, name, hero (couple: two; wedding: status, text)
                    Reply(MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_FRIENDRANK_ACK,
                        30, "Ann", (byte)0,
                        0, "", (byte)0,
                        0, "", (byte)0,
                        0, "", (byte)0,
                        0, "", (byte)0, 0, "", (byte)0,
                        0, "", 0, "",
                        0, "", (byte)0);
                    Assert.Equal("Ann", Pop<string>(Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL)));

                    Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Ann"));

                    Assert.Equal("Ann", names[(int)StateRankData.RankListType.LV].text);
                    Assert.NotNull(Field<RoleGroup[]>(view, "m_FirstRoleGrop")[(int)StateRankData.RankListType.LV]);
                    Assert.True(HideSceneLoad.ShowScene);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    ranks.CurRanakSort = StateRankData.RankSort.Total;
                    Object.DestroyImmediate(holder);
                }
            });
        }

        /// <summary>
        /// Another player's card asks for the player's detail; the reply shows the name and builds
        /// the dancer.
        /// </summary>
        [Fact]
        public void PlayerCardAsksForTheDetailAndShowsThePlayer()
        {
            WithServer(stream =>
            {
                DataShortcut.M_UserData.PurgeUserDetail("Ann");
                Trigger(GameEvent.PLAYERINFO_VIEW_CREATE, "Ann");
                PlayerInfoView view = EngineLoop.Place<PlayerInfoView>();
                try
                {
                    Assert.Equal("Ann", Pop<string>(Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL)));
                    Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Ann"));

                    Assert.Equal("Ann", Field<UILabel>(view, "m_nickName").text);
                    Assert.NotNull(Field<RoleGroup>(view, "m_RoleGroup"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// On the player's own card, a new signature goes to the server and the reply shows it and
        /// keeps it in the player's detail.
        /// </summary>
        [Fact]
        public void PlayerCardSendsANewSignatureAndShowsItOnTheReply()
        {
            WithServer(stream =>
            {
                Trigger(GameEvent.PLAYERINFO_VIEW_CREATE, "Me");
                PlayerInfoView view = EngineLoop.Place<PlayerInfoView>();
                try
                {
                    Assert.Equal("Me", Pop<string>(Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL)));
                    Field<UIInput>(view, "m_signatureEditInput").text = "Dance on";
                    view.SendMessage("OnClickCloseSignature");
                    Assert.Equal("Dance on", Pop<string>(Expect(stream, (int)Major.OTHER_BASE + (int)OTHER_BASE.XG_USER_SET_SIGN_REQ)));

                    Reply(MESSAGE_PROTOCOL.MSG_XG_USER_SETSIGN_ACK, 0);

                    Assert.Equal("Dance on", Field<UILabel>(view, "m_signature").text);
                    Assert.Equal("Dance on", DataShortcut.GetMyDatail().GetSignature());
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }
    }
}
