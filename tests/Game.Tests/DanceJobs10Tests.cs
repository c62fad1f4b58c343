using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// An online battle round as the program joins it: the room the server sent, the finish-loading
    /// reply handed to DanceNetwork, the start panel and dancers it builds, and the all-end reply's
    /// result panel.
    /// </summary>
    [Collection("Engine")]
    public class DanceJobs10Tests
    {
        /// <summary>
        /// The room as the server sends it (RM_ALLINFO_ACK) in the given mode: this player in slot 0
        /// as its master, the others in the next slots, ready.
        /// </summary>
        internal static void Room(DANCE_MODE mode, params string[] others)
        {
            UserDetail me = DataShortcut.GetMyDatail();
            List<object> room = new List<object> { (byte)ROOM_TYPE.GENERAL, 12, "Battle", (byte)mode, (byte)0, 1, (byte)0, 11, (byte)0, (byte)2 };
            for (int i = 0; i < 9; i++) room.Add((byte)0);
            // users: slot, ready, nickname, sex, level, server, user index, member, VIP, items worn
            room.AddRange(new object[] { (byte)(others.Length + 1), (byte)0, (byte)0, me.M_NickName, (byte)1, (ushort)5, me.M_GSCode, 100, (byte)0, (byte)0, (byte)0 });
            for (int i = 0; i < others.Length; i++)
            {
                room.AddRange(new object[] { (byte)(i + 1), (byte)1, others[i], (byte)(i % 2), (ushort)5, me.M_GSCode, 101 + i, (byte)0, (byte)0, (byte)0 });
            }
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, room.ToArray());
        }

        internal static object[] Loaded(byte slot, string name, string worldName)
        {
            List<object> fields = new List<object> { slot, name, worldName, 3, (byte)0, (byte)0, (byte)(slot % 2), "h" + name, 30 + slot };
            for (int i = 0; i < 90; i++) fields.Add(0);
            return fields.ToArray();
        }

        /// <summary>
        /// Three players in a battle room (slots 0 and 2 red, 1 blue): the finish-loading reply
        /// builds each dancer and opens the three-to-four start panel with red left and blue right,
        /// heads and frames from the reply; the all-end reply opens the two-a-side result panel with
        /// blue, ahead 300 to 150, on the winner's side.
        /// </summary>
        [Fact]
        public void OnlineBattleRoundStartsWithTheTeamsAndEndsOnTheWinners()
        {
            StartSession();
            Room(DANCE_MODE.DANCEMODE_BATTLE, "Bob", "Cid");
            string me = DataShortcut.GetMyDatail().M_WorldNickName;
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{}";
            // The one network a run keeps (a SingletonBehaviour) hears the replies wherever it stands.
            if (SingletonBehaviour<DanceNetwork>.instance == null)
            {
                room.AddComponent<DanceNetwork>();
            }
            GameObject two = new GameObject("start2");
            two.SetActive(false);
            BattleStartUI start = EngineLoop.Place<BattleStartUI>(v =>
            {
                v.gameObject.SetActive(false);
                SetField(v, "m_Heads", DanceJobs6Tests.Parts<UIPhoto>(v, "head", 4));
                SetField(v, "m_Headframe", DanceJobs6Tests.Parts<UISprite>(v, "frame", 4));
                SetField(v, "m_Nicknames", DanceJobs6Tests.Parts<UILabel>(v, "nickname", 4));
            });
            BattleGameUI game = EngineLoop.Place<BattleGameUI>(v => SetField(v, "m_StartUI", new[] { two, start.gameObject }));
            BattleScoreStatis solo = EngineLoop.Place<BattleScoreStatis>(v => v.gameObject.SetActive(false));
            BattleScoreStatis pairs = DanceJobs6Tests.Panel<BattleScoreStatis>(4);
            BattleStatis statis = EngineLoop.Place<BattleStatis>(v => SetField(v, "m_BattleScoreStatis", new[] { solo, pairs }));
            DanceRole[] dancers = DanceJobs6Tests.Dancers(3);
            try
            {
                EngineLoop.Step();
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)3 },
                    Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob"), Loaded(2, "Cid", "S-Cid")));

                Assert.All(dancers, d => Assert.NotNull(Field<RoleGroup>(d, "roleGroup")));
                Assert.False(two.activeSelf);
                Assert.Equal(new[] { "Me", "Bob", "Cid", "" }, System.Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text ?? ""));
                // The photo loads the name it was given on its next frame.
                Assert.Equal("hBob", Field<string>(Field<UIPhoto[]>(start, "m_Heads")[1], "m_LoadPhotoName"));
                Assert.Equal("32", Field<UISprite[]>(start, "m_Headframe")[2].spriteName);

                Reply(MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, Concat(new object[] { (byte)3 },
                    DanceTests.Result(1, "S-Bob", 300, 0), DanceTests.Result(0, me, 100, 1), DanceTests.Result(2, "S-Cid", 50, 2)));

                Assert.True(pairs.gameObject.activeSelf);
                Assert.Equal(new[] { "S-Bob", me, "", "S-Cid" }, System.Array.ConvertAll(Field<UILabel[]>(pairs, "m_Nicknames"), l => l.text ?? ""));
                Assert.Equal("300", Field<UILabel[]>(pairs, "m_WinScores")[0].text);
                Assert.Equal("150", Field<UILabel>(pairs, "m_LoseScore").text);
            }
            finally
            {
                foreach (DanceRole dancer in dancers) Object.DestroyImmediate(dancer.gameObject);
                foreach (Component view in new Component[] { statis, pairs, solo, game, start }) Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(two);
                Object.DestroyImmediate(room);
                DataShortcut.M_RoomData.SetRoomMode((byte)DANCE_MODE.DANCEMODE_FREE);
            }
        }
    }
}
