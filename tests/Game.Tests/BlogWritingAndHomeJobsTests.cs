/*
 * Carries on the friends blog tests with forwarding, replies, places, gifts, drafts, marks, ranks,
 * photos, settings and dressing up. It reuses BlogJobsTests' server wrapper, frame loop, answers
 * and home page placement. FetchMyInfo loads the player's own blog details (member 1001), which
 * the editor and mark tests need first. Raised waits for one game event around an action. Views
 * whose private arrays or lists must be filled get them through reflection in the Place callback.
 * The draft tests work directly on the draft file under VersionConfig.GetBasePath() and delete it
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.BlogJobsTests;

namespace Game.Tests
{
    /// <summary>
    /// More of the friends blog's jobs: forwarding, replying, places, gift boxes, drafts, through
    /// the controllers GameMainControl makes, the views placed as their scenes place them and the
    /// blog server stand-in's answers.
    /// </summary>
    [Collection("Engine")]
    public class BlogWritingAndHomeJobsTests
    {
        /// <summary>
        /// The basic-info request for member 1001, the memberId in the register reply that
        /// WithBlogServer sends. Tests answer it with the Hana info renumbered to 1001.
        /// </summary>
        internal const string MyInfo = "client/user?qtype=getBasicInfo&memberId=1001";

        /// <summary>What the blog screen fetches first: the player's own blog details.</summary>
        internal static void FetchMyInfo()
        {
            // The user request carries a one-item id list and a fresh object as its second
            // argument. The wait ends once the player's own information has been stored.
            Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new List<long> { 1001 }, new object());
            RunUntil(() => DataShortcut.M_FriendsBlogUserData.GetMyInfomation() != null);
        }

        /// <summary>
        /// Runs the action and the frames until the event is raised (the blog's answers arriving),
        /// returning the event's arguments, or null where it did not come.
        /// </summary>
        internal static object[] Raised(GameEvent gameEvent, System.Action run)
        {
            // Holds the arguments of the raise. When several raises happen before the wait ends,
            // the last one overwrites the earlier ones.
            object[] raised = null;
            EventHandler onRaised = args => raised = args;
            // The handler is added before run, so an event raised straight away inside run is
            // caught too.
            GameEventControl.instance.AddEventHandler(gameEvent, onRaised);
            try
            {
                run();
                RunUntil(() => raised != null);
            }
            finally
            {
                // Removing the handler in finally keeps a later test from writing into this call's
                // variable.
                GameEventControl.instance.RemoveEventHandler(gameEvent, onRaised);
            }
            return raised;
        }

        [Fact]
        public void ForwardingAForwardQuotesTheEarlierForwarderAndPostsIt()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dyRelation?qtype=doTransfer", "{\"code\":0}" },
            }, () =>
            {
                // post 301, not the source post, forwarded earlier by Hana with "hello"
                Trigger(GameEvent.FRIENDSBLOGTRANS_VIEW_CREATE, 301, false, "Hana", "hello");
                FriendsBlogTransView view = EngineLoop.Place<FriendsBlogTransView>();
                try
                {
                    UIInput input = Field<UIInput>(view, "m_Input");
                    // The quote is built as "//@" + name + ":" + text + "//", so "Hana" and
                    // "hello" give "//@Hana:hello//".
                    Assert.Equal("//@Hana:hello//", input.DefaultText);
                    input.text = "me too";
                    // SendMessage calls the view's OnSendDynamicClick by name, as its send button
                    // would. The doTransfer answer of code 0 is followed by the success event.
                    Assert.NotNull(Raised(GameEvent.FRIENDSBLOGTRANS_SEND_SUCCESS, () => view.gameObject.SendMessage("OnSendDynamicClick")));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void ReplyingToACommentPostsTheReplyAndRefreshesThePost()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dyRelation?qtype=doReplyComment", "{\"code\":0}" },
            }, () =>
            {
                // post 301, comment 71 by Hana, not the player's own
                Trigger(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_CREATE, 301, 71, "Hana", false);
                FriendsblogReplyCommentView view = EngineLoop.Place<FriendsblogReplyCommentView>();
                try
                {
                    Field<UIInput>(view, "m_Input").text = "thanks";
                    // Listen gathers the arguments of every list refresh raised while the inner
                    // action runs, and the inner action waits for the reply's success event.
                    List<object[]> refreshed = Listen(GameEvent.FRIENDSBLOGLIST_DYDETAIL_REFRESH, () =>
                        Assert.NotNull(Raised(GameEvent.FRIENDSBLOGREPLYCOMMENT_SUCCESS, () => view.gameObject.SendMessage("OnSendDynamicClick"))));
                    // The first refresh carries only the post id, 301.
                    Assert.Equal(new object[] { 301 }, refreshed[0]);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void PlacePickedInThePlaceListShowsOnThePostBeingWritten()
        {
            WithBlogServer(new Dictionary<string, string> { { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") } }, () =>
            {
                FetchMyInfo();
                // The location's city is "Harbour", which the editor shows once the place is
                // confirmed.
                GPSManager.getInstance.SetPosition(120.1f, 30.2f, "Harbour");
                FriendsBlogSendDynamicView editor = EngineLoop.Place<FriendsBlogSendDynamicView>();
                // Opened a second time, the editor lists the places once still.
                Object.DestroyImmediate(editor.gameObject);
                editor = EngineLoop.Place<FriendsBlogSendDynamicView>();
                FriendsBlogGPSView view = EngineLoop.Place<FriendsBlogGPSView>();
                try
                {
                    UIBaseDataView rows = Field<UIBaseDataView>(view, "m_GPSDataView");
                    // the "don't show" row, then the player's city
                    Assert.Equal(2, rows.DataCollection.count);
                    // Index 1 is the city row, since row 0 is the "don't show" row.
                    rows.SelectIndex = 1;
                    view.gameObject.SendMessage("OnGPSConfirmClick");
                    // Confirming copies the picked city onto the editor that is open, the second
                    // one placed.
                    Assert.Equal("Harbour", Field<UILabel>(editor, "m_LblGPSCity").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(editor.gameObject);
                    // The GPS manager is shared, so its city and LBS flag are reset for the tests
                    // that follow.
                    GPSManager.getInstance.city = string.Empty;
                    GPSManager.getInstance.isGetLBS = false;
                }
            });
        }

        [Fact]
        public void GiftBoxOfAPostListsTheGiftsItGot()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/gift?qtype=giftStatisInfo&dyId=301", "{\"code\":0,\"list\":[{\"giftId\":209001,\"giftCnt\":6}]}" },
            }, () =>
            {
                // The gift tab of the post's comment list asks for the totals.
                FriendsBlogMsg.OnGiftBoxReq(301);
                // The view is placed only after the gift totals have arrived.
                RunUntil(() => DataShortcut.M_FriendsBlogListData.GetGifts().Count > 0);
                FriendsBlogGiftboxView view = EngineLoop.Place<FriendsBlogGiftboxView>();
                try
                {
                    GridIntContents grid = Field<GridIntContents>(view, "m_FriendsGridBoxIntItem");
                    // The grid holds the single entry 0, while the gift's count of 6 stays in the
                    // list data.
                    Assert.Equal(new[] { 0 }, grid.intContents);
                    Assert.Equal(6, DataShortcut.M_FriendsBlogListData.GetGifts()[0].giftCnt);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DraftSavedOnDiskIsListedAndPickingItPutsItBackInTheEditor()
        {
            WithBlogServer(new Dictionary<string, string> { { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") } }, () =>
            {
                FetchMyInfo();
                // Deleting the draft file first leaves only this test's draft on disk.
                string file = VersionConfig.GetBasePath() + "FriendImage/DraftBox/DraftBox.txt";
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }
                FriendsBlogDraftBoxData drafts = DataShortcut.M_FriendsBlogDraftBoxData;
                // What the editor's "save to drafts" does.
                drafts.AddInfoToWrite("draft one", 0, new List<FriendsBlogPhotoInfo>());
                // With memory cleared, the draft the view lists has to come from reading the file
                // back.
                drafts.GetDraftBoxDataCollection().Clear();

                FriendsBlogSendDynamicView editor = EngineLoop.Place<FriendsBlogSendDynamicView>();
                FriendsBlogDraftBoxView view = EngineLoop.Place<FriendsBlogDraftBoxView>();
                try
                {
                    UIBaseDataView rows = Field<UIBaseDataView>(view, "m_DataView");
                    // The wait ends once the file has been read into the collection.
                    RunUntil(() => drafts.GetDraftBoxDataCollection().count > 0);
                    // The draft view shows the very collection the data fills.
                    Assert.Same(drafts.GetDraftBoxDataCollection(), rows.DataCollection);
                    Assert.Equal("draft one", drafts.GetInfo(0).M_Content);

                    // Clicks row 0 with the "item" name, as picking the draft in the list would.
                    rows.ItemClicked(0, 0, "item");
                    Assert.Equal("draft one", Field<UIInput>(editor, "m_Input").text);
                    // Picking the draft moves it into the editor, so it leaves the list.
                    Assert.Equal(0, drafts.GetDraftBoxDataCollection().count);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(editor.gameObject);
                }
            });
        }

        [Fact]
        public void SettingsShowThePrivacyChoicesAndTheBlockedPlayers()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=getPrivilege", "{\"code\":0,\"messageValue\":1,\"commentValue\":2}" },
                { "client/user?qtype=forbiddenList&pageNo=0", "{\"code\":0,\"data\":[5001]}" },
                { "client/user?qtype=getBasicInfo&memberId=5001", BlogJobsTests.Hana },
            }, () =>
            {
                FriendsBlogSettingData settings = DataShortcut.M_FriendsBlogSettingData;
                // Emptying the blocked list first leaves 5001 as its only member.
                settings.ClearDataInformation(FriendsBlogSocialType.Forbidden);
                // The scene's settings list picks a row layout a row.
                FriendsBlogSettingView view = EngineLoop.Place<FriendsBlogSettingView>(v => typeof(PagingView)
                    .GetField("m_DataView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(v, new GameObject("list").AddComponent<UIExtendDataView>()));
                try
                {
                    // More than one row means that both the privacy row and the blocked player's
                    // row are in.
                    FriendsBlogSettingDataCollection rows = settings.GetSettingDataCollection();
                    RunUntil(() => rows.count > 1);
                    Assert.Same(rows, Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    // the privacy row, then the blocked player
                    Assert.Equal((byte)FriendsBlogSettingType.Attention, settings.GetMsgType());
                    // commentValue 2 is read as Fans, and the line above checks that messageValue
                    // 1 was read as Attention.
                    Assert.Equal((byte)FriendsBlogSettingType.Fans, settings.GetCommentType());
                    // Row 1 holds the blocked member from the forbiddenList answer, 5001.
                    Assert.Equal(5001, settings.GetMemberIdByIndex(1));

                    // Ticking fans beside followed players lets both message the player.
                    Field<UIBaseDataView>(view, "m_DataView").ItemClicked(0, 0, "MsgFansBtn");
                    // With fans added to followed players, the message setting becomes My.
                    Assert.Equal((byte)FriendsBlogSettingType.My, settings.GetMsgType());
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void FollowedPlayerPickedToRemindGoesOnThePost()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") },
                { "client/user?qtype=attentionList&memberId=1001", "{\"code\":0,\"data\":[{\"memberId\":5001,\"relation\":1}]}" },
                { "client/user?qtype=getBasicInfo&memberId=5001", BlogJobsTests.Hana },
            }, () =>
            {
                FetchMyInfo();
                // The attention list of member 1001 has to be in before the editor is placed.
                RunUntil(() => DataShortcut.M_FriendsBlogSocialData.GetDataInformationCount(FriendsBlogSocialType.Attention, 1001L) > 0);
                FriendsBlogSendDynamicView editor = EngineLoop.Place<FriendsBlogSendDynamicView>();
                FriendsBlogRemindView view = null;
                try
                {
                    // The editor asks for the followed players' details.
                    RunUntil(() => DataShortcut.M_FriendsBlogUserData.GetInformation(5001) != null);
                    // The remind view is placed only after member 5001's details have arrived.
                    view = EngineLoop.Place<FriendsBlogRemindView>();
                    UIBaseDataView candidates = Field<UIBaseDataView>(view, "m_RemindUserDataView");
                    // Member 5001, the one followed player, is the one candidate.
                    Assert.Equal(1, candidates.DataCollection.count);

                    candidates.ItemClicked(0, 0, "item");
                    view.gameObject.SendMessage("OnConfirmRemindUserClick");
                    // GetPhotoUserIndexs returns member ids here, so the picked player shows up as
                    // 5001.
                    Assert.Equal(new List<long> { 5001 }, DataShortcut.M_FriendsBlogSendDynamicData.GetPhotoUserIndexs());
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    Object.DestroyImmediate(editor.gameObject);
                }
            });
        }

        [Fact]
        public void SongPickedToShareGoesOnThePostBeingWritten()
        {
            WithBlogServer(new Dictionary<string, string> { { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") } }, () =>
            {
                FetchMyInfo();
                MusicPlayDataCollection songs = DataShortcut.M_MusicPlayData.GetListDataCollection();
                // The music list is shared, so it is emptied first and the count below sees only
                // the songs added next.
                while (songs.count > 0)
                {
                    songs.RemoveInformation(0);
                }
                // The player's song table of the start: songs 101 (new) and 102.
                StartDataTests.PlayerSongs();
                // The editor's scene holds five score stars.
                FriendsBlogSendDynamicView editor = EngineLoop.Place<FriendsBlogSendDynamicView>(v =>
                {
                    UIFilledSprite[] stars = new UIFilledSprite[5];
                    for (int i = 0; i < 5; i++)
                    {
                        stars[i] = new GameObject("star" + i).AddComponent<UIFilledSprite>();
                    }
                    // The private m_ScoreSprite array is filled with five filled sprites, each on
                    // its own GameObject.
                    typeof(FriendsBlogSendDynamicView).GetField("m_ScoreSprite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(v, stars);
                });
                FriendsBlogMusicShareView view = EngineLoop.Place<FriendsBlogMusicShareView>();
                try
                {
                    UIBaseDataView rows = Field<UIBaseDataView>(view, "m_DataView");
                    // The share view shows the music data's own list, holding two songs, 101 and
                    // 102.
                    Assert.Same(songs, rows.DataCollection);
                    Assert.Equal(2, songs.count);

                    rows.ItemClicked(0, 0, "item");
                    // Row 0 is song 101, which becomes the post's song id.
                    Assert.Equal(101, DataShortcut.M_FriendsBlogSendDynamicData.M_SongId);
                    Assert.True(Field<GameObject>(editor, "m_MusicShare").activeSelf);
                    // The editor shows its music part, with the title the test expects for song
                    // 101.
                    Assert.Equal("Sunny Day", Field<UILabel>(editor, "m_MusicInfo").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(editor.gameObject);
                    // The songs are removed again so that later tests find the list empty.
                    while (songs.count > 0)
                    {
                        songs.RemoveInformation(0);
                    }
                }
            });
        }

        [Fact]
        public void MarksListTheOwnedMarkAndUsingItWearsIt()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") },
                { "client/mark?qtype=getAllMark", "{\"code\":0,\"data\":[{\"id\":3,\"markCode\":216001,\"getTime\":100,\"endTime\":-1,\"isUse\":0}]}" },
                { "client/mark?qtype=opMark&&markId=3", "{\"code\":0,\"onMarkCode\":216001,\"offMarkCode\":0}" },
            }, () =>
            {
                FetchMyInfo();
                FriendsMarkView view = EngineLoop.Place<FriendsMarkView>();
                try
                {
                    FriendsMarkUIListCollection marks = DataShortcut.M_FriendsMarkData.getUIDataCollection();
                    // The mark list is the shared UI collection, and the wait ends once the
                    // getAllMark answer has filled it.
                    RunUntil(() => marks.count > 0);
                    Assert.Equal("Star", marks.GetDataValueAt(0).M_name);
                    Assert.True(marks.GetDataValueAt(0).M_isGet);

                    // Clicking the cell opens the mark's detail, with its tip and the use button.
                    Field<UIExtendDataView>(view, "m_dataView").ItemClicked(0, 0, "cell");
                    Assert.Equal("won a dance", Field<UILabel>(view, "m_oneMarkDetailTips").text);
                    Assert.True(Field<GameObject>(view, "m_oneMarkDetailUseBotton").activeSelf);

                    // The use click sends opMark for mark id 3, and the wait ends once the answer
                    // marks the row as in use.
                    view.gameObject.SendMessage("onOneMarkUseClicked");
                    RunUntil(() => marks.GetDataValueAt(0).M_isUse);
                    Assert.True(marks.GetDataValueAt(0).M_isUse);
                    Assert.True(Field<GameObject>(view, "m_oneMarkDetailUnUseBotton").activeSelf);
                    // The answer's onMarkCode goes into the player's first mark slot, and the
                    // unuse button is shown in place of the use button.
                    Assert.Equal(216001, DataShortcut.M_FriendsBlogUserData.GetMyInfomation().M_Mark1);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void MarkOfAHomePagesMemberShowsWhatItIs()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=getBasicInfo&memberId=5004", BlogJobsTests.Hana.Replace("5001", "5004").Replace("\"markSlot1\":0", "\"markSlot1\":216001") },
            }, () =>
            {
                Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new List<long> { 5004 }, new object());
                RunUntil(() => DataShortcut.M_FriendsBlogUserData.GetInformation(5004) != null);
                // The member is selected after their info is in, so the mark detail can read their
                // mark slots.
                DataShortcut.M_FriendsBlogHomePageData.SetSelectMemberId(5004);
                // the first mark slot, from the home page (not the first page's list)
                Trigger(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, 0, false);
                friendmarkdetailView view = EngineLoop.Place<friendmarkdetailView>();
                try
                {
                    // Mark 216001 is expected to be named Star and described as "won a dance", as
                    // in the mark list test.
                    Assert.Equal("Star", Field<UILabel>(view, "m_markName").text);
                    Assert.Equal("won a dance", Field<UILabel>(view, "m_markDesc").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void GiftPickedInTheIceBoxListsWhoSentIt()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5005", BlogJobsTests.HanasHome },
                { "client/user?qtype=getBasicInfo&memberId=5005", BlogJobsTests.Hana.Replace("5001", "5005") },
                { "client/gift?qtype=userGiftBoxList&memId=5005", "{\"code\":0,\"memId\":5005,\"list\":[{\"giftId\":209001,\"giftCnt\":6}]}" },
                { "client/gift?qtype=userSingleGiftDetail&memId=5005&giftId=209001&pageNo=0&posStart=0",
                    "{\"code\":0,\"memId\":5005,\"giftId\":209001,\"pageNo\":0,\"list\":[{\"id\":1,\"memId\":6001,\"giftCnt\":6,\"content\":\"for you\",\"updateTick\":100}]}" },
                { "client/user?qtype=getBasicInfo&memberId=6001", BlogJobsTests.Hana.Replace("5001", "6001").Replace("Hana", "Ivo") },
            }, () =>
            {
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5005L);
                FriendsBlogHomePageView home = BlogJobsTests.PlaceHomePage();
                IceBoxView box = null;
                IceBoxSingleView view = null;
                try
                {
                    // The ice box view is placed after the home page data for member 5005 has
                    // loaded.
                    RunUntil(() => DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage() != null);
                    box = EngineLoop.Place<IceBoxView>();
                    view = EngineLoop.Place<IceBoxSingleView>();
                    Trigger(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_ICEBOX);
                    FriendsGiftRankCollection gifts = DataShortcut.M_FriendsGiftRankData.GetFriendsGiftRankCollection();
                    // The wait checks the row's name as well as the count, ending only once row 0
                    // is the Bouquet gift.
                    RunUntil(() => gifts.count > 0 && gifts.GetDataValueAt(0).M_GiftName == "Bouquet");

                    // Selecting the first cell sends the userSingleGiftDetail request for member
                    // 5005 and gift 209001, page 0.
                    Field<UIExtendDataView>(box, "m_IceBoxDataView").ItemSelected(0, 0, "iceBoxCell");
                    IceBoxSingleCollection rows = DataShortcut.M_IceBoxSingleData.M_IceBoxSingleCollection;
                    RunUntil(() => rows.count > 0);
                    Assert.Same(rows, Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal(1, rows.count);
                    // The sender, 6001, is named from that member's basic info, served as Ivo, and
                    // the note "for you" comes from the detail answer.
                    Assert.Equal("Ivo", rows.GetDataValueAt(0).M_NickName);
                    Assert.Equal("for you", rows.GetDataValueAt(0).M_Content);
                }
                finally
                {
                    // Each view is destroyed only when it was placed; the home page always exists
                    // by this point.
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    if (box != null)
                    {
                        Object.DestroyImmediate(box.gameObject);
                    }
                    Object.DestroyImmediate(home.gameObject);
                }
            });
        }

        [Fact]
        public void GiftDetailRowWithoutAMessageIsListedWithAnEmptyOne()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/gift?qtype=userSingleGiftDetail&memId=5006&giftId=209001&pageNo=0&posStart=0",
                    "{\"code\":0,\"memId\":5006,\"giftId\":209001,\"pageNo\":0,\"list\":[{\"id\":1,\"memId\":6001,\"giftCnt\":2,\"updateTick\":100}]}" },
            }, () =>
            {
                IceBoxSingleView view = EngineLoop.Place<IceBoxSingleView>();
                try
                {
                    object[] answer = null;
                    // The request is sent directly, and its callback records a flag and a count.
                    // One listed sender gives true and 1.
                    FriendsBlogMsg.UserSingleGiftDetailReq(5006, 209001, 0, 0, (r, count) => answer = new object[] { r, count });
                    RunUntil(() => answer != null);
                    Assert.Equal(new object[] { true, 1 }, answer);
                    // Rows are looked up by gift id and by member id as a long.
                    IceBoxSingleInfo row = DataShortcut.M_IceBoxSingleData.GetDataInformations(209001, 5006L)[0];
                    Assert.Equal(6001, row.M_MemberId);
                    // The answer's row has no content field, and the stored message is then the
                    // empty string, not null.
                    Assert.Equal(string.Empty, row.M_Content);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void RankPageShowsLastWeeksTopSenderAndThisWeeksSenders()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/rank?qtype=lastWeek", "{\"code\":0,\"data\":{\"list\":[{\"serverId\":0,\"valType\":0,\"memId\":6001,\"nick\":\"Ivo\",\"subNick\":\"\",\"headImg\":\"\"}]}}" },
                { "client/rank?qtype=weekRank&serverId=0&valType=0", "{\"code\":0,\"data\":{\"serverId\":0,\"valType\":0,\"list\":["
                    + "{\"memId\":5001,\"nick\":\"Hana\",\"subNick\":\"\",\"headImg\":\"\",\"val\":40,\"sex\":1,\"vip\":0,\"mark1\":0,\"mark2\":0,\"uid\":88}]}}" },
            }, () =>
            {
                // The scene's rank list picks a row layout a row.
                FriendsBlogRankPageView view = EngineLoop.Place<FriendsBlogRankPageView>(v => typeof(PagingView)
                    .GetField("m_DataView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(v, new GameObject("list").AddComponent<UIExtendDataView>()));
                try
                {
                    // The rank rows are the shared collection the rank data fills from the
                    // weekRank answer.
                    IDataCollection rows = DataShortcut.M_FriendsBlogRankPageData.getRankDataCollection();
                    RunUntil(() => rows.count > 0);
                    Assert.Same(rows, Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal(1, rows.count);
                    // GetRankByIndex(0) gives the member id of the first row, 5001.
                    Assert.Equal(5001, DataShortcut.M_FriendsBlogRankPageData.GetRankByIndex(0));
                    // The label shows the top sender from the lastWeek answer, not anyone from
                    // this week's rows.
                    Assert.Equal("Ivo", Field<UILabel>(view, "m_sendPlayerName").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void GiftSentToAPostsWriterIsBoughtWithDiamondsThroughTheBlogServer()
        {
            // The start's friends gifts: the bouquet (product 309001, 10 diamonds, 50 g with its note) and
            // the teddy.
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=getBasicInfo&memberId=5001", BlogJobsTests.Hana },
                { "client/gift?qtype=sendGift&pId=309001&num=1&memId=5001&content=&dyId=301", "{\"code\":0,\"mcash\":90,\"remainCount\":0}" },
            }, () =>
            {
                // The friends gift codes are loaded first; the view's grid below lists 209001 and
                // 209002.
                DataShortcut.M_FriendsGiftSendData.SetItemCodes();
                // The player starts with 100 diamonds, and the send answer's mcash of 90 is 100
                // less the price of 10.
                DataShortcut.GetMyDetail().SetDiamondCash(100);
                Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new List<long> { 5001 }, new object());
                RunUntil(() => DataShortcut.M_FriendsBlogUserData.GetInformation(5001) != null);
                // post 301 by Hana
                Trigger(GameEvent.FRIENDSGIFT_VIEW_CREATE, 301, 5001L);
                FriendsGiftSendView view = EngineLoop.Place<FriendsGiftSendView>();
                try
                {
                    // The writer's nickname comes from the basic info fetched above.
                    Assert.Equal("Hana", Field<UILabel>(view, "m_ShowNameBottom").text);
                    Assert.Equal(new List<int> { 209001, 209002 }, Field<GridIntContents>(view, "m_FriendsGridIntItem").intContents);
                    Assert.Equal("10", Field<UILabel>(view, "m_Price").text);
                    Assert.Equal("50g", Field<UILabel>(view, "m_FeedingWeight").text);
                    Assert.Equal("For you!", Field<UILabel>(view, "m_Messge").text);

                    // OnSendClick sends sendGift with pId=309001, num=1, memId=5001, an empty
                    // content and dyId=301, the key answered above.
                    view.OnSendClick();
                    UILabel diamonds = Field<UILabel>(view, "m_DiamondLabel");
                    // The label shows the diamond count from the answer's mcash, and the wait ends
                    // once it reads "90".
                    RunUntil(() => diamonds.text == "90");
                    Assert.Equal("90", diamonds.text);
                    Assert.Equal(90, DataShortcut.GetMyDetail().M_DiamondCash);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void AlbumListsTheMembersPhotosAndAPhotoOpensThePreviewOnIt()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=photoList&pageNo=0&memberId=5006&maxId=0",
                    "{\"code\":0,\"total\":1,\"data\":[{\"dyId\":301,\"addTime\":1700000000,\"pic\":[\"p1.jpg\",\"p2.jpg\"]}]}" },
            }, () =>
            {
                // Member 5006 is selected before the album is placed, so the photoList request
                // carries memberId=5006.
                DataShortcut.M_FriendsBlogHomePageData.SetSelectMemberId(5006);
                // The scene's album picks a row layout a row: a month, or a photo.
                FriendsPhotoView view = EngineLoop.Place<FriendsPhotoView>(v => typeof(PagingView)
                    .GetField("m_DataView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(v, new GameObject("album").AddComponent<UIExtendDataView>()));
                try
                {
                    FriendsPhotoCollection rows = DataShortcut.M_FriendsPhotoData.GetPhotoDataCollection();
                    RunUntil(() => rows.count > 0);
                    Assert.Same(rows, Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    // the month, then the two photos
                    Assert.Equal(3, rows.count);

                    object[] preview = Listen(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN_CLICK,
                        () => Field<UIBaseDataView>(view, "m_DataView").ItemClicked(2, 2, "photo"))[0];
                    Assert.Equal("p2.jpg", preview[0]);
                    // The preview gets the picked photo and the whole list of that entry's
                    // pictures.
                    Assert.Equal(new List<string> { "p1.jpg", "p2.jpg" }, preview[1]);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void PreviewShowsThePhotoPickedAmongTheOthers()
        {
            WithBlogServer(new Dictionary<string, string>(), () =>
            {
                // p2.jpg is the second of three pictures, and the event is raised before the
                // preview view is placed.
                Trigger(GameEvent.FRIENDSBLOGPREVIEW_VIEW_CREATE, "p2.jpg", new List<string> { "p1.jpg", "p2.jpg", "p3.jpg" });
                // The scene's preview: three photo slots with their loading marks in a dragged panel.
                FriendsBlogPhotoPreviewView view = EngineLoop.Place<FriendsBlogPhotoPreviewView>(v =>
                {
                    // The panel and draggable panel are added to the view's own GameObject before
                    // the photo slots are filled.
                    v.gameObject.AddComponent<UIPanel>();
                    v.gameObject.AddComponent<UIDraggablePanel>();
                    System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                    UIPhoto[] photos = new UIPhoto[3];
                    Transform[] loading = new Transform[3];
                    for (int i = 0; i < 3; i++)
                    {
                        photos[i] = new GameObject("photo" + i).AddComponent<UIPhoto>();
                        loading[i] = new GameObject("loading" + i).transform;
                    }
                    // Three photo slots and three loading transforms go into the private arrays,
                    // index for index.
                    typeof(FriendsBlogPhotoPreviewView).GetField("m_Photos", flags).SetValue(v, photos);
                    typeof(FriendsBlogPhotoPreviewView).GetField("m_loading", flags).SetValue(v, loading);
                });
                try
                {
                    // The label counts from 1: p2.jpg, second of three, shows "2/3".
                    Assert.Equal("2/3", Field<UILabel>(view, "m_LblPage").text);
                    // M_CurPhotoIndex holds that same one-based number, 2.
                    Assert.Equal(2, view.M_CurPhotoIndex);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DressUpShowsMyCardAndTheTabsDecorationsOnSale()
        {
            // The start's post decorations: a post frame (the posts' tab) and a comment bubble.
            WithBlogServer(new Dictionary<string, string> { { MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") } }, () =>
            {
                FetchMyInfo();
                // The scene's preview card: one name label; the tab buttons.
                GameObject dynamicTab = new GameObject("dynamicTab");
                FriendsDressUpView view = EngineLoop.Place<FriendsDressUpView>(v =>
                {
                    // SetField puts a single name label in place of m_names, and the check below
                    // reads its element 0.
                    SetField(v, "m_names", SystemJobsTests.Widgets<UILabel>(1));
                    // The tab button joins the view's own m_CheckBoxBtn list, so clicking it below
                    // is matched against that list.
                    Field<List<GameObject>>(v, "m_CheckBoxBtn").Add(dynamicTab);
                });
                try
                {
                    // The name label shows the player's own nickname, from the Hana info
                    // renumbered to 1001.
                    Assert.Equal("Hana", Field<UILabel[]>(view, "m_names")[0].text);

                    view.TypeBtnClick(dynamicTab);
                    // After the tab click, the grid lists the one decoration 210001.
                    Assert.Equal(new List<int> { 210001 }, Field<GridIntContents>(view, "m_GridInContent").intContents);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    // The tab button was made outside the view, so it is destroyed on its own.
                    Object.DestroyImmediate(dynamicTab);
                }
            });
        }

        [Fact]
        public void SocialPanelOfAMemberOpensOnTheirRecentVisitors()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=getBasicInfo&memberId=5007", BlogJobsTests.Hana.Replace("5001", "5007") },
                { "client/user?qtype=getLastVisitList&memberId=5007", "{\"code\":0,\"data\":[{\"visitMemberId\":6001,\"visitTime\":100}]}" },
                { "client/user?qtype=getBasicInfo&memberId=6001", BlogJobsTests.Hana.Replace("5001", "6001").Replace("Hana", "Ivo") },
            }, () =>
            {
                // Member 5007's info is fetched before the member is selected.
                Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new List<long> { 5007 }, new object());
                RunUntil(() => DataShortcut.M_FriendsBlogUserData.GetInformation(5007) != null);
                DataShortcut.M_FriendsBlogHomePageData.SetSelectMemberId(5007);
                // The shown list starts empty, as in a new game: another test's follow list may stand in it.
                DataShortcut.M_FriendsBlogSocialData.ClearDataCollection();
                // The scene's visitors tab tells the view when it is checked.
                FriendsBlogSocialView view = EngineLoop.Place<FriendsBlogSocialView>(v =>
                {
                    UICheckbox visitors = Field<UICheckbox>(v, "m_RecentlyVisit");
                    // The checkbox starts unchecked and reports to the view's OnRecentlyUserCheck
                    // on the view's own GameObject.
                    visitors.startsChecked = false;
                    visitors.eventReceiver = v.gameObject;
                    visitors.functionName = "OnRecentlyUserCheck";
                });
                try
                {
                    IDataCollection rows = Field<UIBaseDataView>(view, "m_DataView").DataCollection;
                    // The wait ends once the getLastVisitList answer has filled the list.
                    RunUntil(() => rows.count > 0);
                    Assert.Same(DataShortcut.M_FriendsBlogSocialData.GetSocialDataCollection(), rows);
                    Assert.Equal(1, rows.count);
                    // The one visitor is member 6001, from the answer's visitMemberId.
                    Assert.Equal(6001, DataShortcut.M_FriendsBlogSocialData.GetMemberIdByIndex(0));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void ForwardLongerThanAPostIsCutAfterTheQuoteIsAdded()
        {
            // No answers are served, since the post is caught by TakeOnePost instead.
            WithBlogServer(new Dictionary<string, string>(), () =>
            {
                Trigger(GameEvent.FRIENDSBLOGTRANS_VIEW_CREATE, 301, false, "Hana", "hello");
                FriendsBlogTransView view = EngineLoop.Place<FriendsBlogTransView>();
                try
                {
                    // 130 letters fill the input, more than a post may hold once the quote is
                    // added.
                    Field<UIInput>(view, "m_Input").text = new string('a', 130);
                    string sent = SocialFlowersPhotoAndReportsJobsTests.TakeOnePost(url =>
                    {
                        // All three blog URLs are pointed at the address TakeOnePost gives, so the
                        // send reaches it.
                        Singleton<FriendsBlogHttp>.instance.SetUrl(url, url, url);
                        view.gameObject.SendMessage("OnSendDynamicClick");
                    });
                    // 130 letters and "//@Hana:hello" make 143: the first 136 are kept.
                    Assert.Contains("\"content\":\"" + new string('a', 130) + "//@Han...\"", sent);
                    // The forwarded post's id, 301, is sent as well.
                    Assert.Contains("\"dyId\":301", sent);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DraftsKeepTheThirtyNewestNewestFirst()
        {
            StartSession();
            FriendsBlogDraftBoxData drafts = DataShortcut.M_FriendsBlogDraftBoxData;
            // The collection is cleared so the count below sees only this test's drafts.
            drafts.GetDraftBoxDataCollection().Clear();
            try
            {
                // The loop runs 31 times, d0 to d30, one more than the drafts kept.
                for (int i = 0; i <= 30; i++)
                {
                    drafts.AddInfoToWrite("d" + i, 0, new List<FriendsBlogPhotoInfo>());
                }
                // 31 saves leave 30 drafts, so one of them has been dropped.
                Assert.Equal(30, drafts.GetDraftBoxDataCollection().count);
                Assert.Equal("d30", drafts.GetInfo(0).M_Content);
                // Newest comes first: index 0 is d30, index 29 is d1, and the oldest, d0, is gone.
                Assert.Equal("d1", drafts.GetInfo(29).M_Content);
            }
            finally
            {
                drafts.GetDraftBoxDataCollection().Clear();
                // The file under the base path outlives the test, so it is deleted.
                System.IO.File.Delete(VersionConfig.GetBasePath() + "FriendImage/DraftBox/DraftBox.txt");
            }
        }

        [Fact]
        public void AnotherPlayersDraftsOnTheDeviceStayWhenThisPlayerSaves()
        {
            StartSession();
            FriendsBlogDraftBoxData drafts = DataShortcut.M_FriendsBlogDraftBoxData;
            // The player's member id is kept and restored in finally, since the test changes it.
            long me = DataShortcut.M_FriendsBlogData.GetMyMemberID();
            string file = VersionConfig.GetBasePath() + "FriendImage/DraftBox/DraftBox.txt";
            if (System.IO.File.Exists(file))
            {
                System.IO.File.Delete(file);
            }
            drafts.GetDraftBoxDataCollection().Clear();
            try
            {
                // Member 2001 saves a draft, and the in-memory list is emptied before member 2002
                // saves.
                SetField(DataShortcut.M_FriendsBlogData, "m_MemberID", 2001L);
                drafts.AddInfoToWrite("first player's", 0, new List<FriendsBlogPhotoInfo>());
                drafts.GetDraftBoxDataCollection().Clear();
                SetField(DataShortcut.M_FriendsBlogData, "m_MemberID", 2002L);
                // Member 2002's save goes to the same file, which still holds 2001's draft.
                drafts.AddInfoToWrite("second player's", 0, new List<FriendsBlogPhotoInfo>());

                SetField(DataShortcut.M_FriendsBlogData, "m_MemberID", 2001L);
                // ReadText is driven by draining its enumerator with MoveNext, so no engine frames
                // are needed, and the empty callback does nothing.
                System.Collections.IEnumerator read = drafts.ReadText(() => { });
                while (read.MoveNext())
                {
                }
                // Read back as 2001, the file gives only that member's draft, not 2002's.
                Assert.Equal(1, drafts.GetDraftBoxDataCollection().count);
                Assert.Equal("first player's", drafts.GetInfo(0).M_Content);
            }
            finally
            {
                // The player's id is restored before the list and the file are cleared, even after
                // a failure.
                SetField(DataShortcut.M_FriendsBlogData, "m_MemberID", me);
                drafts.GetDraftBoxDataCollection().Clear();
                System.IO.File.Delete(file);
            }
        }
    }
}
