/*
 * Defines one row of the score table and the list-backed collection that ranks those rows. Each
 * row keeps raw integer scores and formats them for display: base and rate scores get a trailing
 * "+", the gift score gets a trailing "=", and M_AllScore adds the three together. Sort and
 * SortByReal both order rows from highest to lowest, by the summed score and by the real score
 * respectively. Both then overwrite every row's rank with its 1-based position, and M_Top_Icon and
 * M_Top read that rank.
 */
using System.Collections.Generic;

public class SuperTeamShowScoreRankInfo
{
	private int m_top;
	private string m_groupName;
	private int m_baseScore;
	private int m_giftScore;
	private int m_rateScore;
	private int m_realScore;

	public void SetInfo (int top, string groupName, int baseScore, int giftScore, int rateScore, int realScore)
	{
		m_top = top;
		m_groupName = groupName;
		m_baseScore = baseScore;
		m_giftScore = giftScore;
		m_rateScore = rateScore;
		m_realScore = realScore;
	}

	public void SetTop (int top) {
		m_top = top;
	}

	public string M_GroupName {
		get {
			return m_groupName;
		}
	}

	public string M_BaseScore {
		get {
			return m_baseScore + "+";
		}
	}

	public string M_GiftScore {
		get {
			return m_giftScore + "=";
		}
	}

	public string M_RateScore {
		get {
			return m_rateScore + "+";
		}
	}

	public int M_AllScore {
		get {
			return m_baseScore + m_giftScore + m_rateScore;
		}
	}

	public int M_RealScore {
		get {
			return m_realScore;
		}
	}

	/// <summary>
	/// Ranks 1, 2 and 3 each get their own icon. Any other rank falls back to the default icon,
	/// including 0 on a row that was never sorted.
	/// </summary>
	public string M_Top_Icon {
		get {
			string icon = "G_dengjidi";
			if (m_top == 1) {
				icon = "G_icon_no1";
			} else if (m_top == 2) {
				icon = "G_icon_no2";
			} else if (m_top == 3) {
				icon = "G_icon_no3";
			}
			return icon;
		}
	}

	public string M_Top {
		get {
			// Ranks below 4 show no number because their icon already marks them. Rank 7, for
			// example, returns "7".
			if(m_top < 4)
			{
				return string.Empty;
			}

			return m_top.ToString();
		}
	}
}

public class SuperTeamShowScoreDataCollection : DataCollection<SuperTeamShowScoreRankInfo>
{
	List<SuperTeamShowScoreRankInfo> infos = new List<SuperTeamShowScoreRankInfo>();
	
	public override int count {
		get {
			return infos.Count;
		}
	}
	
	public override SuperTeamShowScoreRankInfo GetDataValueAt(int index) {
		return infos[index];
	}
	
	public void AddInformation (SuperTeamShowScoreRankInfo info) {
		infos.Add(info);
	}

	public void Clear () {
		infos.Clear ();
	}
	
	public void SortByReal () {
		// Subtracting a from b sorts from highest to lowest: real scores 30 and 50 put 50 first,
		// with rank 1. List.Sort is not stable, so rows with equal scores may land in either
		// order.
		infos.Sort(delegate(SuperTeamShowScoreRankInfo a, SuperTeamShowScoreRankInfo b) {
			return b.M_RealScore - a.M_RealScore;
		});

		for (int i = 0; i < infos.Count; i ++) {
			infos[i].SetTop(i + 1);
		}
	}

	public void Sort () {
		infos.Sort(delegate(SuperTeamShowScoreRankInfo a, SuperTeamShowScoreRankInfo b) {
			// Uses the same descending order, keyed on base+gift+rate. A row with 10+5+5=20 ranks
			// above one with 18.
			return b.M_AllScore - a.M_AllScore;
		});
		
		for (int i = 0; i < infos.Count; i ++) {
			infos[i].SetTop(i + 1);
		}
	}
}
