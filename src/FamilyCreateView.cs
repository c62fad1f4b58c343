/*
 * Create-family panel that shows the cost the control supplies and records the chosen icon from
 * its checkboxes. On the create click it sends the typed name with that icon index, and
 * FamilyCreateControl validates the name.
 */
using UnityEngine;

public class FamilyCreateView : BaseView
{
    [SerializeField]
    private UIInput m_Input;
    [SerializeField]
    private UILabel m_Cost;
    [SerializeField]
    private UICheckbox[] m_CheckBox;

    private byte m_SelectIndex = 0;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCREATE_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCREATE_VIEW_CLOSE);
    }

    public void OnRefreshValue(int cost)
    {
        m_Cost.text = cost.ToString();
    }

    private void OnCheckBox(bool check)
    {
        if (check)
        {
            for (int i = 0; i < m_CheckBox.Length; i++)
            {
                if (m_CheckBox[i].isChecked)
                {
                    // The icon index is the last character of the checked box's name, so it must
                    // end in a digit; it stays 0 until a box is checked.
                    m_SelectIndex = byte.Parse(m_CheckBox[i].name.Substring(m_CheckBox[i].name.Length - 1, 1));
                    break;
                }
            }
        }
    }

    private void OnCreateClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCREATE_CLICK, m_Input.text, m_SelectIndex);
    }
}
