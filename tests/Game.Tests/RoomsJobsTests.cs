/*
 * Drives the rooms screens end to end: each test runs inside WithServer, sometimes seeds data with
 * a Reply first, places a view, then reads the view's request off the stream with Expect, answers
 * with Reply and checks both the shared data under DataShortcut and the widgets the view shows.
 * Expect returns the request message, so its fields are popped in the order the view wrote them.
 * Field fetches a named member of a view. Every placed view is destroyed in a finally block, so a
 * failed assertion does not leave it in the scene for the next test of the Engine collection.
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
    /// The rooms part's jobs as the program joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the request read off a local server socket, the
    /// reply handed to GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class RoomsJobsTests
    {
        /// <summary>
        /// Skips a null view; otherwise DestroyImmediate removes the view's whole GameObject at
        /// once rather than at the end of a frame, so nothing of it is left when the next test
        /// places its own.
        /// </summary>
        static void Destroy(Component view)
        {
            if (view != null)
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        [Fact]
        public void ChannelScreenAsksForPlanetsThenChannelsAndListsThem()
        {
            // WithServer hands the test the stream that the view's requests arrive on; every
            // Expect below reads from it in order.
            WithServer(stream =>
            {
                // Login has fetched the channels and put the player in one.
                Reply(MESSAGE_PROTOCOL.MSG_GW_CHANNELLIST_ACK, 1, (byte)0, (ushort)1, (ushort)2, "Moon", 100, 10, 1, 1);
                // Planet 1, channel 2 is the Moon row of the reply above, so the view opens with
                // Moon as the current channel.
                DataShortcut.GetMyDatail().SetChannelInfo(1, 2);
                ChannelView view = EngineLoop.Place<ChannelView>();
                try
                {
                    // The first request must be for the planet list; the channel list request is
                    // expected only after the planet reply is handled.
                    Expect(stream, (int)MessageDefine.CG_ELSE + (int)ElseMessageDefine.CG_PLANETLIST_REQ);
                    // The planet reply carries exactly ChannelData.MAX_PLANET names, one per
                    // planet slot.
                    object[] planets = new object[ChannelData.MAX_PLANET];
                    for (int i = 0; i < planets.Length; i++)
                    {
                        planets[i] = "Planet" + i;
                    }
                    Reply(MESSAGE_PROTOCOL.MSG_GW_PLANETLIST_ACK, planets);

                    Expect(stream, (int)MessageDefine.CG_ELSE + (int)ElseMessageDefine.CG_GETCHANNELLIST_REQ);
                    // count, finish; planet, channel, name, most users, users, exp and gold rates
                    Reply(MESSAGE_PROTOCOL.MSG_GW_CHANNELLIST_ACK, 2, (byte)0, (ushort)1, (ushort)2, "Moon", 100, 10, 1, 1,
                        (ushort)1, (ushort)3, "Star", 100, 20, 1, 1);

                    ChannelDataCollection rows = DataShortcut.M_ChannelData.GetChannelDataCollection();
                    // Same, not Equal: the list widget must be bound to the very collection object
                    // the channel data holds, so later replies show up without rebinding.
                    Assert.Same(rows, Field<UIDataView>(view, "m_DataView").DataCollection);
                    // Row 0 is Moon, as the reply sent it first.
                    Assert.Equal("Moon", DataShortcut.M_ChannelData.GetChannelInfoByIndex(0).M_StrChannelName);
                    // The current channel label comes from the planet 1, channel 2 set before
                    // placing the view.
                    Assert.Equal("Moon", Field<UILabel>(view, "m_CurChannelName").text);
                    Assert.Equal("1", Field<UILabel>(view, "m_PageLabel").text);

                    // Picks the second listed row; the asserted channel 3 is that of Star, not
                    // that of the current channel Moon (2).
                    Click(view, "ItemClicked", 1, 1, "");
                    Message select = Expect(stream, (int)MessageDefine.CG_ELSE + (int)ElseMessageDefine.CG_CHANNELSEL_REQ);
                    ushort planet = 0, channel = 0;
                    // The select request carries the planet then the channel, each as a ushort.
                    select.Pop(ref planet).Pop(ref channel);
                    Assert.Equal(3, channel);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }

        [Fact]
        public void WorldRoomEntranceAsksForTheModesAndOpensTheListedOnes()
        {
            WithServer(stream =>
            {
                // The entrance view needs no seeding; placing it alone must send the mode list
                // request.
                WorldRoomEntranceView view = EngineLoop.Place<WorldRoomEntranceView>();
                try
                {
                    Expect(stream, (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_DAMCE_MODE_LIST_REQ);
                    // result, count, then mode, players, most players
                    Reply(MESSAGE_PROTOCOL.MSG_WORLDROOM_CELL_LIST_ACK, 0, 1, (int)DANCE_MODE.DANCEMODE_CHAT, 12, 50);

                    WorldRoomEntranceCellCollection cells = DataShortcut.M_WorldRoomEntranceData.GetCellData();
                    Assert.Same(cells, Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    // DANCEMODE_CHAT is the one mode in the reply, with 12 of 50 players, so its
                    // cell is marked open.
                    Assert.True(cells.GetInfoByMode(DANCE_MODE.DANCEMODE_CHAT).M_IsOpen);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }

        [Fact]
        public void CommunitySceneListAsksForTheScenesAndListsThem()
        {
            WithServer(stream =>
            {
                ActiveCommunitySceneListView view = EngineLoop.Place<ActiveCommunitySceneListView>();
                try
                {
                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_LIST_REQ);
                    byte sceneType = 0;
                    request.Pop(ref sceneType);
                    // The scene list request names its scene type in one byte, which must be the
                    // interactive community.
                    Assert.Equal((byte)NEW_SCENE_ENUM.INTER_ACTIVE_COMMUNITY, sceneType);
                    // count, then id, most players, players, name
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_LIST_ACK, 1, 4, 100, 40, "East");

                    CommunitySceneList list = DataShortcut.M_ActiveCommunitySceneListData.getSceneList();
                    Assert.Same(list, Field<UIExtendDataView>(view, "m_DataView").DataCollection);
                    // Row 0 has id 4, the first field of the reply's only scene.
                    Assert.Equal(4, list.GetDataValueAt(0).M_id);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }
        [Fact]
        public void WorldRoomCreateSendsTheChosenModeAndTypedPassword()
        {
            WithServer(stream =>
            {
                // The mode list reply also gives the modes a room can be made in.
                Reply(MESSAGE_PROTOCOL.MSG_WORLDROOM_CELL_LIST_ACK, 0, 1, (int)DANCE_MODE.DANCEMODE_CHAT, 12, 50);
                WorldRoomCreateView view = EngineLoop.Place<WorldRoomCreateView>();
                try
                {
                    // The create view lists the modes from the create data, bound as the same
                    // collection object.
                    Assert.Same(DataShortcut.M_WorldRoomCreateData.GetCellData(), Field<UIBaseDataView>(view, "m_DataView").DataCollection);
                    // Clearing the password first makes the digits below start from an empty text.
                    Trigger(GameEvent.WORLDROOMCREATE_CLEAR_PWD);
                    Click(view, "OnBtnNumberClick", "4");
                    Click(view, "OnBtnNumberClick", "2");
                    // Each number button appends its digit: "4" then "2" gives "42".
                    Assert.Equal("42", Field<UILabel>(view, "PawText").text);

                    // Confirm is a public method here, so it is called directly instead of through
                    // Click.
                    view.OnConfirmClick();

                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_CREATE_REQ);
                    byte sceneType = 0, mode = 0;
                    string pwd = null;
                    // The create request holds, in order, the scene type byte, the mode byte and
                    // the password string.
                    request.Pop(ref sceneType).Pop(ref mode).Pop(ref pwd);
                    Assert.Equal((byte)NEW_SCENE_ENUM.INTER_SERVER_DANCE, sceneType);
                    Assert.Equal((byte)DANCE_MODE.DANCEMODE_CHAT, mode);
                    Assert.Equal("42", pwd);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }

        [Fact]
        public void EnterRoomByNumberAsksToJoinThatWorldRoom()
        {
            WithServer(stream =>
            {
                // The creation event comes before placing, and carries the room-number entry type
                // and the world-room state the view opens with.
                Trigger(GameEvent.ENTERROOM_VIEW_CREATE, EnterRoomType.RoomId, State.StateWorldRoom);
                EnterRoomView view = EngineLoop.Place<EnterRoomView>();
                try
                {
                    // The digit is read from the GameObject's name: "4" then "7" gives "47".
                    Click(view, "OnNumClick", new GameObject("4"));
                    Click(view, "OnNumClick", new GameObject("7"));
                    Assert.Equal("47", Field<UILabel>(view, "m_RoomValue").text);

                    Click(view, "OnEnterRoomOkClick");

                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE + (int)NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_ADD_REQ);
                    byte sceneType = 0;
                    int roomId = 0;
                    // The join request holds the scene type byte, then the room number as an int:
                    // 47.
                    request.Pop(ref sceneType).Pop(ref roomId);
                    Assert.Equal(47, roomId);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }
            [Fact]
        public void MusicVoteSendsTheSongAndShowsItsNewVoteCount()
        {
            WithServer(stream =>
            {
                // The rank reply has given the song's votes.
                MusicServerInfo song = new MusicServerInfo();
                // Song 31 starts with 8 votes and the player with 2 votes left.
                song.vote = 8;
                DataShortcut.M_MusicPlayData.AddMusicInfo(31, song);
                DataShortcut.M_MusicPlayData.SetVoteNums(2);
                // The creation event picks song 31 as the one the vote view is about.
                Trigger(GameEvent.MUSICPLAYVOTE_VIEW_CREATE, 31);
                MusicPlayVoteView view = EngineLoop.Place<MusicPlayVoteView>();
                try
                {
                    // The vote request carries only the song id.
                    Click(view, "OnVoteClick", view.gameObject);
                    Message request = Expect(stream, 652);
                    int songId = 0;
                    request.Pop(ref songId);
                    Assert.Equal(31, songId);

                    // Result 0, then the song's new vote count 9.
                    Reply(MESSAGE_PROTOCOL.MSG_XG_MUSIC_VOTE_ACK, 0, 9);

                    // The reply's 9 replaces the stored 8, the label ends with it, and the
                    // player's remaining votes drop from 2 to 1.
                    Assert.Equal(9, DataShortcut.M_MusicPlayData.GetMusicVote(31));
                    Assert.EndsWith("9", Field<UILabel>(view, "m_voteCnt").text);
                    Assert.Equal(1, DataShortcut.M_MusicPlayData.GetVoteNums());
                }
                finally
                {
                    Destroy(view);
                }
            });
        }

        [Fact]
        public void CommunityHallAsksForItsPanelsAndShowsTheChannelName()
        {
            WithServer(stream =>
            {
                Reply(MESSAGE_PROTOCOL.MSG_GW_CHANNELLIST_ACK, 1, (byte)0, (ushort)1, (ushort)3, "Sun", 100, 10, 1, 1);
                // Planet 1, channel 3 matches the Sun row just sent, so the hall shows Sun as its
                // channel name.
                DataShortcut.GetMyDatail().SetChannelInfo(1, 3);
                CommunityHallView view = EngineLoop.Place<CommunityHallView>();
                try
                {
                    // Opening the hall must send this request; its content is not checked.
                    Expect(stream, 4504);
                    Assert.Equal("Sun", view.M_ChannelName.text);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }
            [Fact]
        public void CommunitySceneSyncsItsClockWithTheServerOnOpen()
        {
            WithServer(stream =>
            {
                InterActiveCommunityView view = EngineLoop.Place<InterActiveCommunityView>();
                try
                {
                    Message request = Expect(stream, (int)Major.NEW_SCENE_BASE_TRANSFER + (int)NEW_SCENE_BASE_TRANSFER.NEW_SCENE_SYN_TIME_REQ);
                    int serverId = 0, sceneId = 0;
                    uint uid = 0;
                    string clientTime = null;
                    // The time request holds the server id, scene id, uid and the client's time as
                    // a string.
                    request.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid).Pop(ref clientTime);

                    // The reply echoes the client time back with the server's time "5000".
                    Reply(MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_TIME_REQ_ACK, clientTime, "5000");

                    InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
                    // The server's 5000 ms, put forward by half the round trip.
                    Assert.InRange(data.M_ServerTime, 5000 + data.M_PingTime, 5000 + data.M_PingTime + 2000);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }
            [Fact]
        public void RoomPasswordDialogAsksToJoinWithTheTypedPassword()
        {
            WithServer(stream =>
            {
                // The creation event gives the dialog room 77, which the join request must carry.
                Trigger(GameEvent.BASEROOMPWD_VIEW_CREATE, 77);
                BaseRoomPwdView view = EngineLoop.Place<BaseRoomPwdView>();
                try
                {
                    Field<UIInput>(view, "m_BaseRoomPwInput").text = "1234";
                    Click(view, "OnBaseRoomConfirmClick");

                    Message request = Expect(stream, (int)Major.RM_BASE + (int)RM_BASE.RM_INTO_REQ);
                    int roomId = 0;
                    string pwd = null;
                    // The join request holds the room id, then the typed password.
                    request.Pop(ref roomId).Pop(ref pwd);
                    Assert.Equal(77, roomId);
                    Assert.Equal("1234", pwd);
                }
                finally
                {
                    Destroy(view);
                }
            });
        }
    }
}
