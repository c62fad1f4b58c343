using UnityEngine;

/// <summary>
/// The glow that circles a button to call for a click (a reward to claim, a new gift): the effect
/// shows and turns while this component is enabled, and hides when it is disabled.
/// </summary>
public class ButtonEftRound : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Effect;

    /// <summary>
    /// Degrees a second, clockwise.
    /// </summary>
    [SerializeField]
    private float m_Speed = 180f;

    void OnEnable()
    {
        if (m_Effect != null)
        {
            m_Effect.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (m_Effect != null)
        {
            m_Effect.SetActive(false);
        }
    }

    void Update()
    {
        if (m_Effect != null)
        {
            m_Effect.transform.Rotate(0f, 0f, -m_Speed * Time.deltaTime);
        }
    }
}
