using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The club round's network: the all-end reply as GameMessageControl hands it to ClubNetwork,
    /// and the requests it sends on the round's events.
    /// </summary>
    [Collection("Engine")]
    public class DanceClubNetworkJobsTests
    {
        // ClubEvent is internal to the game: ChooseRequest 306, ApproveRequest 309.
        const int ChooseRequest = 306, ApproveRequest = 309;

        /// <summary>
        /// A club round's hub with the round's data. The club network stands on it, unless the one
        /// network a run keeps (a SingletonBehaviour) already stands elsewhere: that one hears the
        /// hub's replies through DanceNetwork.OnDanceMessage all the same.
        /// </summary>
        internal static DanceControl ClubRoom(string danceData)
        {
            GameObject room = new GameObject("ClubRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = danceData;
            if (SingletonBehaviour<DanceNetwork>.instance == null)
            {
                room.AddComponent<ClubNetwork>();
            }
            return dance;
        }

        static object[] Result(byte slot, string name, int score)
        {
            return new object[] { 0, "head", 0, slot, name, score, 40, 30, 0, 0, 0, 0, 40, "", 0, 0, 0, 30, "", 0,
                (byte)0, (byte)0, 1, 0, 0 };
        }

        /// <summary>
        /// The round's end ranks by score, and a club pair shares the rank of its better dancer
        /// without taking a rank from the next one.
        /// </summary>
        [Fact]
        public void AllEndReplyRanksAClubPairTogether()
        {
            StartSession();
            string me = DataShortcut.GetMyDatail().M_WorldNickName;
            DanceControl dance = ClubRoom("{\"roles\":{\"0\":{\"score\":0},\"1\":{\"score\":0},\"2\":{\"score\":0}},\"club_group\":[[0,1]]}");
            try
            {
                string statis = null;
                dance.AddEventHanlder(DanceEvent.StatisDance, args => statis = (string)args[0]);

                Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ALLEND_ACK, Concat(new object[] { 3 }, Result(0, "S-Ann", 900), Result(1, "S-Bob", 300), Result(2, me, 500)));

                MyJSON.JsonData results = MyJSON.JsonMapper.ToObject(statis);
                MyJSON.JsonData roles = results["roles"];
                Assert.Equal(new[] { "S-Ann", me, "S-Bob" }, new[] { roles[0]["nickname"].ToString(), roles[1]["nickname"].ToString(), roles[2]["nickname"].ToString() });
                Assert.Equal(new[] { 0, 1, 0 }, new[] { roles[0]["rank"].ToInt(), roles[1]["rank"].ToInt(), roles[2]["rank"].ToInt() });
                Assert.Equal(2, results["info"]["userSlot"].ToInt());
                Assert.Equal(40, results["info"]["earnExp"].ToInt());
            }
            finally
            {
                Object.DestroyImmediate(dance.gameObject);
            }
        }

        /// <summary>
        /// The round's events reach the game server stand-in as club requests: a judged hit, a
        /// choice, an approval and the end.
        /// </summary>
        [Fact]
        public void ClubNetworkSendsTheRoundsRequests()
        {
            WithServer(stream =>
            {
                DanceControl dance = ClubRoom("{}");
                try
                {
                    // The hub the network listens on: the one on its own object.
                    DanceControl heard = SingletonBehaviour<DanceNetwork>.instance.GetComponent<DanceControl>();
                    heard.TriggerEvent(DanceEvent.JudgeResult, "{\"grade\":1,\"combo\":4,\"notesLevel\":2,\"baseScore\":350,\"unitScore\":350,\"PasName\":\"pas\"}");
                    Message playing = Expect(stream, (int)Major.GX_BASE + (int)GX_BASE.GX_CLUBDANCE_PLAYING_REQ);
                    Assert.Equal((byte)1, Pop<byte>(playing));
                    Assert.Equal(4, Pop<int>(playing));
                    Assert.Equal(350, Pop<int>(playing));
                    Assert.Equal(2, Pop<int>(playing));
                    Assert.Equal("pas", Pop<string>(playing));

                    heard.TriggerEvent(ChooseRequest, "{\"roleName\":\"S-Bob\"}");
                    Assert.Equal("S-Bob", Pop<string>(Expect(stream, (int)Major.GX_BASE + (int)GX_BASE.GX_CLUBDANCE_OVERTRUE_REQ)));
                    heard.TriggerEvent(ApproveRequest, "{\"roleName\":\"S-Ann\"}");
                    Assert.Equal("S-Ann", Pop<string>(Expect(stream, (int)Major.GX_BASE + (int)GX_BASE.GX_CLUBDANCE_ACP_LOVE_REQ)));
                    heard.TriggerEvent(DanceEvent.EndDance);
                    Expect(stream, (int)Major.GX_BASE + (int)GX_BASE.GX_END_REQ);
                }
                finally
                {
                    Object.DestroyImmediate(dance.gameObject);
                }
            });
        }
    }
}
