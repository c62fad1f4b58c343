/*
 * Drives the social part's views through GameMainControl's controllers and checks what each sends
 * out: game requests read back from the fake server stream by Expect, or HTTP posts caught by
 * TakeOnePost. Views come from EngineLoop.Place, with their private fields filled by SetField
 * inside the placing lambda before they start, and GameEvent triggers open them as the game would.
 * Address fields on the shared ServerInfo, the FileBrowser singleton, temp files and every placed
 * view are put back or removed in finally blocks, because the Engine collection shares them across
 * tests.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// More of the social part's jobs: flowers, the head photo, comments over a show, reports and
    /// song sharing, through the controllers GameMainControl makes and the views placed as their
    /// scenes place them.
    /// </summary>
    [Collection("Engine")]
    public class SocialFlowersPhotoAndReportsJobsTests
    {
        /// <summary>
        /// Answers the one HTTP request that the run makes at url with 200 and returns its body.
        /// </summary>
        internal static string TakeOnePost(System.Action<string> run)
        {
            // Binding to port 0 makes the system pick a free port; the listener is stopped at once
            // so HttpListener can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // The wait for a request begins before run, so a request made inside run is not
                // missed.
                var request = listener.GetContextAsync();
                run("http://127.0.0.1:" + port);
                // Waits until the listener has a request; if none arrives, the assert below fails
                // with its message.
                BlogJobsTests.RunUntil(() => request.IsCompleted);
                Assert.True(request.IsCompleted, "no request came");
                HttpListenerContext context = request.Result;
                // The whole body is read before the 200 reply is sent.
                string body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.StatusCode = 200;
                context.Response.Close();
                // The condition never holds, so this runs RunUntil's whole span, giving the game
                // side time to take the reply before the listener is disposed.
                BlogJobsTests.RunUntil(() => false);
                // Returns the path, a newline and the body, so callers can check both with one
                // string, as in StartsWith("/report\n").
                return context.Request.Url.AbsolutePath + "\n" + body;
            }
        }

        [Fact]
        public void FlowersForAPlayerShowTheBagsFlowersAndSendTheChosenOnes()
        {
            WithServer(stream =>
            {
                // The start's five flowers, three of the first in the bag.
                int held = DataShortcut.M_BagData.GetItemTimes(800001);
                // Adds the difference so the bag holds exactly three whatever earlier tests left;
                // with one held it adds two.
                DataShortcut.M_BagData.AddItemToBag(800001, 3 - held);

                // Opens the flower view addressed to "Ann", as the player list would.
                Trigger(GameEvent.GIVEFLOWER_VIEW_CREATE, "Ann");
                // The scene's five flower slots: count, name, icon with its frame, selection, VIP.
                GiveFlowerView view = EngineLoop.Place<GiveFlowerView>(v =>
                {
                    // Each slot's icon gets a ResourceLoad child and a UISprite frame child, the
                    // shape the scene's five slots have.
                    GameObject[] icons = new GameObject[5];
                    for (int i = 0; i < 5; i++)
                    {
                        icons[i] = new GameObject("icon" + i);
                        new GameObject("load").AddComponent<ResourceLoad>().transform.SetParent(icons[i].transform);
                        new GameObject("frame").AddComponent<UISprite>().transform.SetParent(icons[i].transform);
                    }
                    // These five-widget arrays stand in for the scene's slot groups; the view
                    // fills their texts from the bag's flowers.
                    SetField(v, "flowerCountsGroup", SystemJobsTests.Widgets<UILabel>(5));
                    SetField(v, "flowerNamesGroup", SystemJobsTests.Widgets<UILabel>(5));
                    SetField(v, "flowerIconGroup", icons);
                    SetField(v, "flowerSelectedGroup", System.Array.ConvertAll(SystemJobsTests.Widgets<UISprite>(5), w => w.gameObject));
                    SetField(v, "flowerVIPGroup", SystemJobsTests.Widgets<UISprite>(5));
                });
                try
                {
                    Assert.Equal("Ann", Field<UILabel>(view, "m_SendToPersonName").text);
                    Assert.Equal("Rose", Field<UILabel[]>(view, "flowerNamesGroup")[0].text);
                    // The count starts at one, so one plus click makes two.
                    Assert.Equal("1", Field<UILabel>(view, "m_Nums").text);

                    // plus once, then send
                    view.gameObject.SendMessage("OnClickJiaHao");
                    Assert.Equal("2", Field<UILabel>(view, "m_Nums").text);
                    view.gameObject.SendMessage("OnClickSendFlower");
                    // The request's fields are popped in the order they were written: target
                    // nickname, flower item code, count.
                    Message request = Expect(stream, Protocol.XY_GAMECOMMON + (int)XG_BASE.XG_SEND_FLOWER_REQ);
                    string nickname = null;
                    int itemCode = 0;
                    int count = 0;
                    request.Pop(ref nickname).Pop(ref itemCode).Pop(ref count);
                    Assert.Equal("Ann", nickname);
                    Assert.Equal(800001, itemCode);
                    Assert.Equal(2, count);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void CommentOnAShowGoesToTheServerAndItsBroadcastRunsAcrossTheScreen()
        {
            WithServer(stream =>
            {
                // The show's current role, seat 2, player 57.
                DataShortcut.M_SuperTeamShowData.AddRoleInfo(new UGCRoleInfo { M_Index = 2, M_UserIndex = 57 });
                // The current index is the seat, not the player; the request below must carry 57,
                // so the view looks the player up by seat.
                DataShortcut.M_SuperTeamShowData.M_CurrentUserindex = 2;
                // The scene's lanes (100 high), a camera under the stage and the comment template.
                GameObject stage = new GameObject("stage");
                GameObject camera = new GameObject("camera");
                camera.transform.SetParent(stage.transform);
                GameObject template = new GameObject("comment");
                template.transform.localScale = new Vector3(1, 30, 1);
                UILabel templateLabel = template.AddComponent<UILabel>();
                BarrageCell templateCell = template.AddComponent<BarrageCell>();
                SetField(templateCell, "label", templateLabel);
                SetField(templateCell, "cameraGo", camera);
                BarrageView view = EngineLoop.Place<BarrageView>(v =>
                {
                    // The label template with its BarrageCell is what the view copies for each
                    // comment shown.
                    SetField(v, "prefab", templateLabel);
                    SetField(v, "m_camra", camera.transform);
                    SetField(v, "m_Yup", 100f);
                });
                try
                {
                    // One frame runs the view's Start before the send button is used.
                    EngineLoop.Step();
                    Field<UILabel>(view, "m_sendContent").text = "go team";
                    view.gameObject.SendMessage("OnSendBarryOnClick");
                    // The comment request carries the text, then the receiving player's index.
                    Message request = Expect(stream, 23000 + 82);
                    string content = null;
                    int receiver = 0;
                    request.Pop(ref content).Pop(ref receiver);
                    Assert.Equal("go team", content);
                    Assert.Equal(57, receiver);

                    // The broadcast coming back with the same text adds one running cell and hides
                    // the send box.
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_BROADCAST_ACK, "go team");
                    List<BarrageCell> shown = Field<List<BarrageCell>>(view, "m_infos");
                    Assert.Single(shown);
                    Assert.Equal("go team", Field<UILabel>(shown[0], "label").text);
                    Assert.False(Field<GameObject>(view, "m_BarrageSend").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(stage);
                    Object.DestroyImmediate(template);
                }
            });
        }

        [Fact]
        public void NewHeadPhotoIsUploadedAndItsKeyToldToTheServer()
        {
            WithServer(stream =>
            {
                // A fresh temp folder per run; the file server serves it, so a request to
                // upload/image gets the body "ok".
                string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "headicon-" + System.Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "upload"));
                System.IO.File.WriteAllText(System.IO.Path.Combine(root, "upload", "image"), "ok");
                // Same free-port pick as in TakeOnePost.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                // The path where the game looks for the camera's photo.
                string photo = VersionConfig.GetTagetPhotoFullName();
                ServerInfo server = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID);
                // Kept so the finally block can put the upload address back.
                string before = server.charaddress;
                AddHeadIconView view = null;
                try
                {
                    using (Servers.HttpServer files = new Servers.HttpServer(root, port))
                    {
                        files.Start();
                        // Points the server's upload address at the local file server.
                        server.charaddress = files.Url;
                        view = EngineLoop.Place<AddHeadIconView>();
                        // The camera saved a photo and the platform says so.
                        System.IO.File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4 });
                        // A listener is placed only if none exists, and only the one placed here
                        // is removed afterwards.
                        PlatformListener listener = SingletonBehaviour<PlatformListener>.instance == null ? EngineLoop.Place<PlatformListener>() : null;
                        try
                        {
                            SingletonBehaviour<PlatformListener>.instance.OnTakePhotoSuccess("{}");
                        }
                        finally
                        {
                            if (listener != null)
                            {
                                TestSetup.Remove(listener);
                            }
                        }
                        // One frame lets the view react to the photo before the upload button is
                        // pressed.
                        EngineLoop.Step();
                        view.gameObject.SendMessage("OnUploadImageClick");
                        // Waits until the photo file is gone; the asserts then check it was
                        // deleted and that its key reached the game server.
                        BlogJobsTests.RunUntil(() => !System.IO.File.Exists(photo));

                        Message request = Expect(stream, (int)SysMsg.CL_ACTIVITY + (int)MsgID_Activity.CC_PLAY_CUSTOM);
                        string key = null;
                        request.Pop(ref key);
                        Assert.False(string.IsNullOrEmpty(key));
                        Assert.False(System.IO.File.Exists(photo));
                    }
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    // Restores the address and deletes the photo and temp folder even when an
                    // assert failed.
                    server.charaddress = before;
                    System.IO.File.Delete(photo);
                    System.IO.Directory.Delete(root, true);
                }
            });
        }

        [Fact]
        public void ReportOfAHeadPhotoSendsThePlayersDetailsToTheReportServer()
        {
            StartSession();
            // Arguments: report type, nickname, player id 42, text, a time string and the album
            // list "a;b;".
            Trigger(GameEvent.REPORT_VIEW_CREATE, ReportType.HeadPhoto, "Ann", 42, "hello all", "1700000000", "a;b;");
            ReportView view = EngineLoop.Place<ReportView>();
            ServerInfo server = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID);
            string before = server.reportAddress;
            try
            {
                Assert.Equal("Ann", Field<UILabel>(view, "m_ReportNickname").text);
                string sent = TakeOnePost(url =>
                {
                    // The address is set inside run because the URL is only known there.
                    server.reportAddress = url;
                    view.gameObject.SendMessage("OnReportClick");
                });
                Assert.StartsWith("/report\n", sent);
                Assert.Contains("nickname=Ann", sent);
                Assert.Contains("uid=42", sent);
                // The album is form-encoded, so ';' becomes %3b; lower-casing accepts either %3B
                // or %3b.
                Assert.Contains("album=a%3bb%3b", sent.ToLowerInvariant());
            }
            finally
            {
                server.reportAddress = before;
                Object.DestroyImmediate(view.gameObject);
            }
        }

        [Fact]
        public void ReportOfABlogPostGoesToTheBlogsReportServerWithThePost()
        {
            StartSession();
            // What the blog list's report button hands on for post 301 by Hana (5001).
            Trigger(GameEvent.REPORT_VIEW_CREATE, ReportType.FriendsBlog, "Hana", 5001L, "h.png", string.Empty, string.Empty,
                301, "hello", 0, string.Empty, 0, 0, string.Empty, new List<string>());
            ReportView view = EngineLoop.Place<ReportView>();
            try
            {
                string sent = TakeOnePost(url =>
                {
                    // All three blog addresses point at the listener, so whichever the report uses
                    // is caught.
                    Singleton<FriendsBlogHttp>.instance.SetUrl(url, url, url);
                    view.gameObject.SendMessage("OnReportClick");
                });
                // The blog report goes to /fcreport with a JSON body, unlike the head photo's form
                // body.
                Assert.StartsWith("/fcreport\n", sent);
                Assert.Contains("\"friendid\":5001", sent);
                Assert.Contains("\"updateid\":301", sent);
                // no comment or gift was reported
                Assert.DoesNotContain("commentid", sent);
                Assert.DoesNotContain("presentid", sent);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        /// <summary>
        /// The share popup's own view is not among the game's files, so only the list's part runs:
        /// the song chosen is kept for the share screen.
        /// </summary>
        [Fact]
        public void SongSharedFromTheMusicListIsKeptForTheShareScreen()
        {
            StartSession();
            MusicShareControl control = null;
            // Finds the music share controller among those GameMainControl made; the last match is
            // kept.
            foreach (BaseControl c in Field<List<BaseControl>>(GameMainControl.instance, "m_GameControlGroup"))
            {
                control = c as MusicShareControl ?? control;
            }
            MusicListView list = EngineLoop.Place<MusicListView>();
            try
            {
                // The list's share button on song 77.
                Click(list, "ItemTouch", 77, 0, "share");
                Assert.Equal(77, control.M_MusicId);
            }
            finally
            {
                Object.DestroyImmediate(list.gameObject);
            }
        }

        /// <summary>The song file picker sets up the scene's file browser to list .ogg files.</summary>
        [Fact]
        public void SongFilePickerSetsUpTheScenesFileBrowser()
        {
            // The browser's static instance is saved here and put back in finally, so the browser
            // placed below does not stay as the shared one.
            System.Reflection.FieldInfo instance = typeof(FileBrowser).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object before = instance.GetValue(null);
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fd-songs-" + System.Guid.NewGuid().ToString("N"))).FullName;
            // Its Awake asks Android for the camera folder, which this machine has not; the test gives it a folder.
            FileBrowser browser = EngineLoop.Place<FileBrowser>(b =>
            {
                // The grid and panel objects get the components the browser expects before it
                // starts.
                b.ngui_grid.AddComponent<UIGrid>();
                b.ngui_UIDraggablePanel.AddComponent<UIPanel>();
            });
            // The folder to list is set directly in place of the Android camera folder.
            SetField(browser, "m_currentDirectory", folder);
            TextFileFinder finder = EngineLoop.Place<TextFileFinder>();
            try
            {
                // One frame lets the finder's Start find the browser and set its pattern.
                EngineLoop.Step();
                Assert.Same(browser, Field<FileBrowser>(finder, "m_fileBrowser"));
                Assert.Equal("*.ogg", browser.SelectionPattern);
            }
            finally
            {
                Object.DestroyImmediate(finder.gameObject);
                Object.DestroyImmediate(browser.gameObject);
                instance.SetValue(null, before);
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
