/*
 * Drives the game's mahjong table against a scripted server and asserts on the shared mahjong data
 * and on view fields read by reflection. InRoom opens room 77 with four seats inside WithServer
 * and swaps the role factory's hand and figure prefabs, restoring them afterwards; WithTable
 * builds on it by placing the hand and table views, sending the deal and starting play. A test
 * sends a request through a view message, reads it with Expect and pops its fields in the order
 * the request writes them, then answers with Reply. Most replies are followed by Frames so that
 * the frame loop can apply them before the asserts. Fill and the prefab helpers give the views the
 * serialized lists and assets that their code reads.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.MahjongTests;

namespace Game.Tests
{
    /// <summary>
    /// The mahjong table itself as the game joins it: the table, hands and sound views placed as
    /// the table's scene places them, the deal, the lost suit, draws, discards and claims run from
    /// the server's replies, and the rules that the table rests on.
    /// </summary>
    [Collection("Engine")]
    public class MahjongTableJobsTests
    {
        /// <summary>
        /// Runs the job with four players in room 77 on channel 3 (me in slot 0 as host), the room's
        /// scene loaded and its hand and figure prefabs in the role factory, which gets its own back after.
        /// </summary>
        static void InRoom(System.Action<NetworkStream> run)
        {
            // Everything, including the factory swap and its restore, runs inside the server
            // session; the stream handed to run is the one Expect reads requests from.
            WithServer(stream =>
            {
                EnsureGame();
                // The open acknowledgement carries room 77. The final byte 4 matches the four Seat
                // blocks appended after it.
                List<object> fields = new List<object> { 0, (short)1, 3, 1, 77, "", (byte)0, (byte)4 };
                // The seats fix the nicknames and genders that later tests rely on: slot 1 "Bob"
                // and slot 2 "Cid" differ in gender, which picks their hand prefab and their
                // voice.
                fields.AddRange(Seat(0, 0, 1, MyUid, "Me", Gender.Male));
                fields.AddRange(Seat(1, 1, 0, 600, "Bob", Gender.Male));
                fields.AddRange(Seat(2, 1, 0, 700, "Cid", Gender.Female));
                fields.AddRange(Seat(3, 1, 0, 800, "Dan", Gender.Female));
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_OPEN_ACK, fields.ToArray());
                // The open is given two seconds of frames before the factory is touched.
                Frames(2f);
                RoleFactory factory = SingletonBehaviour<RoleFactory>.instance;
                // The originals are kept in exactly this order so the finally block can put each
                // one back.
                GameObject[] kept = { factory.MJHandManPrefab, factory.MJHandWomanPrefab, factory.ManPrefab, factory.WomenPrefab };
                factory.MJHandManPrefab = Hand("MJHandMan");
                factory.MJHandWomanPrefab = Hand("MJHandWoman");
                factory.ManPrefab = Figure("Man");
                factory.WomenPrefab = Figure("Woman");
                // The restore sits in finally so that a failed assertion still leaves the
                // factory's own prefabs for later tests in the same collection.
                try
                {
                    run(stream);
                }
                finally
                {
                    factory.MJHandManPrefab = kept[0];
                    factory.MJHandWomanPrefab = kept[1];
                    factory.ManPrefab = kept[2];
                    factory.WomenPrefab = kept[3];
                }
            });
        }

        /// <summary> A prefab (outside the scene, as assets are) holding the given components. </summary>
        static GameObject Prefab(string name, params System.Type[] components)
        {
            // Resources.Load returns the asset itself and not an instance. Components added here
            // therefore stay on the asset for every later call in the run, and the GetComponent
            // check stops repeated calls from adding a second copy.
            GameObject prefab = Resources.Load<GameObject>("MahjongTableJobs/" + name);
            foreach (System.Type type in components)
            {
                if (prefab.GetComponent(type) == null)
                {
                    prefab.AddComponent(type);
                }
            }
            return prefab;
        }

        /// <summary> The hand prefab: its animation and the part combiner that reports it built. </summary>
        static GameObject Hand(string name)
        {
            // The hand needs an Animation and an MJHandAvatarCombine. The combiner is pointed at a
            // bone root below.
            GameObject hand = Prefab(name, typeof(Animation), typeof(MJHandAvatarCombine));
            // The child is created only on the first call; on later calls the same child is found
            // and reused.
            if (hand.transform.childCount == 0)
            {
                new GameObject("Bip").transform.SetParent(hand.transform);
            }
            // BoneRoot is reassigned on every call, always to the prefab's first child.
            hand.GetComponent<MJHandAvatarCombine>().BoneRoot = hand.transform.GetChild(0);
            return hand;
        }

        /// <summary> A tile prefab as the table's scene gives it: a mesh whose face the tile's value maps. </summary>
        internal static GameObject TilePrefab()
        {
            // The tile asset gets a collider and the MjPai component. Its face is added as a child
            // only when the prefab has none.
            GameObject tile = Prefab("MjPai", typeof(BoxCollider), typeof(MjPai));
            if (tile.transform.childCount == 0)
            {
                GameObject face = Prefab("MjPaiFace", typeof(MeshRenderer), typeof(MeshFilter));
                // The face mesh is given an 80-entry UV array and nothing else; the tile code
                // writes its face into that mesh.
                face.GetComponent<MeshFilter>().sharedMesh = new Mesh { uv = new Vector2[80] };
                face.transform.SetParent(tile.transform);
            }
            return tile;
        }

        /// <summary>
        /// What the scene gives a view's lists: each empty serialized array gets the given count of
        /// blank entries (objects placed under the view, or default values).
        /// </summary>
        internal static void Fill(MonoBehaviour view, int count)
        {
            // The walk starts at the concrete view type and climbs base classes until it reaches
            // MonoBehaviour, so serialized arrays declared on intermediate base classes are filled
            // too. DeclaredOnly makes each field turn up only at the class that declares it.
            for (System.Type t = view.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    System.Array given = f.GetValue(view) as System.Array;
                    // Three kinds of field are skipped: fields that are not arrays, arrays that
                    // already hold entries (a view's own set-up values are kept), and fields Unity
                    // would not serialize (neither public nor marked SerializeField).
                    if (!f.FieldType.IsArray || (given != null && given.Length > 0) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    System.Type e = f.FieldType.GetElementType();
                    // CreateInstance gives count default entries. For value-type elements the loop
                    // below does not run, so those arrays stay at their defaults.
                    System.Array filled = System.Array.CreateInstance(e, count);
                    for (int i = 0; i < count && !e.IsValueType; i++)
                    {
                        object entry;
                        // Example: Fill(v, 4) on a Transform[] named m_HandPos yields four
                        // children of the view named m_HandPos0 through m_HandPos3.
                        if (e == typeof(GameObject))
                        {
                            entry = new GameObject(f.Name + i);
                        }
                        else if (e == typeof(Transform))
                        {
                            entry = new GameObject(f.Name + i).transform;
                        }
                        else if (typeof(MonoBehaviour).IsAssignableFrom(e))
                        {
                            // Behaviour entries are made with EngineLoop.Place, as the views
                            // themselves are, rather than added to a bare object.
                            entry = EngineLoop.Place(e);
                        }
                        else
                        {
                            // Any other component type gets its own new object named after the
                            // field and index.
                            entry = new GameObject(f.Name + i).AddComponent(e);
                        }
                        // Both entry shapes come down to a Transform. Parenting under the view
                        // means that destroying the view's object also removes every entry created
                        // here.
                        Transform tf = entry is GameObject ? ((GameObject)entry).transform : ((Component)entry).transform;
                        tf.SetParent(view.transform);
                        // The name is set again because entries from EngineLoop.Place are not
                        // created with the field-and-index name.
                        tf.name = f.Name + i;
                        filled.SetValue(entry, i);
                    }
                    f.SetValue(view, filled);
                }
            }
        }

        /// <summary>
        /// Fill runs first because the die loop walks the array Fill has just created. Each die
        /// then gets an 89-entry UV mesh, and the table gets the tile prefab.
        /// </summary>
        static MahjongView PlaceTable()
        {
            return EngineLoop.Place<MahjongView>(v =>
            {
                Fill(v, 4);
                foreach (SkinnedMeshRenderer die in Field<SkinnedMeshRenderer[]>(v, "m_ShaiZiMesh"))
                {
                    die.sharedMesh = new Mesh { uv = new Vector2[89] };
                }
                v.m_MjPaiPrefab = TilePrefab();
            });
        }

        /// <summary>
        /// Runs the table up to the lost-suit choice: four seated, the hands and the table placed in
        /// the room's scene, my tiles dealt as banker (dice 3 and 4, sequence 9), the room's intro
        /// ended, then washing, dice and dealing played out.
        /// </summary>
        static void WithTable(byte[] mine, System.Action<NetworkStream, MahjongView> play)
        {
            // The hand view is placed before the table, and the finally block destroys the table
            // before the hands.
            InRoom(stream =>
            {
                // The table's views are placed in the room's scene.
                MahjongPlayerView hands = EngineLoop.Place<MahjongPlayerView>(v => Fill(v, 4));
                MahjongView table = PlaceTable();
                try
                {
                    // One second of frames lets the deal be applied before play is started.
                    Deal(mine);
                    Frames(1f);
                    // The room's intro ends (MahjongRoomControl raises this when its view has played
                    // the start): play begins.
                    Trigger(GameEvent.MAHJONG_PROCESS_INITDATA_PLAY);
                    // Fifteen seconds covers washing, dice and dealing, so the callback starts
                    // with the lost-suit panel already up.
                    Frames(15f);
                    play(stream, table);
                }
                finally
                {
                    Object.DestroyImmediate(table.gameObject);
                    Object.DestroyImmediate(hands.gameObject);
                }
            });
        }

        /// <summary> The server's deal: uid, room, error, my tiles, dice 3 and 4, banker slot 0, 15 s, sequence 9. </summary>
        static void Deal(byte[] mine)
        {
            // Fields are uid, room, error code, tile count and the tiles. The count is the byte of
            // mine.Length, so a 14-tile hand sends 14 followed by the 14 bytes.
            List<object> deal = new List<object> { (int)MyUid, 77, 0, (byte)mine.Length };
            foreach (byte tile in mine)
            {
                deal.Add(tile);
            }
            // Dice 3 and 4, banker slot 0, 15, then sequence 9. The dice values come back in the
            // MAHJONG_ROLLTHEDICE event checked in the loader test.
            deal.AddRange(new object[] { (byte)3, (byte)4, (byte)0, (byte)15, 9 });
            Reply(MESSAGE_PROTOCOL.MSG_MJ_ROLL_CARD_ACK, deal.ToArray());
        }

        /// <summary> I lose bamboos (the server's suit 1), the others characters; sequence 10. </summary>
        static void LoseBamboos(NetworkStream stream, MahjongView table)
        {
            // This repeats the lost-suit exchange of the first test. The broadcast's sequence 10
            // is the value the next discard request carries, as the first test asserts.
            table.gameObject.SendMessage("OnSelectLost3");
            // Request ids in this file are always 25000 plus an MJ_BASE code.
            Expect(stream, 25000 + (int)MJ_BASE.PLAY_CARDS_DING_QUE_REQ);
            Reply(MESSAGE_PROTOCOL.MSG_MJ_MASTER_SELECT_BRD, (int)MyUid, 77, (byte)4, (byte)1, (byte)0, (byte)0, (byte)0, (byte)15, 10);
            Frames(1f);
        }

        /// <summary>
        /// Runs frames for the given seconds. Another test's engine reset takes GameMainControl out
        /// of the frame loop; its frame (which hands on the queued table messages) then runs here.
        /// </summary>
        internal static void Frames(float seconds)
        {
            // The check is made once, before the loop. When GameMainControl is no longer in the
            // scene, its non-public Update is called by reflection after every 0.05 s step, so
            // Frames(2f) runs about forty steps of engine plus game frame.
            bool stepped = Object.FindObjectOfType<GameMainControl>() != null;
            MethodInfo update = typeof(GameMainControl).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
            for (float t = 0; t < seconds; t += 0.05f)
            {
                EngineLoop.Step(0.05f);
                if (!stepped)
                {
                    update.Invoke(GameMainControl.instance, null);
                }
            }
        }

        static MjPai InHand(byte server)
        {
            // This looks up my hand (slot 0) by the tile's server byte, as the server sends it.
            return DataShortcut.M_MahjongData.GetPlayerMjByServerNum(0, server);
        }

        [Fact]
        public void TheTableDealsTakesTheLostSuitAndPlaysADiscardADrawAndAPongFromTheServersReplies()
        {
            // The hand holds seven characters (0x0_), two bamboos (0x1_) and five dots (0x2_). The
            // banker holds 14 and every other seat 13.
            byte[] mine = { 0x01, 0x01, 0x03, 0x04, 0x05, 0x06, 0x07, 0x11, 0x12, 0x21, 0x22, 0x23, 0x24, 0x25 };
            WithTable(mine, (stream, table) =>
            {
                MahjongData data = DataShortcut.M_MahjongData;
                Assert.Equal(14, data.GetPlayerMj(0).Count);
                Assert.Equal(PaiType.Wang, data.GetPlayerMj(0)[0].M_PType);
                Assert.Equal(new byte[] { 0x01, 0x01, 0x03 }, data.GetPlayerMj(0).GetRange(0, 3).ConvertAll(p => p.M_ServerNum).ToArray());
                Assert.Equal(13, data.GetPlayerMj(1).Count);
                // Of the 108 tiles, 14 are mine and 3 × 13 = 39 are the others', which leaves 55
                // in the wall.
                Assert.Equal(108 - 14 - 39, data.GetMJList().Count);
                Assert.True(Field<GameObject>(table, "m_SelectLost").activeSelf);

                // I choose to lose the bamboo suit; the server tells every seat's choice.
                table.gameObject.SendMessage("OnSelectLost3");
                Message choice = Expect(stream, 25000 + (int)MJ_BASE.PLAY_CARDS_DING_QUE_REQ);
                int serverId = 0, roomId = 0;
                uint uid = 0;
                byte suit = 0;
                // The choice request is popped as server id, room, uid, suit. Suit 1 is the bamboo
                // suit, which the broadcast then turns into PaiType.Tiao.
                choice.Pop(ref serverId).Pop(ref roomId).Pop(ref uid).Pop(ref suit);
                Assert.Equal(77, roomId);
                Assert.Equal((byte)1, suit);
                Reply(MESSAGE_PROTOCOL.MSG_MJ_MASTER_SELECT_BRD, (int)MyUid, 77, (byte)4, (byte)1, (byte)0, (byte)0, (byte)2, (byte)15, 10);
                Frames(1f);
                Assert.False(Field<GameObject>(table, "m_SelectLost").activeSelf);
                Assert.Equal(PaiType.Tiao, data.GetLostPaiType(0));

                // Two clicks on a tile play it on my turn; the server's broadcast puts it on my desk.
                MjPai bamboo = InHand(0x11);
                // The first click only picks the tile up, as the ting test shows; the second click
                // plays it.
                bamboo.onClick(bamboo.gameObject);
                bamboo.onClick(bamboo.gameObject);
                Message discard = Expect(stream, 25000 + (int)MJ_BASE.MJ_OUTCARD_REQ);
                byte card = 0, action = 0;
                int seq = 0;
                // The discard request adds card, action and sequence after the same three leading
                // fields. The sequence 10 is taken from the last broadcast.
                discard.Pop(ref serverId).Pop(ref roomId).Pop(ref uid).Pop(ref card).Pop(ref action).Pop(ref seq);
                Assert.Equal(0x11, card);
                Assert.Equal((byte)MahjongActionEnum.CHU_ACTION, action);
                Assert.Equal(10, seq);
                // The discard is confirmed for slot 0 and card 0x11 with sequence 11. Only after
                // this does the tile move to the desk, taking my hand from 14 to 13.
                Reply(MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD, (int)MyUid, 77, (byte)0, (byte)0x11, (byte)0, (byte)15, 11);
                Frames(2f);
                Assert.Contains(bamboo, data.GetDeskPai(0));
                Assert.Equal(13, data.GetPlayerMj(0).Count);

                // Bob draws from the front of the wall.
                int wall = data.GetMJList().Count;
                // The front tile is captured before the draw so its arrival in seat 1's hand can
                // be checked by identity.
                MjPai front = data.GetMJList(0);
                // The third byte after the slot is 0 here and 1 in the replacement draw below. The
                // asserts show that 0 takes from index 0 and 1 from the last index of the wall.
                Reply(MESSAGE_PROTOCOL.MSG_MJ_ROUND_SWITCH_BRD, (int)MyUid, 77, (byte)1, (byte)0x09, (byte)0, (byte)15, 12);
                Frames(2f);
                Assert.Equal(14, data.GetPlayerMj(1).Count);
                Assert.Contains(front, data.GetPlayerMj(1));
                Assert.Equal(wall - 1, data.GetMJList().Count);

                // Bob discards a one of characters: the server offers me a pong, I take it.
                Reply(MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD, (int)MyUid, 77, (byte)1, (byte)0x01, (byte)1,
                    (byte)0, 1 << (int)MahjongActionEnum.PENG_ACTION, (byte)15, 13);
                Frames(2f);
                Assert.True(Field<GameObject>(table, "m_PengBtn").activeSelf);
                Assert.False(Field<GameObject>(table, "m_GangBtn").activeSelf);
                table.gameObject.SendMessage("OnPengClick");
                Message pong = Expect(stream, 25000 + (int)MJ_BASE.MJ_OUTCARD_REQ);
                // A pong goes out as the same outcard request with PENG_ACTION. Here the pop stops
                // before the sequence.
                pong.Pop(ref serverId).Pop(ref roomId).Pop(ref uid).Pop(ref card).Pop(ref action);
                Assert.Equal(0x01, card);
                Assert.Equal((byte)MahjongActionEnum.PENG_ACTION, action);
                // slot, combo (a pong of slot 1's tile), card, sequence
                Reply(MESSAGE_PROTOCOL.MSG_MJ_ACT_CARD_ACK, (int)MyUid, 77, (byte)0, (byte)MahjongComboEnum.PENG_CARD_1, (byte)0x01, 14);
                Frames(2f);
                // Two of my 1s of characters join the discarded 1 in a three-tile pong, so 13
                // minus 2 leaves 11. The claimed tile also leaves seat 1's desk, which is then
                // empty.
                Assert.Equal(11, data.GetPlayerMj(0).Count);
                MahjongPengInfo taken = Assert.Single(data.GetPengPai(0));
                Assert.Equal(MahjongComboEnum.PENG_CARD_1, taken.M_ComboEnum);
                Assert.Equal(3, taken.M_MjPai.Count);
                Assert.Empty(data.GetDeskPai(1));

                // Cid's replacement draw comes from the back of the wall.
                wall = data.GetMJList().Count;
                MjPai back = data.GetMJList(wall - 1);
                // A byte of 1 takes the replacement tile from the back: the last tile captured
                // above ends up in seat 2's hand and the wall shrinks by one.
                Reply(MESSAGE_PROTOCOL.MSG_MJ_ROUND_SWITCH_BRD, (int)MyUid, 77, (byte)2, (byte)0x09, (byte)1, (byte)15, 15);
                Frames(2f);
                Assert.Contains(back, data.GetPlayerMj(2));
                Assert.Equal(wall - 1, data.GetMJList().Count);
            });
        }

        [Fact]
        public void ReadyHandsPointAtTheDiscardsThatWaitAndTheChosenOneListsItsWinningTiles()
        {
            // 1-9 of characters, then dots 1 1 2 3 9: dropping the 9 of dots waits on 1 or 4 of dots,
            // dropping a 1 of dots waits on the 9.
            byte[] mine = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x21, 0x21, 0x22, 0x23, 0x29 };
            WithTable(mine, (stream, table) =>
            {
                // The view's lists are filled and its data view gets a UIPanel before the view
                // runs.
                MahjongTingPaiView ting = EngineLoop.Place<MahjongTingPaiView>(v =>
                {
                    Fill(v, 4);
                    Field<UIExtendDataView>(v, "m_DataView").gameObject.AddComponent<UIPanel>();
                });
                try
                {
                    LoseBamboos(stream, table);
                    List<GameObject> arrows = Field<List<GameObject>>(ting, "m_ArrowList");
                    // Three discards leave a ready hand: the 9 of dots and each of the two 1s of
                    // dots, so three arrows are active.
                    Assert.Equal(3, arrows.FindAll(a => a.activeSelf).Count);

                    // The first click picks the 9 of dots up and shows what it waits on.
                    MjPai nine = InHand(0x29);
                    nine.onClick(nine.gameObject);
                    MJTingPaiDataCollection waits = DataShortcut.M_MahjongTingPaiData.GetDataCollection();
                    Assert.Equal(2, waits.count);
                    // Without the 9, dots 1 1 2 3 make a pair plus 2 3, which waits on 1 or 4, in
                    // that order (0x21, 0x24). The property name M_ServerBum is the data's own.
                    Assert.Equal(new byte[] { 0x21, 0x24 }, new[] { waits.GetDataValueAt(0).M_ServerBum, waits.GetDataValueAt(1).M_ServerBum });
                    Assert.True(ting.transform.GetChild(0).gameObject.activeSelf);

                    // A tile that leaves no ready hand closes the panel.
                    MjPai two = InHand(0x22);
                    // Dropping the 2 of dots leaves 1 1 3 9 of dots, which waits on nothing, so
                    // the panel's first child goes inactive.
                    two.onClick(two.gameObject);
                    Assert.False(ting.transform.GetChild(0).gameObject.activeSelf);
                }
                finally
                {
                    // Each arrow is destroyed on its own before the view.
                    foreach (GameObject arrow in Field<List<GameObject>>(ting, "m_ArrowList"))
                    {
                        Object.DestroyImmediate(arrow);
                    }
                    Object.DestroyImmediate(ting.gameObject);
                }
            });
        }

        [Fact]
        public void EachSeatGetsItsHandAndTheRoundWaitsForEveryLoaderThenSkipsStrayStepEnds()
        {
            InRoom(stream =>
            {
                // Only the hand view is placed, so the loader and step events can be raised by
                // hand without the table reacting to them.
                MahjongPlayerView hands = EngineLoop.Place<MahjongPlayerView>(v => Fill(v, 4));
                try
                {
                    // The hands of the four seats load; the table's own loader is the fifth.
                    List<object[]> ends = Listen(GameEvent.MAHJONG_PROCESS_INITDATA_END, () => Deal(new byte[] { 0x01 }));
                    Assert.Empty(ends);
                    Transform[] seats = Field<Transform[]>(hands, "m_HandPos");
                    // Slot 1 got the male hand and slot 2 the female one, following the genders
                    // given in InRoom.
                    Assert.Equal("MJHand Man", seats[1].GetChild(0).name);
                    Assert.Equal("MJHand Woman", seats[2].GetChild(0).name);
                    ends = Listen(GameEvent.MAHJONG_PROCESS_INITDATA_END, () => Trigger(GameEvent.MAHJONG_PROCESS_INITDATA_LOADED));
                    Assert.Single(ends);

                    // Play begins with the wash; a dice end before its step is dropped.
                    Assert.Single(Listen(GameEvent.MAHJONG_RESETMJ, () => Trigger(GameEvent.MAHJONG_PROCESS_INITDATA_PLAY)));
                    // A dice end that arrives while the wash is still running produces no deal.
                    // The proper chain is wash end, then dice (3, 4 from the deal), dice end, then
                    // deal.
                    Assert.Empty(Listen(GameEvent.MAHJONG_DEALTHECARD, () => Trigger(GameEvent.MAHJONG_ROLLTHEDICE_END)));
                    List<object[]> dice = Listen(GameEvent.MAHJONG_ROLLTHEDICE, () => Trigger(GameEvent.MAHJONG_RESETMJ_END));
                    Assert.Equal(new object[] { (byte)3, (byte)4 }, dice[0]);
                    Assert.Single(Listen(GameEvent.MAHJONG_DEALTHECARD, () => Trigger(GameEvent.MAHJONG_ROLLTHEDICE_END)));
                    Assert.Single(Listen(GameEvent.MAHJONG_SELECTLOST, () => Trigger(GameEvent.MAHJONG_DEALTHECARD_END)));
                    // The banker (me) plays first: my concealed kongs and win are checked.
                    Assert.Single(Listen(GameEvent.MAHJONG_CHECK_ANGANG_HU, () => Trigger(GameEvent.MAHJONG_SELECTLOST_END)));

                    // After a reconnect, play resumes instead of dealing anew.
                    Trigger(GameEvent.MAHJONG_RECONNECT);
                    // The outer Listen shows no wash event for the same trigger that the inner one
                    // sees raising PROCESS_RECONNECT.
                    Assert.Empty(Listen(GameEvent.MAHJONG_RESETMJ, () =>
                        Assert.Single(Listen(GameEvent.MAHJONG_PROCESS_RECONNECT, () => Trigger(GameEvent.MAHJONG_PROCESS_INITDATA_PLAY)))));
                }
                finally
                {
                    Object.DestroyImmediate(hands.gameObject);
                }
            });
        }

        [Fact]
        public void TheTableVoicesADiscardInTheDiscardersVoiceAndDelaysTheCuesTheTableDelays()
        {
            InRoom(stream =>
            {
                // The start's sound table delays a woman's "5 of characters" (g_05) by a second.
                MahjongSoundView sound = EngineLoop.Place<MahjongSoundView>();
                try
                {
                    // The deal places the room in a round so that the discard broadcasts that
                    // follow are voiced.
                    Deal(new byte[] { 0x01 });
                    // Bob (a man) discards the 5 of characters: his voice plays it at once.
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD, (int)MyUid, 77, (byte)1, (byte)0x05, (byte)0, (byte)15, 10);
                    Frames(0.5f);
                    Assert.Contains(Sounds(), n => n == "05");
                    // Cid (a woman) discards it too: her voice, which the table plays a second later.
                    // The table releases one broadcast each 1.5 s.
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD, (int)MyUid, 77, (byte)2, (byte)0x05, (byte)0, (byte)15, 11);
                    // If the first broadcast is released at once, the second comes out 1.5 s later
                    // and its cue another second after that, at about 2.5 s. At 0.5 + 1.2 = 1.7 s
                    // it has not played; by 2.9 s it has.
                    Frames(1.2f);
                    Assert.DoesNotContain(Sounds(), n => n == "g_05");
                    Frames(1.2f);
                    Assert.Contains(Sounds(), n => n == "g_05");
                }
                finally
                {
                    Object.DestroyImmediate(sound.gameObject);
                    // Every AudioSource is removed, because Sounds scans the whole scene and any
                    // leftover clip would show up in later tests.
                    foreach (AudioSource played in Object.FindObjectsOfType<AudioSource>())
                    {
                        Object.DestroyImmediate(played.gameObject);
                    }
                }
            });
        }

        static List<string> Sounds()
        {
            List<string> names = new List<string>();
            // This collects the clip name of every AudioSource present in the scene, whatever
            // played it.
            foreach (AudioSource played in Object.FindObjectsOfType<AudioSource>())
            {
                names.Add(played.clip.name);
            }
            return names;
        }

        [Fact]
        public void AKongsScoreChangesFloatOverTheSeatsThatPayAndGain()
        {
            InRoom(stream =>
            {
                MahjongEffectView effects = EngineLoop.Place<MahjongEffectView>(v =>
                {
                    Fill(v, 4);
                    // Each seat's hu text sits under its font.
                    for (int i = 0; i < 4; i++)
                    {
                        // Each seat's tween is moved under the font object of the same index.
                        Field<TweenAlpha[]>(v, "m_HuZiTween")[i].transform.SetParent(Field<FriendsBlogDressUpCell[]>(v, "m_HuFonts")[i].transform);
                    }
                });
                try
                {
                    Deal(new byte[] { 0x01 });
                    // Bob adds a kong of 5s: he gains 200 (now 1200), Cid pays 200 (now 800).
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_ACT_CARD_BRD, (int)MyUid, 77, (byte)1, (byte)0x05, (byte)MahjongComboEnum.ADD_GANG_CARD_1, (byte)2,
                        (byte)1, 200, 1200, (byte)0, (byte)2, -200, 800, (byte)0, 11);
                    Frames(0.5f);
                    Assert.Equal("+200", Field<UILabel[]>(effects, "m_WinLabel")[1].text);
                    Assert.Equal("-200", Field<UILabel[]>(effects, "m_FailLabel")[2].text);
                    // The room user's cash is kept as a string and takes the new total, "1200",
                    // from the broadcast.
                    Assert.Equal("1200", DataShortcut.M_MahjongRoomData.GetRoomUser(1).M_CasualCash);
                    // The floating score goes after two seconds.
                    Frames(2.5f);
                    // After 0.5 + 2.5 s the win label has been cleared to an empty string.
                    Assert.Equal(string.Empty, Field<UILabel[]>(effects, "m_WinLabel")[1].text);
                }
                finally
                {
                    Object.DestroyImmediate(effects.gameObject);
                }
            });
        }

        [Fact]
        public void TheResultsShowMyFlowsAndAnotherSeatsWhenItsPortraitIsPicked()
        {
            WithTable(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x21, 0x21, 0x22, 0x23, 0x29 }, (stream, table) =>
            {
                LoseBamboos(stream, table);
                // mvp slot 0, four players: score, wall, hu type, shown tiles, flows
                List<object> settle = new List<object> { (byte)0, (byte)4 };
                // My shown wall is "0101", two 1s of characters, which the results wall lays out
                // as two tiles.
                settle.AddRange(new object[] { 1250, "0101", (byte)1, (byte)0, (byte)1 });
                settle.AddRange(Flow(ECAL_COINTYPE.ECAL_COINTYPE_HU, 2, 250, 1));
                settle.AddRange(new object[] { 750, "", (byte)0, (byte)0, (byte)1 });
                settle.AddRange(Flow(ECAL_COINTYPE.ECAL_COINTYPE_HU, 2, -250, 0));
                settle.AddRange(new object[] { 1000, "", (byte)0, (byte)0, (byte)0 });
                settle.AddRange(new object[] { 1000, "", (byte)0, (byte)0, (byte)0 });
                Reply(MESSAGE_PROTOCOL.MSG_MJ_SETTLE_GAME_BRD, settle.ToArray());
                Frames(2f);

                // The room's results popup opens; its portraits are drawn from the scene's figures.
                MJGameOverCalView results = EngineLoop.Place<MJGameOverCalView>(v =>
                {
                    Fill(v, 4);
                    MJGameOverCalPlayer[] players = Field<MJGameOverCalPlayer[]>(v, "m_players");
                    for (int i = 0; i < players.Length; i++)
                    {
                        players[i].name = (i + 1).ToString();
                    }
                    MJPaiWall wall = Field<MJPaiWall>(v, "m_wall");
                    wall.m_MjPaiPrefab = TilePrefab();
                    UISprite hu = new GameObject("hu").AddComponent<UISprite>();
                    hu.transform.SetParent(v.transform);
                    SetField(wall, "hu", hu);
                });
                try
                {
                    CalInfosCollection shown = DataShortcut.M_MJGameOverCalData.M_ShowList;
                    Assert.Same(shown, Field<UIDataView>(results, "m_dataView").DataCollection);
                    // By default the list shows my flows: exactly one, worth +250, and the "Jin"
                    // label carries the formatted +250.
                    Assert.Equal(1, shown.count);
                    Assert.Equal(250, shown.GetDataValueAt(0).m_changeScore);
                    Assert.Equal("+" + CommonUtil.ForMatCoinNumber(250), Field<UILabel>(results, "m_winFailCoinJin").text);
                    Assert.Equal(2, Field<MJPaiWall>(results, "m_wall").transform.childCount);

                    // Bob's portrait: his loss.
                    Field<MJGameOverCalPlayer[]>(results, "m_players")[1].onSelectOnePlayer();
                    Assert.Equal(1, shown.count);
                    Assert.Equal(-250, shown.GetDataValueAt(0).m_changeScore);
                    Assert.Equal("-" + CommonUtil.ForMatCoinNumber(250), Field<UILabel>(results, "m_winFailCoinYin").text);
                    Assert.Equal(string.Empty, Field<UILabel>(results, "m_winFailCoinJin").text);
                }
                finally
                {
                    Object.DestroyImmediate(results.gameObject);
                }
            });
        }

        /// <summary> A figure prefab: the part combiner on its bones. </summary>
        static GameObject Figure(string name)
        {
            // Like Hand, the figure gets a bone child only once and is re-pointed at its first
            // child on every call.
            GameObject figure = Prefab(name, typeof(BoxCollider), typeof(AvatarCombine));
            if (figure.transform.childCount == 0)
            {
                new GameObject("Bip01").transform.SetParent(figure.transform);
            }
            figure.GetComponent<AvatarCombine>().BoneRoot = figure.transform.GetChild(0);
            return figure;
        }

        [Fact]
        public void HelpTabsShowTheirOwnPage()
        {
            MahjongHelpView help = EngineLoop.Place<MahjongHelpView>(v =>
            {
                // Two tabs and two pages. Both tabs share the view as radio root, so they act as
                // one group, and tab 1 starts unchecked.
                Fill(v, 2);
                UICheckbox[] tabs = Field<UICheckbox[]>(v, "m_tabs");
                foreach (UICheckbox tab in tabs)
                {
                    tab.radioButtonRoot = v.transform;
                }
                tabs[1].startsChecked = false;
            });
            try
            {
                // One engine step lets the tabs set themselves up before the click.
                EngineLoop.Step(0.05f);
                GameObject[] pages = Field<GameObject[]>(help, "m_contents");
                Field<UICheckbox[]>(help, "m_tabs")[1].gameObject.SendMessage("OnClick");
                Assert.False(pages[0].activeSelf);
                Assert.True(pages[1].activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(help.gameObject);
            }
        }

        [Fact]
        public void TheHostChangesTheTablesStakeInTheSettingsDialog()
        {
            InRoom(stream =>
            {
                // My coins, then the lobby's channels (which give the dialog its stake rows).
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_LIST_ACK, (byte)2, 3, 40, 4, 10);
                // The room's settings button.
                Trigger(GameEvent.MAHJONGROOMSETTING_VIEW_CREATE, 1);
                MahjongRoomSettingView dialog = EngineLoop.Place<MahjongRoomSettingView>(v =>
                    SetField(v, "m_CreateRoomDataView", new GameObject("rows").AddComponent<UIExtendDataView>()));
                try
                {
                    MahjongCreatRoomInfoCollection rows = DataShortcut.M_MahjongRoomSettingData.GetCreateRoomData();
                    Assert.Same(rows, Field<UIBaseDataView>(dialog, "m_CreateRoomDataView").DataCollection);
                    Assert.Equal("Fangjianshezhi", Field<UISprite>(dialog, "m_title").spriteName);
                    Assert.Equal(4, rows.count);
                    // Four stake rows; row 1 starts selected (sprite 1), with the room sitting on
                    // its current channel.
                    Assert.Equal(1f, rows.GetDataValueAt(1).M_ScoreSprite);

                    // The 400 stake, then OK: the new setting goes to the server.
                    Click(dialog, "OnCreateRoomItemClick", 2, 2, "ScoreSelected");
                    // Selecting row 2 clears row 1's selection sprite to 0.
                    Assert.Equal(0f, rows.GetDataValueAt(1).M_ScoreSprite);
                    dialog.gameObject.SendMessage("OnCreateRoomObjOkClick");
                    Message request = Expect(stream, 25000 + (int)MJ_BASE.PLAY_CARDS_ROOM_SET_REQ);
                    int serverId = 0, roomId = 0, channelId = 0;
                    uint uid = 0;
                    string pwd = null;
                    // The room-set request carries the chosen channel, 4, and an empty password
                    // after the usual three leading fields.
                    request.Pop(ref serverId).Pop(ref roomId).Pop(ref uid).Pop(ref channelId).Pop(ref pwd);
                    Assert.Equal(77, roomId);
                    Assert.Equal(4, channelId);
                    Assert.Equal(string.Empty, pwd);
                }
                finally
                {
                    Object.DestroyImmediate(dialog.gameObject);
                }
            });
        }

        [Fact]
        public void TheRoomSeatsItsPlayersAndItsReadyButtonFollowsTheServer()
        {
            InRoom(stream =>
            {
                // My coins: enough for the table's stake.
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK, 0, (byte)1, 50, (uint)7000);
                MahjongRoomView room = EngineLoop.Place<MahjongRoomView>(v => Fill(v, 4));
                try
                {
                    Assert.All(Field<RoleGroup[]>(room, "m_RoleGroups"), seat => Assert.NotNull(seat));
                    // The coins reply is applied before the view is placed, and the button starts
                    // with the label "Ready".
                    Assert.Equal("Ready", Field<UILabel>(room, "m_ReadyBtnText").text);

                    room.gameObject.SendMessage("OnReadyClick");
                    Message ready = Expect(stream, 25000 + (int)MJ_BASE.MJ_ROOM_READY_REQ);
                    int serverId = 0, roomId = 0;
                    uint uid = 0;
                    byte state = 0;
                    ready.Pop(ref serverId).Pop(ref roomId).Pop(ref uid).Pop(ref state);
                    Assert.Equal(77, roomId);
                    // State 1 asks to become ready.
                    Assert.Equal(1, state);
                    Reply(MESSAGE_PROTOCOL.MSG_MJ_ROOM_READY_BRD, (byte)0, (byte)1);
                    // Slot 0 with state 1 flips the label at once, with no frames between the
                    // reply and the assert.
                    Assert.Equal("Cancel ready", Field<UILabel>(room, "m_ReadyBtnText").text);
                }
                finally
                {
                    Object.DestroyImmediate(room.gameObject);
                }
            });
        }

        [Fact]
        public void ATileTakesItsSuitRankAndNameFromTheServersByteAndBack()
        {
            MjPai tile = Object.Instantiate(TilePrefab()).GetComponent<MjPai>();
            try
            {
                // The high digit of the byte is the suit and the low digit the rank. The value
                // reads the two hex digits as decimal, so 0x25 gives dots with value 25.
                tile.SetData((byte)0x25);
                Assert.Equal(PaiType.Tong, tile.M_PType);
                Assert.Equal(25, tile.M_PVal);
                Assert.Equal("5筒", tile.name);
                tile.SetData(PaiType.Tiao, 17);
                // The other way round works the same: bamboos with value 17 gives the byte 0x17.
                Assert.Equal((byte)0x17, tile.M_ServerNum);
                Assert.Equal("7条", tile.M_Destribe);

                // A picked tile rises; dropping it puts it back in the row.
                tile.SetPosition(-0.041f, 0, 0);
                // MoveUp lifts the tile off its row position, and MoveOrigin returns it to the
                // exact x set above.
                tile.MoveUp();
                Assert.False(tile.IsOrigin());
                tile.MoveOrigin();
                Assert.True(tile.IsOrigin());
                Assert.Equal(-0.041f, tile.cachedTransform.localPosition.x);
            }
            finally
            {
                Object.DestroyImmediate(tile.gameObject);
            }
        }

        [Fact]
        public void AWallLaysTheHandThenPongsAndKongsAndMarksTheWinningTile()
        {
            MJPaiWall wall = EngineLoop.Place<MJPaiWall>(w => w.m_MjPaiPrefab = TilePrefab());
            UISprite marker = Field<UISprite>(wall, "hu");
            try
            {
                // Hand 1 and 2 of characters (winning on the 2), a pong of 2 of bamboos, a hidden kong of 1 of dots.
                MahjongWallInformation info = new MahjongWallInformation();
                // Each combo short carries its tile in the low byte (0x12, 0x21). The hand string
                // is read as hex pairs, here two tiles, and the last argument names the winning
                // tile.
                info.SetInformation("0102", new List<short> { 0x0112, 0x0d21 }, 2);
                wall.SetMJPaiWall(info);
                MjPai[] tiles = wall.GetComponentsInChildren<MjPai>();
                // Two hand tiles, three for the pong and four for the kong make nine tiles.
                Assert.Equal(2 + 3 + 4, tiles.Length);
                Assert.True(marker.gameObject.activeSelf);
                // The winning-tile marker sits at -0.052, 0.011 past one step of -0.041.
                Assert.Equal(-0.041f - 0.011f, marker.transform.localPosition.x, 4);
                MjPai pong = tiles[2];
                Assert.Equal((byte)0x12, pong.M_ServerNum);
                // Pongs start half a tile after the hand.
                Assert.Equal(-0.041f * 2.5f, pong.cachedTransform.localPosition.x, 4);

                // The next wall replaces this one.
                MahjongWallInformation next = new MahjongWallInformation();
                next.SetInformation("03", new List<short>());
                wall.SetMJPaiWall(next);
                // An engine step runs before the count, and after it only the single tile of "03"
                // remains. With no winning tile given, the marker is hidden.
                EngineLoop.Step(0.05f);
                Assert.Single(wall.GetComponentsInChildren<MjPai>());
                Assert.False(marker.gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(wall.gameObject);
            }
        }

        [Fact]
        public void DraggingATileUpFarEnoughDiscardsItAndAShortDragDoesNot()
        {
            // A Camera tagged MainCamera is what Unity's Camera.main finds.
            GameObject eye = new GameObject("camera");
            eye.AddComponent<Camera>();
            eye.tag = "MainCamera";
            MahjongTool tool = EngineLoop.Place<MahjongTool>(t => t.mjPaiPrefab = TilePrefab());
            MjPai tile = Object.Instantiate(TilePrefab()).GetComponent<MjPai>();
            tile.SetData((byte)0x05);
            try
            {
                // The table's tile skin makes the tool its dragged copy.
                Trigger(GameEvent.MAHJONGTOOL_PAI_CHANGEMATERIL, Resources.Load<Material>("Data/Mahjong/MJMat/0white"));
                // The dragged copy exists only after the tile-skin event has been raised.
                MjPai copy = Field<MjPai>(tool, "m_CreatePai");

                List<object[]> discards = Listen(GameEvent.MAHJONG_OUTCARD_CLICK, () =>
                {
                    Trigger(GameEvent.MAHJONGTOOL_PAI_PRESS, true, tile);
                    // Two drags of 60 add up to 120 upward and give one discard. A single drag of
                    // 50 gives none, so Listen sees exactly one event.
                    Trigger(GameEvent.MAHJONGTOOL_PAI_DRAG, new Vector2(0, 60));
                    Trigger(GameEvent.MAHJONGTOOL_PAI_DRAG, new Vector2(0, 60));
                    Assert.Equal((byte)0x05, copy.M_ServerNum);
                    Trigger(GameEvent.MAHJONGTOOL_PAI_PRESS, false);
                    Trigger(GameEvent.MAHJONGTOOL_PAI_PRESS, true, tile);
                    Trigger(GameEvent.MAHJONGTOOL_PAI_DRAG, new Vector2(0, 50));
                    Trigger(GameEvent.MAHJONGTOOL_PAI_PRESS, false);
                });
                Assert.Single(discards);
                Assert.Same(tile, discards[0][0]);
                // The discard event carries the pressed tile itself and true.
                Assert.True((bool)discards[0][1]);
            }
            finally
            {
                // The dragged copy is destroyed on its own, apart from the tool.
                Object.DestroyImmediate(Field<MjPai>(tool, "m_CreatePai").gameObject);
                Object.DestroyImmediate(tool.gameObject);
                Object.DestroyImmediate(tile.gameObject);
                Object.DestroyImmediate(eye);
            }
        }

        [Fact]
        public void TheRoundsMvpIsNamedFromItsSeat()
        {
            InRoom(stream =>
            {
                // The settlement names seat 1, Bob's, as the MVP.
                DataShortcut.M_MahjongData.SetMVP(1);
                // The nickname comes from the seat list sent in InRoom, where slot 1 is "Bob".
                Assert.Equal("Bob", DataShortcut.M_MahjongData.GetMvpNickname());
            });
        }

        [Fact]
        public void TheBestHandReplayPlaysItsFragmentsInTurnThenEnds()
        {
            InRoom(stream =>
            {
                // What the settlement gives: Bob was the best, winning on the 5 of characters.
                DataShortcut.M_MahjongData.SetMVP(1);
                DataShortcut.M_MahjongData.m_MVPhuType = 0x05;
                // The fragment roots are made outside the replay so they outlive it, and the
                // finally block destroys them.
                Transform[] roots = { new GameObject("first").transform, new GameObject("second").transform };
                try
                {
                    List<object[]> ends = Listen(GameEvent.MJGAMEOVERCAL_BEST_END, () =>
                    {
                        TheBestOfMjOperate replay = EngineLoop.Place<TheBestOfMjOperate>(r =>
                        {
                            SetField(r, "endTime", 3f);
                            SetField(r, "m_MjPaiPrefab", TilePrefab());
                            SetField(r, "fragments", new[]
                            {
                                new MjBestInfo { waitTime = 0.5f, fragmentRoot = roots[0], avatarRoot = new Transform[0], AvatarMotionName = new string[0], HandMotionName = new string[0] },
                                new MjBestInfo { waitTime = 1.5f, fragmentRoot = roots[1], avatarRoot = new Transform[0], AvatarMotionName = new string[0], HandMotionName = new string[0], m_ShowHand = true },
                            });
                            roots[0].gameObject.SetActive(false);
                            roots[1].gameObject.SetActive(false);
                        });
                        // At about 1 s only the first fragment (wait 0.5) is shown. At about 2 s
                        // the second (wait 1.5) has replaced it.
                        Frames(1f);
                        Assert.True(roots[0].gameObject.activeSelf);
                        Assert.False(roots[1].gameObject.activeSelf);
                        Frames(1f);
                        Assert.False(roots[0].gameObject.activeSelf);
                        Assert.True(roots[1].gameObject.activeSelf);
                        Frames(1.5f);
                        // After about 3.5 s, past the end time of 3, the replay object is gone;
                        // Unity's == reports a destroyed object as null. The end event is raised
                        // once.
                        Assert.True(replay == null);
                    });
                    Assert.Single(ends);
                }
                finally
                {
                    Object.DestroyImmediate(roots[0].gameObject);
                    Object.DestroyImmediate(roots[1].gameObject);
                }
            });
        }
    }
}
