/*
 * Contribution panel that collects either a tier cost chosen by checkbox or an amount typed into
 * the input, and sends one of them on confirm. The tween-finish handlers set m_Type, which decides
 * at confirm time which amount is sent. The checkbox and input handlers keep the on-screen labels
 * in step with the pending amount.
 */
using UnityEngine;

public class FamilyContributionView : BaseView
{
    [SerializeField]
    private UILabel m_GoldContribut;
    [SerializeField]
    private UILabel m_DiamondContribut;
    [SerializeField]
    private UIInput m_DiamondInput;
    [SerializeField]
    private UICheckbox[] m_GoldCheckBox;

    /// <summary>
    /// m_Type 0 sends the checkbox tier cost and 1 sends the parsed input text; m_Cost stays 0
    /// until a tier box is checked.
    /// </summary>
    private byte m_Type = 0;
    private int m_Cost = 0;

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy so the input stops calling into a destroyed
        // view.
        m_DiamondInput.onInputChanged += OnInpupChanged;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCONTRIBUTION_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_DiamondInput.onInputChanged -= OnInpupChanged;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCONTRIBUTION_VIEW_CLOSE);
    }

    private void OnGoldTweenFinish()
    {
        m_Type = 0;
    }

    private void OnDiamondTweenFinish()
    {
        m_Type = 1;
        m_DiamondContribut.param = m_DiamondInput.text;
    }

    private void OnCheckBox(bool check)
    {
        if (check)
        {
            for (int i = 0; i < m_GoldCheckBox.Length; i++)
            {
                if (m_GoldCheckBox[i].isChecked)
                {
                    // The tier is read from the last character of the box name; indices other than
                    // 0 to 2 leave m_Cost at its previous value.
                    int index = int.Parse(m_GoldCheckBox[i].name.Substring(m_GoldCheckBox[i].name.Length - 1));
                    switch (index)
                    {
                        case 0:
                            m_Cost = 100;
                            break;
                        case 1:
                            m_Cost = 1000;
                            break;
                        case 2:
                            m_Cost = 5000;
                            break;
                    }
                    // The label shows the cost divided by 100, e.g. tier 1 costs 1000 and displays
                    // 10.
                    m_GoldContribut.param = (m_Cost / 100).ToString();
                    break;
                }
            }
        }
    }

    private void OnInpupChanged(string what)
    {
        m_DiamondContribut.param = what;
    }

    private void OnConfirmClick()
    {
        int cost = m_Cost;
        if (m_Type == 1)
        {
            // Uses a local amount so the gold tier cost stays as selected.
            cost = int.Parse(m_DiamondInput.text);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYCONTRIBUTION_CONFIRM_CLICK, m_Type, cost);
    }
}
