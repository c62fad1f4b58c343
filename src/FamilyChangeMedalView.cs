/*
 * Medal-selection panel: it announces itself on the event bus when it wakes and when it is
 * destroyed, tracks which checkbox is chosen, and sends that choice as a byte index with the
 * change-medal click event.
 */
using UnityEngine;

public class FamilyChangeMedalView : BaseView
{
    [SerializeField]
    private UICheckbox[] m_CheckBox;

    private byte m_SelectIndex = 0;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCHANGEMEDAL_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCHANGEMEDAL_VIEW_CLOSE);
    }

    private void OnCheckBox(bool check)
    {
        if (check)
        {
            for (int i = 0; i < m_CheckBox.Length; i++)
            {
                if (m_CheckBox[i].isChecked)
                {
                    // The index is the last character of the checked box's object name, so a box
                    // whose name ends in 2 yields 2. A name ending in a non-digit makes byte.Parse
                    // throw, and the index stays 0 until some box is checked.
                    m_SelectIndex = byte.Parse(m_CheckBox[i].name.Substring(m_CheckBox[i].name.Length - 1, 1));
                    break;
                }
            }
        }
    }

    private void OnChangeMedalClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCHANGEMEDAL_CLICK, m_SelectIndex);
    }
}
