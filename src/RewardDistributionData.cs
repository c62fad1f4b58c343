/*
 * Holds pending match rewards keyed by match id, each with a countdown, plus the per-member split
 * of the current match's diamonds. InitMemberRewards sets diamonds left to the pool and every
 * member to zero. SetMemberRewards then keeps diamonds left plus the sum of member amounts equal
 * to that pool by clamping each request. Changes to diamonds left and to member amounts raise
 * events that the distribution control listens to. The "current" match is the first key in the
 * match dictionary's enumeration.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardDistributionData : BaseData
{
	public class MemberRewardInfo{
		public int memberID;
		public int diamondCount;
	}

	private class MatchRewardInfo{
		public int diamondCount;
		public int secondRemaining;
	}

	private Dictionary<int, MatchRewardInfo> m_DicMatchReward = new Dictionary<int, MatchRewardInfo> ();
	/// <summary>
	/// Maps a member index to its assigned diamonds; only keys added by InitMemberRewards are
	/// accepted by SetMemberRewards.
	/// </summary>
	private Dictionary<int, int> m_DicMemberRewards = new Dictionary<int, int> ();
	private int m_DiamondLeft = 0;
	private int memberIndexSelect = 0;

	public RewardDistributionData ()
	{
	}

	public void Reset ()
	{

	}

	public void InitMemberRewards(List<int> listMembers){
		SetDiamondLeft (GetCurrentRewardCount ());

		m_DicMemberRewards.Clear ();
		foreach (int temp in listMembers) {
			// Add throws if listMembers contains the same index twice.
			m_DicMemberRewards.Add (temp, 0);
		}
	}

	public int SetMemberRewards(int userIndex, int rewardCount){
		// An unknown index or an unchanged amount returns -1 and raises no events.
		if(m_DicMemberRewards.ContainsKey(userIndex) && m_DicMemberRewards[userIndex] != rewardCount){
			int maxRewardCount = m_DiamondLeft + m_DicMemberRewards[userIndex];

			// Clamps to the range 0 through max; for example, with 5 left and 10 held, a request
			// of 20 becomes 15 and diamonds left become 0.
			if(rewardCount < 0)
				rewardCount = 0;
			else if(rewardCount > maxRewardCount)
				rewardCount = maxRewardCount;

			m_DicMemberRewards [userIndex] = rewardCount;

			SetDiamondLeft (maxRewardCount - rewardCount);

			Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.REWARDDISTRIBUTION_MEMBERREWARD_CHANGE, userIndex, rewardCount);

			return rewardCount;
		}

		return -1;
	}

	public int GetMemberReward(int memberIndex){
		if (m_DicMemberRewards.ContainsKey (memberIndex))
			return m_DicMemberRewards [memberIndex];
		else
			return 0;
	}

	public int M_CurrentDiamondLeft{
		get{ return m_DiamondLeft; }
	}

	void SetDiamondLeft(int count){
		// The event fires only on a real change, so assigning the same total twice stays silent.
		if (m_DiamondLeft != count) {
			m_DiamondLeft = count;
			Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.REWARDDISTRIBUTION_DIAMONDLEFT_CHANGE, m_DiamondLeft);
		}
	}

	public void ClearMatchRewardInfo(){
		m_DicMatchReward.Clear ();
	}

	public void AddMatchRewardInfo(int matchID, int reward, int secondRemaining){
		MatchRewardInfo rewardInfo = new MatchRewardInfo ();
		rewardInfo.diamondCount = reward;
		rewardInfo.secondRemaining = secondRemaining;
		// The indexer replaces any existing entry for the same match id.
		m_DicMatchReward [matchID] = rewardInfo;
	}

	public int GetRewardCount(int matchID){
		if (m_DicMatchReward.ContainsKey (matchID))
			return m_DicMatchReward [matchID].diamondCount;
		else
			return 0;
	}

	public int GetRewardSecondRemaining(int matchID){
		if (m_DicMatchReward.ContainsKey (matchID))
			return m_DicMatchReward [matchID].secondRemaining;
		else
			return 0;
	}

	public bool SetMatchRewardDiamondCount(int matchID, int diamondCount){
		if (m_DicMatchReward.ContainsKey (matchID)) {
			m_DicMatchReward [matchID].diamondCount = diamondCount;
			return true;
		} else
			return false;
	}

	public bool SetMatchRewardSecond(int matchID, int second){
		if (m_DicMatchReward.ContainsKey (matchID)) {
			// A value of zero or less removes the match without the out-of-date event that
			// SetMatchTimePast raises.
			if (second <= 0)
				m_DicMatchReward.Remove (matchID);
			else
				m_DicMatchReward [matchID].secondRemaining = second;
			return true;
		} else
			return false;
	}

	public void SetMatchTimePast(int second){
		// Expired ids are collected first because removing entries while enumerating the
		// dictionary would throw.
		List<int> outdatedMatchIDs = new List<int> ();
		foreach(var item in m_DicMatchReward){
			item.Value.secondRemaining -= second;
			if (item.Value.secondRemaining <= 0)
				outdatedMatchIDs.Add (item.Key);
		}

		foreach (int matchID in outdatedMatchIDs) {
			m_DicMatchReward.Remove (matchID);
			// The event fires after removal, so listeners already see the match gone.
			Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.REWARDDISTRIBUTION_MATCHID_OUTOFDATE, matchID);
		}
	}

	public List<int> GetMatchIDs(){
		return new List<int> (m_DicMatchReward.Keys);
	}

	public int GetMatchCount ()
	{
		return m_DicMatchReward.Keys.Count;
	}

	public List<MemberRewardInfo> GetMemberRewardInfo(){
		List<int> keys = new List<int> (m_DicMemberRewards.Keys);
		List<MemberRewardInfo> rewardInfo = new List<MemberRewardInfo> ();

		foreach (int key in keys) {
			MemberRewardInfo tempInfo = new MemberRewardInfo ();
			tempInfo.memberID = key;
			tempInfo.diamondCount = m_DicMemberRewards [key];
			rewardInfo.Add (tempInfo);
		}

		return rewardInfo;
	}

	public int GetCurrentRewardCount(){
		if (GetMatchCount () > 0)
			return m_DicMatchReward [GetMatchIDs () [0]].diamondCount;
		else
			return 0;
	}

	public int GetCurrentRewardSecondRemaining(){
		if (GetMatchCount () > 0)
			return m_DicMatchReward [GetMatchIDs () [0]].secondRemaining;
		else
			return 0;
	}

	public void SetMemberIndexSelected(int memberIndex){
		if (memberIndexSelect != memberIndex) {
			memberIndexSelect = memberIndex;
		}
	}

	public int M_MemberIndexSelected{
		get{ return memberIndexSelect; }
	}
}
