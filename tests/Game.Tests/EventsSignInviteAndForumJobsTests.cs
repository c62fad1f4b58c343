using System;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
    /// <summary>
    /// More of the events part's panels as the game joins them: the controller made by
    /// GameMainControl, the view placed, the request reaching a local game server and the reply
    /// handed to GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class EventsSignInviteAndForumJobsTests
    {
        /// <summary>
        /// The reward popup opened after today's sign asks for the backpack's item 1 and shows the
        /// day's rewards from the sign list reply; confirm moves it on to tomorrow's title.
        /// </summary>
        [Fact]
        public void SevenDayRewardShowsTheSignedDaysRewardsAndConfirmPreviewsTomorrow()
        {
            WithServer(stream =>
            {
                // result; count; per day: index, state, cost, item count, items (code, times, days); bonus flag, item count
                // (the first day's item: the start's red coat)
                Reply(MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_INFO_ACK, 1, 2,
                    0, 0, 0, 1, 201001, 0, 0,
                    1, 0, 0, 0,
                    1, 0);
                DataShortcut.M_SevenGiftRewardData.SetDaySent(0);
                DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Today);
                SevenDayRewardView view = EngineLoop.Place<SevenDayRewardView>(v => SetField(v, "m_LabelItemNames", new[] { EngineLoop.Place<UILabel>() }));
                try
                {
                    Message request = Expect(stream, (int)Major.NEW_ITEMS_BASE + (int)NEW_ITEMS_BASE.NEW_ITEMS_ITEMSINFO_REQ);
                    Assert.Equal((short)1, Pop<short>(request));
                    Assert.Equal(1, Pop<int>(request));
                    Assert.True(view.IsTodayTitle());
                    Assert.Equal("Red Coat", Field<UILabel[]>(view, "m_LabelItemNames")[0].text);

                    Trigger(GameEvent.SEVENGIFTREWARD_CONFIRM);
                    Assert.False(view.IsTodayTitle());
                    Assert.Equal(SevenDayGiftData.RewardType.Tomorrow, DataShortcut.M_SevenGiftRewardData.M_PanelRewardType);
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(view.gameObject);
                }
            });
        }
        /// <summary>
        /// A ladder team invite from the server pops a notice naming the inviter on any screen;
        /// its confirm sends the acceptance for the inviter's team.
        /// </summary>
        [Fact]
        public void LadderInvitePopsANoticeAndConfirmAcceptsTheTeam()
        {
            WithServer(stream =>
            {
                GameObject prompt = new GameObject("prompt");
                prompt.tag = "Prompt";
                try
                {
                    Reply(MESSAGE_PROTOCOL.MSG_LM_INVITE_TEAM_ADD_NTF, "Eve", 42);
                    NoticeDlgView view = EngineLoop.Place<NoticeDlgView>();
                    Assert.Equal(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Invite], "Eve"), Field<UILabel>(view, "m_LabelContent").text);

                    Trigger(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
                    Message request = Expect(stream, (int)Major.LM_BASE + (int)LM_BASE.LM_INVITE_TEAM_ACCEPT_REQ);
                    Assert.Equal((byte)0, Pop<byte>(request));
                    Assert.Equal(42, Pop<int>(request));
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(prompt);
                }
            });
        }
        /// <summary>The forum hub opened shows only the open entrances and their red spots.</summary>
        [Fact]
        public void BlocActivityShowsTheOpenEntrancesAndTheirSpots()
        {
            WithServer(stream =>
            {
                BlocActivityData data = DataShortcut.M_BlocActivityData;
                data.M_IsClubOpen = true;
                data.showClubSpot = true;
                data.M_IsSpreadOpen = false;
                data.M_IsPrayOpen = false;
                BlocActivityView view = EngineLoop.Place<BlocActivityView>(v =>
                {
                    v.m_goSpreadBtn = new GameObject("spread");
                    v.m_goSpreadSpot = new GameObject("spreadSpot");
                    v.m_goClubBtn = new GameObject("club");
                    v.m_goClubSpot = new GameObject("clubSpot");
                    v.m_goPrayBtn = new GameObject("pray");
                    v.m_goPraySpot = new GameObject("praySpot");
                });
                try
                {
                    Assert.True(view.m_goClubBtn.activeSelf);
                    Assert.True(view.m_goClubSpot.activeSelf);
                    Assert.False(view.m_goSpreadBtn.activeSelf);
                    Assert.False(view.m_goPrayBtn.activeSelf);
                }
                finally
                {
                    data.M_IsClubOpen = false;
                    data.showClubSpot = false;
                    UnityEngine.Object.DestroyImmediate(view.gameObject);
                }
            });
        }
    }
}
