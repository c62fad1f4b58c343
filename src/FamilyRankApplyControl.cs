/*
 * Drives the apply dialog for one family chosen from the Total state ranking, identified by the
 * row index given at view creation. On wake it shows that row's details with a notice. The notice
 * comes from cached family data when present; otherwise it is requested from the server and filled
 * in by the base-info event. Applying sends a join request, and the acknowledgement may update the
 * ranking row before the dialog closes.
 */
using UnityEngine;


public class FamilyRankApplyControl : FamilyInviteBaseControl<FamilyRankApplyView> 
{
	int m_DataIndex;
	
	#region init
	
	public FamilyRankApplyControl()
	{
		
	}
	
	protected override void OnInit()
	{
		//必须有！清空自己管理的数据
	}

	protected override void AddEvent ()
	{
		base.AddEvent();

		AddCreateViewEvent (GameEvent.FAMILYRANKAPPLY_VIEW_CREATE);
		AddOpenViewEvent( GameEvent.FAMILYRANKAPPLY_VIEW_OPEN );
		AddCloseViewEvent( GameEvent.FAMILYRANKAPPLY_VIEW_CLOSE );

		AddSingleViewEvent (GameEvent.FAMILY_BASE_INFO, OnBaseInfo);
	}

	protected override void OnCreateView (params object[] objs)
	{
		// Index into the Total ranking list. Every later lookup re-reads the row through this
		// index.
		m_DataIndex = (int)objs[0];
	}
	
	//收到View的Awake消息时调用
	protected override void OnInitView( params object[] objs )
	{
		if( acn != null )
		{
			RankInfo rankInfo = DataShortcut.M_StateRankData.GetRankInfoByIndex (StateRankData.RankSort.Total, m_DataIndex);
			int familyId = int.Parse (rankInfo.M_VAL4);
			string defaultNotice = string.Empty;
			// Without cached member data, a request goes out and the label shows localized
			// placeholder text until OnBaseInfo replaces it.
			if (!DataShortcut.M_FamilyData.HasMemberReq (familyId)) {
				FamilyMessage.OnFamilyBaseInfoReq (familyId);
			} else {
				defaultNotice = DataShortcut.M_FamilyData.GetFamilyNotice (familyId);
			}
			if (string.IsNullOrEmpty (defaultNotice)) {
				defaultNotice = UserMgr.getInstance.languageReader [LanguageKey.PANEL_APPLY_APPLY_LABEL];
			}
			// Only the part of M_VAL0 before the first slash is shown, so "12/30" displays as
			// "12".
			acn.RefreshWidget(rankInfo.M_VAL1, rankInfo.M_Rank, rankInfo.M_VAL0.Split('/')[0], rankInfo.M_VAL2, rankInfo.M_Media, defaultNotice);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FamilyRankApply View Missing!");
		}
	}

	private void OnBaseInfo (params object[] objs)
	{
		int result = (int)objs [0];
		int familyId = (int)objs [1];
		// A nonzero result leaves the placeholder text in place.
		if (result == 0) {
			string defaultNotice = DataShortcut.M_FamilyData.GetFamilyNotice (familyId);
			if (!string.IsNullOrEmpty (defaultNotice)) {
				acn.SetContent(defaultNotice);
			}
		}
	}
	#endregion
	
	#region update
	//发送或收到特定消息时
	protected override void OnUpdate()
	{
		
	}
	
	public override void Reset()
	{
		
	}

	protected override void OnApplyClick (params object[] objs)
	{
		RankInfo rankInfo = DataShortcut.M_StateRankData.GetRankInfoByIndex (StateRankData.RankSort.Total, m_DataIndex);
		int familyId = int.Parse (rankInfo.M_id);
		FamilyMessage.OnFamilyApplyReq (familyId);
	}

	protected override void OnApplyAck (params object[] objs)
	{
		int result = (int)objs [0];
		byte autoInviteFlag = (byte)objs [1];
		byte applyFlag = (byte)objs [2];
		// Only a successful request with the auto-invite flag equal to 1 writes "1" into the row's
		// third value and commits the change to the Total list. The dialog closes whatever the
		// result.
		if (result == 0 && autoInviteFlag == 1)
		{
			DataShortcut.M_StateRankData.GetRankInfoByIndex(StateRankData.RankSort.Total, m_DataIndex).SetValue3("1");
			DataShortcut.M_StateRankData.AcceptChangeAll(StateRankData.RankSort.Total);
		}
		acn.CloseView ();
	}
	#endregion
}
