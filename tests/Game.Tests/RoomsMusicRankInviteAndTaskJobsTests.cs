/*
 * Covers three more views against a local server: the song list's rank tab, the room invite, and
 * the community task board. Each test runs inside WithServer, triggers or places what sends the
 * request, reads it off the stream with Expect, pops its fields in the order written, and for two
 * of them answers with Reply and checks the data and widgets. Whatever a test adds to shared data
 * is removed in finally: the placed view, and the accepted task.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// More of the rooms part's jobs as the program joins them: controllers from GameMainControl,
    /// the view placed, the request read off a local server socket, the reply handed to
    /// GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class RoomsMusicRankInviteAndTaskJobsTests
    {
        [Fact]
        public void MusicListRankTabAsksForTheRankAndListsTheKnownSongs()
        {
            WithServer(stream =>
            {
                // Seeds the player's songs that the rank reply below is checked against.
                StartDataTests.PlayerSongs();
                MusicListView view = EngineLoop.Place<MusicListView>();
                try
                {
                    // The rank tab event, not placing the view, sends the rank request.
                    Trigger(GameEvent.MUSICPLAY_RANK_CLICK);
                    Expect(stream, 658);
                    // result, count, then song, score, votes; song 5 is not in the player's song table and left out
                    Reply(MESSAGE_PROTOCOL.MSG_XG_MUSIC_RANK_ACK, 0, (short)2, 5, 10, 1, 101, 90, 6);

                    // Of the two ranked songs only 101 is kept, and its 6 votes are stored for
                    // that song.
                    Assert.Equal(1, DataShortcut.M_MusicPlayData.GetRankDataCollection().count);
                    Assert.Equal(101, DataShortcut.M_MusicPlayData.GetRankMusicSongIdByIndex(0));
                    Assert.Equal(6, DataShortcut.M_MusicPlayData.GetMusicVote(101));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void InviteFromThePlayerListSendsTheNameAndRoom()
        {
            WithServer(stream =>
            {
                // The invite event alone sends the request; no view is placed.
                Trigger(GameEvent.ROOM_CLICKINVITE_MSG_INVITE, "Bob");
                Message request = Expect(stream, (int)Major.XG_BASE + 130);
                string name = null;
                int room = 0;
                request.Pop(ref name).Pop(ref room);
                Assert.Equal("Bob", name);
                // The invite carries the name, then the number of the room the player is in.
                Assert.Equal(DataShortcut.M_RoomData.GetRoomNum(), room);
            });
        }

        [Fact]
        public void TaskBoardAsksForTheTaskListAndShowsTheAcceptedTask()
        {
            WithServer(stream =>
            {
                InterActiveTaskView view = EngineLoop.Place<InterActiveTaskView>();
                try
                {
                    InterActiveCommunityData community = DataShortcut.M_InterActiveCommunityData;
                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_LIST_REQ);
                    int serverId = -1, sceneId = -1;
                    uint uid = 1;
                    // The start values differ from what is expected, so the asserts pass only if
                    // the pops overwrite them.
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid);
                    Assert.Equal(community.M_ServerId, serverId);
                    Assert.Equal(community.M_Uid, uid);
                    // server time, count, then task id, times done, state, condition count
                    // (the start's community task 1)
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_TASK_LIST_ACK, 0L, (short)1, 1, (byte)0, (byte)TaskState.OnGoing, (byte)0);

                    InterActiveTaskDataColl tasks = DataShortcut.M_InterActiveTaskData.GetTaskDataColl();
                    Assert.Same(tasks, Field<UIBaseDataView>(view, "m_TaskDataView").DataCollection);
                    Assert.Equal(1, tasks.GetDataValueAt(0).M_TaskId);
                    // An ongoing task checks the accepted tab and shows the right-hand panel.
                    Assert.True(Field<UICheckbox>(view, "m_AcceptTab").isChecked);
                    Assert.True(Field<GameObject>(view, "m_RightObj").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    // Removes task 1 so later tests start without an accepted task.
                    DataShortcut.M_InterActiveTaskData.RemoveTaskInfo(1);
                }
            });
        }
    }
}
