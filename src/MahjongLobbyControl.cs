/*
 * Runs the mahjong lobby. On init, it fills the view with channel data, gives it a callback that
 * maps list index to resource index, and requests the channel list from the server. A channel
 * click compares the player's coins with the channel minimum. Too few coins opens a buy or welfare
 * popup plus a notice. Enough coins triggers ROOM_GOTO into a fast room for that channel.
 */
using UnityEngine;

public class MahjongLobbyControl : BaseViewControl<MahjongLobbyView>{

	protected override void OnInit ()
	{
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent (GameEvent.MAHJONGLOBBY_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.MAHJONGLOBBY_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.MAHJONGLOBBY_VIEW_CLOSE);
		AddSingleViewEvent (GameEvent.MAHJONGLOBBY_ENTER_CHANNEL_CLICK, OnEnterChannelClick);
		AddSingleViewEvent(GameEvent.SWITCH_BUTTON_STATE, OnActionTypeIsNotNone);
	}

	protected override void OnCreateView (params object[] objs)
	{
	}

	protected override void OnInitView (params object[] objs)
	{
		if (this.acn != null)
        {
			MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;

			acn.OnRefreshDataView(lobbyData.GetChannelData());

			Singleton<LogManager>.instance.DebugLogError("Enter room");

			// The view calls this per index, and the lookup reads lobbyData at call time, so it
			// follows later changes to the list.
			acn.OnResourceHandler(delegate (int index) {
				return lobbyData.GetResouceIndexOfChannelData(index);
			});

            //请求麻将房间列表
            MahjongRoomMsg.OnGetChannelListReq();
        }
		else
        {
			Singleton<LogManager>.instance.DebugLogError("MahjongLobby View Missing!");
		}
	}

	protected override void OnUpdate ()
	{
	}

	public override void Reset ()
	{
	}

	void OnEnterChannelClick(params object[] objs){
		MahjongLobbyData data = DataShortcut.M_MahjongLobbyData;

		// objs[0] must be a boxed int list index. It maps to a channel id through the lobby list,
		// then to the channel config.
		int index = (int)objs[0];
		int channelId = data.GetChannelInfoByindex(index).M_ChannelId;
		MahjongChannelInfo temp = Singleton<MahjongChannelModle>.instance[channelId];
		int myCoin = DataShortcut.GetMyDetail().M_RelaxationCoin;

		if (myCoin < temp.minCoin) {
            //显示低于最低进入房间所需的金币显示

			int welfareFloor = Singleton<GlobalManager>.instance.M_WelfareFloor;//领取福利的金币上限
			int welfareTimes =  DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes;//已领取次数

            int welfareTime = Singleton<GlobalManager>.instance.M_WelfareTime;//福利最大领取次数
            int welfareCount = Singleton<GlobalManager>.instance.M_WelfareCount;//领取福利的金币数量

			// The welfare popup opens only when claims remain, the welfare amount reaches the
			// minimum, and coins are at most the welfare floor. With minCoin 2000, welfareCount
			// 3000, floor 1000 and 0 of 3 claims used, 800 coins opens the welfare popup, while
			// 1500 coins opens the buy popup.
			if (welfareTimes >= welfareTime || welfareCount < temp.minCoin || welfareFloor < myCoin) {
				acn.OpenCoinPopup ();//提示购买
			} else {
				//提示领取福利
				acn.OpenWelfarePopup ();
			}
            // Shown in both low-coin branches, after whichever popup was opened.
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_COIN_NOT_ENOUGH, -250);
		} else {
			SceneEnterParams sceneEnterParam = new SceneEnterParams ();
			sceneEnterParam.FastMahjongRoom (channelId);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateMahjong, sceneEnterParam);
		}


		Singleton<LogManager>.instance.DebugLogError ("Enter Channel Click + " + index + " channelId = " + channelId);
	}

    void OnActionTypeIsNotNone(params object[] objs)
    {
        // Closes the lobby when the community data says no operation is allowed right now.
        if (!DataShortcut.M_InterActiveCommunityData.M_IsCanOperate)
        {
            acn.CloseView();
        }
    }
}
