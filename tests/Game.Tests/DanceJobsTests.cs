using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance part's screens as the game joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the request reaching a local game server, the
    /// server's reply handed to GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class DanceJobsTests
    {
        /// <summary>The server's answer to a request: the protocol after the request's.</summary>
        static void Answer(Message request, params object[] fields)
        {
            Reply((MESSAGE_PROTOCOL)(request.protocol + 1), fields);
        }

        static void Close(Component view)
        {
            UnityEngine.Object.DestroyImmediate(view.gameObject);
        }

        // ---------------------------------------------------------------- ladder

        /// <summary>
        /// The intro asks for the season on open; creating a team makes this player the master
        /// and goes to the ladder room.
        /// </summary>
        [Fact]
        public void LadderIntroAsksForTheSeasonAndCreatesATeam()
        {
            WithServer(stream =>
            {
                BaseView view = EngineLoop.Place<BaseView>();
                Trigger(GameEvent.LADDER_INTRO_OPEN, view);
                Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_STARTVIEW_REQ);

                Trigger(GameEvent.LADDER_INTRO_CLICK_CREATETRAM);
                Message request = Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_CREATEM_TEAM_REQ);
                int rooms = Listen(GameEvent.ROOM_GOTO, () => Answer(request, 0)).Count;
                Assert.Equal(1, rooms);
                Assert.True(DataShortcut.M_LadderData.IsSelfMaster());
                Trigger(GameEvent.LADDER_INTRO_ClOSE);
                DataShortcut.M_LadderData.Reset();
                Close(view);
            });
        }

        /// <summary>
        /// With the current season's games over, the reward screen shows the next season's dates,
        /// title and reward rows from the start's season and reward tables.
        /// </summary>
        [Fact]
        public void SeasonRewardShowsTheNextSeasonOnceTheGamesAreOver()
        {
            WithServer(stream =>
            {
                Reply(MESSAGE_PROTOCOL.MSG_LM_STARTVIEW_ACK, 1, 2, (byte)SeasonType.ETTKirin_SEASON_SINGLE, (byte)0, 0, 0, 0);

                LadderSeasonRewardView view = EngineLoop.Place<LadderSeasonRewardView>(v => v.titleSprite.AddComponent<UISprite>());
                Assert.Contains("2027/02/01", view.timeLabel.text);
                Assert.Equal("title2", view.titleSprite.GetComponent<UISprite>().spriteName);
                Assert.Equal(212002, Singleton<LadderBonusSeasonData>.instance.GetDataValueAt(0).GetItemCode(0));
                Close(view);
            });
        }

        /// <summary>
        /// The ranking's up box asks for this season's list; a list without this player shows the
        /// unranked panel and asks for the first entry's profile.
        /// </summary>
        [Fact]
        public void LadderRankingAsksForTheListAndShowsThisPlayerUnranked()
        {
            WithServer(stream =>
            {
                LadderRankView view = EngineLoop.Place<LadderRankView>(v => SetField(v, "m_MyRankView", EngineLoop.Place<LadderRankMyRankView>()));
                Trigger(GameEvent.LADDER_RANK_CLICK_UP);
                Message request = Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_RANKLIST_REQ);
                Assert.Equal((byte)0, Pop<byte>(request));

                UserDetailTaskData asked = null;
                EventHandler detail = args => asked = (UserDetailTaskData)args[0];
                GameEventControl.instance.AddEventHandler(GameEvent.GET_USER_DETAIL, detail);
                Answer(request, 1, 1, "Zed", "", 900, 0, 4);
                GameEventControl.instance.RemoveEventHandler(GameEvent.GET_USER_DETAIL, detail);

                LadderRankMyRankView mine = Field<LadderRankMyRankView>(view, "m_MyRankView");
                Assert.True(Field<GameObject>(mine, "m_MyRankNotInRankList").activeSelf);
                Assert.NotNull(asked);
                Close(view);
            });
        }

        /// <summary>The server's task board: the start's ladder tasks 11 (done) and 12.</summary>
        static void Tasks()
        {
            Reply(MESSAGE_PROTOCOL.MSG_LADDER_TASK_ACK, 500, 2, (byte)2, 11, 3, (byte)LadderTaskInfo.TaskStatus.Over, 12, 0, (byte)LadderTaskInfo.TaskStatus.Doing);
        }

        /// <summary>
        /// The task board shows the ladder score; refreshing a task asks for a new one in its place.
        /// </summary>
        [Fact]
        public void LadderTaskBoardShowsTheScoreAndRefreshesATask()
        {
            WithServer(stream =>
            {
                LadderTaskView view = EngineLoop.Place<LadderTaskView>();
                Tasks();
                Assert.Equal("500", Field<UILabel>(view, "m_ScoreLabel").text);

                Trigger(GameEvent.LADDERTASK_REFRESH_CLICK, 1);
                Message request = Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_TASK_REFRESH_REQ);
                Assert.Equal(12, Pop<int>(request));
                Answer(request, 0, 13, 1);
                Assert.Equal(13, DataShortcut.M_LadderTaskData.GetTaskByIndex(1).M_TaskId);
                Assert.Equal(1, DataShortcut.M_LadderTaskData.GetRefreshCnt());
                Close(view);
            });
        }

        /// <summary>
        /// The claim popup shows the multipliers of the chosen task; a claim sends the chosen
        /// multiplier and the reply closes the popup.
        /// </summary>
        [Fact]
        public void LadderTaskClaimSendsTheMultiplierAndClosesOnTheReply()
        {
            WithServer(stream =>
            {
                Tasks();
                Assert.Equal(new System.Collections.Generic.List<int> { 0 }, DataShortcut.M_LadderTaskData.GetCanGetTaskIndexs());
                DataShortcut.M_LadderTaskData.SetSelectIndex(0);
                LadderTaskGetScoreView view = EngineLoop.Place<LadderTaskGetScoreView>();
                Assert.Equal("2", Field<UISprite>(view, "m_mulity1").spriteName);
                Assert.Equal("X9", Field<UILabel>(view, "m_Demond2").text);

                Trigger(GameEvent.LADDERTASKGETSCORE_BTN_CLICK, 2);
                Message request = Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_TASK_GET_REWARD_REQ);
                Assert.Equal(11, Pop<int>(request));
                Assert.Equal(3, Pop<int>(request));
                int closed = Listen(GameEvent.LADDERTASK_REFRESH_ACK, () => Answer(request, 0, 650)).Count;
                Assert.Equal(1, closed);
                Assert.Equal(650, DataShortcut.M_LadderTaskData.GetLadderScore());
                Assert.Equal(LadderTaskInfo.TaskStatus.GetScore, DataShortcut.M_LadderTaskData.GetTaskByIndex(0).M_TaskStatus);
                Assert.Empty(DataShortcut.M_LadderTaskData.GetCanGetTaskIndexs());
                Close(view);
            });
        }

        // ---------------------------------------------------------------- super-team shows

        static T[] Widgets<T>(int count) where T : MonoBehaviour
        {
            T[] widgets = new T[count];
            for (int i = 0; i < count; i++)
            {
                widgets[i] = EngineLoop.Place<T>();
            }
            return widgets;
        }

        /// <summary>
        /// The show's info dialog asks which teams are on stage and lists them with the screen.
        /// </summary>
        [Fact]
        public void ShowInfoDialogAsksForTheMatchAndListsTheTeams()
        {
            WithServer(stream =>
            {
                SuperTeamShowInfoDailogView view = EngineLoop.Place<SuperTeamShowInfoDailogView>(v => SetField(v, "m_LabelTeamNames", Widgets<UILabel>(3)));
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_T_MATCH_ENTER_REQ);
                // result, next match, time past, time left, screen, count; team: id, name, icon, score, members, audience
                Answer(request, 0, (byte)0, 30, 600, (byte)2, (byte)1, 41, "Stars", "flag1", 900, (byte)1, "Ann", (byte)5);
                Assert.Equal("Stars", Field<UILabel[]>(view, "m_LabelTeamNames")[0].text);
                Assert.Equal("2", Field<UILabel>(view, "m_screenLabel").text);
                Assert.Equal(41, DataShortcut.M_SuperTeamShowInfoDailogData.M_TeamInfos[0].M_TeamID);
                Close(view);
            });
        }

        /// <summary>
        /// The score board asks for the history scores, lists them and counts down to the finish.
        /// </summary>
        [Fact]
        public void ShowScoreBoardListsTheScoresAndCountsDown()
        {
            WithServer(stream =>
            {
                SuperTeamShowScoreView view = EngineLoop.Place<SuperTeamShowScoreView>();
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + 112);
                // result, finish time, count; row: name, score, rate, gift, real
                Answer(request, 0, 65, (byte)2, "Stars", 900, 1, 2, 950, "Moons", 800, 1, 2, 990);
                EngineLoop.Step();
                Assert.Same(DataShortcut.M_SuperTeamShowScoreData.GetDataCollection(), Field<UIDataView>(view, "m_DataView").DataCollection);
                Assert.Equal(2, DataShortcut.M_SuperTeamShowScoreData.GetDataCollection().count);
                Assert.StartsWith("00:01:0", Field<UILabel>(view, "m_timeText").text);
                Close(view);
            });
        }

        /// <summary>
        /// The awards stage asks for the same scores and ranks the teams by their final score.
        /// </summary>
        [Fact]
        public void ShowAwardsRanksTheTeamsByTheirFinalScore()
        {
            WithServer(stream =>
            {
                SuperTeamShowAwardsView view = EngineLoop.Place<SuperTeamShowAwardsView>();
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + 112);
                Answer(request, 0, 0, (byte)2, "Stars", 900, 1, 2, 950, "Moons", 800, 1, 2, 990);
                SuperTeamShowScoreDataCollection rows = Field<UIDataView>(view, "m_dataView").DataCollection as SuperTeamShowScoreDataCollection;
                Assert.NotNull(rows);
                Assert.Equal("Moons", rows.GetDataValueAt(0).M_GroupName);
                Close(view);
            });
        }

        /// <summary>The plan asks for the coming matches and lists them.</summary>
        [Fact]
        public void ShowPlanListsTheComingMatches()
        {
            WithServer(stream =>
            {
                SuperTeamShowPlanView view = EngineLoop.Place<SuperTeamShowPlanView>();
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_GET_MATCH_PLAN_REQ);
                Answer(request, 0, (byte)1, "Stars", 3600, (byte)2, (byte)1);
                SuperTeamShowPlanDataCollection rows = DataShortcut.M_SuperTeamShowPlanData.GetCollectionData();
                Assert.Same(rows, Field<UIDataView>(view, "m_DataView").DataCollection);
                Assert.Equal(1, rows.count);
                Assert.Equal("Stars", rows.GetDataValueAt(0).groupName);
                Close(view);
            });
        }

        /// <summary>The help board asks for the helpers' ranking and counts down to the next push.</summary>
        [Fact]
        public void ShowHelpListsTheHelpersAndTheTimeLeft()
        {
            WithServer(stream =>
            {
                SuperTeamShowHelpView view = EngineLoop.Place<SuperTeamShowHelpView>();
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_GET_HELP_RANK_REQ);
                Answer(request, 0, 3700, (byte)1, 41, "Stars", 12, "rec41");
                Assert.Equal("1h1m", Field<UILabel>(view, "m_leftTime").text);
                Assert.Equal("rec41", DataShortcut.M_SuperTeamShowHelpData.GetRecodeFileByIndex(0));
                Close(view);
            });
        }

        /// <summary>The mark dialog opens on the best mark and sends its score.</summary>
        [Fact]
        public void ShowMarkSendsTheChosenScore()
        {
            WithServer(stream =>
            {
                SuperTeamShowMarkView view = EngineLoop.Place<SuperTeamShowMarkView>();
                Trigger(GameEvent.SUPERTEAMSHOWSEAT_MARK_CLICK);
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + 93);
                Assert.Equal(int.Parse(Singleton<GlobalManager>.instance.superTeamMark[2]), Pop<int>(request));
                Close(view);
            });
        }

        /// <summary>The tutorial opens on the page it is made with and steps forward.</summary>
        [Fact]
        public void ShowTutorialOpensOnItsPageAndSteps()
        {
            Trigger(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE, 0);
            SuperTeamShowTutorialView view = EngineLoop.Place<SuperTeamShowTutorialView>(v =>
            {
                SetField(v, "m_PageShow", Widgets<UICheckbox>(2));
            });
            Assert.False(Field<GameObject>(view, "m_LeftBtn").activeSelf);
            Trigger(GameEvent.SUPERTEAMSHOWTUTORIAL_PAGE_BTN_CLICK, true);
            Assert.True(Field<GameObject>(view, "m_LeftBtn").activeSelf);
            Assert.False(Field<GameObject>(view, "m_RightBtn").activeSelf);
            Close(view);
        }

        /// <summary>
        /// The super-team ranking asks for the first page of the total list; a player without a
        /// team sees the list and the no-team sprite.
        /// </summary>
        [Fact]
        public void SuperTeamRankingAsksForTheFirstPageAndListsTheTeams()
        {
            WithServer(stream =>
            {
                SuperTeamRankView view = EngineLoop.Place<SuperTeamRankView>(v =>
                {
                    SetField(v, "m_DataView", new System.Collections.Generic.List<UIBaseDataView>(Widgets<UIDataView>(2)));
                    SetField(v, "m_SelfDataView", new System.Collections.Generic.List<UIDataView>(Widgets<UIDataView>(2)));
                });
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SUPER_GROUP_RANK_LIST_REQ);
                Assert.Equal(0, Pop<int>(request));
                // result, page, pages, refresh time, own rank (none); count; team: id, slot, name,
                // master, members, flag, owner's flag, clothes
                Answer(request, 0, 0, 1, 0, -1, 1, 41, 0, "Stars", "Ann", (byte)12, 3, (byte)1, "");
                Assert.Equal(1, DataShortcut.M_StateRankData.GetStateRankDataCollection(StateRankData.RankSort.Total, StateRankData.RankListType.SuperTeam).count);
                Assert.Equal(1f, Field<UISprite>(view, "m_NoGroup").alpha);
                Assert.False(Field<GameObject>(view, "m_NoRankPanel").activeSelf);
                Close(view);
            });
        }

        /// <summary>
        /// The dress-up entry asks for this member's saved looks; with none saved and nothing
        /// committed it offers to add one and hides the commit button.
        /// </summary>
        [Fact]
        public void DressUpEntryAsksForTheSavedLooksAndOffersToAddOne()
        {
            WithServer(stream =>
            {
                SuperTeamDressUpEntryView view = EngineLoop.Place<SuperTeamDressUpEntryView>();
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_MEMBER_GET_AVATAR_ACTION_REQ);
                // result, committed, count of looks
                Answer(request, 0, (byte)0, (byte)0);
                Assert.True(Field<GameObject>(view, "m_TweenObj").activeSelf);
                Assert.False(Field<GameObject>(view, "m_CommitBtnObj").activeSelf);
                Close(view);
            });
        }

        /// <summary>
        /// The show's ranking asks for the first page of the match totals and lists the teams.
        /// </summary>
        [Fact]
        public void ShowRankingAsksForTheMatchTotalsAndListsTheTeams()
        {
            WithServer(stream =>
            {
                SuperTeamShowRankView view = EngineLoop.Place<SuperTeamShowRankView>(v =>
                {
                    SetField(v, "m_DataView", new System.Collections.Generic.List<UIBaseDataView>(Widgets<UIDataView>(2)));
                    SetField(v, "m_SelfDataView", new System.Collections.Generic.List<UIDataView>(Widgets<UIDataView>(2)));
                });
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_MATCH_TOTAL_RANK_REQ);
                Assert.Equal(0, Pop<int>(request));
                // page, pages, refresh time, own rank (none); count; team: id, name, first week's
                // streak, clothes, master, streak, flag
                Answer(request, 0, 1, 0, -1, 1, 41, "Stars", 2, "", "Ann", 5, 3);
                Assert.Equal(1, DataShortcut.M_StateRankData.GetStateRankDataCollection(StateRankData.RankSort.Total, StateRankData.RankListType.SuperTeamShow).count);
                // No team of this player's own: the no-team marker shows.
                Assert.Equal(1f, Field<UISprite>(view, "m_NoRank").alpha);
                // The server's list renewed (refresh time 7, then 8): its first page is asked for
                // again from the match totals.
                Answer(request, 0, 1, 7, -1, 0);
                Answer(request, 0, 1, 8, -1, 0);
                Assert.Equal(0, Pop<int>(Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_MATCH_TOTAL_RANK_REQ)));
                Close(view);
            });
        }

        /// <summary>Choosing a built-in flag and uploading it sends the flag's name.</summary>
        [Fact]
        public void TeamFlagUploadsTheChosenBuiltInFlag()
        {
            WithServer(stream =>
            {
                // The first scene's textures, as the start keeps them.
                if (SingletonBehaviour<AssetCache>.instance == null)
                {
                    EngineLoop.Place<AssetCache>(Program.Assets);
                }
                SuperTeamFlagView view = EngineLoop.Place<SuperTeamFlagView>();
                Trigger(GameEvent.SUPERTEAMFLAG_ITEM_SELECT, 2);
                Trigger(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_CLICK);
                Message request = Expect(stream, (int)Major.SUPER_GROUP_BASE + (int)SUPER_GROUP_BASE.SG_UPLOAD_GUIDON_REQ);
                Assert.Equal("Flag2", Pop<string>(request));
                Assert.Equal(1, Listen(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_ACK, () => Answer(request, 0, "Flag2")).Count);
                Close(view);
            });
        }

        /// <summary>
        /// The team shop shows this player's money and asks for the bag's scene items; the reply
        /// lists the scene items.
        /// </summary>
        [Fact]
        public void TeamShopShowsTheMoneyAndListsTheSceneItemsOfTheBag()
        {
            WithServer(stream =>
            {
                SuperTeamShopView view = EngineLoop.Place<SuperTeamShopView>();
                Assert.Equal(DataShortcut.GetMyDetail().M_GoldCash.ToString(), Field<UILabel>(view, "m_LblGold").text);
                Message request = Expect(stream, (int)Major.HO_BASE + (int)HO_BASE.HO_ITEM_BIG_TYPE_REQ);
                Assert.Equal((byte)19, Pop<byte>(request));
                Answer(request, (byte)19, (short)0);
                Assert.NotNull(Field<GridIntContents>(view, "m_GridIntContents").intContents);
                Close(view);
            });
        }

        // ---------------------------------------------------------------- recording and playback

        /// <summary>
        /// The recording button starts hidden and shows whether the device records.
        /// </summary>
        [Fact]
        public void ReplayKitButtonStartsHiddenAndShowsTheRecording()
        {
            WithServer(stream =>
            {
                ReplayKitView view = EngineLoop.Place<ReplayKitView>();
                Assert.False(view.gameObject.activeSelf);
                Trigger(GameEvent.REPLAYKIT_LISTEN, "start");
                Assert.Equal("bt_luzhi02", Field<UISprite>(view, "m_BtnSprite").spriteName);
                Trigger(GameEvent.REPLAYKIT_LISTEN, "stop");
                Assert.Equal("bt_luzhi", Field<UISprite>(view, "m_BtnSprite").spriteName);
                Close(view);
            });
        }

        /// <summary>
        /// A recorded show is fetched from the character server and its frames are handled on the
        /// frame loop as if the game server sent them.
        /// </summary>
        [Fact]
        public void PlaybackFetchesTheRecordingAndReplaysItsFrames()
        {
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dancejobs-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(root);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(root, "show.rec"),
                Message.ToFrame((int)Major.SUPER_GROUP_BASE, 113, 0, 0, (byte)1, "Replayed", 900, 1, 2, 950));
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            WithServer(stream =>
            {
                using (Servers.HttpServer files = new Servers.HttpServer(root, port))
                {
                    files.Start();
                    Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress = files.Url;
                    DataShortcut.M_SuperTeamShowScoreData.Clear();
                    Trigger(GameEvent.PLAYBACK_CALL, "show.rec");
                    SuperTeamShowScoreDataCollection rows = DataShortcut.M_SuperTeamShowScoreData.GetDataCollection();
                    for (int i = 0; i < 200 && rows.count == 0; i++)
                    {
                        EngineLoop.Step();
                        System.Threading.Thread.Sleep(10);
                    }
                    Assert.Equal(1, rows.count);
                    Assert.Equal("Replayed", rows.GetDataValueAt(0).M_GroupName);
                }
            });
            System.IO.Directory.Delete(root, true);
        }

        // ---------------------------------------------------------------- the dance game

        /// <summary>
        /// A round on the frame loop: the server's start message starts the song clock; the mode
        /// starts the notes at the song's start time, builds the first notes, closes them five
        /// seconds before the end and ends the dance at the song's end.
        /// </summary>
        [Fact]
        public void DanceModeRunsTheRoundFromTheStartMessageToItsEnd()
        {
            WithServer(stream =>
            {
                // A plain room, as entering one leaves the room data.
                DataShortcut.M_RoomData.ResetToGeneralType();
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                // The song as the room's loading gives it, with this player dancing in slot 0.
                MyJSON.JsonData data = MyJSON.JsonMapper.ToObject("{\"songBPM\":240,\"songStartTime\":6,\"songEndTime\":12,\"songDifficulty\":1,\"slots\":{}}");
                data["slots"][DataShortcut.GetMyDatail().M_WorldNickName] = 0;
                dance.danceData = data.ToJson();
                if (SingletonBehaviour<DanceNetwork>.instance == null)
                {
                    room.AddComponent<DanceNetwork>();
                }
                room.AddComponent<DanceMode>();
                System.Collections.Generic.List<DanceEvent> seen = new System.Collections.Generic.List<DanceEvent>();
                foreach (DanceEvent danceEvent in new[] { DanceEvent.StartNotes, DanceEvent.BuildNotes, DanceEvent.EndNotes, DanceEvent.EndDance })
                {
                    DanceEvent e = danceEvent;
                    dance.AddEventHanlder(e, args => seen.Add(e));
                }
                EngineLoop.Step();

                Reply(MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK);
                Assert.True(dance.startDance);
                for (int i = 0; i < 30 && dance.startDance; i++)
                {
                    EngineLoop.Step(0.5f);
                }
                Assert.False(dance.startDance);
                Assert.Equal(new[] { DanceEvent.StartNotes, DanceEvent.BuildNotes }, seen.GetRange(0, 2));
                Assert.Equal(new[] { DanceEvent.EndNotes, DanceEvent.EndDance }, seen.GetRange(seen.Count - 2, 2));
                UnityEngine.Object.DestroyImmediate(room);
            });
        }
    }
}
