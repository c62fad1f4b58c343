/*
 * Drives the friends blog's screens end to end against a local HTTP server that answers each
 * request from a file. WithBlogServer writes the answers into a fresh temporary folder, starts the
 * server on a free loopback port, sends the blog register reply carrying the server's URL, runs
 * the test body and then deletes the folder. Each test raises game events or places views, pumps
 * frames with RunUntil until the answers have filled the shared DataShortcut data, checks data and
 * widgets, and destroys its views in a finally block. The Engine collection runs these tests one
 * at a time, so no two of them write to that shared data together.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The friends blog's jobs as the program joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the requests answered by the blog server stand-in
    /// (a folder of answers, one file a path and query) and the data and widgets filled from them.
    /// </summary>
    [Collection("Engine")]
    public class BlogJobsTests
    {
        /// <summary>
        /// Runs the job after the game server's blog login reply pointed the blog client at the
        /// stand-in, which serves answers: path (with "?query" when one query alone gets it) to JSON.
        /// </summary>
        internal static void WithBlogServer(Dictionary<string, string> answers, System.Action run)
        {
            StartSession();
            // Each call gets its own folder, named from a fresh GUID, so no test reads the answers
            // of another call. The folder becomes the server's root, and each answer key is used
            // as a file path relative to it.
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "blogjobs-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(root);
            foreach (KeyValuePair<string, string> answer in answers)
            {
                // A key such as "client/user?qtype=getBasicInfo&memberId=5001" turns into the file
                // "user?qtype=getBasicInfo&memberId=5001" inside a "client" folder.
                string file = System.IO.Path.Combine(root, answer.Key);
                // The key's folder part has to exist before WriteAllText can create the file.
                // CreateDirectory does nothing when the folder is already there, so several keys
                // under "client/" can share it.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                System.IO.File.WriteAllText(file, answer.Value);
            }
            // Binding port 0 on loopback makes the operating system pick a free port. The listener
            // is stopped straight after the port is read, so the HTTP server below can bind that
            // same port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The finally removes the answer folder even when run throws or an assertion fails.
            // Because the using block ends inside the try, the server is disposed before the
            // folder is deleted.
            try
            {
                using (Servers.HttpServer blog = new Servers.HttpServer(root, port))
                {
                    // The server is started before the register reply hands its URL to the blog
                    // client, so the first request sent to that URL finds it listening.
                    blog.Start();
                    // result, token, memberId, blog, photo and report URLs
                    Reply(MESSAGE_PROTOCOL.MSG_XG_BLOG_REGISTER_ACK, 0, "token", "1001", blog.Url, blog.Url, blog.Url);
                    // The body runs while the server is still up, and every request the client
                    // sends during it is answered from the folder. When run returns, the using
                    // block disposes the server.
                    run();
                }
            }
            finally
            {
                System.IO.Directory.Delete(root, true);
            }
        }

        /// <summary>Runs frames until done holds, giving the HTTP answers time to arrive.</summary>
        internal static void RunUntil(System.Func<bool> done)
        {
            // done is checked before each round, so when it already holds no frame runs at all. At
            // most 100 rounds of a 20 ms sleep and a 0.5 s engine step take place, about 2 s of
            // real waiting and 50 s of engine time. On a timeout the loop just returns, and the
            // assertion that follows reports the failure.
            for (int i = 0; i < 100 && !done(); i++)
            {
                // The sleep gives the HTTP exchange real time to finish. The step then advances
                // the engine, so code that runs on frames can take up the answers.
                System.Threading.Thread.Sleep(20);
                EngineLoop.Step(0.5f);
            }
        }

        /// <summary>
        /// Basic info of member 5001, nicknamed Hana. Tests build other members from it with
        /// Replace: Hana.Replace("5001", "6001").Replace("Hana", "Ivo") gives member 6001 nicknamed
        /// Ivo. This works because "5001" appears only in memberId and "Hana" only in nick.
        /// </summary>
        internal const string Hana = "{\"code\":0,\"memberId\":5001,\"nick\":\"Hana\",\"subNick\":\"\",\"headImg\":\"h.png\",\"floatageDecorate\":0,"
            + "\"headDecorate\":0,\"skinDecorate\":0,\"markSlot1\":0,\"markSlot2\":0,\"sex\":1,\"chargeVip\":2,\"uid\":88}";
        /// <summary>
        /// Detail answer for post 301. Its content "hello" is what the list test reads back as
        /// M_BlogContent.
        /// </summary>
        internal const string Detail = "{\"code\":0,\"info\":{\"content\":\"hello\",\"address\":\"\",\"songId\":0}}";
        /// <summary>
        /// Counters answer for post 301's dyDetailChange request. The tests serve it but assert on
        /// none of its numbers.
        /// </summary>
        const string Counts = "{\"code\":0,\"transferCnt\":1,\"commentCnt\":2,\"praiseCnt\":3,\"giftCnt\":4,\"isPraise\":0}";

        /// <summary>
        /// Page 0 of the type-0 list holding one post, id 301 by member 5001. The tests serve 301's
        /// detail and counters and 5001's basic info beside it.
        /// </summary>
        internal const string Post = "{\"code\":0,\"pageNo\":0,\"type\":0,\"dylist\":[{\"id\":301,\"memId\":5001,\"addTick\":100,\"srcDyId\":0,\"srcMemId\":0,\"top\":0,\"hot\":0,\"auth\":0}]}";

        [Fact]
        public void BlogListAsksForTheFirstPageAndListsThePost()
        {
            // Besides the list page, the answers cover post 301's detail and counters and the
            // basic info of its writer, member 5001.
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=getList&pageNo=0&type=0&memberId=0&posStart=0", Post },
                { "client/dynamic?qtype=dyDetail&dyId=301", Detail },
                { "client/dynamic?qtype=dyDetailChange&dyId=301", Counts },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
            }, () =>
            {
                // Clears the shared list data first, so posts left behind by another test cannot
                // satisfy the wait or change the count.
                DataShortcut.M_FriendsBlogListData.ResetDataInformation();
                FriendsBlogListView view = EngineLoop.Place<FriendsBlogListView>();
                try
                {
                    // Field reads the view's private m_DataView by name. The count of its
                    // DataCollection is the number of rows the list shows.
                    IDataCollection rows = Field<UIBaseDataView>(view, "m_DataView").DataCollection;
                    RunUntil(() => rows.count > 0);
                    Assert.Equal(1, rows.count);
                    // Takes the first post of the All list, range start 0 and length 1. Its detail
                    // carries the content from the Detail answer.
                    FriendsBlog post = DataShortcut.M_FriendsBlogListData.GetDataInformationsRange(FriendsListType.All, 0, 1)[0];
                    Assert.Equal("hello", post.m_BlogDetail.M_BlogContent);
                }
                finally
                {
                    // Runs in finally, so the view is gone before the next test even when an
                    // assertion has failed.
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        internal const string HanasHome = "{\"code\":0,\"attentionNum\":2,\"fansNum\":5,\"visitNum\":9,\"personInfo\":\"likes tea\","
            + "\"forbidden\":0,\"inForbidden\":0,\"coverKey\":7,\"sex\":1,\"totalWeight\":12,\"totalFeeding\":3,\"topWeightImgs\":[]}";

        /// <summary>Places the home page as its scene holds it: three gift slots under the card.</summary>
        internal static FriendsBlogHomePageView PlaceHomePage()
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Before the view is returned, the callback fills three private arrays of length 3:
            // gift slots, photos and avatars, each element on its own new GameObject.
            return EngineLoop.Place<FriendsBlogHomePageView>(v =>
            {
                GameObject[] slots = new GameObject[3];
                UIPhoto[] photos = new UIPhoto[3];
                ResourceLoad[] avatars = new ResourceLoad[3];
                for (int i = 0; i < 3; i++)
                {
                    slots[i] = new GameObject("gift" + i);
                    photos[i] = new GameObject("photo" + i).AddComponent<UIPhoto>();
                    avatars[i] = new GameObject("avatar" + i).AddComponent<ResourceLoad>();
                }
                // GetField returns null for a name that no longer exists, and SetValue on that
                // null throws NullReferenceException. Renaming any of these fields therefore
                // breaks the placement here.
                typeof(FriendsBlogHomePageView).GetField("m_giftObjs", flags).SetValue(v, slots);
                typeof(FriendsBlogHomePageView).GetField("m_giftPhotos", flags).SetValue(v, photos);
                typeof(FriendsBlogHomePageView).GetField("m_giftAvatars", flags).SetValue(v, avatars);
            });
        }

        [Fact]
        public void HomePageEntersTheMembersHomeAndShowsTheirCard()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5001", HanasHome },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
            }, () =>
            {
                // The create event carries the member id as a long (5001L) and is raised before
                // the view is placed.
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5001L);
                FriendsBlogHomePageView view = PlaceHomePage();
                try
                {
                    // The nickname comes from the getBasicInfo answer, while "likes tea" comes
                    // from the enterHome answer. The wait is on the nickname only.
                    UILabel nick = Field<UILabel>(view, "m_Nickname");
                    RunUntil(() => nick.text == "Hana");
                    Assert.Equal("Hana", nick.text);
                    Assert.Equal("likes tea", Field<UILabel>(view, "m_PersonInfo").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void ListingAPostLoadsItsCommentsIntoTheCommentList()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=getList&pageNo=0&type=0&memberId=0&posStart=0", Post },
                { "client/dynamic?qtype=dyDetail&dyId=301", Detail },
                { "client/dynamic?qtype=dyDetailChange&dyId=301", Counts },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
                { "client/dyRelation?qtype=listComment&dyId=301&pageNo=0&posStart=0",
                    "{\"code\":0,\"list\":[{\"id\":71,\"content\":\"nice\",\"memId\":5001,\"praiseCnt\":0,\"replyMemId\":0,\"addTick\":100}]}" },
            }, () =>
            {
                DataShortcut.M_FriendsBlogListData.ResetDataInformation();
                // The comment list view is placed before the list view, so it already exists when
                // the list starts loading post 301.
                FriendsBlogCommentListView comments = EngineLoop.Place<FriendsBlogCommentListView>();
                FriendsBlogListView list = EngineLoop.Place<FriendsBlogListView>();
                try
                {
                    FriendsBlogCommentListData data = DataShortcut.M_FriendsBlogCommentListData;
                    // The count of comments for post 301 turns nonzero only after the listComment
                    // answer for dyId 301, page 0, has been read. Its one comment, id 71, says
                    // "nice".
                    RunUntil(() => data.GetDataInformationCount(CommentType.Comment, 301) > 0);
                    Assert.Equal("nice", data.GetDataInformation(CommentType.Comment, 0, 301).M_Content);
                }
                finally
                {
                    // The views are destroyed in the reverse order of their placing.
                    Object.DestroyImmediate(list.gameObject);
                    Object.DestroyImmediate(comments.gameObject);
                }
            });
        }

        [Fact]
        public void SendingADynamicPostsItToTheBlogServerAndClosesTheEditor()
        {
            // The add request gets only code 0 in return. The test checks the finished event, not
            // anything the server keeps.
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=add", "{\"code\":0}" },
            }, () =>
            {
                bool finished = false;
                // The handler only records that the finished event fired. It is added before the
                // view exists, so an early raise is still caught, and it is removed in finally so
                // it does not outlive the test.
                EventHandler onFinished = args => finished = true;
                GameEventControl.instance.AddEventHandler(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_FINISHED, onFinished);
                FriendsBlogSendDynamicView view = EngineLoop.Place<FriendsBlogSendDynamicView>();
                try
                {
                    // The text is put into the shared send data, not into a widget. The click
                    // event then passes the view itself as its argument.
                    DataShortcut.M_FriendsBlogSendDynamicData.M_SendDynamicInputContent = "first post";
                    Trigger(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, view);
                    RunUntil(() => finished);
                    Assert.True(finished);
                }
                finally
                {
                    GameEventControl.instance.RemoveEventHandler(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_FINISHED, onFinished);
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void GiftRankOfAHomePageListsTheMembersGiversWithTheirNames()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5001", HanasHome },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
                { "client/gift?qtype=userGiftInfoList&memId=5001&type=0&pageNo=0&posStart=0",
                    "{\"code\":0,\"memId\":5001,\"type\":0,\"pageNo\":0,\"list\":[{\"valCnt\":40,\"memId\":6001}]}" },
                { "client/user?qtype=getBasicInfo&memberId=6001", Hana.Replace("5001", "6001").Replace("Hana", "Ivo") },
            }, () =>
            {
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5001L);
                FriendsBlogHomePageView home = PlaceHomePage();
                FriendsGiftRankView view = null;
                try
                {
                    // The rank view is placed only after the selected member's home page data has
                    // loaded.
                    RunUntil(() => DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage() != null);
                    view = EngineLoop.Place<FriendsGiftRankView>();
                    Trigger(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_RANKLIST, GiftRankListType.Receive);
                    FriendsGiftRankCollection rows = DataShortcut.M_FriendsGiftRankData.GetFriendsGiftRankCollection();
                    RunUntil(() => rows.count > 0);
                    // a summary row with the home page's total, then the givers
                    Assert.Equal(2, rows.count);
                    // "12g" is totalWeight 12 from the HanasHome answer with "g" added.
                    Assert.Equal("12g", rows.GetDataValueAt(0).M_TotalWeight);
                    // The giver's name comes from member 6001's basic info, served as Ivo, after
                    // userGiftInfoList for member 5001 listed that giver.
                    Assert.Equal("Ivo", rows.GetDataValueAt(1).M_NickName);
                }
                finally
                {
                    // view is still null when placing or waiting threw before it was assigned, so
                    // only the home page is destroyed then.
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    Object.DestroyImmediate(home.gameObject);
                }
            });
        }

        [Fact]
        public void IceBoxOfAHomePageListsTheGiftsTheMemberHolds()
        {
            // Member 5002 reuses the HanasHome answer, which carries no member id, together with
            // the Hana info renumbered to 5002.
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5002", HanasHome },
                { "client/user?qtype=getBasicInfo&memberId=5002", Hana.Replace("5001", "5002") },
                { "client/gift?qtype=userGiftBoxList&memId=5002", "{\"code\":0,\"memId\":5002,\"list\":[{\"giftId\":209001,\"giftCnt\":6}]}" },
            }, () =>
            {
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5002L);
                FriendsBlogHomePageView home = PlaceHomePage();
                IceBoxView view = null;
                try
                {
                    RunUntil(() => DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage() != null);
                    view = EngineLoop.Place<IceBoxView>();
                    // Opening the ice box leads to the userGiftBoxList request for member 5002,
                    // the member whose home page is open.
                    Trigger(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_ICEBOX);
                    FriendsGiftRankCollection rows = DataShortcut.M_FriendsGiftRankData.GetFriendsGiftRankCollection();
                    RunUntil(() => rows.count > 0);
                    Assert.Equal(1, rows.count);
                    // Gift 209001, held 6 times, gives the one row, whose name the test expects to
                    // be Bouquet.
                    Assert.Equal("Bouquet", rows.GetDataValueAt(0).M_GiftName);
                    // Assert.Same checks that the view shows the very collection object the data
                    // fills, not a copy.
                    Assert.Same(rows, Field<UIExtendDataView>(view, "m_IceBoxDataView").DataCollection);
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    Object.DestroyImmediate(home.gameObject);
                }
            });
        }

        [Fact]
        public void PersonCardAsksForTheSelectedMembersCardAndShowsIt()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=getPersonalCard&memberId=5003", "{\"code\":0,\"memberId\":5003,\"sex\":1,\"address\":\"Harbour Road\","
                    + "\"personInfo\":\"likes tea\",\"birthday\":0,\"chargeVip\":0,\"vip\":1,\"sgName\":\"\",\"familyName\":\"Reeds\",\"emotion\":0}" },
                { "client/user?qtype=getBasicInfo&memberId=5003", Hana.Replace("5001", "5003") },
            }, () =>
            {
                // Member 5003 is selected before the card is placed, and the card's requests carry
                // that id.
                DataShortcut.M_FriendsBlogHomePageData.SetSelectMemberId(5003);
                // The scene's card holds five pickers: province, city, year, month, day.
                FriendsBlogPersonCardView view = EngineLoop.Place<FriendsBlogPersonCardView>(v =>
                {
                    UIBaseDataView[] pickers = new UIBaseDataView[5];
                    for (int i = 0; i < 5; i++)
                    {
                        // Every picker is a UIExtendDataView on its own GameObject, stored in the
                        // array in the order the comment above gives.
                        pickers[i] = new GameObject("picker" + i).AddComponent<UIExtendDataView>();
                    }
                    typeof(FriendsBlogPersonCardView).GetField("m_EditsDataView", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(v, pickers);
                });
                try
                {
                    UILabel family = Field<UILabel>(view, "m_LblFamilyName");
                    // The family name and address come from getPersonalCard, and the nickname from
                    // getBasicInfo. The wait is on the family name only.
                    RunUntil(() => family.text == "Reeds");
                    Assert.Equal("Reeds", family.text);
                    Assert.Equal("Harbour Road", Field<UILabel>(view, "m_LblAddress").text);
                    Assert.Equal("Hana", Field<UILabel>(view, "m_LblNickname").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void MyDynamicTabOfAHomePageListsTheMembersOwnPosts()
        {
            // The member's own list is asked for with type=3 and memberId=5001, so Post is served
            // with its "type" changed to 3. Post 301's detail and counters are answered as on the
            // first page.
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5001", HanasHome },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
                { "client/dynamic?qtype=getList&pageNo=0&type=3&memberId=5001&posStart=0", Post.Replace("\"type\":0", "\"type\":3") },
                { "client/dynamic?qtype=dyDetail&dyId=301", Detail },
                { "client/dynamic?qtype=dyDetailChange&dyId=301", Counts },
            }, () =>
            {
                DataShortcut.M_FriendsBlogListData.ResetDataInformation();
                // The my-dynamic view is placed before the home page's create event and view.
                FriendsBlogMyDynamicView mine = EngineLoop.Place<FriendsBlogMyDynamicView>();
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5001L);
                FriendsBlogHomePageView home = PlaceHomePage();
                try
                {
                    IDataCollection rows = Field<UIBaseDataView>(mine, "m_DataView").DataCollection;
                    RunUntil(() => rows.count > 0);
                    Assert.Equal(1, rows.count);
                    // Post 301 is read back through the member's own list data, not through the
                    // All list.
                    Assert.Equal(301, DataShortcut.M_FriendsBlogListData.GetMyFriendBlogByIndex(0).M_Id);
                }
                finally
                {
                    Object.DestroyImmediate(home.gameObject);
                    Object.DestroyImmediate(mine.gameObject);
                }
            });
        }

        [Fact]
        public void SearchByNicknameAsksTheBlogServerAndKeepsTheMembersFound()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=searchUser&type=2&value=Hana", "{\"code\":0,\"data\":[5001]}" },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
            }, () =>
            {
                FriendsBlogSearchUserView view = EngineLoop.Place<FriendsBlogSearchUserView>();
                try
                {
                    // The arguments "Hana" and 2 turn up in the request as value=Hana and type=2.
                    Trigger(GameEvent.FRIENDSBLOGSEARCHUSER_SEARCH_CLICK, "Hana", 2);
                    RunUntil(() => DataShortcut.M_FriendsBlogSearchUserData.HasSearchUser());
                    // 5001 is the one id in the searchUser answer's data array.
                    Assert.Equal(5001, DataShortcut.M_FriendsBlogSearchUserData.GetMemberId(0));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void DressCellGivenAnotherFolderLetsGoOfTheAtlasItShowedBefore()
        {
            // No HTTP server takes part here; only the session and the atlas manager do.
            StartSession();
            FriendsBlogDressUpCell cell = EngineLoop.Place<FriendsBlogDressUpCell>();
            try
            {
                // Given folder "Old/" and name "first", the cell's atlas is looked up under
                // "Old/first+first", the key read back below.
                cell.UpdateDress(1, "first", "Old/");
                AssetManager<UIAtlas>.Asset shown = Singleton<AssetManager<UIAtlas>>.instance["Old/first+first"];
                // A non-null onLoadFinishs shows that a load callback is waiting on the old atlas.
                Assert.NotNull(shown.onLoadFinishs);

                cell.UpdateDress(2, "second", "New/");
                // Once the cell is given another folder, the old atlas has no load callbacks left.
                Assert.Null(shown.onLoadFinishs);
            }
            finally
            {
                Object.DestroyImmediate(cell.gameObject);
                // Both atlases are unloaded so a later test starts without them. The ?. skips any
                // entry the indexer returns as null.
                Singleton<AssetManager<UIAtlas>>.instance["Old/first+first"]?.UnloadImmediately();
                Singleton<AssetManager<UIAtlas>>.instance["New/second+second"]?.UnloadImmediately();
            }
        }
    }
}
