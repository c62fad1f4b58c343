using UnityEngine;

/// <summary>
/// A button that cools down after a click: for m_CDTime seconds its UIButton is disabled, then it
/// is enabled again.
/// </summary>
public class UIButtonCD : MonoBehaviour
{
    public float m_CDTime;

    private UIButton m_Button;
    private float m_EndTime;
    private bool m_Cooling;

    public bool isCooling { get { return m_Cooling; } }

    void Awake()
    {
        m_Button = GetComponent<UIButton>();
    }

    void OnClick()
    {
        if (!enabled || m_CDTime <= 0)
        {
            return;
        }
        m_EndTime = Time.time + m_CDTime;
        m_Cooling = true;
        if (m_Button != null)
        {
            m_Button.isEnabled = false;
        }
    }

    void Update()
    {
        if (m_Cooling && Time.time >= m_EndTime)
        {
            m_Cooling = false;
            if (m_Button != null)
            {
                m_Button.isEnabled = true;
            }
        }
    }

    void OnDisable()
    {
        if (m_Cooling && m_Button != null)
        {
            m_Button.isEnabled = true;
        }
        m_Cooling = false;
    }
}
