/*
 * Displays the super-team show dialog: two timers, a screen number, and team panels held in
 * parallel arrays indexed by team slot. Enabling it hooks every team button and announces the view
 * with SUPERTEAMSHOWINFODAILOG_VIEW_OPEN. Disabling raises the close event before unhooking the
 * buttons. SuperTeamShowInfoDailogControl calls the setters, and a team click goes back to it as a
 * slot index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperTeamShowInfoDailogView : BaseView
{

    #region 成员变量
    [SerializeField]
    UILabel m_LabelTimePast;
    [SerializeField]
    UILabel m_LabelTimePastWithoutPic;
    [SerializeField]
    UILabel m_LabelTimeLeft;
    [SerializeField]
    UISprite m_SpriteTimePast;
    [SerializeField]
    UISprite m_SpriteTimeLeft;
    /// <summary>
    /// Per-slot arrays: entry i of each belongs to the same team, and button i reports slot i.
    /// </summary>
    [SerializeField]
    GameObject[] m_ObjTeamInfos;
    [SerializeField]
    SuperTeamFlagPhoto[] m_UIPhotoTeamIcons;
    [SerializeField]
    UILabel[] m_LabelTeamNames;
    [SerializeField]
    UILabel[] m_CurrentScores;
    [SerializeField]
    UILabel[] m_LabelAudienceCount;
    [SerializeField]
    UIPopupList[] m_PopuplistTeamMembers;
    [SerializeField]
    UIEventListener[] m_ButtonSelectTeam;
    [SerializeField]
    UILabel m_screenLabel;
    #endregion

    void OnEnable()
    {
        foreach (UIEventListener button in m_ButtonSelectTeam)
        {
            button.onClick += OnButtonTeamClick;
        }
        

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWINFODAILOG_VIEW_CLOSE);

        foreach (UIEventListener button in m_ButtonSelectTeam)
        {
            button.onClick -= OnButtonTeamClick;
        }
    }

    public void SetTimePast(int time,SuperTeamShowInfoDailogData.TimeState timeState)
    {
        // Every time update re-enables the collider on each team button, so the buttons become
        // clickable again on the next tick.
        foreach (UIEventListener button in m_ButtonSelectTeam)
        {
            button.GetComponent<BoxCollider>().enabled = true;
        }

        // Rewarding swaps the icon and number for a text-only label, and NotStart hides all three.
        // The remaining phases show the icon with the minute count.
        if (timeState == SuperTeamShowInfoDailogData.TimeState.Rewarding)
        {
            m_SpriteTimePast.alpha = 0;
            m_LabelTimePast.alpha = 0;
            m_LabelTimePastWithoutPic.alpha = 1;
            m_LabelTimePastWithoutPic.text = UserMgr.getInstance.languageReader["SUPERTEAMSHOWIINFO_ONREWARD"];
        }
        else if (timeState == SuperTeamShowInfoDailogData.TimeState.NotStart)
        {
            m_LabelTimePastWithoutPic.alpha = 0;
            m_SpriteTimePast.alpha = 0;
            m_LabelTimePast.alpha = 0;
        }
        else
        {
            
            m_LabelTimePastWithoutPic.alpha = 0;
            m_SpriteTimePast.alpha = 1;
            m_LabelTimePast.alpha = 1;
            m_LabelTimePast.text = time.ToString();
        }
    }

    public void SetTimeLeft(int time,SuperTeamShowInfoDailogData.TimeState timeState)
    {
        foreach (UIEventListener button in m_ButtonSelectTeam)
        {
            button.GetComponent<BoxCollider>().enabled = true;
        }

        // time arrives in minutes. LastShow and Rewarding hide the icon and show localized text,
        // with LastShow inserting the minutes. Showing and NotStart show the icon and the bare
        // number.
        if (timeState == SuperTeamShowInfoDailogData.TimeState.Showing)
        {
            m_SpriteTimeLeft.alpha = 1;
            m_LabelTimeLeft.text = time.ToString();
        }
        else if (timeState == SuperTeamShowInfoDailogData.TimeState.LastShow)
        {
            m_SpriteTimeLeft.alpha = 0;
            m_LabelTimeLeft.text = string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOWIINFO_NEXTREWARDTIME"], time);
        }
        else if (timeState == SuperTeamShowInfoDailogData.TimeState.Rewarding)
        {
            m_SpriteTimeLeft.alpha = 0;
            m_LabelTimeLeft.text = UserMgr.getInstance.languageReader["SUPERTEAMSHOWIINFO_ONREWARD"];
        }
        else if (timeState == SuperTeamShowInfoDailogData.TimeState.NotStart)
        {
            m_SpriteTimeLeft.alpha = 1;
            m_LabelTimeLeft.text = time.ToString();
        }
    }

    public void SetTeamInfoEnable(int teamIndex,bool state)
    {
        // Each setter checks its own array's length, so a slot beyond that array is skipped
        // without an error.
        if (m_ObjTeamInfos.Length > teamIndex)
        {
            m_ObjTeamInfos[teamIndex].SetActive(state);
        }
    }

    public void SetTeamIcon(int teamIndex,string iconName)
    {
        if (m_UIPhotoTeamIcons.Length > teamIndex)
        {
            m_UIPhotoTeamIcons[teamIndex].M_SetFlag = iconName;
        }
    }

    public void SetTeamName(int teamIndex,string teamName)
    {
        if (m_LabelTeamNames.Length > teamIndex)
        {
            m_LabelTeamNames[teamIndex].text = teamName;
        }
    }

    public void SetTeamScore(int teamIndex,int score)
    {
        if (m_CurrentScores.Length > teamIndex)
        {
            m_CurrentScores[teamIndex].text = score.ToString();
        }
    }

    public void SetTeamMembers(int teamIndex, List<string> memberNames)
    {
        if (teamIndex < m_PopuplistTeamMembers.Length)
        {
            m_PopuplistTeamMembers[teamIndex].items = memberNames;
        }
    }

    public void SetScreen(int screen)
    {
        // Concatenating with an empty string turns the number into its text form.
        m_screenLabel.text = screen + string.Empty;
    }

    public void SetTeamAudienceCount(int teamIndex, int audienceCount)
    {
        if (teamIndex < m_LabelAudienceCount.Length)
        {
            m_LabelAudienceCount[teamIndex].text = audienceCount.ToString();
        }
    }

    #region Event Handle
    void OnButtonTeamClick(GameObject obj)
    {
        // The index is the clicked button's position in m_ButtonSelectTeam, and the controller
        // uses it as a position in the team list.
        int index = 0;
        for (;index < m_ButtonSelectTeam.Length;index++)
        {
            if (m_ButtonSelectTeam[index].gameObject == obj)
            {
                break;
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.SUPERTEAMSHOWINFODAILOG_BUTTONTEAM_CLICK, index);
    }
    #endregion
}
