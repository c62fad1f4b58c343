using UnityEngine;

/// <summary>
/// The shop's multi-selection filter: checkboxes for quality (six), membership level (three) and
/// recommendation (new, hot), and a confirm button. Each box reports its index and state; the
/// confirm applies the filter.
/// </summary>
public class ShopFilterMultiSelectionView : BaseView
{
    [SerializeField]
    private UICheckbox[] m_QualityBoxes = new UICheckbox[0];
    [SerializeField]
    private UICheckbox[] m_MemberBoxes = new UICheckbox[0];
    [SerializeField]
    private UICheckbox[] m_RecommondBoxes = new UICheckbox[0];
    [SerializeField]
    private UIEventListener m_BtnConfirm;

    void OnEnable()
    {
        // Quality boxes report 0 to 5, member boxes 1 to 3, recommendation boxes 1 (new) and 2.
        Bind(m_QualityBoxes, GameEvent.SHOP_PRODUCTQUALITY_CLICK, 0);
        Bind(m_MemberBoxes, GameEvent.SHOP_PRODUCTMEMBER_CLICK, 1);
        Bind(m_RecommondBoxes, GameEvent.SHOP_PRODUCTRECOMMOND_CLICK, 1);
        if (m_BtnConfirm != null)
        {
            m_BtnConfirm.onClick = OnConfirmClick;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_CLOSE);
    }

    private void Bind(UICheckbox[] boxes, GameEvent gameEvent, int firstIndex)
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            int index = firstIndex + i;
            boxes[i].onStateChange = state =>
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, index, state);
        }
    }

    private void OnConfirmClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    /// <summary>
    /// Checks every box again (nothing filtered out), each reporting its state.
    /// </summary>
    public void ResetView()
    {
        Check(m_QualityBoxes);
        Check(m_MemberBoxes);
        Check(m_RecommondBoxes);
    }

    private void Check(UICheckbox[] boxes)
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].isChecked = true;
        }
    }
}
