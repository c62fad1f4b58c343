/*
 * Popup that shows a song's score, vote count and season, with heart buttons for a 1-based mark
 * and a vote button. Awake hides the state objects, raises MUSICPLAYVOTE_VIEW_OPEN with itself and
 * wires up the clicks. RefreshView then chooses between the past-season and the current-season
 * layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicPlayVoteView : BaseView
{
    [SerializeField]
    private GameObject m_VoteBtn;

    [SerializeField]
    private UILabel m_scoreLabel;

    [SerializeField]
    private UILabel m_voteCnt;

    [SerializeField]
    private UILabel m_Content;

    [SerializeField]
    private GameObject[] m_ImgGO;

    [SerializeField]
    private GameObject m_BtnAn;

    [SerializeField]
    private GameObject m_CantVote;

    [SerializeField]
    private List<UISprite> m_Score;

    [SerializeField]
    private UILabel m_ScoreTipLabel;

    [SerializeField]
    private PopupClose m_popClose;

    [SerializeField]
    private GameObject m_voteInfoGo;

    /// <summary>
    /// Once set, this blocks further marking. It is set after one mark click, or at once for a past
    /// season.
    /// </summary>
    private bool isMark = false;

    void Awake()
    {
        for(int i = 0; i < m_ImgGO.Length; i ++)
        {
            m_ImgGO[i].SetActive(false);
        }
        m_CantVote.SetActive(false);
        m_VoteBtn.SetActive(false);
        m_BtnAn.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VIEW_OPEN, this);
        SetScoreTip(false);
        foreach (UISprite img in m_Score)
        {
            UIEventListener.Get(img.gameObject).onClick = new UIEventListener.VoidDelegate(OnMarkClick);
        }
        UIEventListener.Get(m_VoteBtn).onClick = new UIEventListener.VoidDelegate(OnVoteClick);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VIEW_CLOSE);
    }

    public void RefreshView(int score, int vote, int sessonid, int lv, int curSessId, bool haveVoteNum)
    {
        SetVoteNum(vote);// 投票数量
        // The score is stored in thousandths and shown with one decimal, so 3400 becomes "x3.4".
        m_scoreLabel.text = "x" + (score / 1000.0f).ToString("0.0");
        m_Content.text = string.Format(UserMgr.getInstance.languageReader["MUSICPLAY_VOTE_INFO3"], sessonid);
        if (sessonid != curSessId)  // 不是当前赛季
        {
            isMark = true;
            m_CantVote.SetActive(true);
            m_voteInfoGo.SetActive(false);
            // Ranks 1 to 3 select m_ImgGO[0] to m_ImgGO[2]; any other value shows no image.
            if (lv > 0 && lv < 4)
            {
                m_ImgGO[lv - 1].SetActive(true);
            }
        }
        else
        {
            if (!haveVoteNum)   // 没有投票数
            {
                m_BtnAn.SetActive(true);
                m_voteInfoGo.SetActive(true);
                m_VoteBtn.SetActive(false);
            }
            else
            {
                m_BtnAn.SetActive(false);
                m_VoteBtn.SetActive(true);
                m_voteInfoGo.SetActive(true);
            }
        }
        // Every heart starts with the unmarked sprite.
        RefreshScore(0);
    }

    public void SetVoteBtn(bool haveVoteNum)
    {
        m_BtnAn.SetActive(!haveVoteNum);
        m_VoteBtn.SetActive(haveVoteNum);
    }

    private void OnMarkClick(GameObject btn)
    {
        if(isMark)
        {
            return;
        }
        // The mark is the clicked heart's 1-based position; a sprite that is not in m_Score gives
        // 0.
        int mark = m_Score.IndexOf(btn.GetComponent<UISprite>()) + 1;
        RefreshScore(mark);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_MARK_CLICK, mark);
        isMark = true;
    }

    private void RefreshScore(int score)
    {
        for (int i = 0; i < m_Score.Count; i++)
        {
            // Hearts before position score use the first sprite name and the rest use the second,
            // so score 3 marks the first three.
            m_Score[i].spriteName = score > i ? "G_Icon_AiXin01" : "G_Icon_AiXin02";
        }
    }

    private void OnVoteClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VOTE_CLICK);
    }

    public void SetScoreTip(bool isScore)
    {
        m_ScoreTipLabel.text = UserMgr.getInstance.languageReader[isScore ? "MUSICPLAY_TIP_INFO3" : "MUSICPLAY_VOTE_INFO1"];
    }

    public void SetVoteNum(int vote)
    {
        m_voteCnt.text = UserMgr.getInstance.languageReader["MUSICPLAY_VOTE_INFO6"] + vote;
    }
}
