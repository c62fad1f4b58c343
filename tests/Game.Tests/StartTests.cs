using System;
using System.IO;
using System.Reflection;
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
        static string Example(string name)
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "example", name);
        }

        // Steps the start a frame at a time until the scene is loaded or the game time is up.
        static bool RunUntil(string scene, float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end && Application.loadedLevelName != scene; ) Program.Run(1f / 30f);
            return Application.loadedLevelName == scene;
        }

        [Fact]
        public void UpdateThenLogin_EnterTheCommunity()
        {
            EngineLoop.Reset();
            // One process runs many tests: the behaviours that the first scene keeps start afresh,
            // and afterwards the other tests get theirs back.
            Type[] kept = { typeof(GameMainControl), typeof(AssetUpdate), typeof(PlatformListener), typeof(RoleFactory) };
            object[] before = Array.ConvertAll(kept, k => Instance(k).GetValue(null));
            foreach (Type k in kept) Instance(k).SetValue(null, null);
            // The controllers of the other tests' GameMainControl stop listening while the start runs.
            if (before[0] != null) foreach (BaseControl control in Controls(before[0])) control.ClearEvents();
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            try
            {
                using (Program.StartServers(Example("lobby.replies"), Example("data")))
                {
                    Program.Boot();

                    Assert.True(RunUntil("StateLogin", 20f), "update did not reach the login: " + Application.loadedLevelName);
                    Assert.True(File.Exists(VersionConfig.GetServerListFileName()));
                    Assert.Equal("Loading...", GameMainControl.instance.M_DiscreteTips[1]);

                    Assert.True(RunUntil("StateInterActiveCommunity", 20f), "login did not reach the community: " + Application.loadedLevelName);
                    Assert.Equal("Tester", DataShortcut.GetMyDatail().M_NickName);
                    Assert.Equal(1, Msg.serverID);
                }
            }
            finally
            {
                // The start's controllers stop listening to the game's events; the others listen again.
                foreach (BaseControl control in Controls(GameMainControl.instance)) control.ClearEvents();
                if (before[0] != null) foreach (BaseControl control in Controls(before[0])) control.Init();
                for (int i = 0; i < kept.Length; i++)
                {
                    // The start's own objects go, so that they stop reacting to the other tests.
                    Component started = Instance(kept[i]).GetValue(null) as Component;
                    if (started != null && started != before[i])
                    {
                        if (started is PlatformListener) TestSetup.Remove((PlatformListener)started);
                        else UnityEngine.Object.DestroyImmediate(started.gameObject);
                    }
                    Instance(kept[i]).SetValue(null, before[i]);
                }
                EngineLoop.Reset();
            }
        }

        static System.Collections.Generic.IEnumerable<BaseControl> Controls(object main)
        {
            foreach (string group in new[] { "m_PreGameControlGroup", "m_GameControlGroup", "m_SystemControlGroup" })
                foreach (BaseControl control in (System.Collections.Generic.List<BaseControl>)typeof(GameMainControl).GetField(group, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main))
                    yield return control;
        }

        static FieldInfo Instance(Type kept)
        {
            return typeof(SingletonBehaviour<>).MakeGenericType(kept).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        }
    }
}
