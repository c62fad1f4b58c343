using System;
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
    }
}
