/*
 * Holds two separate result sets for the team show: a table of score rows wrapped in a collection,
 * and a list of per-team award entries that carry each member's motion data. Score rows go in
 * through AddInformation, are ranked by Sort, and are then read by index or handed whole to a UI
 * data view through GetDataCollection. Clear empties only the score rows, while Reset empties both
 * the score rows and the team list. Neither call touches the stored finish time.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowScoreData : BaseData {

	int m_finishTime;
	SuperTeamShowScoreDataCollection m_DataCollection = new SuperTeamShowScoreDataCollection ();
	List<SuperTeamAwardsRanks> m_ranks = new List<SuperTeamAwardsRanks> ();

	public void SetFinishTime(int finish) {
		m_finishTime = finish;
	}

	public int GetFinishTime () {
		return m_finishTime;
	}

	/// <summary>
	/// Delegates to the collection, which orders rows by base+gift+rate score, highest first, and
	/// rewrites each row's rank starting at 1.
	/// </summary>
	public void Sort () {
		m_DataCollection.Sort ();
	}

	public void AddInformation (int top, string groupName, int baseScore, int giftScore, int rateScore, int realScore)
	{
		// The new row keeps the top value passed in as its rank until Sort overwrites it.
		SuperTeamShowScoreRankInfo info = new SuperTeamShowScoreRankInfo ();
		info.SetInfo (top, groupName, baseScore, giftScore, rateScore, realScore);
		m_DataCollection.AddInformation (info);
	}

	public SuperTeamShowScoreDataCollection GetDataCollection ()
	{
		return m_DataCollection;
	}

	public SuperTeamShowScoreRankInfo GetInfoByIndex (int index)
	{
		return m_DataCollection.GetDataValueAt(index);
	}

	public int GetCount () {
		return m_DataCollection.count;
	}

	public void Clear () {
		m_DataCollection.Clear ();
	}
	
	public void Reset () {
		m_DataCollection.Clear();
		m_ranks.Clear ();
	}

	/// <summary>
	/// Each call appends a team; the list is cleared by Reset.
	/// </summary>
	public void AddTeamInfo (int sceneid, int finishid, string teamName, List<SuperTeamAwardsRankInfo> infos)
	{
		SuperTeamAwardsRanks ranks = new SuperTeamAwardsRanks ();

		ranks.sceneId = sceneid;
		ranks.finishId = finishid;
		// The caller's list is stored by reference, so later changes to it show up in this entry.
		ranks.motionInfo = infos;
		ranks.teamName = teamName;

		m_ranks.Add (ranks);
	}
	
	/// <summary>
	/// Throws ArgumentOutOfRangeException for any index outside 0 to GetTeamCount()-1.
	/// </summary>
	public SuperTeamAwardsRanks GetRankByIndex (int index) {
		return m_ranks [index];
	}

	public int GetTeamCount ()
	{
		return m_ranks.Count;
	}
}

public class SuperTeamAwardsRanks
{
	public int sceneId;
	public int finishId;
	public string teamName;

	public List<SuperTeamAwardsRankInfo> motionInfo = new List<SuperTeamAwardsRankInfo> ();
}

public class SuperTeamAwardsRankInfo
{
	public int memberId;
	public string nickName;
	public int sex;
	public List<TeamShowAvatarInfo> avatars;
	public List<int> defaultAvatars;
	public List<int> motions;

	/// <summary>
	/// All lists are stored by reference, not copied.
	/// </summary>
	public void AddInfo (int memid, string nickName, int sex, List<int> defaultAvatas,  List<TeamShowAvatarInfo> avatars, List<int> motions) {
		this.memberId = memid;
		this.nickName = nickName;
		this.defaultAvatars = defaultAvatas;
		this.sex = sex;
		this.avatars = avatars;
		this.motions = motions;
	}
}
