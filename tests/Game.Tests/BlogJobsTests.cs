using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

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
        static void StartSession()
        {
            if (GameMainControl.instance == null)
            {
                new GameObject("GameMainControl").AddComponent<GameMainControl>();
            }
            GameMainControl.instance.InitGameControl();
            DataShortcut.M_UserData.InitMyDetail(new UserDetail());
        }

        static void Reply(MESSAGE_PROTOCOL protocol, params object[] fields)
        {
            Message msg = new Message((int)protocol, 0);
            foreach (object field in fields)
            {
                msg.Push(field);
            }
            msg.PushEnd();
            new GameMessageControl().HandleMessage(msg);
        }

        static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        static void Trigger(GameEvent gameEvent, params object[] args)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
        }

        /// <summary>
        /// Runs the job after the game server's blog login reply pointed the blog client at the
        /// stand-in, which serves answers: path (with "?query" when one query alone gets it) to JSON.
        /// </summary>
        static void WithBlogServer(Dictionary<string, string> answers, System.Action run)
        {
            StartSession();
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "blogjobs-" + System.Guid.NewGuid().ToString("N"));
            foreach (KeyValuePair<string, string> answer in answers)
            {
                string file = System.IO.Path.Combine(root, answer.Key);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                System.IO.File.WriteAllText(file, answer.Value);
            }
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            try
            {
                using (Servers.HttpServer blog = new Servers.HttpServer(root, port))
                {
                    blog.Start();
                    // result, token, memberId, blog, photo and report URLs
                    Reply(MESSAGE_PROTOCOL.MSG_XG_BLOG_REGISTER_ACK, 0, "token", "1001", blog.Url, blog.Url, blog.Url);
                    run();
                }
            }
            finally
            {
                System.IO.Directory.Delete(root, true);
            }
        }

        /// <summary>Runs frames until done holds, giving the HTTP answers time to arrive.</summary>
        static void RunUntil(System.Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                System.Threading.Thread.Sleep(20);
                EngineLoop.Step(0.5f);
            }
        }

        const string Hana = "{\"code\":0,\"memberId\":5001,\"nick\":\"Hana\",\"subNick\":\"\",\"headImg\":\"h.png\",\"floatageDecorate\":0,"
            + "\"headDecorate\":0,\"skinDecorate\":0,\"markSlot1\":0,\"markSlot2\":0,\"sex\":1,\"chargeVip\":2,\"uid\":88}";
        const string Detail = "{\"code\":0,\"info\":{\"content\":\"hello\",\"address\":\"\",\"songId\":0}}";
        const string Counts = "{\"code\":0,\"transferCnt\":1,\"commentCnt\":2,\"praiseCnt\":3,\"giftCnt\":4,\"isPraise\":0}";

        const string Post = "{\"code\":0,\"pageNo\":0,\"type\":0,\"dylist\":[{\"id\":301,\"memId\":5001,\"addTick\":100,\"srcDyId\":0,\"srcMemId\":0,\"top\":0,\"hot\":0,\"auth\":0}]}";

        [Fact]
        public void BlogListAsksForTheFirstPageAndListsThePost()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=getList&pageNo=0&type=0&memberId=0&posStart=0", Post },
                { "client/dynamic?qtype=dyDetail&dyId=301", Detail },
                { "client/dynamic?qtype=dyDetailChange&dyId=301", Counts },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
            }, () =>
            {
                FriendsBlogListView view = EngineLoop.Place<FriendsBlogListView>();
                try
                {
                    IDataCollection rows = Field<UIBaseDataView>(view, "m_DataView").DataCollection;
                    RunUntil(() => rows.count > 0);
                    Assert.Equal(1, rows.count);
                    FriendsBlog post = DataShortcut.M_FriendsBlogListData.GetDataInformationsRange(FriendsListType.All, 0, 1)[0];
                    Assert.Equal("hello", post.m_BlogDetail.M_BlogContent);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void HomePageEntersTheMembersHomeAndShowsTheirCard()
        {
            WithBlogServer(new Dictionary<string, string>
            {
                { "client/user?qtype=enterHome&memberId=5001", "{\"code\":0,\"attentionNum\":2,\"fansNum\":5,\"visitNum\":9,\"personInfo\":\"likes tea\","
                    + "\"forbidden\":0,\"inForbidden\":0,\"coverKey\":7,\"sex\":1,\"totalWeight\":12,\"totalFeeding\":3,\"topWeightImgs\":[]}" },
                { "client/user?qtype=getBasicInfo&memberId=5001", Hana },
            }, () =>
            {
                Trigger(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, 5001L);
                FriendsBlogHomePageView view = EngineLoop.Place<FriendsBlogHomePageView>();
                try
                {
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
    }
}
