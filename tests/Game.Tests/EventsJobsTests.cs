using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.EventsTests;
using static Game.Tests.ShopComposeBagAndDressUpJobsTests;

namespace Game.Tests
{
    /// <summary>
    /// The events part's screens (ranks, activities, menus, player detail, tips) as the game joins
    /// them: the controllers made by GameMainControl, the view placed as its scene places it, the
    /// request reaching a local game server, the reply handed to GameMessageControl and the view's
    /// widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class EventsJobsTests
    {
        /// <summary>The rank screens' tabs, lists and own-rank lists, one per category up to Star.</summary>
        internal static void RankWidgets(StateRankBaseView view)
        {
            SetField(view, "m_DataView", new List<UIBaseDataView>(Placed<UIDataView>(view, 9)));
            SetField(view, "m_SelfDataView", Placed<UIDataView>(view, 9));
            SetField(view, "m_CheckBox", Placed<UICheckbox>(view, 9).ConvertAll(c => c.gameObject));
        }

        // ---------------------------------------------------------------- ranks

        /// <summary>
        /// The all-time ranking asks for the first level page, lists the rows of the reply, shows
        /// the not-ranked panel when the player has no rank, and asks for the top player's detail.
        /// </summary>
        [Fact]
        public void StateRankAsksForTheLevelPageListsItAndAsksForTheTopPlayersDetail()
        {
            WithServer(stream =>
            {
                StateRankData ranks = DataShortcut.M_StateRankData;
                ranks.CurRankType = StateRankData.RankListType.LV;
                ranks.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.LV);
                StateRankView view = EngineLoop.Place<StateRankView>(RankWidgets);
                try
                {
                    Message request = Expect(stream, (int)Major.RK_BASE);
                    Assert.Equal(0, Pop<int>(request));

                    // page, pages, refresh time; own rank (none); count; name, member, vip, level,
                    // server, head time, head frame
                    Reply(MESSAGE_PROTOCOL.MSG_XG_RANKLV_ACK, 0, 1, 0, -1, 1, "Ann", (byte)0, (byte)2, (ushort)30, 0, "", 0);

                    Assert.Equal(1, ranks.GetStateRankDataCollection(StateRankData.RankSort.Total, StateRankData.RankListType.LV).count);
                    Assert.Equal("Ann", ranks.GetRankInfoByIndex(StateRankData.RankSort.Total, 0).M_PlayerName);
                    Assert.True(Field<GameObject>(view, "m_NoRankPanel").activeSelf);
                    Message detail = Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL);
                    Assert.Equal("Ann", Pop<string>(detail));
                }
                finally
                {
                    Close(view);
                }
            });
        }

        /// <summary>
        /// The week ranking asks for this server's level week list, and switching the sort asks
        /// the cross-server list of the same category.
        /// </summary>
        [Fact]
        public void WeekRankAsksForThisServersWeekAndSwitchesToTheCrossServerList()
        {
            WithServer(stream =>
            {
                StateRankData ranks = DataShortcut.M_StateRankData;
                ranks.CurRankType = StateRankData.RankListType.LV;
                ranks.ClearData(StateRankData.RankSort.Week, StateRankData.RankListType.LV);
                ranks.ClearData(StateRankData.RankSort.ServerWeek, StateRankData.RankListType.LV);
                WeekRankView view = EngineLoop.Place<WeekRankView>(RankWidgets);
                try
                {
                    Expect(stream, (int)Major.RK_BASE + 14);
                    // count; uid, name, hero, sex, grey, same-name text, value
                    Reply(MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_LV_ACK, 1, 7, "Bob", (byte)0, (byte)1, 0, "", 44);
                    Assert.Equal("Bob", ranks.GetRankInfoByIndex(StateRankData.RankSort.Week, 0).M_PlayerName);

                    Trigger(GameEvent.WEEKRANK_CHANGE_RANKSORT);
                    Assert.Equal(StateRankData.RankSort.ServerWeek, ranks.CurRanakSort);
                    Message request = Expect(stream, 26700 + 1);
                    Assert.Equal((byte)StateRankData.RankListType.LV, Pop<byte>(request));
                }
                finally
                {
                    Close(view);
                    ranks.CurRanakSort = StateRankData.RankSort.Total;
                }
            });
        }

        /// <summary>
        /// The cross-server week ranking opens on consumption and lists the rows with their
        /// servers.
        /// </summary>
        [Fact]
        public void ServerWeekRankOpensOnConsumptionAndListsTheOtherServersRows()
        {
            WithServer(stream =>
            {
                StateRankData ranks = DataShortcut.M_StateRankData;
                ranks.ClearData(StateRankData.RankSort.ServerWeek, StateRankData.RankListType.Consumption);
                ServerWeekRankView view = EngineLoop.Place<ServerWeekRankView>(RankWidgets);
                try
                {
                    Message request = Expect(stream, 26700 + 1);
                    Assert.Equal((byte)StateRankData.RankListType.Consumption, Pop<byte>(request));

                    // result, category; count; server, uid, name, hero, sex, grey, same-name text, value
                    Reply(MESSAGE_PROTOCOL.MSG_WORLD_WEEKRANK_CONSUME_ACK, 0, (byte)StateRankData.RankListType.Consumption,
                        1, 88, 9, "Cy", (byte)0, (byte)1, 0, "", 500);

                    RankInfo row = ranks.GetRankInfoByIndex(StateRankData.RankSort.ServerWeek, 0);
                    Assert.Equal("Cy", row.M_PlayerName);
                    Assert.Equal(88, row.M_GSCode);
                }
                finally
                {
                    Close(view);
                }
            });
        }

        /// <summary>The rank entry shows the scene and opens the week ranking.</summary>
        [Fact]
        public void RankEntryOpensTheWeekRanking()
        {
            WithServer(stream =>
            {
                HideSceneLoad.ShowScene = false;
                RankEntryView view = EngineLoop.Place<RankEntryView>();
                try
                {
                    Assert.True(HideSceneLoad.ShowScene);
                    Assert.NotEmpty(Listen(GameEvent.WEEKRANK_VIEW_CREATE, () => Trigger(GameEvent.RANKENTRY_WEEKRANK_CLICK)));
                }
                finally
                {
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- player detail

        /// <summary>
        /// A screen's detail request for a player reaches the server; the reply is cached and the
        /// screen is told, with the names it asked for.
        /// </summary>
        [Fact]
        public void DetailRequestReachesTheServerAndTheReplyAnswersTheAsker()
        {
            WithServer(stream =>
            {
                DataShortcut.M_UserData.PurgeUserDetail("Dee");
                object asker = new object();
                UserDetailTaskData task = new UserDetailTaskData();
                task.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, "Dee", asker);
                Trigger(GameEvent.GET_USER_DETAIL, task);
                Message request = Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL);
                Assert.Equal("Dee", Pop<string>(request));

                object[] ack = Assert.Single(Listen(GameEvent.GET_USER_DETAIL_ACK, () => Reply(MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK, Detail("Dee"))));

                Assert.Equal(new List<string> { "Dee" }, (List<string>)ack[0]);
                Assert.Equal(3, DataShortcut.M_UserData.GetUserDetail("Dee").M_Level);
                Assert.Same(asker, ack[1]);
            });
        }

        /// <summary> The server tells a player's detail request from the lobby's room list request. </summary>
        [Fact]
        public void DetailRequestHasANumberOfItsOwn()
        {
            WithServer(stream =>
            {
                DataShortcut.M_UserData.PurgeUserDetail("Dee");
                RoomListMessage.OnRoomAllInfoReq();
                UserMessage.XG_USERDETAIL_REQ("Dee");
                Expect(stream, (int)MESSAGE_PROTOCOL.MSG_ROOMALLINFO_ACK - 1);
                Message detail = Message.ReadFrame(stream);
                Assert.NotEqual((int)MESSAGE_PROTOCOL.MSG_ROOMALLINFO_ACK - 1, detail.protocol);
                detail.Clear();
                Assert.Equal("Dee", Pop<string>(detail));
            });
        }

        /// <summary>
        /// The same for a player of another server: the world server answers, and the detail is
        /// kept with that server's players, where the asking screens read it. A nickname holding
        /// '_' is asked for and kept whole.
        /// </summary>
        [Fact]
        public void AnotherServersPlayerDetailIsKeptWithItsServerAndAnswersTheAsker()
        {
            WithServer(stream =>
            {
                int other = Singleton<ServerManager>.instance.M_MyGSCode + 7;
                object asker = new object();
                UserDetailTaskData task = new UserDetailTaskData();
                task.SetInfo(other, "Zed_Two", asker);
                Trigger(GameEvent.GET_USER_DETAIL, task);
                Message request = Expect(stream, (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_USERDETAIL_ACK - 1);
                Assert.Equal(other, Pop<int>(request));
                Assert.Equal("Zed_Two", Pop<string>(request));

                // the detail in the own server's layout, then the player's server
                object[] ack = Assert.Single(Listen(GameEvent.GET_USER_DETAIL_ACK,
                    () => Reply(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_USERDETAIL_ACK, Concat(Detail("Zed_Two"), new object[] { other }))));

                Assert.Equal(new List<string> { other + "_Zed_Two" }, (List<string>)ack[0]);
                Assert.Same(asker, ack[1]);
                Assert.Equal(3, DataShortcut.M_GSUserData.GetUserDetail(other, "Zed_Two").M_Level);
                Assert.Null(DataShortcut.M_UserData.GetUserDetail("Zed_Two"));
            });
        }

        // ---------------------------------------------------------------- activity

        /// <summary>
        /// The events panel asks for the activity list and shows the first activity's time and
        /// description from the table.
        /// </summary>
        [Fact]
        public void ActivityPanelAsksForTheListAndShowsTheFirstActivity()
        {
            WithServer(stream =>
            {
                Trigger(GameEvent.ACTIVITY_VIEW_CREATE, 0);
                // The task list's panel clips it, as in the prefab.
                ActivityView view = EngineLoop.Place<ActivityView>(v => Field<UIDraggablePanel>(v, "m_TaskDragPanel").gameObject.AddComponent<UIPanel>());
                try
                {
                    Expect(stream, 4500 + 0);
                    // count; activity id, task count (the start's activity 1)
                    Reply(MESSAGE_PROTOCOL.MSG_XG_GET_ACTIVITY_LIST_ACK, (byte)1, 1, (byte)0);

                    Assert.Equal("Dec 1-31", Field<UILabel>(view, "m_ActivityTimeLabel").text);
                    Assert.Equal("Dance daily", Field<UILabel>(view, "m_ActivityDesLabel").text);
                    Assert.Equal("t1", Field<UISprite>(view, "m_TaskTitleSprite").spriteName);
                }
                finally
                {
                    Close(view);
                }
            });
        }

        /// <summary>
        /// The daily sign panel asks for the month's state and shows the month with a cell per
        /// day of the table; today's sign is still open, so the menu's red point is asked on.
        /// </summary>
        [Fact]
        public void DailySignAsksForTheMonthAndShowsItsDays()
        {
            WithServer(stream =>
            {
                if (SingletonBehaviour<NewPlayerGuideManager>.instance == null)
                {
                    new GameObject("NewPlayerGuideManager").AddComponent<NewPlayerGuideManager>();
                }
                DailySignView view = EngineLoop.Place<DailySignView>();
                try
                {
                    Expect(stream, 5000 + 28);
                    // year, month, day, flag, signs today, signs allowed
                    object[] redPoint = Assert.Single(Listen(GameEvent.DAILYSIGN_VIEW_REDPOINT,
                        () => Reply(MESSAGE_PROTOCOL.MSG_XG_MONTH_GET_GIFT_INFO_ACK, 2026, 12, 2, (byte)0, (byte)0, (byte)1)));

                    // The start's sign table holds two days of December.
                    Assert.Equal("12", view.SpriteCurMonth.spriteName);
                    Assert.Equal(2, view.m_Grid.resourceCount);
                    Assert.Equal(new object[] { true }, redPoint);
                }
                finally
                {
                    Close(view);
                }
            });
        }

        // ---------------------------------------------------------------- menu

        /// <summary>
        /// The community's red-dot menu asks, as it opens, for the mail state, the activity list and
        /// its reward state and the task red points; each reply lights its type's red point with its
        /// count (the mail's unread mails, the gifts, what the achievements have to take, the
        /// activities' rewards, the task with its button's glow) and the total; the mails light the
        /// community's top-left dot too. Its bag button shows the community's bag.
        /// </summary>
        [Fact]
        public void CommunityMenuAsksForItsRedDotsAndTheRepliesLightThem()
        {
            StartTests.InTheCommunity(log =>
            {
                foreach (string request in new[] { "1800 12", "4500 0", "4500 4", "4000 14" })
                    PanelScenesStartTests.Logged(log, "request " + request + " ");
                // The start's own answer to the task request (nothing to hand in) is handled first.
                PanelScenesStartTests.Logged(log, "reply 4000 15");
                Program.Run(0.5f);
                MenuView view = UnityEngine.Object.FindObjectOfType<MenuView>();

                // mails, read mails, gifts, tasks done, to take, activity flag, have flag, server
                // mails, system mails
                Reply(MESSAGE_PROTOCOL.MSG_XG_NTF_MAIL_STATE_ACK, 10, 4, 2, (byte)1, 3, (byte)0, (byte)1, 7, 8);
                Reply(MESSAGE_PROTOCOL.MSG_XG_HAVA_ACTIVITY_REWARD_ACK, (byte)2);
                // a task to hand in, no active task
                Reply(MESSAGE_PROTOCOL.MSG_XG_USER_GET_REDPOINT_ACK, (byte)1, (byte)0);

                MenuType[] types = { MenuType.Mail, MenuType.Gift, MenuType.Achievement, MenuType.Activity, MenuType.Task, MenuType.Total };
                // The total adds the other counted types' counts too (the friends' unread chats, which the chat
                // manager keeps for the whole process, so other tests' chats may be there).
                int rest = 0;
                foreach (MenuType type in new[] { MenuType.VIP, MenuType.Friend })
                    rest += int.TryParse(view.m_RedCounts[(int)type].text, out int count) ? count : 0;
                Assert.Equal(new[] { "6", "2", "3", "2", "1", (14 + rest).ToString() }, Array.ConvertAll(types, type => view.m_RedCounts[(int)type].text));
                Assert.All(types, type => Assert.True(view.m_RedPoints[(int)type].activeSelf));
                Assert.True(Field<GameObject>(view.m_EftRound[(int)MenuType.Task], "m_Effect").activeSelf);
                Assert.True(view.m_InterActiveCommunityMailRemind.activeSelf);

                // The menu's bag button shows the community's bag.
                view.transform.Find("BagButton0").SendMessage("OnClick");
                Assert.True(Field<GameObject>(UnityEngine.Object.FindObjectOfType<InterActiveCommunityView>(), "m_PanelBag").activeSelf);
            });
        }

        /// <summary>
        /// A friend's private line lights the red-dot menu's friend point and raises its count and the
        /// total (the chat manager's unread chats stay for the whole process: counts are read before).
        /// </summary>
        [Fact]
        public void FriendsPrivateLineLightsTheRedDotMenusFriendPoint()
        {
            StartTests.InTheCommunity(log =>
            {
                Program.Run(0.5f);
                MenuView view = UnityEngine.Object.FindObjectOfType<MenuView>();
                int Count(MenuType type) => int.TryParse(view.m_RedCounts[(int)type].text, out int count) ? count : 0;
                int[] before = { Count(MenuType.Friend), Count(MenuType.Total) };

                // user index, nickname, line
                Reply(MESSAGE_PROTOCOL.MSG_XG_PRIVATE_TALK_NTF, 57, "Gwen", "hi");

                Assert.True(view.m_RedPoints[(int)MenuType.Friend].activeSelf);
                Assert.Equal(new[] { before[0] + 1, before[1] + 1 }, new[] { Count(MenuType.Friend), Count(MenuType.Total) });
            });
        }

        // ---------------------------------------------------------------- tips

        /// <summary>A plain tip shows its text without a button; its click closes it.</summary>
        [Fact]
        public void PlainTipShowsItsTextAndClosesOnClick()
        {
            WithServer(stream =>
            {
                GameObject prompt = new GameObject("prompt");
                prompt.tag = "Prompt";
                try
                {
                    GameMainControl.instance.GetTipsSystem().ShowTips("Shoes", "Sold out", "Notice");
                    TipsView view = EngineLoop.Place<TipsView>();
                    Assert.Equal("Sold out", Field<UILabel>(view, "m_TipsText").text);
                    Assert.False(Field<UIEventListener>(view, "m_Btn").gameObject.activeSelf);

                    Trigger(GameEvent.TIPS_CLICK);
                    Assert.True(view == null);
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(prompt);
                }
            });
        }

        /// <summary>A notice shows its text and its confirm click closes it and calls back.</summary>
        [Fact]
        public void NoticeShowsItsTextAndConfirmCallsBack()
        {
            WithServer(stream =>
            {
                GameObject prompt = new GameObject("prompt");
                prompt.tag = "Prompt";
                int confirmed = 0;
                try
                {
                    GameMainControl.instance.GetNoticeSystem().PopUpNoticeDlg("Notice", "Leave the room?", () => confirmed++);
                    NoticeDlgView view = EngineLoop.Place<NoticeDlgView>();
                    Assert.Equal("Leave the room?", Field<UILabel>(view, "m_LabelContent").text);

                    Trigger(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
                    Assert.Equal(1, confirmed);
                    Assert.True(view == null);
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(prompt);
                }
            });
        }
    }
}
