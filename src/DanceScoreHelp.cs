/*
 * Help popup for the target score. It shows the target and saves the "don't show again" toggle
 * that DanceBaseScore checks before opening it.
 */
using MyJSON;
using UnityEngine;
using Utility;

public class DanceScoreHelp : MonoBehaviour
{

    [SerializeField]
    private UILabel m_targetScoreLabel;
    private bool m_isSelect;

    // Use this for initialization
    void Start()
    {
        m_targetScoreLabel.text = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToString();
    }

    void OnSelect(bool select)
    {
        m_isSelect = select;
        // A stored value of 1 stops SetTargetScore from opening the popup in later sessions.
        PlayerPrefs.SetInt("NeedTargetScoreHelp", m_isSelect ? 1 : 0);
    }

    void CloseView()
    {
        PlayerPrefs.SetInt("NeedTargetScoreHelp", m_isSelect ? 1 : 0);

    }
}
