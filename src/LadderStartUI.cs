/*
 * Each time it is enabled, fills every team's ladder level widget from the ladder data's match
 * info; the server-name objects and labels are shown only when the user has the GS state, with
 * each name looked up from that team's gsCode.
 */
using UnityEngine;

public class LadderStartUI : MonoBehaviour
{
	[SerializeField]
	private UILadderLevel[] m_LadderLevel;
	[SerializeField]
	private GameObject[] m_LadderGS;
	[SerializeField]
	private UILabel[] m_LadderServerName;
	private void OnEnable()
	{
		LadderData ladderData = DataShortcut.M_LadderData;
		bool showGSSate = DataShortcut.M_UserData.HasLadderGSState();
		for (int i = 0; i != m_LadderLevel.Length; i++)
		{
			SetLadderLevel(i, ladderData, showGSSate);
		}
	}

	private void SetLadderLevel(int team, LadderData ladderData, bool showServerName)
	{
		int levelStar, maxStar, gsCode;
		ladderData.GetBattleMatchInfo(team, out levelStar, out maxStar, out gsCode);
		m_LadderLevel[team].SetLadderLevel(levelStar, maxStar);

		// Without the state, the label is cleared to empty.
		string serverName = string.Empty;
		m_LadderGS[team].SetActive(showServerName);
		if (showServerName)
		{
			serverName = Singleton<ServerManager>.instance.GetServerNameByGSCode(gsCode);
		}
		m_LadderServerName[team].text = serverName;
	}
}
