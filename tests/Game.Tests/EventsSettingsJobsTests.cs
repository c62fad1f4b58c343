using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The events part's last jobs as the game joins them: the controller made by GameMainControl,
    /// the view placed, the request read off a local game server and the reply handed to
    /// GameMessageControl.
    /// </summary>
    [Collection("Engine")]
    public class EventsSettingsJobsTests
    {
        /// <summary>
        /// The settings screen shows the stored tip state; its tip-off widget asks the server to
        /// turn tips on with the stored volume and invite state, and the reply shows tips on.
        /// </summary>
        [Fact]
        public void SettingsScreenSendsTheTipSwitchAndShowsTheSavedState()
        {
            WithServer(stream =>
            {
                GameSettingData settings = DataShortcut.M_GetGameSettingData;
                byte tip = settings.GetTipState();
                byte invite = settings.GetForbidInviteStateByte();
                float volume = settings.GetBGVolume();
                settings.SetTipState((byte)0);
                settings.SetForbidInviteState((byte)1);
                settings.SetBGVolumn(40);
                GameSettingView view = EngineLoop.Place<GameSettingView>();
                try
                {
                    GameObject tipOn = Field<GameObject>(view, "m_TipOn");
                    GameObject tipOff = Field<GameObject>(view, "m_TipOff");
                    Assert.True(tipOff.activeSelf);
                    Assert.False(tipOn.activeSelf);
                    Assert.True(Field<GameObject>(view, "m_InviteOff").activeSelf);

                    tipOff.SendMessage("OnClick");
                    Message request = Expect(stream, Protocol.XY_GAMECOMMON + (int)XG_BASE.XG_GAME_SET_REQ);
                    Assert.Equal(new object[] { (byte)40, (byte)1, (byte)1 },
                        new object[] { Pop<byte>(request), Pop<byte>(request), Pop<byte>(request) });

                    // result, then volume, invite and tip as saved
                    Reply(MESSAGE_PROTOCOL.MSG_XG_USER_SAVECONFIG_ACK, 0, (byte)40, (byte)1, (byte)1);

                    Assert.True(settings.IsPopupTip());
                    Assert.True(tipOn.activeSelf);
                    Assert.False(tipOff.activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    settings.SetTipState(tip);
                    settings.SetForbidInviteState(invite);
                    settings.SetBGVolumn((int)volume);
                }
            });
        }
    }
}
