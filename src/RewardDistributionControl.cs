/*
 * Drives the reward-distribution view, splitting the first listed match's diamond pool among the
 * selected group members. OnInitView records the match, its total and the member count, then
 * requests group info. The first self ack after Reset builds the reward table, requests head
 * frames, selects the first member, fills the list and splits the pool evenly. Slider moves, typed
 * amounts and even splits all go through RewardDistributionData.SetMemberRewards, whose change
 * events come back here to refresh the view. Confirm sends the table, and a successful ack closes
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardDistributionControl : BaseViewControl<RewardDistributionView>
{
	private int matchID;
	private int totalDiamond;
	private int memberCount;
	/// <summary>
	/// Member index, not list position, of the selected member; the slider and totals describe this
	/// member.
	/// </summary>
	private int m_MemberIndexSel = 0;
	private bool m_SuperGroupInited = false;

	protected override void OnInit ()
	{
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent (GameEvent.REWARDDISTRIBUTION_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.REWARDDISTRIBUTION_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.REWARDDISTRIBUTION_VIEW_CLOSE);

		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_MEMBERCELL_CLICK, OnMemberCellSel);
		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_BUTTONCONFIRM_CLICK, OnConfirmClick);
		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_BUTTONEVERAGE_CLICK, OnEverageClick);

		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_INPUTREWARD_SUBMIT, OnMemberRewardCellInput);
		AddSingleViewEvent(GameEvent.REWARDDISTRIBUTION_SCROLLBARREWARD_CHANGE, OnSliderRewardChange);

		AddSingleViewEvent (GameEvent.SUPERGROUPINFO_SELF_ACK, OnSuperGroupSelfInitAck);
		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_ROOMDISTRIBUTION_ACK, OnDistributionAck);
		AddSingleViewEvent (GameEvent.MSG_HEADFRAME_ACK, OnUserPhotoAck);

		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_MATCHID_OUTOFDATE, OnMatchOutofDate);
		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_DIAMONDLEFT_CHANGE, OnDiamondLeftChange);
		AddSingleViewEvent (GameEvent.REWARDDISTRIBUTION_MEMBERREWARD_CHANGE, OnMemberRewardChange);
	}

	protected override void OnCreateView (params object[] objs)
	{
	}

	protected override void OnInitView (params object[] objs)
	{
		if (acn != null) {
			// Uses the same first match that GetCurrentRewardCount reads, so totalDiamond equals
			// the pool that InitMemberRewards gives as diamonds left; memberCount is kept for the
			// even split.
			matchID = DataShortcut.M_RewardDistributionData.GetMatchIDs () [0];
			totalDiamond = DataShortcut.M_RewardDistributionData.GetRewardCount (matchID);
			memberCount = DataShortcut.M_SuperGroupData.GetSelectUserIndexs ().Count;
			SuperGroupMessage.OnSuperGroupSelfInitReq ();
		} else {
			Singleton<LogManager>.instance.DebugLogError ("RewardDistribution View Missing!");
		}
	}

	protected override void OnUpdate ()
	{
	}

	public override void Reset ()
	{
		m_SuperGroupInited = false;
	}

	#region Request & Ack
	void OnSuperGroupSelfInitAck(params object[] objs){
		// The ack can arrive more than once; only the first one after Reset initializes, otherwise
		// every member's amount would be reset to zero.
		if (m_SuperGroupInited)
			return;

		m_SuperGroupInited = true;
		List<int> memberIndexSel = DataShortcut.M_SuperGroupData.GetSelectUserIndexs ();
		DataShortcut.M_RewardDistributionData.InitMemberRewards (memberIndexSel);

		foreach(int memberIndex in memberIndexSel){
			string nickName = DataShortcut.M_SuperGroupData.GetGroupUserInfo (memberIndex).M_NickName;
			UserMessage.UserHeadFrameReq (nickName);
		}

		OnMemberCellSel (new object[]{ memberIndexSel [0] });
		acn.RefreshList (memberIndexSel);
		// Runs after InitMemberRewards, so the even split works on a fresh pool.
		OnEverageClick ();
	}

	void OnUserPhotoAck(params object[] objs){
		int resultID = (int)objs [0];
		string nickName = (string)objs [1];
		string photoUri = (string)objs [2];
		int photoFrame = (int)objs [3];

		// Only result 0, the value OnDistributionAck also treats as success, redraws the cells to
		// show the new photos.
		if(resultID == 0){
			acn.RefreshMemberCells ();
		}
	}
	#endregion

	#region Event
	void OnMemberCellSel(params object[] objs){
		m_MemberIndexSel = (int)objs [0];

		// Called directly because changing the selection changes the slider's range without
		// changing diamonds left, so no event would trigger it.
		OnDiamondLeftChange ();

		DataShortcut.M_RewardDistributionData.SetMemberIndexSelected (m_MemberIndexSel);

		acn.RefreshMemberCells ();
	}

	void OnSliderRewardChange(params object[] objs){
		float ratio = (float)objs [0];
		// The slider spans this member's amount plus the unassigned diamonds; for example, 40 left
		// and 10 held with ratio 0.5 give CeilToInt(25) = 25.
		int diamondLeft = DataShortcut.M_RewardDistributionData.M_CurrentDiamondLeft + DataShortcut.M_RewardDistributionData.GetMemberReward (m_MemberIndexSel);
		int rewardCount = Mathf.CeilToInt (ratio * diamondLeft);

		DataShortcut.M_RewardDistributionData.SetMemberRewards (m_MemberIndexSel, rewardCount);
	}

	void OnMemberRewardCellInput(params object[] objs){
		int memberIndex = (int)objs [0];
		string input = objs [1].ToString ();
		int rewardCount = 0;
		// Text that does not parse leaves the amount unchanged; reselecting the member still
		// refreshes the cells, so the input shows the stored value again.
		if (int.TryParse (input, out rewardCount)) {
			DataShortcut.M_RewardDistributionData.SetMemberRewards (memberIndex, rewardCount);
		}

		OnMemberCellSel (new object[] {memberIndex});
	}

	void OnEverageClick(params object[] objs){
		// For example, 10 diamonds and 3 members give an average of 3 and a remainder of 1, so the
		// first member gets 4 and the other two get 3 each.
		int rewardAverage = totalDiamond / memberCount;
		int memberIncreased = totalDiamond % memberCount;

		List<int> memberIndexList = DataShortcut.M_SuperGroupData.GetSelectUserIndexs ();

		// Zeroing everyone first returns all diamonds to the pool, so each later assignment is
		// clamped against the full pool rather than against amounts still held by others.
		foreach (int memberIndex in memberIndexList)
			DataShortcut.M_RewardDistributionData.SetMemberRewards (memberIndex, 0);

		for (int i = 0; i < memberIndexList.Count; i++) {
			DataShortcut.M_RewardDistributionData.SetMemberRewards (memberIndexList [i], i < memberIncreased ? rewardAverage + 1 : rewardAverage);
		}
	}

	void OnConfirmClick(params object[] objs){
		SuperGroupMessage.SGRoomDistributionReq (DataShortcut.M_RewardDistributionData.GetMatchIDs () [0], DataShortcut.M_RewardDistributionData.GetMemberRewardInfo ());
	}

	void OnDistributionAck(params object[] objs){
		int resultID = (int)objs [0];
		if (resultID == 0) {
			// On success, the panel closes and all rewards are requested again; on failure, the
			// error text is shown and the panel stays open.
			PromptDlg.getInstance.initSimple (UserMgr.getInstance.languageReader [@"REWARDDIS_SUCCESS"], @"Notice");
			acn.ClosePanel();
			SuperGroupMessage.SGGetAllRewardsReq();
		} else {
			PromptDlg.getInstance.initSimple (MessageErrorHandler.GetErrorString (resultID), @"Notice");
		}
	}
	#endregion

	#region Notification
	void OnDiamondLeftChange(params object[] objs){
		int diamondLeft = DataShortcut.M_RewardDistributionData.M_CurrentDiamondLeft;
		// For example, 30 diamonds left and 20 held by the selected member give a total of 50 and
		// a slider value of 0.4.
		int maxDiamond = diamondLeft + DataShortcut.M_RewardDistributionData.GetMemberReward (m_MemberIndexSel);

		acn.SetRewardTotal(maxDiamond);
		// maxDiamond is 0 when nothing is assigned and nothing is left, and the slider is then
		// set to 0.
		acn.SetSliderValue(maxDiamond > 0 ? (float)DataShortcut.M_RewardDistributionData.GetMemberReward (m_MemberIndexSel) / maxDiamond : 0f);
		acn.SetRewardNotDis(DataShortcut.M_RewardDistributionData.M_CurrentDiamondLeft);
		acn.SetRewardDis(DataShortcut.M_RewardDistributionData.GetMemberReward (m_MemberIndexSel));
	}

	void OnMemberRewardChange(params object[] objs){
		acn.RefreshMemberCells ();
	}

	void OnMatchOutofDate(params object[] objs){
		int matchID = (int)objs [0];
		// Closes only when the expired match is the one this panel is distributing.
		if (matchID == this.matchID) {
			acn.ClosePanel ();
		}
	}
	#endregion
}
