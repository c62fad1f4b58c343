using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Game.Tests
{
    static class TestSetup
    {
        /// <summary>
        /// No test calls the addresses the game names: unless a test points it at its own stand-in,
        /// GAME_HTTP_SERVER names a port on this machine where nothing listens.
        /// </summary>
        [ModuleInitializer]
        internal static void PointServersAtThisMachine()
        {
            if (Environment.GetEnvironmentVariable("GAME_HTTP_SERVER") == null)
            {
                Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", "http://127.0.0.1:9");
            }
        }
    
        /// <summary>
        /// Takes away a platform listener that a test placed: it listens to the player's money for
        /// the whole run and never lets go of that handler itself.
        /// </summary>
        internal static void Remove(PlatformListener listener)
        {
            GameEventControl.instance.RemoveEventHandler(GameEvent.USER_PROPERTY_CHANGE, (EventHandler)typeof(PlatformListener)
                .GetMethod("OnUserPropertyChange", BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate(typeof(EventHandler), listener));
            UnityEngine.Object.DestroyImmediate(listener.gameObject);
        }
    
        /// <summary>The folder example/ of the checkout, or a file in it.</summary>
        internal static string Example(string name)
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "example", name);
        }

        /// <summary>
        /// Runs the start in this process, which many tests share: the behaviours that the first
        /// scene keeps start afresh, and afterwards the other tests get theirs back.
        /// </summary>
        internal static void WithFreshStart(Action run)
        {
            EngineLoop.Reset();
            Type[] kept = { typeof(GameMainControl), typeof(AssetUpdate), typeof(PlatformListener), typeof(RoleFactory), typeof(NewPlayerGuideManager) };
            object[] before = Array.ConvertAll(kept, k => Instance(k).GetValue(null));
            foreach (Type k in kept) Instance(k).SetValue(null, null);
            // The controllers of the other tests' GameMainControl stop listening while the start runs.
            if (before[0] != null) foreach (BaseControl control in Controls(before[0])) control.ClearEvents();
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            // A scene switch that an earlier start left half done would hold up this one's.
            typeof(SwitchSceneManager).GetField("m_CurLoadingState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Singleton<SwitchSceneManager>.instance, SwitchSceneState.IDLE);
            typeof(SwitchSceneManager).GetField("m_NextState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Singleton<SwitchSceneManager>.instance, State.StateInvalid);
            ShopTablesAfresh();
            DropUnfinishedLoads();
            try
            {
                run();
            }
            finally
            {
                // The start's scene goes as a scene change takes it: its behaviours let go of the game's events.
                Application.LoadLevel(string.Empty);
                // The start's controllers stop listening to the game's events; the others listen again.
                if (GameMainControl.instance != null) foreach (BaseControl control in Controls(GameMainControl.instance)) control.ClearEvents();
                if (before[0] != null) foreach (BaseControl control in Controls(before[0])) control.Init();
                for (int i = 0; i < kept.Length; i++)
                {
                    // The start's own objects go, so that they stop reacting to the other tests.
                    Component started = Instance(kept[i]).GetValue(null) as Component;
                    if (started != null && started != before[i])
                    {
                        if (started is PlatformListener) Remove((PlatformListener)started);
                        else UnityEngine.Object.DestroyImmediate(started.gameObject);
                    }
                    Instance(kept[i]).SetValue(null, before[i]);
                }
                // The data that the start's game cached goes with it: the other tests read their own game's.
                DataShortcut.Clear();
                EngineLoop.Reset();
            }
        }

        /// <summary>
        /// Lets the game's loader read the shop tables again as a process of its own would (it adds
        /// each shop's products to the shop's list, and each recipe once), and the shops list what
        /// they read (their lists, kept from their first opening, go).
        /// </summary>
        internal static void ShopTablesAfresh()
        {
            BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
            ((Dictionary<ShopType, List<int>>)typeof(ShopInformationManager).GetField("m_ProductIDs", own).GetValue(ShopInformationManager.instance)).Clear();
            ShopInformationManager.instance.GetComposeShopInformation().Clear();
            // A start's game makes its shop data afresh.
            if (GameMainControl.instance == null) return;
            foreach (string list in new[] { "m_DicShopItems", "m_DicProductIDsByItem" })
                ((System.Collections.IDictionary)typeof(ShopData).GetField(list, own).GetValue(DataShortcut.M_ShopData)).Clear();
        }

        /// <summary>
        /// A load that an earlier test's AssetUpdate ran dies with it and its entry stays unfinished, which
        /// would hold up every later load of the same asset (in the game the one AssetUpdate lives on): drop them.
        /// </summary>
        static void DropUnfinishedLoads()
        {
            foreach (Type asset in new[] { typeof(AnimationClip), typeof(AudioClip), typeof(GameObject), typeof(Material), typeof(TextAsset), typeof(Texture), typeof(UIAtlas), typeof(UIFont) })
            {
                Type manager = typeof(AssetManager<>).MakeGenericType(asset);
                System.Collections.IDictionary loads = (System.Collections.IDictionary)manager.GetField("_assets", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(manager.GetProperty("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null));
                foreach (object name in new List<object>((IEnumerable<object>)loads.Keys))
                {
                    object entry = loads[name];
                    if (!(bool)entry.GetType().GetField("isDone").GetValue(entry)) loads.Remove(name);
                }
            }
        }

        static IEnumerable<BaseControl> Controls(object main)
        {
            foreach (string group in new[] { "m_PreGameControlGroup", "m_GameControlGroup", "m_SystemControlGroup" })
                foreach (BaseControl control in (List<BaseControl>)typeof(GameMainControl).GetField(group, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main))
                    yield return control;
        }

        static FieldInfo Instance(Type kept)
        {
            return typeof(SingletonBehaviour<>).MakeGenericType(kept).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        }
    }
}
