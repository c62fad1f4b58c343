using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class CoreFlowTests
    {
        /// <summary>
        /// The view raises its open event with itself; ReplayKitControl, registered through
        /// BaseViewControl, takes it as acn and hides it.
        /// </summary>
        [Fact]
        public void OpenedViewReachesItsControlThroughGameEventControl()
        {
            EngineLoop.Reset();
            ReplayKitControl control = new ReplayKitControl();
            control.Init();
            try
            {
                GameObject go = new GameObject("replaykit");
                go.AddComponent<ReplayKitView>();
                Assert.False(go.activeSelf);
            }
            finally
            {
                control.ClearEvents();
            }
        }

        /// <summary>
        /// The ladder ranking reply fills LadderRankModel record by record, keyed from 0.
        /// </summary>
        [Fact]
        public void RankingReplyFillsTheRankTable()
        {
            byte[] frame = Message.ToFrame((int)Major.LM_BASE, (int)LM_BASE.LM_RANKLIST_ACK,
                2, 1, "Ann", "", 900, 3, 2, "Bob", "Cid", 800, 2);
            Message msg = Message.ReadFrame(new MemoryStream(frame));

            LadderMessage.LM_RANKLIST_ACK(msg);

            LadderRankModel ranks = Singleton<LadderRankModel>.instance;
            Assert.Equal(2, ranks.count);
            Assert.Equal("Ann", ranks[0].nick);
            Assert.False(ranks[0].M_isCoupleGame);
            Assert.Equal("Cid", ranks[1].coupleNick);
            Assert.Equal(800, ranks[1].score);
            Assert.Equal(2, ranks[1].star);
        }
    }
}
