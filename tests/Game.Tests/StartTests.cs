using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start against the server stand-ins (example/): the update (version answered, nothing to
    /// patch, config tables downloaded and read) and the login handshake into the community scene.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        // Steps the start a frame at a time until the scene is loaded or the game time is up.
        static bool RunUntil(string scene, float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end && Application.loadedLevelName != scene; ) Program.Run(1f / 30f);
            return Application.loadedLevelName == scene;
        }

        [Fact]
        public void UpdateThenLogin_EnterTheCommunity()
        {
            TestSetup.WithFreshStart(() =>
            {
                using (Program.StartServers(TestSetup.Example("lobby.replies"), TestSetup.Example("data")))
                {
                    Program.Boot();

                    Assert.True(RunUntil("StateLogin", 20f), "update did not reach the login: " + Application.loadedLevelName);
                    Assert.True(File.Exists(VersionConfig.GetServerListFileName()));
                    Assert.Equal("Loading...", GameMainControl.instance.M_DiscreteTips[1]);

                    Assert.True(RunUntil("StateInterActiveCommunity", 20f), "login did not reach the community: " + Application.loadedLevelName);
                    Assert.Equal("Tester", DataShortcut.GetMyDatail().M_NickName);
                    Assert.Equal(1, Msg.serverID);
                }
            });
        }
    }
}
