/*
 * Shows either the score-mode objects or the normal ones, according to the ladder score mode read
 * once in Awake; a later mode change is not picked up.
 */
using UnityEngine;

public class LadderUI : MonoBehaviour
{

    [SerializeField]
    private GameObject[] m_NormalUIs;

    [SerializeField]
    private GameObject[] m_ScoreUIs;

    void Awake()
    {
        bool isScoreMode = DataShortcut.M_LadderData.IsLadderScoreMode;
        for (int i = 0; i < m_ScoreUIs.Length; ++i)
        {
            m_ScoreUIs[i].SetActive(isScoreMode);
        }
        for (int i = 0; i < m_NormalUIs.Length; ++i)
        {
            m_NormalUIs[i].SetActive(!isScoreMode);
        }
    }
}
