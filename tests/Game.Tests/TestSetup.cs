using System;
using System.Reflection;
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
    }
}
