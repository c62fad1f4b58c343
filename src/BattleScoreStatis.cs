/*
 * Fills the end-of-battle score panel from a roles JSON array. StatisDance splits players into red
 * (team 0) and blue (team 1), totals their scores and asks the virtual ComparerScore who won. Each
 * player gets a UI row at member*2 + side, where side 0 is the winner (red on a tie) and side 1
 * the loser, so winners use even rows and losers odd ones. RefreshTeam fills the rows and wires
 * add-friend buttons, RefreshScore writes the totals, RefreshShow hides rows that a missing second
 * member would use, and the panel is activated last.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJSON;

public class BattleScoreStatis : MonoBehaviour
{
    [SerializeField]
    private UIPhoto[] m_Heads;

    [SerializeField]
    private UISprite[] m_HeadFrames;

    [SerializeField]
    private UILabel[] m_Nicknames;

    [SerializeField]
    private UILabel[] m_Combos;

    [SerializeField]
    protected UILabel[] m_Scores;

    [SerializeField]
    private UISprite[] m_Grades;

    [SerializeField]
    private UIButton[] m_AddFriendBtns;

    [SerializeField]
    private GameObject[] m_FirstObjs;

    [SerializeField]
    private GameObject[] m_SecondObjs;

    [SerializeField]
    protected UILabel[] m_WinScores;

    [SerializeField]
    protected UILabel m_LoseScore;

    [SerializeField]
    private GameObject[] m_GSState;

    [SerializeField]
    private UILabel[] m_ServerName;

    [SerializeField]
    private UISprite[] m_Background;

    [SerializeField]
    private GameObject[] m_Players;

    [SerializeField]
    private GameObject m_LoseObject;

    /// <summary>
    /// Per add-friend button. These are allocated on the first RefreshTeam call and kept
    /// afterwards, so a click handler reads whichever player was last shown on that button.
    /// </summary>
    private bool[] m_FriendHandlerAdded;
    private string[] m_FriendNicknames;
    private int[] m_FriendGSCodes;
    private MyJSON.JsonData[] m_FriendRoles;

    public void StatisDance(MyJSON.JsonData rolesData)
    {
        List<MyJSON.JsonData> redTeam = new List<JsonData>();
        List<MyJSON.JsonData> blueTeam = new List<JsonData>();
        int redScore = 0, blueScore = 0;
        for (int i = 0; i != rolesData.Count; ++i)
        {
            MyJSON.JsonData roleData = rolesData[i];
            // A role whose team is neither 0 nor 1 is neither shown nor counted.
            int team = roleData["team"].ToInt();
            int score = roleData["score"].ToInt();
            if (team == 0)
            {
                redTeam.Add(roleData);
                redScore += score;
            }
            else if (team == 1)
            {
                blueTeam.Add(roleData);
                blueScore += score;
            }
        }
        // Example: red 300 and blue 250 give 1, so red rows use 0 and 2 and blue rows use 1 and 3.
        // Index 0 of the first and second objects marks a decided result and index 1 marks a tie.
        int result = ComparerScore(redScore, blueScore);
        RefreshTeam(redTeam, result != -1 ? 0 : 1);
        RefreshTeam(blueTeam, result != -1 ? 1 : 0);
        m_FirstObjs[0].SetActive(result != 0);
        m_SecondObjs[0].SetActive(result != 0);
        m_FirstObjs[1].SetActive(result == 0);
        m_SecondObjs[1].SetActive(result == 0);
        RefreshScore(redScore, blueScore);
        RefreshShow(result >= 0 ? redTeam : blueTeam, result >= 0 ? blueTeam : redTeam);
        gameObject.SetActive(true);
    }

    void RefreshShow(List<MyJSON.JsonData> winTeam, List<MyJSON.JsonData> loseTeam)
    {
        // Indices 2 and 3 are the winner's and loser's second rows. Without player objects only an
        // empty losing team is handled: the lose object is hidden and the decided-result view is
        // forced on.
        if (m_Players.Length == 0)
        {
            if (loseTeam.Count == 0)
            {
                m_LoseObject.SetActive(false);
                m_FirstObjs[0].SetActive(true);
                m_FirstObjs[1].SetActive(false);
            }
        }
        else
        {
            if (loseTeam.Count == 0)
            {
                m_LoseObject.SetActive(false);
                m_FirstObjs[0].SetActive(true);
                m_FirstObjs[1].SetActive(false);
            }
            else if (loseTeam.Count == 1)
            {
                m_Players[3].SetActive(false);
            }
            if (winTeam.Count == 1)
            {
                m_Players[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The higher total goes to every win label and the lower one to the lose label, so a tie shows
    /// the same number on both.
    /// </summary>
    protected virtual void RefreshScore(int redScore, int blueScore)
    {
        foreach(UILabel label in m_WinScores)
        {
            label.text = Mathf.Max(redScore, blueScore).ToString();
        }
        m_LoseScore.text = Mathf.Min(redScore, blueScore).ToString();
    }

    /// <summary>
    /// Positive when the first team (red) has the higher score.
    /// </summary>
    protected virtual int ComparerScore(int score1, int sco2)
    {
        return score1.CompareTo(sco2);
    }

	protected virtual void RefreshTeam(List<MyJSON.JsonData> team, int offset)
	{
        // World rooms always show the server; elsewhere the user's ladder state decides.
        bool isWorldRoom = DataShortcut.M_RoomData.isWorldRoom();
        bool isLadderGSState;
        if (isWorldRoom)
        {
            isLadderGSState = true;
        }
        else 
        {
            isLadderGSState = DataShortcut.M_UserData.HasLadderGSState();
        }
        if (m_FriendHandlerAdded == null)
        {
            m_FriendHandlerAdded = new bool[m_AddFriendBtns.Length];
            m_FriendNicknames = new string[m_AddFriendBtns.Length];
            m_FriendGSCodes = new int[m_AddFriendBtns.Length];
            m_FriendRoles = new MyJSON.JsonData[m_AddFriendBtns.Length];
        }
		for (int i = 0; i != team.Count; ++i)
		{
			var roleData = team[i];
            int uiIndex = i * 2 + offset;
            string nickname = roleData["nickname"].ToString();
            // Only the length of m_Nicknames is checked, so the other per-row arrays must be at
            // least as long.
            if (uiIndex < m_Nicknames.Length)
            {
                m_Nicknames[uiIndex].text = nickname;
                m_Heads[uiIndex].textureName = roleData["head"].ToString();
                m_HeadFrames[uiIndex].spriteName = roleData["headframe"].ToString();
                m_Combos[uiIndex].text = roleData["combo"].ToString();
                m_Scores[uiIndex].text = roleData["score"].ToString();
                string server = string.Empty;
                int GSCode = 0;
                // The server code comes from the role JSON in world rooms and from ladder data by
                // nickname elsewhere.
                if (isWorldRoom)
                {
                    GSCode = roleData["gsCode"].ToInt();
                }
                else 
                {
                    GSCode = DataShortcut.M_LadderData.GetGSCode(nickname);
                }
                
                if (isLadderGSState)
                {   
                    server = Singleton<ServerManager>.instance.GetServerNameByGSCode(GSCode);
                }
                // Server UI is optional; when it exists, the background is hidden while the server
                // badge shows.
                if (m_GSState != null && m_GSState.Length>0)
                {
                    m_GSState[uiIndex].SetActive(isLadderGSState);
                    m_Background[uiIndex].alpha = isLadderGSState ? 0f : 1f;
                    m_ServerName[uiIndex].text = server;
                }

                GradeLevel grade = (GradeLevel)roleData["grade"].ToByte();
                // Grade 0 hides the sprite; any other grade shows a sprite named after the
                // GradeLevel member.
                if ((byte)grade == 0)
                {
                    m_Grades[uiIndex].alpha = 0f;
                }
                else
                {
                    m_Grades[uiIndex].spriteName = grade.ToString();
                    m_Grades[uiIndex].alpha = 1f;
                }

                // The local player's own row gets a disabled button, and its stored friend data is
                // left as it was.
                bool canAddFriend = nickname != DataShortcut.GetMyDatail().M_NickName;
                m_AddFriendBtns[uiIndex].isEnabled = canAddFriend;
                if (canAddFriend)
                {
                    m_FriendNicknames[uiIndex] = nickname;
                    m_FriendGSCodes[uiIndex] = GSCode;
                    m_FriendRoles[uiIndex] = roleData;
                    // The handler is added once per button and reads the latest player data
                    // when clicked.
                    if (!m_FriendHandlerAdded[uiIndex])
                    {
                    m_FriendHandlerAdded[uiIndex] = true;
                    // uiIndex is declared inside the loop body, so each closure captures its own
                    // row index.
                    m_AddFriendBtns[uiIndex].GetComponent<UIButtonMessage>().onSubmit += (arg) =>
                    {
                        m_AddFriendBtns[uiIndex].gameObject.SetActive(false);
                        string friendNick = m_FriendNicknames[uiIndex];
                        int friendGSCode = m_FriendGSCodes[uiIndex];
                        // A player on the local player's server, or with code -1, is added by
                        // nickname through the plain add-friend event; any other server sends the
                        // world add with the server code and memId cast to uint.
                        if (friendGSCode == Singleton<ServerManager>.instance.M_MyGSCode || friendGSCode == -1)
                        {  
                            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, friendNick);
                        }
                        else 
                        {
                            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, friendGSCode, (uint)m_FriendRoles[uiIndex]["memId"].ToInt(), friendNick);
                        }
                    };
                    }
                }
            }
		}
	}
}
