/*
 * Checks the dance part at three levels. First, server replies are fed through Reply as
 * GameMessageControl would receive them, and Listen counts the game events they raise. Second, a
 * DanceControl is stepped frame by frame through EngineLoop. Third, data classes such as
 * RiftManager, ComboScoreManager and PlaybackControl are called directly with messages built by
 * Frame. Most tests start a session first, so the data singletons behind DataShortcut and
 * Singleton hold the start's tables and replies have somewhere to land.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance part: the ladder's replies as GameMessageControl hands them on, the dance round's
    /// hub (DanceControl) on the frame loop, the club network's replies in a dance scene, and the
    /// rules of the part's data classes.
    /// </summary>
    [Collection("Engine")]
    public class DanceTests
    {
        /// <summary>
        /// Pushes the fields in the order given and closes the message with PushEnd. The method is
        /// internal so that other test classes in the assembly can build replies the same way.
        /// </summary>
        internal static Message Frame(MESSAGE_PROTOCOL protocol, params object[] fields)
        {
            Message msg = new Message((int)protocol, 0);
            foreach (object field in fields)
            {
                msg.Push(field);
            }
            msg.PushEnd();
            return msg;
        }

        [Fact]
        public void LadderStartViewReplyFillsTheSeasonAndTellsTheScreens()
        {
            StartSession();
            // Listen collects the arguments of each raise of the event while the action runs, so
            // Count is the number of times the event fired.
            int raised = Listen(GameEvent.LADDER_INTRO_MSG_STARTVIEW, () =>
                Reply(MESSAGE_PROTOCOL.MSG_LM_STARTVIEW_ACK, 5, 6, (byte)SeasonType.ETTKirin_SEASON_COUPLE, (byte)0, 30, 1200, 7)).Count;

            LadderData data = DataShortcut.M_LadderData;
            Assert.Equal(1, raised);
            Assert.Equal(5, data.M_CurSeasonInfo.GetSeasonID());
            Assert.True(data.M_CurSeasonInfo.IsCoupleGame());
            Assert.False(data.M_CurSeasonInfo.IsGameStart());
            Assert.Equal(30, data.M_CurSeasonInfo.GetLeftStartTime());
            Assert.Equal(1200, data.GetMyScore());
            Assert.Equal(7, data.GetMyRank());
            // Games over and a later season known: the next season is shown.
            Assert.True(data.M_IsSwitchToNextSeason);
        }

        [Fact]
        public void LadderTeamFillsFromTheFrontAndTheMasterFollows()
        {
            StartSession();
            // Each player is a name, a number and two bytes. Ann is listed first, so she takes
            // slot 0 and Bob takes slot 1.
            object[] ann = { "Ann", 3, (byte)0, (byte)0 };
            object[] bob = { "Bob", 4, (byte)1, (byte)0 };
            int raised = Listen(GameEvent.LADDERMSGRefreshAllPlayer, () =>
                Reply(MESSAGE_PROTOCOL.MSG_LM_TEAM_ENTER_ACK, (byte)1, (byte)2, ann[0], ann[1], ann[2], ann[3], bob[0], bob[1], bob[2], bob[3])).Count;

            LadderData data = DataShortcut.M_LadderData;
            Assert.Equal(1, raised);
            Assert.Equal(2, data.GetPlayerCount());
            Assert.Equal(1, data.GetSlotByNickName("Bob"));
            Assert.NotNull(data.GetPlayInfoBySlot(1));

            // Removing slot 0 shifts Bob forward to slot 0, and Ann's name is no longer found, so
            // the lookup gives -1.
            data.RemovePlayerInfo(0);
            Assert.Equal(1, data.GetPlayerCount());
            Assert.Equal(0, data.GetSlotByNickName("Bob"));
            Assert.Equal(-1, data.GetSlotByNickName("Ann"));
            // Reset clears the team, because the ladder data outlives this test.
            data.Reset();
        }

        [Fact]
        public void LadderRoundEndShowsTheBonusBeforeTheNewLevel()
        {
            StartSession();
            // The frame loop is reset before a new DanceControl is made, so nothing left over from
            // another test steps with it.
            EngineLoop.Reset();
            DanceControl dance = new GameObject("LadderDance").AddComponent<DanceControl>();
            List<string> shown = new List<string>();
            dance.AddEventHanlder(DanceEvent.StatisDance, args => shown.Add((string)args[0]));
            // LadderStatisEvent.StatisDance, internal to the game: 1200.
            dance.AddEventHanlder(1200, args => shown.Add((string)args[0]));

            // One end reply raises both events. The first JSON shown carries win_flag and the
            // second carries cur_score, so the bonus is shown before the new level.
            Reply(MESSAGE_PROTOCOL.MSG_LM_BATTLE_END_NTF_ACK, (byte)1, 10, 20, 100, 5, 130, 4);

            Assert.Equal(2, shown.Count);
            Assert.Equal(1, MyJSON.JsonMapper.ToObject(shown[0])["win_flag"].ToInt());
            Assert.Equal(130, MyJSON.JsonMapper.ToObject(shown[1])["cur_score"].ToInt());
            // The score and rank from the same reply are also stored in the ladder data.
            Assert.Equal(130, DataShortcut.M_LadderData.GetMyScore());
            Assert.Equal(4, DataShortcut.M_LadderData.GetMyRank());
        }

        [Fact]
        public void LadderRankingReplyListsTheEntriesInOrder()
        {
            StartSession();
            // There are two entries. Rank 1 has two names, Ann and Bob, which makes it a couple's
            // entry. Rank 4 has an empty second name, so Cid's entry is not a couple's.
            // M_isFirstThree and M_isShowStar come out opposite for the two ranks.
            int raised = Listen(GameEvent.LADDER_RANK_LIST_CHANGE, () =>
                Reply(MESSAGE_PROTOCOL.MSG_LM_RANKLIST_ACK, 2, 1, "Ann", "Bob", 900, 0, 4, "Cid", "", 300, 2)).Count;

            LadderRankModel ranking = Singleton<LadderRankModel>.instance;
            Assert.Equal(1, raised);
            Assert.Equal(2, ranking.count);
            LadderRankModelNode first = ranking.GetDataValueAt(0);
            Assert.True(first.M_isCoupleGame);
            Assert.True(first.M_isFirstThree);
            Assert.False(first.M_isShowStar);
            LadderRankModelNode fourth = ranking.GetDataValueAt(1);
            Assert.Equal("Cid", fourth.nick);
            Assert.False(fourth.M_isCoupleGame);
            Assert.False(fourth.M_isFirstThree);
            Assert.True(fourth.M_isShowStar);
        }

        [Fact]
        public void DanceRoundRunsOnTheFrameLoopFromPreloadToEnd()
        {
            EngineLoop.Reset();
            DanceControl dance = new GameObject("Dance").AddComponent<DanceControl>();
            int preloadFinish = 0;
            dance.AddEventHanlder(DanceEvent.PreloadFinish, args => preloadFinish++);
            // While preloading is above zero, stepping does not raise PreloadFinish.
            dance.preloading++;
            EngineLoop.Step();
            Assert.Equal(0, preloadFinish);
            dance.preloading--;
            // After preloading drops back to zero, PreloadFinish fires only once two more steps
            // have run.
            EngineLoop.Step();
            EngineLoop.Step();
            Assert.Equal(1, preloadFinish);

            dance.TriggerEvent(DanceEvent.StartDance);
            Assert.True(dance.startDance);
            // Once the dance has started, each half-second step adds to passTime, so two steps
            // give 1.
            EngineLoop.Step(0.5f);
            EngineLoop.Step(0.5f);
            Assert.Equal(1f, dance.passTime, 3);

            // While paused, passTime holds still but realTime keeps growing. It is 1.5 from three
            // half-second steps plus 3/30 from the three earlier Step calls made without a delta.
            dance.SetPause(true);
            EngineLoop.Step(0.5f);
            Assert.Equal(1f, dance.passTime, 3);
            Assert.Equal(1.5f + 3f / 30f, dance.realTime, 3);

            // EndDance clears startDance.
            dance.TriggerEvent(DanceEvent.EndDance);
            Assert.False(dance.startDance);
        }

        [Fact]
        public void DanceDataIsKeptAsJsonAndReadBackByKey()
        {
            EngineLoop.Reset();
            DanceControl dance = new GameObject("Dance").AddComponent<DanceControl>();
            // SetDanceData writes each key into the danceData JSON string.
            dance.SetDanceData("songBPM", 120.5f);
            dance.SetDanceData("danceMode", (byte)4);
            dance.SetDanceData("onlooker", true);
            // The slots object is spliced in by replacing the closing brace. That works here only
            // because danceData has a single brace so far.
            dance.danceData = dance.danceData.Replace("}", ",\"slots\":{\"S-Ann\":2}}");

            Assert.Equal(120.5f, dance.GetDanceData("songBPM").ToFloat());
            Assert.Equal(4, dance.GetDanceData("danceMode").ToByte());
            Assert.True(dance.GetDanceData("onlooker").ToBoolean());
            // A key that was never set reads back as null rather than throwing.
            Assert.Null(dance.GetDanceData("TargetScore"));
            Assert.Equal(2, dance.GetDanceSlot("S-Ann"));
            // A name that is not in slots gives -1.
            Assert.Equal(-1, dance.GetDanceSlot("S-Bob"));
        }

        [Fact]
        public void ClubPlayingReplyReachesTheClubNetworkAndScoresThePair()
        {
            // The room's two roles form one club group through club_group [[0,1]].
            DanceControl dance = DanceClubNetworkJobsTests.ClubRoom("{\"roles\":{\"0\":{\"worldName\":\"S-Ann\",\"score\":0},\"1\":{\"worldName\":\"S-Bob\",\"score\":0}},\"club_group\":[[0,1]]}");
            string state = null;
            dance.AddEventHanlder(DanceEvent.RoleState, args => state = (string)args[0]);

            // The reply names Bob, and the state event reports him under his role's worldName
            // S-Bob with his score of 900.
            Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_PLAYING_ACK, (byte)1, "Bob", (byte)0, 3, 900, 2, "pas");

            Assert.NotNull(state);
            MyJSON.JsonData json = MyJSON.JsonMapper.ToObject(state);
            Assert.Equal("S-Bob", json["UserName"].ToString());
            Assert.Equal(900, json["nowScore"].ToInt());
            MyJSON.JsonData roles = MyJSON.JsonMapper.ToObject(dance.danceData)["roles"];
            Assert.Equal(900, roles["1"]["score"].ToInt());
            // Role 0 also gets 900 because it shares a club group with role 1, so the pair carries
            // one score.
            Assert.Equal(900, roles["0"]["score"].ToInt());
        }

        [Fact]
        public void RiftStartReplyNamesTheRivalOnlyOnSuccess()
        {
            RiftManager rift = new RiftManager();
            // A non-zero result is returned as it is, and no mission is set.
            Message failed = Frame(MESSAGE_PROTOCOL.MSG_TUITU_START_ACK, 3);
            Assert.Equal(3, rift.OnTuiTuStartAck(failed));
            Assert.Null(rift.misson);

            // On success, the rival's name, the mission index, the passing score, the score, the
            // bonus and the resurrect count are all read from the reply.
            Message ok = Frame(MESSAGE_PROTOCOL.MSG_TUITU_START_ACK, 0, 2, "Rival", "head7", (byte)1, 4, 8000, 1000, 300, 50, 2);
            Assert.Equal(0, rift.OnTuiTuStartAck(ok));
            Assert.Equal("Rival", rift.misson.nickname);
            Assert.Equal(2, rift.missionIndex);
            Assert.Equal(8000, rift.passingScore);
            Assert.Equal(1000, rift.score);
            Assert.Equal(300, rift.bonus);
            Assert.Equal(2, rift.resurrectTimes);

            Message end = Frame(MESSAGE_PROTOCOL.MSG_TUITU_END_ACK, 0, 120, 45);
            int gold, exp;
            Assert.Equal(0, rift.OnTuiTuEndAck(end, out gold, out exp));
            Assert.Equal(120, gold);
            Assert.Equal(45, exp);
        }

        [Fact]
        public void GuideStartsWhereTheServerSaysAndStepsThroughTheTable()
        {
            // the start's guide
            StartSession();
            NewGuideData guide = NewGuideData.instance;
            // The guide's state is reset before the server's reply chooses where the guide begins.
            guide.ReSetData();
            int started = 0;
            guide.startCallBack += () => started++;

            // Step 0 from the server fires startCallBack once and makes the table's first row the
            // current instruction.
            Reply(MESSAGE_PROTOCOL.MSG_GUIDE_GET_STEP_ID_ACK, 0);
            Assert.Equal(1, started);
            Assert.Equal(new[] { "ConditionJudge", "Task", "1;1", "", "" }, guide.GetCurrentInstruction());

            Assert.True(guide.StepOn());
            Assert.Equal("BeatJudgeStart", guide.GetCurrentInstruction()[0]);
            Assert.True(guide.StepOn(6));
            Assert.Equal("DanceGuidekeyboard/key4", guide.GetCurrentInstruction()[2]);
            // After SkipGuide there is no current instruction, and StepOn returns false.
            guide.SkipGuide();
            Assert.Null(guide.GetCurrentInstruction());
            Assert.False(guide.StepOn());
        }

        [Fact]
        public void PlaybackRecordingSplitsIntoFramesAndRejectsACutOne()
        {
            // Two frames are laid end to end, the way a recording holds them.
            byte[] one = Message.ToFrame(23000, 77, 5, "a");
            byte[] two = Message.ToFrame(23000, 79, (byte)1);
            byte[] both = new byte[one.Length + two.Length];
            one.CopyTo(both, 0);
            two.CopyTo(both, one.Length);

            List<byte[]> frames = PlaybackControl.SplitFrames(both);
            Assert.Equal(2, frames.Count);
            Assert.Equal(two, frames[1]);

            // Without the last byte, the second frame is shorter than its length header says. The
            // split then returns null instead of a partial list.
            byte[] cut = new byte[both.Length - 1];
            System.Array.Copy(both, cut, cut.Length);
            Assert.Null(PlaybackControl.SplitFrames(cut));
        }

        [Fact]
        public void ComboScoreTakesTheRowOfTheHighestComboReached()
        {
            ComboScoreManager combo = new ComboScoreManager();
            // Rows are keyed by combo threshold, and GetScore takes the row with the highest
            // threshold reached. A combo of 0 reaches no row and gives 0, a combo of 9 gives row
            // 1's 10, and a combo of 25 gives row 10's 50.
            combo.AddInformation(1, new ComboScoreManager.ComboScoreInfo { combo = 1, score = 10 });
            combo.AddInformation(10, new ComboScoreManager.ComboScoreInfo { combo = 10, score = 50 });
            Assert.Equal(0f, combo.GetScore(0));
            Assert.Equal(10f, combo.GetScore(9));
            Assert.Equal(50f, combo.GetScore(25));
        }

        [Fact]
        public void SeasonRewardsListOnlyTheChosenSeasonsRows()
        {
            StartSession();

            LadderBonusSeasonData season = Singleton<LadderBonusSeasonData>.instance;
            // Only season 2's rows are listed. Item slot 4 of that row is empty, so its code reads
            // 0.
            season.SetSeasonInfo(2);
            Assert.Equal(1, season.count);
            Assert.Equal(212002, season.GetDataValueAt(0).GetItemCode(0));
            Assert.Equal(0, season.GetDataValueAt(0).GetItemCode(4));
        }
    }
}
