/*
 * Steps TimerCallBack on EngineLoop at 1/30 s per step. A 1500 ms delay fires exactly once, then
 * the component removes itself while its GameObject stays.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The engine stand-in's frame loop is static state: tests that drive it share one collection.
    [Collection("Engine")]
    public class EngineTests
    {
        [Fact]
        public void GuideTimerStepsOnOnceAfterItsDelayAndRemovesItself()
        {
            EngineLoop.Reset();
            int calls = 0;
            TimerCallBack timer = new GameObject("guide").AddComponent<TimerCallBack>();
            timer.SetTime(1500).SetCallBack(id => calls++).StartTimer();

            // Forty steps make about 1.33 s, short of the 1.5 s delay. Ten more reach about 1.67
            // s.
            for (int i = 0; i < 40; i++) EngineLoop.Step(1f / 30f);
            Assert.Equal(0, calls);

            for (int i = 0; i < 10; i++) EngineLoop.Step(1f / 30f);
            Assert.Equal(1, calls);
            Assert.True(timer == null);
            Assert.NotNull(GameObject.Find("guide"));

            for (int i = 0; i < 60; i++) EngineLoop.Step(1f / 30f);
            Assert.Equal(1, calls);
        }
    }
}
