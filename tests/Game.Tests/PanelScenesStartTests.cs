using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The panel scenes entered from the start's community (the blog, the ladder's panel, the rank
    /// entry, the team show, the badges), their screens as the start places them pressed as a player
    /// presses them; the way back that the start gives the scenes without a back of their own.
    /// </summary>
    [Collection("Engine")]
    public class PanelScenesStartTests
    {
        // Presses the menu's button (ViewHelper) of the scene the player is in and steps into the scene.
        static void Press(string button, string scene)
        {
            Object.FindObjectOfType<ViewHelper>().SendMessage(button);
            Assert.True(RunUntil(scene, 10f), "did not reach " + scene + ": " + Application.loadedLevelName);
            Program.Run(0.5f);
        }

        // Steps until the start's log shows the text (a request that a stand-in read), a few frames at
        // least: what the request's screen shows starts before a player taps it.
        internal static void Logged(System.Func<string> log, string text)
        {
            float end = Time.time + 5f;
            do Program.Run(0.1f); while (Time.time < end && !log().Contains(text));
            Assert.Contains(text, log());
        }

        // Opens the blog (its login answered by the reply file) on its first page.
        static FriendsBlogView Blog(System.Func<string> log)
        {
            Press("OnFriendsBlogClick", "StateFriendsBlog");
            Logged(log, "GET /client/dynamic?qtype=getList&pageNo=0&type=0&memberId=0");
            return Object.FindObjectOfType<FriendsBlogView>();
        }

        /// <summary>The blog opens on its first page, which asks the blog server for the posts; the
        /// write tab shows the editor, whose send button posts the text typed; the menu leads back.</summary>
        [Fact]
        public void Blog_FirstPageAsksForThePosts_TheEditorPostsTheText()
        {
            InTheCommunity(log =>
            {
                FriendsBlogView blog = Blog(log);
                Field<UICheckbox>(blog, "m_CheckBoxWrite").isChecked = true;
                Program.Run(0.5f);
                FriendsBlogSendDynamicView editor = Object.FindObjectOfType<FriendsBlogSendDynamicView>();
                Field<UIInput>(editor, "m_Input").SendMessage("OnInput", "first post");
                Field<GameObject>(editor, "m_SendBtn").SendMessage("OnClick");
                Logged(log, "/client/dynamic?qtype=add");

                Press("OnBackToLastMainSceneClick", "StateInterActiveCommunity");
            });
        }

        /// <summary>The editor's draft box, places, remind and music pop-ups each list theirs.</summary>
        [Fact]
        public void Blog_TheEditorsPanelsListTheirs()
        {
            InTheCommunity(log =>
            {
                Field<UICheckbox>(Blog(log), "m_CheckBoxWrite").isChecked = true;
                Program.Run(0.5f);
                FriendsBlogSendDynamicView editor = Object.FindObjectOfType<FriendsBlogSendDynamicView>();
                Assert.Same(DataShortcut.M_FriendsBlogDraftBoxData.GetDraftBoxDataCollection(), Opened<FriendsBlogDraftBoxView>(editor.transform.Find("DraftBox").GetComponent<Popup>(), "m_DataView"));
                Assert.Same(DataShortcut.M_FriendsBlogSendDynamicData.GetGPSDataCollection(), Opened<FriendsBlogGPSView>(editor.transform.Find("GPS").GetComponent<Popup>(), "m_GPSDataView"));
                Assert.Same(DataShortcut.M_MusicPlayData.GetListDataCollection(), Opened<FriendsBlogMusicShareView>(editor.transform.Find("Music").GetComponent<Popup>(), "m_DataView"));
                Assert.Same(DataShortcut.M_FriendsBlogSendDynamicData.GetRemindUserDataCollection(), Opened<FriendsBlogRemindView>(Field<Popup>(editor, "m_RemindPopup"), "m_RemindUserDataView"));
            });
        }

        // Opens the pop-up as its button does; hands on what the panel's list lists, the panel closed.
        static IDataCollection Opened<T>(Popup popup, string list) where T : Component
        {
            popup.Open();
            Program.Run(0.2f);
            IDataCollection rows = Field<UIBaseDataView>(popup.dialog.GetComponent<T>(), list).DataCollection;
            popup.ClosePopup();
            return rows;
        }

        /// <summary>The head tab opens the own home page, which asks for the home; its tabs and buttons
        /// open the friends, gift ranks, settings, card, photos and marks, each asking for its own.</summary>
        [Fact]
        public void Blog_TheHomePagesPanelsAskForTheirs()
        {
            InTheCommunity(log =>
            {
                Field<UICheckbox>(Blog(log), "m_CheckBoxHead").isChecked = true;
                Logged(log, "GET /client/user?qtype=enterHome&memberId=1001");
                FriendsBlogHomePageView home = Object.FindObjectOfType<FriendsBlogHomePageView>();
                Field<UICheckbox>(home, "m_CheckBoxSocial").isChecked = true;
                Logged(log, "GET /client/user?qtype=getLastVisitList&memberId=1001");
                Field<UICheckbox>(home, "m_CheckBoxGift").isChecked = true;
                Logged(log, "GET /client/gift?qtype=userGiftInfoList&memId=1001");
                Field<UICheckbox>(home, "m_CheckBoxSetting").isChecked = true;
                Logged(log, "GET /client/user?qtype=getPrivilege");
                Field<UICheckbox>(home, "m_CheckBoxCard").SendMessage("OnClick");
                Logged(log, "GET /client/user?qtype=getPersonalCard&memberId=1001");
                home.SendMessage("OnPhotoBtnClick");
                Logged(log, "GET /client/dynamic?qtype=photoList&pageNo=0&memberId=1001");
                home.SendMessage("OnMarkOpen");
                Logged(log, "GET /client/mark?qtype=getAllMark");
            });
        }

        /// <summary>The rank tab asks for last week's ranks; the search pop-up's type list, a type picked,
        /// closes, and the search goes for the text typed by that type.</summary>
        [Fact]
        public void Blog_TheRankPageAndTheSearch()
        {
            InTheCommunity(log =>
            {
                FriendsBlogView blog = Blog(log);
                Field<UICheckbox>(blog, "m_CheckBoxRank").isChecked = true;
                Logged(log, "GET /client/rank?qtype=lastWeek");
                Popup search = blog.transform.Find("Search").GetComponent<Popup>();
                search.Open();
                FriendsBlogSearchUserView view = search.dialog.GetComponent<FriendsBlogSearchUserView>();
                view.SendMessage("OnSwitchPopupGrid");
                UIPopupGrid types = Field<UIPopupGrid>(view, "m_PopupGrid");
                UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = types.transform.Find("1").gameObject };
                try { types.SendMessage("OnClick"); } finally { UICamera.currentTouch = null; }
                Assert.False(types.enabled);
                Field<UIInput>(view, "m_InputContent").SendMessage("OnInput", "Hana");
                view.SendMessage("OnSearchClick");
                Logged(log, "GET /client/user?qtype=searchUser&type=2&value=Hana");
            });
        }

        // The blog's lists and ice box: the lists' rows pick their layouts, the gift ranks hold
        // the ice box.

        /// <summary>The first page's post lists its comment once the comment's likes are fetched.</summary>
        [Fact]
        public void Blog_ListsThePostsComments()
        {
            InTheCommunity(log =>
            {
                Blog(log);
                Logged(log, "GET /client/dyRelation?qtype=isCommentPraised&commentId=71");
                Program.Run(0.5f);
                Assert.DoesNotContain("commentId=71 -> 404", log());
                Assert.Equal(2, Field<UIBaseDataView>(Object.FindObjectOfType<FriendsBlogCommentListView>(), "m_DataView").cellCollection.Count);
            });
        }

        /// <summary>The head tab opens the own home page, whose post tab lists the own post 301.</summary>
        [Fact]
        public void Blog_TheOwnHomePageListsTheOwnPost()
        {
            InTheCommunity(log =>
            {
                Field<UICheckbox>(Blog(log), "m_CheckBoxHead").isChecked = true;
                Logged(log, "GET /client/dynamic?qtype=getList&pageNo=0&type=3&memberId=1001");
                IDataCollection posts = Field<UIBaseDataView>(Object.FindObjectOfType<FriendsBlogMyDynamicView>(), "m_DataView").DataCollection;
                for (float end = Time.time + 5f; Time.time < end && posts.count == 0; ) Program.Run(0.1f);
                Assert.Equal(1, posts.count);
                Assert.Equal(301, DataShortcut.M_FriendsBlogListData.GetMyFriendBlogByIndex(0).M_Id);
            });
        }

        /// <summary>The gift ranks' ice box tab asks for the ice box.</summary>
        [Fact]
        public void Blog_TheIceBoxAsksForItsGifts()
        {
            InTheCommunity(log =>
            {
                FriendsBlogView blog = Blog(log);
                Field<UICheckbox>(blog, "m_CheckBoxHead").isChecked = true;
                Logged(log, "GET /client/user?qtype=enterHome&memberId=1001");
                FriendsBlogHomePageView home = Object.FindObjectOfType<FriendsBlogHomePageView>();
                Field<UICheckbox>(home, "m_CheckBoxGift").isChecked = true;
                Logged(log, "GET /client/gift?qtype=userGiftInfoList&memId=1001&type=0");
                Field<UICheckbox>(Object.FindObjectOfType<FriendsGiftRankView>(), "m_IceBox").SendMessage("OnClick");
                Logged(log, "GET /client/gift?qtype=userGiftBoxList&memId=1001");
            });
        }

        /// <summary>The ladder's panel asks for the season; its ranking and prize buttons show the
        /// ranking, asking for this season's, and the season's rewards with the season's dates; its
        /// create-team button leads on into the ladder room.</summary>
        [Fact]
        public void LadderPanel_ShowsTheRankingAndRewards_ThenLeadsIntoTheLadderRoom()
        {
            Major lm = Major.LM_BASE;
            InTheCommunity(log =>
            {
                try
                {
                    Press("OnStateLadderClick", "StateLadderPanel");
                    Logged(log, "[server] request 20000 " + (int)LM_BASE.LM_STARTVIEW_REQ + " ");
                    LadderIntroView intro = Object.FindObjectOfType<LadderIntroView>();
                    intro.transform.Find("OnRankingListClick0").SendMessage("OnClick");
                    Logged(log, "[server] request 20000 " + (int)LM_BASE.LM_RANKLIST_REQ + " ");
                    Assert.True(Object.FindObjectOfType<LadderRankView>() != null);
                    intro.transform.Find("OnSeasonPrizeClick0").SendMessage("OnClick");
                    Program.Run(0.5f);
                    Assert.Contains("2027/01/01", Object.FindObjectOfType<LadderSeasonRewardView>().timeLabel.text);

                    intro.transform.Find("OnCreateTeamClick0").SendMessage("OnClick");
                    Assert.True(RunUntil("StateLadder", 10f), "did not reach the ladder room: " + Application.loadedLevelName);
                }
                finally
                {
                    DataShortcut.M_LadderData.Reset();
                }
            },
                // season 1 (next 2), the singles' season, started, an hour left, score 50, rank 3
                Rule(lm, (int)LM_BASE.LM_STARTVIEW_REQ, (int)LM_BASE.LM_STARTVIEW_ACK, "int:1 int:2 byte:" + (int)SeasonType.ETTKirin_SEASON_SINGLE + " byte:1 int:3600 int:50 int:3"),
                Rule(lm, (int)LM_BASE.LM_CREATEM_TEAM_REQ, (int)LM_BASE.LM_CREATEM_TEAM_ACK, "int:0"));
        }

        /// <summary>The rank entry's exit leads back; entered again, the star rank chosen once the
        /// buttons are in leads on to the star rank.</summary>
        [Fact]
        public void RankEntry_ExitLeadsBack_TheStarRankLeadsOn()
        {
            InTheCommunity(log =>
            {
                Press("OnRankClick", "StateRankEntry");
                Field<GameObject>(Object.FindObjectOfType<RankEntryView>(), "m_BtnExit").SendMessage("OnClick");
                Assert.True(RunUntil("StateInterActiveCommunity", 10f), "did not come back: " + Application.loadedLevelName);

                Press("OnRankClick", "StateRankEntry");
                Program.Run(1f);
                Field<GameObject[]>(Object.FindObjectOfType<RankEntryView>(), "m_RankListBtn")[0].SendMessage("OnClick");
                Assert.True(RunUntil("StateStarRank", 5f), "did not reach the star rank: " + Application.loadedLevelName);
            });
        }

        /// <summary>Entered as the show's team button does, the team show's stage is there; a seat, its
        /// price confirmed, is asked for; the menu leads back.</summary>
        [Fact]
        public void TeamShow_ASeatIsAskedFor_TheMenuLeadsBack()
        {
            InTheCommunity(log =>
            {
                SuperGroupMessage.SGEnterRoomReq(7);
                Assert.True(RunUntil("StateSuperTeamShow", 10f), "did not reach the show: " + Application.loadedLevelName);
                Program.Run(0.5f);
                Object.FindObjectOfType<SuperTeamShowSeatView>().SendMessage("OneSeat");
                Assert.Equal("SUPERTEAMSHOW_SEAT", ConfirmNotice());
                // seat 0, the player
                Logged(log, "[server] request 23000 103 (23103) fields: 00-00-00-00-E9-03-00-00");

                Press("OnBackToLastMainSceneClick", "StateInterActiveCommunity");
            },
                // result, curtain call time 60, 10 s past, 300 s left, team 7 "Stars", stage 1001, no likes, no
                // songs or dancers; one seat: seat 0 at 100, empty; 3 likes, no cover folder
                "23000 76 => 23000 77 int:0 int:60 int:10 int:300 int:7 string:Stars int:1001 int:0 byte:0 byte:0 byte:1 byte:1 byte:0 int:100 int:0 int:3 string:\"\"");
        }

        /// <summary>Entered as the curtain call plays (30 s left of a show whose last 60 s are the
        /// curtain call), the show shows its likes; as the curtain call ends the score pop-up opens.</summary>
        [Fact]
        public void TeamShow_TheCurtainCallShowsTheLikes_TheScoreOpens()
        {
            InTheCommunity(log =>
            {
                SuperGroupMessage.SGEnterRoomReq(7);
                Assert.True(RunUntil("StateSuperTeamShow", 10f), "did not reach the show: " + Application.loadedLevelName);
                Assert.Equal("3", Field<UILabel>(Object.FindObjectOfType<SuperTeamShowView>(), "m_AgreeNum").text);
                Program.Run(0.5f);
                Assert.NotNull(Object.FindObjectOfType<SuperTeamShowScoreView>());
            },
                // as in the seat's test, 250 s past and 30 s left; the curtain call 223004 (the start's
                // bow), song 1; Ann (5) dancing the default walk 223001
                "23000 76 => 23000 77 int:0 int:60 int:250 int:30 int:7 string:Stars int:1001 int:223004 byte:1 int:1 byte:0 "
                + "byte:1 int:5 string:Ann byte:0 byte:0 byte:0 byte:1 int:223001 byte:1 byte:1 byte:0 int:100 int:0 int:3 string:\"\"");
        }

        /// <summary>Entered 10 s into the show, the song starts where the show's routine is. The gift button opens the gift shop; a gift held, picked,
        /// is sent to the dancer on stage, and the reply takes one from the bag.</summary>
        [Fact]
        public void TeamShow_TheSongStartsAtTheShowsTime_AGiftIsSent()
        {
            // The song's clip as its bundle holds it (the table's 50 s song 1); the start's are blank.
            Resources.Bundled["1"] = AudioClip.Create("1", 50000, 1, 1000, false, false);
            try
            {
                InTheCommunity(log =>
                {
                    // a show played before may hold the blank one
                    Singleton<AssetManager<AudioClip>>.instance["1"]?.UnloadImmediately();
                    SuperGroupMessage.SGEnterRoomReq(7);
                    Assert.True(RunUntil("StateSuperTeamShow", 10f), "did not reach the show: " + Application.loadedLevelName);
                    AudioSource song = null;
                    // the show music's own player (other tests' players may still stand)
                    BaseControl music = Field<System.Collections.Generic.List<BaseControl>>(GameMainControl.instance, "m_GameControlGroup").Find(c => c is SuperTeamShowMusicControl);
                    for (int i = 0; i < 10 && ((song = Field<AudioSource>(music, "m_audioSource")) == null || song.clip == null); i++) Program.Run(0.1f);
                    Assert.Equal("1", song.clip.name);
                    // where the show's routine is, 10 s past, in whole seconds as the show locates it
                    int at = 10000 % DataShortcut.M_SuperTeamShowData.M_UGCShowInfo.M_Duration / 1000;
                    Assert.InRange(song.time, at, at + 0.5f);

                    Object.FindObjectOfType<SuperTeamShowView>().SendMessage("OpenGiftView");
                    SuperTeamGiftView gifts = Object.FindObjectOfType<SuperTeamGiftView>();
                    Assert.True(Field<GameObject>(gifts, "giftShop").activeSelf);
                    Program.Run(0.2f);
                    Transform cell = Field<UIExtendDataView>(gifts, "giftDataView").cellCollection.First();
                    cell.SendMessage("OnSelect", true);
                    cell.SendMessage("OnClick");
                    // the light stick 314001 to Ann (5), as a player of the live show (1), team 7
                    int send = (int)SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_REQ;
                    Logged(log, "[server] request 23000 " + send + " (" + (23000 + send) + ") fields: 91-CA-04-00-05-00-00-00-01-07-00-00-00");
                    Program.Run(0.2f);
                    Assert.Equal(2, DataShortcut.M_BagData.GetBagInfoByItemcode(214001).GetTimes());
                },
                    // result, 10 s past, 300 s left, the rest as above
                    "23000 76 => 23000 77 int:0 int:60 int:10 int:300 int:7 string:Stars int:1001 int:223004 byte:1 int:1 byte:0 "
                    + "byte:1 int:5 string:Ann byte:0 byte:0 byte:0 byte:1 int:223001 byte:1 byte:1 byte:0 int:100 int:0 int:3 string:\"\"",
                    // the bag's items of the type the show asks for: three of the light stick 214001
                    Rule(Major.HO_BASE, (int)HO_BASE.HO_ITEM_BIG_TYPE_REQ, (int)HO_BASE.HO_ITEM_BIG_TYPE_ACK,
                        "byte:18 short:1 int:214001 int:3 byte:0 string:\"\" byte:0 int:0 int:0 int:0 int:0 int:0"),
                    // sent: result, diamonds left, the gift
                    Rule(Major.SUPER_GROUP_BASE, (int)SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_REQ, (int)SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_ACK, "int:0 int:90 int:314001"));
            }
            finally
            {
                Resources.Bundled.Remove("1");
            }
        }

        /// <summary>The badge scene lists the badge table's badges; the worn badge 2 picked, its wear
        /// button takes it off; the scene's back leads back.</summary>
        [Fact]
        public void Badges_TheWornBadgeIsTakenOff()
        {
            InTheCommunity(log =>
            {
                Press("OnHuiZhangClick", "StateBadgeSystem");
                StateBadgeSystem badges = Object.FindObjectOfType<StateBadgeSystem>();
                Transform cell = badges.intbadgeIds.transform.GetChild(badges.intbadgeIds.intContents.IndexOf(2));
                cell.SendMessage("OnSelect", true);
                cell.SendMessage("OnClick");
                Assert.True(badges.badgeLand.gameObject.activeSelf);
                badges.buttonUse.SendMessage("OnClick");
                Logged(log, "[server] request 15000 8 (15008) fields: 02-00-00-00");
                Program.Run(0.5f);
                Assert.Equal(BadgeTickEquip.RemoveShow, BadgeCSVData.instance[2].badgeTickShow);

                badges.transform.Find("back0").SendMessage("OnClick");
                Assert.True(RunUntil("StateInterActiveCommunity", 10f), "did not come back: " + Application.loadedLevelName);
            },
                // result, one badge: 2, activated, worn; five bonus totals
                "15000 10 => 15000 11 int:0 int:1 int:2 byte:2 byte:1 int:0 int:0 int:0 int:0 int:0",
                // result, the badge taken off
                "15000 8 => 15000 9 int:0 int:2");
        }

        /// <summary>The lobby, the garden, the baby hall and the wedding, which have no back of their
        /// own, each lead back to the community through the menu.</summary>
        [Fact]
        public void ScenesWithoutABack_LeadBackThroughTheMenu()
        {
            // RM_INTO_ACK: the wedding room 5 "Hall" (fields as in StartTests' wedding), the player alone
            string room = "int:0 byte:1 int:5 string:Hall byte:0 byte:0 int:0 byte:0 int:0 byte:0 byte:0 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 50)) + "byte:1 byte:0 byte:0 string:Tester byte:1 ushort:1 int:0 int:1001 byte:0 byte:0 byte:0";
            InTheCommunity(log =>
            {
                try
                {
                    string[] buttons = { "OnLobbyClick", "OnStateGardenClick", "OnBabyClick" };
                    string[] scenes = { "StateLobby", "StateGarden", "StateBaby" };
                    for (int i = 0; i < scenes.Length; i++)
                    {
                        Press(buttons[i], scenes[i]);
                        Press("OnBackToLastMainSceneClick", "StateInterActiveCommunity");
                    }
                    EnterWedding();
                    Press("OnBackToLastMainSceneClick", "StateInterActiveCommunity");
                }
                finally
                {
                    DataShortcut.M_RoomData.Reset();
                    DataShortcut.M_WeddingData.Reset();
                }
            }, Rule(Major.RM_BASE, (int)RM_BASE.RM_INTO_REQ, (int)RM_BASE.RM_INTO_ACK, room),
                Rule(Major.RM_BASE, (int)RM_BASE.RM_OUTOF_REQ, (int)RM_BASE.RM_OUTOF_ACK, "int:0"));
        }

        /// <summary>The wedding, left for the lobby through the menu, is entered again by the lobby's
        /// back to the last scene.</summary>
        [Fact]
        public void Wedding_LeftForTheLobby_IsEnteredAgainByTheBackToTheLastScene()
        {
            // RM_INTO_ACK: the wedding room 5 "Hall" (fields as in StartTests' wedding), the player alone
            string room = "int:0 byte:1 int:5 string:Hall byte:0 byte:0 int:0 byte:0 int:0 byte:0 byte:0 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 50)) + "byte:1 byte:0 byte:0 string:Tester byte:1 ushort:1 int:0 int:1001 byte:0 byte:0 byte:0";
            InTheCommunity(log =>
            {
                try
                {
                    EnterWedding();
                    Press("OnLobbyClick", "StateLobby");
                    Press("OnBackToLastSceneClick", "StateWedding");
                    Assert.DoesNotContain("Exception", log());
                }
                finally
                {
                    DataShortcut.M_RoomData.Reset();
                    DataShortcut.M_WeddingData.Reset();
                }
            }, Rule(Major.RM_BASE, (int)RM_BASE.RM_INTO_REQ, (int)RM_BASE.RM_INTO_ACK, room),
                Rule(Major.RM_BASE, (int)RM_BASE.RM_OUTOF_REQ, (int)RM_BASE.RM_OUTOF_ACK, "int:0"));
        }
    }
}
