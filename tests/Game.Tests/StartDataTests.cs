using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// What the start's data gives the jobs that read it: the player's song table that the login's
    /// reply names and the music server serves, the listed channel the login puts the player in,
    /// the blog user cache's expiry and the cross-server menu from the global table, the emoji
    /// table's pictures in a chat line, the album's slots from the VIP table's level 0, and the
    /// super-team show's stage from the tables' archive.
    /// </summary>
    [Collection("Engine")]
    public class StartDataTests
    {
        /// <summary>
        /// The player's song table as the start serves it: the music version reply that the login
        /// gets names it, and the game fetches it from the global table's music server (the start's
        /// HTTP stand-in on the start's data).
        /// </summary>
        internal static void PlayerSongs()
        {
            if (Singleton<PlayerMusicInfoModel>.instance.count > 0)
            {
                return;
            }
            using (Servers.HttpServer music = new Servers.HttpServer(TestSetup.Example("data"), 18084))
            {
                music.Start();
                // result, daily votes, table version, its file, season
                Reply(MESSAGE_PROTOCOL.MSG_XG_MUSIC_VERSION_ACK, 0, (short)3, 1, "songinfo", (byte)1);
                BlogJobsTests.RunUntil(() => Singleton<PlayerMusicInfoModel>.instance.count > 0);
            }
        }

        /// <summary>
        /// The login's music version reply names the player's song table; the game fetches it from
        /// the music server, and the music list's all-songs tab lists its two songs, the new one first.
        /// </summary>
        [Fact]
        public void TheMusicListShowsTheSongsOfTheTableTheLoginNames()
        {
            string log = StartTests.InTheCommunity(_ =>
            {
                Program.Run(1f);
                MusicListView view = EngineLoop.Place<MusicListView>();
                try
                {
                    Trigger(GameEvent.MUSICPLAY_MUSICLIST_CLICK);
                    MusicPlayDataCollection songs = DataShortcut.M_MusicPlayData.GetListDataCollection();
                    Assert.Equal(2, songs.count);
                    Assert.Equal(new[] { 101, 102 }, new[] { songs.GetDataValueAt(0).songId, songs.GetDataValueAt(1).songId });
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
            Assert.Contains("[http] GET /music/songinfo", log);
        }

        /// <summary>
        /// The login puts the player in the channel that the channel list names: the channel screen
        /// opened in the community shows its name.
        /// </summary>
        [Fact]
        public void TheChannelScreenShowsTheChannelTheLoginPutThePlayerIn()
        {
            StartTests.InTheCommunity(_ =>
            {
                ChannelView view = EngineLoop.Place<ChannelView>();
                try
                {
                    Assert.Equal("Channel 1", Field<UILabel>(view, "m_CurChannelName").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The own blog user stays cached for the global table's expiry: asked for again a moment
        /// later it is still there, and the post editor opens on it.
        /// </summary>
        [Fact]
        public void TheOwnBlogUserStaysCachedWhileThePostEditorOpens()
        {
            BlogJobsTests.WithBlogServer(new Dictionary<string, string> { { BlogWritingAndHomeJobsTests.MyInfo, BlogJobsTests.Hana.Replace("5001", "1001") } }, () =>
            {
                BlogWritingAndHomeJobsTests.FetchMyInfo();
                EngineLoop.Step(1f);
                Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new List<long> { 1001 }, new object());
                Assert.NotNull(DataShortcut.M_FriendsBlogUserData.GetMyInfomation());
                Object.DestroyImmediate(EngineLoop.Place<FriendsBlogSendDynamicView>().gameObject);
            });
        }

        /// <summary>
        /// A player of another server opens the cross-server menu of the global table, its praise
        /// entry (11) moved in among the first.
        /// </summary>
        [Fact]
        public void APlayerOfAnotherServerOpensTheCrossServerMenu()
        {
            StartSession();
            Trigger(GameEvent.CHATDETAILNEW_VIEW_CREATE, (int)ChatDetailType.Normal, 42, "Ann", Singleton<ServerManager>.instance.M_MyGSCode + 1);
            // The scene holds one button a menu entry.
            ChatDetailNewView view = EngineLoop.Place<ChatDetailNewView>(v =>
            {
                for (int i = 0; i < 12; i++)
                {
                    Field<List<GameObject>>(v, "m_HandleGroup").Add(new GameObject("handle" + i));
                }
            });
            try
            {
                List<GameObject> handles = Field<List<GameObject>>(view, "m_HandleGroup");
                Assert.True(handles[11].activeSelf);
                Assert.False(handles[9].activeSelf, "Ann has no friends blog");
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        /// <summary>A private line holding an emoji's shortcut shows that emoji's picture in its text.</summary>
        [Fact]
        public void AnEmojisShortcutInAPrivateLineShowsItsPicture()
        {
            StartSession();
            Reply(MESSAGE_PROTOCOL.MSG_XG_PRIVATE_TALK_NTF, 52, "Cid", "hi /smile");
            ChatInfo line = null;
            foreach (int id in Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, "Cid"))
            {
                line = Singleton<ChatInfoManager>.instance[id];
            }
            Assert.Contains("<img src='smile/smile0'", line.chatInfoText);
        }

        /// <summary>
        /// A photo uploaded to the player's own card redraws the album with as many slots as the
        /// start's VIP table gives the player's level (level 0: four).
        /// </summary>
        [Fact]
        public void AnUploadedPhotoRedrawsTheAlbumWithTheSlotsOfTheVipLevel()
        {
            WithServer(stream =>
            {
                Trigger(GameEvent.PLAYERINFO_VIEW_CREATE, "Me");
                PlayerInfoView view = EngineLoop.Place<PlayerInfoView>();
                try
                {
                    Expect(stream, (int)AppNetServerCode.COMMUNITY + (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL);
                    DataShortcut.GetMyDetail().SetVIPLevel(0);
                    // the upload's end: 0, done
                    Trigger(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, 0);
                    Assert.Equal(4, Field<GridIntContents>(view, "m_photoIntContents").resourceGrid.resourceCount);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The next show's message loads its scene's stage (scene 1001) from the start's data and
        /// goes on to tell the show screen.
        /// </summary>
        [Fact]
        public void NextShowLoadsItsStageFromTheStartsData()
        {
            StartSession();
            // time past, time left, team, team name, scene, curtain call; no music, no dancers; seat cost
            List<object[]> told = Listen(GameEvent.SUPERTEAMSHOW_NEXTSHOW_ACK, () =>
                Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SYNCHRONOUS_NEW_ROOM_ACK, 0, 60, 7, "Stars", 1001, 0, (byte)0, (byte)0, 10));
            Assert.Single(told);
        }
    }
}
