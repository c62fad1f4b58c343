using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The rooms part's music bar as the community scene places it, driven by MusicPlayControl,
    /// which GameMainControl registers among its system controls.
    /// </summary>
    [Collection("Engine")]
    public class RoomsMusicBarAndShowJobsTests
    {
        /// <summary>
        /// A song listened to (as a blog's listen button asks) shows its title and singer on the
        /// bar and plays; the bar's pause button pauses it and shows the play button, and its play
        /// button resumes the same song.
        /// </summary>
        [Fact]
        public void MusicBarShowsTheListenedSongAndItsButtonsPauseAndResumeIt()
        {
            // The start's round song 11, "Round" by Ann.
            StartSession();
            MusicPlayView bar = EngineLoop.Place<MusicPlayView>();
            try
            {
                Trigger(GameEvent.MUSICPLAY_LISTEN, 11);
                Assert.Equal("Round-Ann", Field<UILabel>(bar, "m_songName").text);
                Assert.Equal(11, DataShortcut.M_MusicPlayData.PlayingMusicId);
                // The music source is made when the first clip comes in. A blank clip ends at
                // once and the player then moves on, so no more frames are run than that needs.
                for (int i = 0; i < 5 && GameObject.Find("music") == null; i++)
                {
                    EngineLoop.Step();
                }

                bar.PauseMusic();
                Assert.True(Field<GameObject>(bar, "m_PlayBtn").activeSelf);
                Assert.False(Field<GameObject>(bar, "m_PauseBtn").activeSelf);

                bar.PlayMusic();
                Assert.False(Field<GameObject>(bar, "m_PlayBtn").activeSelf);
                Assert.True(Field<GameObject>(bar, "m_PauseBtn").activeSelf);
                Assert.Equal(11, DataShortcut.M_MusicPlayData.PlayingMusicId);
                Assert.Equal("Round-Ann", Field<UILabel>(bar, "m_songName").text);
            }
            finally
            {
                bar.StopMusic();
                Object.DestroyImmediate(bar.gameObject);
            }
        }

        /// <summary>
        /// A show's script, played: at its motion's time the dancer is built (RoleFactory's
        /// RoleGroup with AvatarCombine, under the scene's player node) and the event is reported;
        /// at its end the show says it has finished and the dancer is taken away again.
        /// </summary>
        [Fact]
        public void ShowScriptBuildsItsDancerForItsMotionAndRemovesItAtTheEnd()
        {
            WithOneMotionShow(100, (player, stage) =>
            {
                List<string> done = new List<string>();
                bool finished = false;
                player.OnEventExcute = index => done.Add(index);
                player.M_OnPlayFinish = () => finished = true;

                player.Play();
                for (int i = 0; i < 10 && done.Count == 0; i++)
                {
                    EngineLoop.Step();
                }
                Assert.Equal(new List<string> { "0" }, done);
                RoleGroup dancer = stage.GetComponentInChildren<RoleGroup>();
                Assert.NotNull(dancer);
                Assert.Equal("Ann", dancer.GetMainRoleNickName());
                Assert.Equal(Gender.Female, dancer.GetMainGender());
                Assert.NotNull(dancer.GetComponentInChildren<AvatarCombine>());

                for (int i = 0; i < 20 && !finished; i++)
                {
                    EngineLoop.Step();
                }
                Assert.True(finished);
                Assert.Null(stage.GetComponentInChildren<RoleGroup>());
            });
        }

        /// <summary>
        /// A show located half-way through its motion goes on from there: the motion is not
        /// started again from its beginning.
        /// </summary>
        [Fact]
        public void ShowScriptLocatedInsideAMotionDoesNotStartItAgain()
        {
            WithOneMotionShow(1000, (player, stage) =>
            {
                List<string> done = new List<string>();
                player.OnEventExcute = index => done.Add(index);

                player.Locate(500);
                EngineLoop.Step();
                Assert.Empty(done);
            });
        }

        /// <summary>
        /// A replay of two camera animations, the second one a second later: the first camera
        /// plays alone, and when the second plays the first is hidden.
        /// </summary>
        [Fact]
        public void ReplayCamerasPlayInTurnTheFirstHiddenWhenTheSecondPlays()
        {
            CameraAndMotionPlay replay = EngineLoop.Place<CameraAndMotionPlay>(r =>
            {
                for (int i = 0; i < 2; i++)
                {
                    GameObject camera = new GameObject("camera" + i);
                    camera.transform.SetParent(r.transform, false);
                    camera.SetActive(false);
                    Field<List<Animation>>(r, "m_cameraAnim").Add(camera.AddComponent<Animation>());
                }
                Field<List<float>>(r, "m_cameraDelay").AddRange(new[] { 0f, 1f });
            });
            try
            {
                List<Animation> cameras = Field<List<Animation>>(replay, "m_cameraAnim");
                EngineLoop.Step(0.5f);
                EngineLoop.Step(0.5f);
                Assert.True(cameras[0].gameObject.activeSelf);
                Assert.False(cameras[1].gameObject.activeSelf);

                EngineLoop.Step(0.5f);
                EngineLoop.Step(0.5f);
                Assert.False(cameras[0].gameObject.activeSelf);
                Assert.True(cameras[1].gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(replay.gameObject);
            }
        }

        /// <summary>
        /// Runs body with a player that holds a show of one motion (Ann waves from 0 to endTime),
        /// on a stage tagged as the scene's player node; the dancers, player and stage are taken
        /// away after.
        /// </summary>
        private void WithOneMotionShow(int endTime, System.Action<UGCPlayer, GameObject> body)
        {
            StartSession();
            GameObject stage = new GameObject("stage");
            stage.tag = "Player";
            UGCPlayer player = EngineLoop.Place<UGCPlayer>();
            try
            {
                UGCRoleInfo role = new UGCRoleInfo();
                role.SetData(0, Gender.Female, "Ann", 41, new List<TeamShowAvatarInfo>(), new List<int>(), new List<int>());
                MotionInfo motion = new MotionInfo { M_BeginTime = 0, M_EndTime = endTime, M_MotionName = "wave" };
                motion.SetRoleInfo(role);
                UGCInfo show = new UGCInfo();
                show.AddEvents(motion);
                show.M_UGCRoles.Add(role);
                player.Reload(show);
                body(player, stage);
            }
            finally
            {
                foreach (UGCRole left in Object.FindObjectsOfType<UGCRole>())
                {
                    Object.DestroyImmediate(left.gameObject);
                }
                Object.DestroyImmediate(player.gameObject);
                Object.DestroyImmediate(stage);
            }
        }
    }
}
