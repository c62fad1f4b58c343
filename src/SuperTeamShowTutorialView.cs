/*
 * Shows one tutorial page at a time and sends page-button clicks as events; the control decides
 * the page and calls RefreshView.
 */
using UnityEngine;

public class SuperTeamShowTutorialView : BaseView
{
    [SerializeField]
    private GameObject[] m_Textures;

    [SerializeField]
    private UICheckbox[] m_PageShow;

    [SerializeField]
    private GameObject m_LeftBtn;
    [SerializeField]
    private GameObject m_RightBtn;

    void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CLOSE);
    }

    public void RefreshView(byte page)
    {
        // Example with three pages: page 0 hides the left button, page 2 hides the right one, and
        // page 1 shows both; the length of m_PageShow sets the last page.
        m_LeftBtn.SetActive(page > 0);
        m_RightBtn.SetActive(page < m_PageShow.Length - 1);
        for (int i = 0; i < m_Textures.Length; i++)
        {
            m_Textures[i].SetActive(page == i);
        }
        m_PageShow[page].SetState(true);
    }

    void OnLeftClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_PAGE_BTN_CLICK,false);
    }

    void OnRightClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_PAGE_BTN_CLICK,true);
    }
}
