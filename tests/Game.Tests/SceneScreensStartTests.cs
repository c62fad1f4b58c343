using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The screens that the start places in the lobby, world room, casino and mahjong scenes, each
    /// entered from the start's community and pressed as a player presses it.
    /// </summary>
    [Collection("Engine")]
    public class SceneScreensStartTests
    {
        /// <summary>Entered from the community, the lobby lists the rooms of the server's reply; the room
        /// picked from the list is asked for.</summary>
        [Fact]
        public void Lobby_ListsTheServersRooms_APickedRoomIsAskedFor()
        {
            // ROOMALLINFO_ACK: one room, the last part; room 3, waiting, "Hall", two players, no
            // watchers, open, free mode, general, no VIP, no couple, not a new players' room, no photo
            string rooms = "700 2 => 700 3 int:1 byte:0 byte:3 byte:1 string:Hall byte:2 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 int:0 string:\"\" string:\"\" byte:0 string:\"\" int:0";
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateLobby);
                Assert.True(RunUntil("StateLobby", 10f), "did not reach the lobby: " + Application.loadedLevelName);
                Program.Run(0.5f);
                UIBaseDataView list = Field<UIBaseDataView>(Object.FindObjectOfType<StateLobbyView>(), "m_DataView");
                Assert.Equal("Hall", ((RoomInfo)list.GetViewDataAt(0)).strRoomName);

                list.ItemClicked(0, 0, "");
                Program.Run(0.5f);
                Assert.Contains("[server] request 1000 " + (int)RM_BASE.RM_INTO_REQ + " (" + (1000 + (int)RM_BASE.RM_INTO_REQ) + ") fields: 03-00-00-00", log());
                Assert.DoesNotContain("Exception", log());
            }, Leave, rooms);
        }
    }
}
