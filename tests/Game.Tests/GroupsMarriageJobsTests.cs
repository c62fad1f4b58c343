using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The lovers screen's divorce, as the program joins it: the screen's buttons, the notice's
    /// confirm, the request on the wire and the reply handed to GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class GroupsMarriageJobsTests
    {
        static int Lovers(MG_BASE minor)
        {
            return (int)Major.MG_BASE + (int)minor;
        }

        [Fact]
        public void DivorceAsksOnConfirmAndTheImmediateOneEndsTheMarriageAndLeavesTheScreen()
        {
            int divorce = (int)MG_BASE.MG_MRGDIV_REQ;
            // The player is married.
            StartTests.InTheCommunity(log =>
            {
                GroupScenesStartTests.UntilCoupled();
                MarryView view = GroupScenesStartTests.Press<MarryView>("OnMarryClick", "StateMarry");
                // The request for a divorce goes out only once the notice is confirmed; the
                // immediate divorce's confirm sends mode 1.
                Click(view, "DivroceRequestClicked");
                ConfirmNotice();
                Click(view, "OnDivroceImmediacyClicked");
                Program.Run(0.5f);
                Assert.Equal(new[] { "00", "01" }, log().Split('\n').Where(line => line.StartsWith("[server] request 3000 " + divorce + " "))
                    .Select(line => line.Trim().Split(' ').Last()));

                // The reply (mode 1): no longer married, and the screen goes to the community.
                Assert.Equal(0, DataShortcut.GetMyDetail().GetCoupleState());
                Assert.True(StartTests.RunUntil("StateInterActiveCommunity", 10f), "did not go back: " + Application.loadedLevelName);
            }, GroupScenesStartTests.Coupled(2),
                // the second divorce request (MG_MRGDIV): result 0, mode 1
                "3000 2 2 => 3000 3 int:0 byte:1");
        }

        [Fact]
        public void AMarriedPlayerOrOneProposingToThemselfSendsNoProposal()
        {
            WithServer(stream =>
            {
                DataShortcut.GetMyDetail().SetCoupleState(2);
                Trigger(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, "Bob");
                DataShortcut.GetMyDetail().SetCoupleState(0);
                Trigger(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, "Me");
                Trigger(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, "Cid");
                // The first proposal on the wire is the third.
                string nickName = null;
                Expect(stream, Lovers(MG_BASE.MG_MRGAPP_REQ)).Pop(ref nickName);
                Assert.Equal("Cid", nickName);
            });
        }

        [Fact]
        public void MoreGuestPlacesAreBoughtOnlyWithEnoughDiamondsAndTheReplyShowsTheNewLimit()
        {
            GroupsFamilyTasksAndWeddingJobsTests.WithWedding((stream, view) =>
            {
                RoomData room = DataShortcut.M_RoomData;
                int price = Singleton<GlobalManager>.instance.Marry_buy_mcash;
                EngineLoop.Step();
                // One diamond short: a tip, no confirm.
                DataShortcut.GetMyDetail().SetDiamondCash(price - 1);
                Click(view, "OnClickBuyLimit");
                UILabel tips = Field<UILabel>(view, "m_LabelTips");
                Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.MARRY_NOENOUGH_DIAMOND], tips.text);

                DataShortcut.GetMyDetail().SetDiamondCash(price);
                Click(view, "OnClickBuyLimit");
                ConfirmNotice();
                Expect(stream, (int)Major.MARRY_SYS_BASE + (int)MARRY_SYS_BASE.MR_BUY_HALLLIMIT_REQ);

                // result, the room's new limit, the diamonds left
                Reply(MESSAGE_PROTOCOL.MSG_ROOM_MR_BUY_HALLLIMIT_ACK, 0, 12, 0);
                Assert.Equal(12, room.M_RoomLimit);
                Assert.Equal(0, DataShortcut.GetMyDetail().M_DiamondCash);
                // The seated stay.
                Assert.Equal("Bob", room.GetUserDetailBySlot(1).M_NickName);
                Assert.Equal(string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_COUNT], room.GetValidSlotCount(), 12),
                    Field<UILabel>(view, "m_LabelRoomLimit").text);
            });
        }
    }
}
