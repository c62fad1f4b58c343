/*
 * Cycles through server ranking boards without end, showing one board per dictionary entry.
 * StartShow reads the show and effect durations, stops any running cycle and starts a new
 * coroutine. Show fills either the one-player or the couple layout, waits, then hides the board
 * behind an effect before the next entry. Init blanks the rows the current list does not fill, so
 * entries from a longer list do not linger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerRankShowContent : MonoBehaviour
{
    /// <summary>
    /// Rows per board. The one-player arrays use indices 0 to 2, while the couple name and head
    /// arrays use two slots per row, 0 to 5.
    /// </summary>
    const int SHOW_MAX_COUNT = 3;
    [SerializeField]
    UILabel m_Title;
    [SerializeField]
    GameObject m_OneRank;
    [SerializeField]
    GameObject m_CoupleRank;
    [SerializeField]
    UILabel[] m_OnePlayerName;
    [SerializeField]
    UILabel[] m_OneServerName;
    [SerializeField]
    UIPhoto[] m_OneHead;
    [SerializeField]
    UILabel[] m_TwoPlayerName;
    [SerializeField]
    UILabel[] m_TwoServerName;
    [SerializeField]
    UIPhoto[] m_TwoHead;
    [SerializeField]
    GameObject m_Effect;

    WaitForSeconds m_ShowTime;
    WaitForSeconds m_EffectTime;
    Coroutine m_ShowRoutine;
    public void StartShow(Dictionary<ServerRankShowData.RankListType, List<ServerRankShowData.ShowRankInfo>> topDic)
    {
        // The waits are built once per StartShow call and reused on every loop, so changed
        // durations take effect only on the next call.
        m_ShowTime = new WaitForSeconds(Singleton<GlobalManager>.instance.M_ServerRankShowTime);
        m_EffectTime = new WaitForSeconds(Singleton<GlobalManager>.instance.M_ServerRankEffectTime);
        if (m_ShowRoutine != null)
        {
            StopCoroutine(m_ShowRoutine);
            // Turning the effect off covers an old coroutine that was stopped during its effect
            // wait.
            m_Effect.SetActive(false);
        }
        m_ShowRoutine = StartCoroutine(Show(topDic));
    }

    IEnumerator Show(Dictionary<ServerRankShowData.RankListType, List<ServerRankShowData.ShowRankInfo>> topDic)
    {
        //第一遍顺序播完 再循环播 
        while (true)
        {
            foreach (var info in topDic)
            {
                // The title key is the list type's name in upper case plus _RANK_NAME; for
                // example, Couple gives COUPLE_RANK_NAME.
                m_Title.text = UserMgr.getInstance.languageReader[info.Key.ToString().ToUpper() + "_RANK_NAME"];
                // Couple and wedding boards show two players per row, and every other type shows
                // one.
                if (info.Key == ServerRankShowData.RankListType.Couple || info.Key == ServerRankShowData.RankListType.Wedding)
                {
                    Init(false, info.Value.Count);
                    for (int i = 0; i < info.Value.Count; i++)
                    {
                        // Row i of a couple board uses name and head slots 2i and 2i+1, so row 1
                        // uses slots 2 and 3. Server names keep one slot per row.
                        m_TwoPlayerName[2 * i].text = info.Value[i].M_PlayerName1;
                        m_TwoPlayerName[2 * i + 1].text = info.Value[i].M_PlayerName2;
                        m_TwoServerName[i].text = Singleton<ServerManager>.instance.GetServerNameByGSCode(info.Value[i].M_GSCode);
                        m_TwoHead[2 * i].textureNameEx = info.Value[i].Head1;
                        m_TwoHead[2 * i + 1].textureNameEx = info.Value[i].Head2;
                        // Only the first head's parent is checked, because Init hides the two
                        // parents of a row together and this shows them together.
                        if (!m_TwoHead[2 * i].transform.parent.gameObject.activeInHierarchy)
                        {
                            m_TwoHead[2 * i].transform.parent.gameObject.SetActive(true);
                            m_TwoHead[2 * i + 1].transform.parent.gameObject.SetActive(true);
                        }

                    }
                    m_OneRank.SetActive(false);
                    m_CoupleRank.SetActive(true);
                }
                else
                {
                    Init(true, info.Value.Count);
                    for (int i = 0; i < info.Value.Count; i++)
                    {
                        m_OnePlayerName[i].text = info.Value[i].M_PlayerName1;
                        m_OneServerName[i].text = Singleton<ServerManager>.instance.GetServerNameByGSCode(info.Value[i].M_GSCode);
                        m_OneHead[i].textureNameEx = info.Value[i].Head1;
                        if (!m_OneHead[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            m_OneHead[i].transform.parent.gameObject.SetActive(true);
                        }
                    }
                    m_OneRank.SetActive(true);
                    m_CoupleRank.SetActive(false);
                }
                //展示时间
                yield return m_ShowTime;
                //播放特效
                m_Effect.SetActive(true);
                // Both layouts are hidden and the title is cleared while the effect plays; the
                // next entry is then drawn over a blank board.
                m_OneRank.SetActive(false);
                m_CoupleRank.SetActive(false);
                m_Title.text = string.Empty;
                yield return m_EffectTime;
                m_Effect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Blanks rows from SHOW_MAX_COUNT-1 down to dataCount. For example, dataCount 1 clears rows 2
    /// and 1, and dataCount 0 clears all three.
    /// </summary>
    void Init(bool isOneHead, int dataCount)
    {
        if (isOneHead)
        {
            for (int i = SHOW_MAX_COUNT - 1; i >= dataCount; i--)
            {
                m_OnePlayerName[i].text = string.Empty;
                m_OneServerName[i].text = string.Empty;
                m_OneHead[i].transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = SHOW_MAX_COUNT - 1; i >= dataCount; i--)
            {
                m_TwoPlayerName[2 * i].text = string.Empty;
                m_TwoPlayerName[2 * i + 1].text = string.Empty;
                m_TwoServerName[i].text = string.Empty;
                m_TwoHead[2 * i].transform.parent.gameObject.SetActive(false);
                m_TwoHead[2 * i + 1].transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
