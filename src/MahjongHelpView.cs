/*
 * Help window with tabs: each checkbox in m_tabs is paired by index with a content object in
 * m_contents, and when a tab turns on, every tab's content is shown or hidden to match its checked
 * state and the drag panel is reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牌桌帮助界面
/// </summary>
public class MahjongHelpView : BaseView
{
    [SerializeField] private UICheckbox[] m_tabs;
    [SerializeField] private GameObject[] m_contents;
    [SerializeField] private UIDraggablePanel m_DragPanel;

    private Dictionary<UICheckbox, GameObject> m_dic = new Dictionary<UICheckbox, GameObject>();

	private void Awake()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGHELP_VIEW_OPEN, this);
		Init();	
	}

	private void OnDestroy()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGHELP_VIEW_CLOSE);
    }

    private void Init()
    {
        for (int i = 0; i < m_tabs.Length; i++)
		{
			m_tabs[i].onStateChange += OnStateChange;
			// Tabs past the end of m_contents get the handler but no content entry.
			if (i < m_contents.Length)
				m_dic.Add(m_tabs[i], m_contents[i]);
		}
	}

	private void OnStateChange(bool state)
	{
        // Only a tab turning on triggers a refresh; the turn-off event of the other tab is
        // ignored.
        if (!state) return;
        foreach (var item in m_tabs)
        {
            m_dic[item].SetActive(item.isChecked);
            m_DragPanel.ResetPosition();
        }
    }
}
