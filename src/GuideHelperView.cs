/*
 * Paged guide view built from a draggable panel of child pages with dot tabs and left and right
 * buttons. m_index is the current page. Left and Right step it by one and scroll by one clip
 * width, and a finished drag resyncs it from the centred child. RefreshUI derives every tab sprite
 * and button state from m_index.
 */
using UnityEngine;
using System;

public class GuideHelperView : BaseView
{
    [SerializeField]
    private UIDraggablePanel m_draggablePanel;
    [SerializeField]
    private UICenterOnChild m_CenterOnGrid;
    [SerializeField]
    private GameObject[] m_children;
    [SerializeField]
    private GameObject m_leftButton;
    [SerializeField]
    private GameObject m_rightButton;

    [SerializeField]
    private UISprite[] m_tabs;
    [SerializeField]
    private GameObject m_unselect;
    [SerializeField]
    private GameObject m_select;

    [SerializeField]
    private PopupClose m_Close;

    private int m_index;

    void Awake()
    {
        // The view passes itself with the open event; OnDestroy raises the matching close event.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.GUIDEHELPER_VIEW_OPEN, this);
        m_CenterOnGrid.onFinished += OnDragFinished;
        RefreshUI();        
    }

    private void OnDestroy()
    {
        m_CenterOnGrid.onFinished -= OnDragFinished;
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.GUIDEHELPER_VIEW_CLOSE);
    }

    private void Left()
    {
        --m_index;

        RefreshUI();

        // clipRange.z is the panel's clip width, so each step scrolls exactly one page: Left by
        // plus that width, Right by minus it.
        float moveDis = m_draggablePanel.panel.clipRange.z;
        m_draggablePanel.MoveRelative(new Vector3(moveDis, 0));
    }

    private void Right()
    {
        ++m_index;

        RefreshUI();

        float moveDis = -m_draggablePanel.panel.clipRange.z;
        m_draggablePanel.MoveRelative(new Vector3(moveDis, 0));
    }

    private void OnDragFinished()
    {
        // IndexOf returns -1 when the centred object is not in m_children. Then no tab is lit and
        // the left button is hidden.
        m_index = Array.IndexOf<GameObject>(m_children, m_CenterOnGrid.centeredObject);
        RefreshUI();
    }

    private void RefreshUI()
    {
        for (int i = 0 ; i < m_tabs.Length; ++i)
        {
            m_tabs[i].spriteName = (i == m_index) ? "yuandianliang" : "yuandianan";
        }

        // m_unselect is shown only on the last page.
        m_unselect.SetActive(m_index == m_children.Length - 1);

        m_leftButton.SetActive(m_index > 0);
        m_rightButton.SetActive(m_index < m_children.Length - 1);
    }

    private void Ensure()
    {
        m_select.SetActive(true);
        m_Close.Close();
    }
}
