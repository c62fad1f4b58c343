/*
 * Drives the ladder room view: it binds game events to handlers that send LadderMessage requests,
 * switch to other states, or redraw the view held in acn from DataShortcut.M_LadderData.
 * OnInitView requests the start view and builds the player entries, title and score pad; later
 * events refresh one slot, all slots or the start-time tip. The m_IsParing flag, shared by the
 * handlers, tracks whether matching is running and gates leaving the team and entering the shop.
 */
using UnityEngine;

public class LadderControl : BaseViewControl<StateLadder> {

	public  LadderControl() {
	}

	/// <summary>
	/// Set when match begin arrives; cleared on cancel, on view init and when the partner leaves.
	/// </summary>
	private bool m_IsParing=false;

    
	protected override void OnInit() {
	}

	protected override void AddEvent() {
		AddOpenViewEvent(GameEvent.LADDER_HUD_OPEN);
		AddCloseViewEvent(GameEvent.LADDER_HUD_CLOSE);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_STARTVIEW, IntroMSGStartView);
        AddSingleViewEvent(GameEvent.LADDER_STATE_BACK, LadderStateBackHandle);
        AddSingleViewEvent(GameEvent.LADDER_START_MATCHING, StartMatchIngHandle);
        AddSingleViewEvent(GameEvent.LADDER_START_ACK, StartAckHandle);
        AddSingleViewEvent(GameEvent.LADDER_CLICK_INVITE_COUPLE, InviteCoupleHandle);
        AddSingleViewEvent(GameEvent.LADDER_LEAVE_TEAM, ClickLeaveTeam);
        AddSingleViewEvent(GameEvent.LM_START_MSG_MATCH_BEGIN, StartMsgMatchBegin);
        AddSingleViewEvent(GameEvent.LM_START_MSG_MATCH_CANCLE, CancleMsgMatch);
        AddSingleViewEvent(GameEvent.LADDER_MSG_PLAYER_REFRESH, MSGRefreshPlayer);
        AddSingleViewEvent(GameEvent.LADDER_SCENCE_LEAVE_TEAM, ScenceLeaveTeam);
        AddSingleViewEvent(GameEvent.LADDERMSGRefreshAllPlayer, MSGRefreshAllPlayer);
        AddSingleViewEvent(GameEvent.LADDER_ROOMSHOP_CLICK, OnLadderShopClick);
	}

	public override void Reset() {
        // With no view, OnInitView and IntroMSGStartView skip all view work until acn is set
        // again.
        this.acn = null;
	}

	protected override void OnInitView(params object[] objs) {
        if (this.acn != null)
        {
			m_IsParing=false;
			LadderData data= DataShortcut.M_LadderData;

			LadderMessage.LM_STARTVIEW_REQ();
			data = DataShortcut.M_LadderData;
			int playerCount=data.GetPlayerCount();
			// Single seasons turn all invites off; other seasons place the roles instead.
			if(data.M_CurSeasonInfo.GetSeasonType()==SeasonType.ETTKirin_SEASON_SINGLE)
		    {
				this.acn.SetAllInviteFalse();
			}else{
				this.acn.SetRolePosition();
			}
			// GetPlayerCount counts filled slots from slot 0 on, so with one member only slot 0 is
			// built.
			for(int i=0;i<playerCount;i++){
				RoleInfo player=data.GetPlayInfoBySlot(i);
				this.acn.CreatePlayerInfo(i,player);
			}
			// Matching is shown as stopped, since view init has just cleared the flag.
			acn.MatchState(data.IsSelfMaster(),false);
			acn.SetBeginTimeTip(data.M_CurSeasonInfo.IsGameStart(),data.M_CurSeasonInfo.GetLeftStartTime().ToString());
			this.acn.ShowLevelPad(data.GetMyScore(),data.GetMyRank());
			this.acn.ShowTitle((int)data.M_CurSeasonInfo.GetLadderMode());

		}
	}

	protected override void OnUpdate() {
	}
    private void IntroMSGStartView(params object[] objs)
    {
        if (acn != null)
        {
            LadderData data = DataShortcut.M_LadderData;
            acn.SetBeginTimeTip(data.M_CurSeasonInfo.IsGameStart(), data.M_CurSeasonInfo.GetLeftStartTime().ToString());
            acn.ShowLevelPad(data.GetMyScore(), data.GetMyRank());
            if (data.M_CurSeasonInfo.IsSingleGame()){
				this.acn.SetLadderTitle(false);
			}else if(data.M_CurSeasonInfo.IsCoupleGame()){
				this.acn.SetLadderTitle(true);
			}            
        }
        HideSceneLoad.ShowScene = true;
    }
    private void LadderStateBackHandle(params object[] objs)
    {
        if (m_IsParing)
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Leave_Fail], -250);
        else
            LadderMessage.LM_TEAM_LEAVE_REQ();
    }
    private void StartMatchIngHandle(params object[] objs)
    {
        // objs[0] must be a bool: true asks the server to start matching, false to stop it.
        bool IsInStart = (bool)objs[0];
        if (IsInStart)
        {
            LadderMessage.LM_START_MATCH_REQ();
        }
        else
        {
            LadderMessage.LM_STOP_MATCH_REQ();
        }
    }
    //收到开始匹配消息应答
    public void StartAckHandle(params object[] objs)
    {
        int m_ErrorCode = (int)objs[0];
        // Only error code 0 moves to the ladder game state; any other code is ignored here.
        if (m_ErrorCode == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadderGame);
        }
    }

    private void InviteCoupleHandle(params object[] objs)
    {
        LadderMessage.LM_INVITE_TEAM_MEM_REQ();
    }
    private void ClickLeaveTeam(params object[] objs)
    {
        LadderMessage.LM_TEAM_LEAVE_REQ();       

    }
    private void StartMsgMatchBegin(params object[] objs)
    {
        m_IsParing = true;
        acn.MatchState(DataShortcut.M_LadderData.IsSelfMaster(), m_IsParing);
    }
    private void CancleMsgMatch(params object[] objs)
    {
        m_IsParing = false;
        acn.MatchState(DataShortcut.M_LadderData.IsSelfMaster(), m_IsParing);
    }
    public void MSGRefreshPlayer(params object[] objs)
    {
        int slot=(int)objs[0];
        acn.CreatePlayerInfo(slot,DataShortcut.M_LadderData.GetPlayInfoBySlot(slot));
    }
    public void MSGRefreshAllPlayer(params object[] objs)
    {
        // The count is read again on each pass, so only slots filled from 0 on are rebuilt.
        for (int slot = 0; slot < DataShortcut.M_LadderData.GetPlayerCount(); slot++)
        {
            acn.CreatePlayerInfo(slot, DataShortcut.M_LadderData.GetPlayInfoBySlot(slot));
        }
       
    }
    private void ScenceLeaveTeam(params object[] objs)
    {
        LadderData data = DataShortcut.M_LadderData;
        string nickName = (string)objs[0];
        // A match with the player's own nickname means this player left, so the ladder data is
        // reset and the scene goes back.
        if (nickName == DataShortcut.GetMyDatail().M_NickName)
        {
            data.Reset();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
        }
        else
        {
            // When slot 0 leaves, RemovePlayerInfo moves slot 1 into slot 0, and the master slot
            // then becomes this player's new slot: a player in slot 1 whose partner in slot 0
            // leaves ends in slot 0 as master. An unknown nickname gives -1, which
            // RemovePlayerInfo ignores.
            int slot = data.GetSlotByNickName(nickName);
            m_IsParing = false;
            data.RemovePlayerInfo(slot);
            data.SetMasterSlot(data.GetMySlot());
            acn.MatchState(data.IsSelfMaster(), m_IsParing);
            acn.DestroyPlayerBySlot(slot);
        }
    }

    private void OnLadderShopClick(params object[] objs)
    {
        // Shop entry is refused with a prompt while matching runs.
        if (m_IsParing)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LADDER_SHOPNOENTER"], -250);
            return;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadderShop);
    }
}
