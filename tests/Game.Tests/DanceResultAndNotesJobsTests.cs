/*
 * Tests of the dance round's result screen and note bars: each one raises events on a DanceControl
 * attached to a "DanceRoom" object and then checks what the placed view did, such as panels shown,
 * stars lit, ranks filled, server requests sent, the view's layer or the note pattern chosen.
 * Every view is created through EngineLoop.Place, whose callback wires fields such as stars or
 * items onto it while it is placed. Every object a test makes is destroyed in a finally block, and
 * changed settings are put back, so later tests in the "Engine" collection start from a clean
 * scene. NoteItems builds the note bar's items and Role builds one dancer's JSON entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance round's result screen and note bar.
    /// </summary>
    [Collection("Engine")]
    public class DanceResultAndNotesJobsTests
    {
        /// <summary>
        /// The round's statistics open the result panel, light as many stars as were earned, rank
        /// the dancers from 1 (a pair sharing a rank), and ask the server for the item's details.
        /// </summary>
        [Fact]
        public void DanceStatisShowsRanksAndStars()
        {
            // WithServer supplies the stream that Expect later reads, so the item-details request
            // the statistics send can be checked on it.
            WithServer(stream =>
            {
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                GameObject panel = new GameObject("panel");
                // The panel starts inactive, so the later check that it is active shows the
                // statistics opened it.
                panel.SetActive(false);
                GameObject[] stars = { new GameObject("star0"), new GameObject("star1"), new GameObject("star2") };
                // The callback parents the panel under the view and hands it the three stars while
                // the view is being placed.
                DanceStatis view = EngineLoop.Place<DanceStatis>(v =>
                {
                    panel.transform.parent = v.transform;
                    v.stars = stars;
                });
                try
                {
                    dance.danceData = "{\"danceType\":0,\"onlooker\":false}";
                    // nowStars is 2, so of the three star objects the first two light and the
                    // third stays off.
                    string info = "\"info\":{\"playerCount\":3,\"innings\":1,\"earnExp\":10,\"extraExp\":0,\"vipExtraExp2\":0,\"BaseExp\":10,"
                        + "\"earnGold\":5,\"extraGold\":0,\"vipExtraGold2\":0,\"BaseGold\":5,\"heart\":0,\"energy\":2,\"marriageState\":0,"
                        + "\"extraExpInfo\":\"\",\"extraGoldInfo\":\"\",\"nowStars\":2,\"earnDiamond\":0,\"diamond\":0}";
                    // Ranks 0, 1, 1 give A the first place and put B and C together in the second
                    // place, B as nickname and C as nickname2 of the same entry.
                    string roles = "\"roles\":[" + Role("A", 0) + "," + Role("B", 1) + "," + Role("C", 1) + "]";
                    dance.TriggerEvent(DanceEvent.StatisDance, "{" + info + "," + roles + "}");

                    // The expected message code is the major base plus the item-info request's
                    // minor code.
                    Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_ITEMSINFO_REQ);
                    Assert.True(panel.activeSelf);
                    Assert.Equal(new[] { true, true, false }, new[] { stars[0].activeSelf, stars[1].activeSelf, stars[2].activeSelf });
                    Assert.Equal("A", DanceStatisManager.instance[1].nickname);
                    Assert.Equal("B", DanceStatisManager.instance[2].nickname);
                    Assert.Equal("C", DanceStatisManager.instance[2].nickname2);
                }
                finally
                {
                    // The panel is a child of the view and goes with it, but the stars are
                    // separate objects and are destroyed one by one.
                    Object.DestroyImmediate(view.gameObject);
                    foreach (GameObject star in stars)
                    {
                        Object.DestroyImmediate(star);
                    }
                    Object.DestroyImmediate(room);
                }
            });
        }

        /// <summary>
        /// A result screen that is gone no longer takes the next match's statistics: only the
        /// screen made for that match lights its stars.
        /// </summary>
        [Fact]
        public void AGoneDanceStatisNoLongerTakesTheNextMatchsStatistics()
        {
            WithServer(stream =>
            {
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                GameObject[] oldStars = { new GameObject("oldStar0"), new GameObject("oldStar1") };
                GameObject[] stars = { new GameObject("star0"), new GameObject("star1") };
                // The old stars start off, so if the destroyed screen still handled the statistics
                // they would turn on and fail the last check.
                foreach (GameObject star in oldStars)
                {
                    star.SetActive(false);
                }
                DanceStatis old = EngineLoop.Place<DanceStatis>(v =>
                {
                    new GameObject("panel").transform.parent = v.transform;
                    v.stars = oldStars;
                });
                // Held as null until the second screen exists, so the finally block can skip it if
                // placing fails.
                DanceStatis view = null;
                try
                {
                    // The first screen is destroyed before the second is placed and before any
                    // statistics arrive.
                    Object.DestroyImmediate(old.gameObject);
                    view = EngineLoop.Place<DanceStatis>(v =>
                    {
                        new GameObject("panel").transform.parent = v.transform;
                        v.stars = stars;
                    });
                    dance.danceData = "{\"danceType\":0,\"onlooker\":false}";
                    // With nowStars 2 and two star objects, both of the new screen's stars should
                    // light.
                    string info = "\"info\":{\"playerCount\":1,\"innings\":1,\"earnExp\":10,\"extraExp\":0,\"vipExtraExp2\":0,\"BaseExp\":10,"
                        + "\"earnGold\":5,\"extraGold\":0,\"vipExtraGold2\":0,\"BaseGold\":5,\"heart\":0,\"energy\":2,\"marriageState\":0,"
                        + "\"extraExpInfo\":\"\",\"extraGoldInfo\":\"\",\"nowStars\":2,\"earnDiamond\":0,\"diamond\":0}";
                    dance.TriggerEvent(DanceEvent.StatisDance, "{" + info + ",\"roles\":[" + Role("A", 0) + "]}");

                    Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_ITEMSINFO_REQ);
                    Assert.Equal(new[] { true, true }, new[] { stars[0].activeSelf, stars[1].activeSelf });
                    Assert.Equal(new[] { false, false }, new[] { oldStars[0].activeSelf, oldStars[1].activeSelf });
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    foreach (GameObject star in stars)
                    {
                        Object.DestroyImmediate(star);
                    }
                    foreach (GameObject star in oldStars)
                    {
                        Object.DestroyImmediate(star);
                    }
                    Object.DestroyImmediate(room);
                }
            });
        }

        /// <summary>
        /// The tutorial's stage loads the room map's scene (map 0 gives Scene001) as soon as it
        /// starts, with no switch event.
        /// </summary>
        [Fact]
        public void DanceGuideSceneLoadsTheMapSceneAtStart()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            room.AddComponent<DanceControl>();
            // The hide-scene flag is saved here and restored in the finally block, so a change
            // made while this scene starts does not reach later tests.
            int saved = DataShortcut.M_GetGameSettingData.M_HideSceneFlag;
            DanceGuideScene scene = EngineLoop.Place<DanceGuideScene>();
            try
            {
                // One engine step lets the scene's start code run; no switch event is raised.
                EngineLoop.Step();
                object data = Field<object>(scene, "_sceneData");
                // Worked example: map ID 0 plus 1 is 1, padded to three digits is "001", giving
                // "Scene001".
                Assert.Equal("Scene" + (DataShortcut.M_RoomData.M_RoomMapID + 1).ToString().PadLeft(3, '0'), Field<string>(data, "sceneName"));
            }
            finally
            {
                Object.DestroyImmediate(scene.gameObject);
                DataShortcut.M_GetGameSettingData.SetHideSceneFlag(saved);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// Builds eleven bare objects for a note bar's items array; only item 1 carries a UIGrid.
        /// </summary>
        static GameObject[] NoteItems()
        {
            // Eleven entries, so the views can index items 0 to 10.
            GameObject[] items = new GameObject[11];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new GameObject("item" + i);
            }
            items[1].AddComponent<UIGrid>();
            return items;
        }

        /// <summary>
        /// The note bar hides itself from the 2D camera when the notes are switched off (its layer
        /// goes to TransparentFX), and the notes' end closes its panel.
        /// </summary>
        [Fact]
        public void DanceNotesSwitchesOffAndClosesAtTheEnd()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject[] items = NoteItems();
            DanceNotes view = EngineLoop.Place<DanceNotes>(v => v.items = items);
            try
            {
                // The notes are switched off with a show flag of false, and the view's own layer
                // should then be TransparentFX.
                dance.TriggerEvent(DanceEvent.SwitchNotes, "{\"show\":false}");
                Assert.Equal(LayerMask.NameToLayer("TransparentFX"), view.gameObject.layer);

                // EndNotes carries no payload; item 0 is the object whose active state shows
                // whether the panel is open.
                dance.TriggerEvent(DanceEvent.EndNotes);
                Assert.False(items[0].activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                foreach (GameObject item in items)
                {
                    Object.DestroyImmediate(item);
                }
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// The tutorial's note bar always takes the plain (never reversed) note pattern, needing no
        /// note data from the round.
        /// </summary>
        [Fact]
        public void DanceGuideNotesUsesThePlainPattern()
        {
            // StartSession comes first because this test, unlike the plain note bar test, needs a
            // session.
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject[] items = NoteItems();
            DanceGuideNotes view = EngineLoop.Place<DanceGuideNotes>(v => v.items = items);
            try
            {
                // InitData is raised with no note data, and the pattern is then read from the
                // private field danceNotesAbstract by reflection.
                dance.TriggerEvent(DanceEvent.InitData);
                // The check compares the pattern object's type name, so a reversed pattern class
                // would fail it.
                Assert.Equal("DanceNotesNormal", Field<object>(view, "danceNotesAbstract").GetType().Name);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                foreach (GameObject item in items)
                {
                    Object.DestroyImmediate(item);
                }
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// Builds one dancer's JSON entry in which only the nickname and rank vary; the raw rank is
        /// 0-based, so rank 0 fills place 1 and rank 1 fills place 2.
        /// </summary>
        static string Role(string name, int rank)
        {
            return "{\"rank\":" + rank + ",\"gsCode\":1,\"memId\":2,\"nickname\":\"" + name + "\",\"serverName\":\"s\",\"head\":\"h\","
                + "\"grade\":1,\"combo\":3,\"score\":100,\"headframe\":0}";
        }
    }
}
