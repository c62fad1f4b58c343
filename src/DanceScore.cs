/*
 * Score-mode display that shows the target and current score with a tweened label and progress
 * bar. It highlights when the score is within the global master-zone distance of the target.
 */
using UnityEngine;
using System.Timers;
using MyJSON;

public class DanceScore : DanceBaseScore
{
    private const float targetPercent = 0.79f;
    [SerializeField] UILabel m_targetScoreLabel ;
    [SerializeField] UILabel m_nowProgressLabel ;
    [SerializeField] UILabel m_targetProgressLabel ;
    [SerializeField] UISlider m_scoreSlider;
    [SerializeField] UISprite m_foreground;
    [SerializeField] GameObject m_masterZone;
    [SerializeField] ParticleSystem m_particle;

    protected override void SetTargetScore(object[] args)
    {
        base.SetTargetScore(args);
        UpdateScore(0, string.Empty);
        m_targetScoreLabel.text = m_targetScore.ToString();
        m_targetProgressLabel.text = "/" + m_targetScore.ToString();
    }

    protected override void UpdateScore(int score, string nickName)
    {
        // The sprite switches once the score reaches the target.
        m_foreground.spriteName = score >= m_targetScore ? "jinducheng" : "jindulan";

        // For example, with QTEMasterZone 50, target 1000 and score 960, the distance 40 is within
        // range, so the zone and particles are shown.
        bool isMaterZone = Singleton<GlobalManager>.instance.QTEMasterZone >= Mathf.Abs(m_targetScore - score);

        m_masterZone.SetActive(isMaterZone);
        m_particle.gameObject.SetActive(isMaterZone);

        if (isMaterZone)
        {
            m_particle.Play();
        }

        StartCoroutine(NumberChangeTo(m_nowProgressLabel, score, m_Duration));
        // The bar is full at target/0.79, so reaching the target fills it to 0.79. With a target
        // of 1000, a score of 500 gives about 0.395.
        StartCoroutine(RatioChangeTo(m_scoreSlider, score / (m_targetScore / targetPercent), m_Duration));
    }
}
