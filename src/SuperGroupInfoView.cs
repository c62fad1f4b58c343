/*
 * Presents the super group member list and its popups: a per-row manager menu, a title change box
 * and an apply panel. It raises SUPERGROUPINFO_VIEW_OPEN in Awake and SUPERGROUPINFO_VIEW_CLOSE in
 * OnDestroy. Each button press becomes a GameEventControl event carrying the selected row from
 * m_DataView, and the controller handles the requests and confirmations. The manager menu and the
 * title box are added to PopupMask while open and removed on close, and m_BManagerClick tracks the
 * open menu so Update can close it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperGroupInfoView : BaseView
{
    [SerializeField]
    private UIDataView m_DataView;

    [SerializeField]
    private GameObject m_GroupApply;

    [SerializeField]
    private Transform m_Manager;

    [SerializeField]
    private GameObject m_ChangeAppell;
    [SerializeField]
    private UIInput m_IptChangeAppellation;
    [SerializeField]
    private UILabel m_OldAppell;

    [SerializeField]
    private UIChangeButton m_MoveUp;
    [SerializeField]
    private UIChangeButton m_MoveDown;
    [SerializeField]
    private UIChangeButton m_Transfer;
    [SerializeField]
    private UIChangeButton m_Remove;

    [SerializeField]
    private UISprite m_RedDot;

    /// <summary>
    /// True while the manager menu is open; Update reads it to close the menu when PopupMask
    /// reports a selection.
    /// </summary>
    bool m_BManagerClick = false;

    void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_VIEW_OPEN, this);
        // This subscription is paired with the removal in OnDestroy.
        m_DataView.ItemClicked += OnItemClicked;
    }

    void Update()
    {
        if (m_BManagerClick && PopupMask.selected)
        {
            OnManagerClose();
        }
    }

    void OnDestroy()
    {
        m_DataView.ItemClicked -= OnItemClicked;
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_VIEW_CLOSE);
    }

    public void InitDataView(SuperGroupUserInfoColletion infoData)
    {
        m_DataView.DataCollection = infoData;
    }

    private void OnItemClicked(int cellIndex, int dataIndex, string message)
    {
        // Only cells that send ManagerClick open the manager menu; other messages are ignored.
        if(message == "ManagerClick")
        {
            OnManagerOpen(dataIndex);
        }
    }

    private void OnApplyOpen()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_APPLY_LIST_CLICK);
    }

    public void ShowApplyActive()
    {
        SetGameObjectActive(m_GroupApply, true);
    }

    private void OnApplyClose()
    {
        SetGameObjectActive(m_GroupApply, false);
    }

    private void OnManagerOpen(int dataIndex)
    {
        m_BManagerClick = true;
        m_Manager.gameObject.SetActive(true);
        // Only the vertical position follows the clicked row; x and z stay where the menu already
        // was.
        m_Manager.transform.position = new Vector3(m_Manager.transform.position.x, m_DataView[dataIndex].position.y, m_Manager.transform.position.z);
        PopupMask.instance.Add(m_Manager);

        // Row 0 has every action disabled, row 1 cannot move up, and row
        // M_SuperGroupMemberMaxCount - 1 cannot move down. With a maximum of 10, row 9 can move
        // up, transfer and remove. The row 1 check comes first, so with a maximum of 2, row 1
        // keeps move down enabled.
        if (dataIndex == 0)
        {
            m_MoveUp.isEnabled = false;
            m_MoveDown.isEnabled = false;
            m_Transfer.isEnabled = false;
            m_Remove.isEnabled = false;
        }
        else if (dataIndex == 1)
        {
            m_MoveUp.isEnabled = false;
            m_MoveDown.isEnabled = true;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
        else if (dataIndex == Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount - 1)
        {
            m_MoveUp.isEnabled = true;
            m_MoveDown.isEnabled = false;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
        else
        {
            m_MoveUp.isEnabled = true;
            m_MoveDown.isEnabled = true;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
    }

    private void OnManagerClose()
    {
        m_BManagerClick = false;
        PopupMask.instance.Remove(m_Manager);
        m_Manager.gameObject.SetActive(false);
    }

    private void OnExistClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_EXIST_CLICK);
    }

    private void OnRemoveClick()
    {
        // SelectIndex is the row index, which the controller maps to a user index; the menu closes
        // right after the event.
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_REMOVE_CLICK, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnTransferClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_TRANSFER_CLICK, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnMoveUpClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, MoveType.Up, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnMoveDownClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, MoveType.Down, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OpenChangeAppell()
    {
        OnManagerClose();
        m_ChangeAppell.SetActive(true);
        // The input is reset to its default text, which OnChangeAppell treats as no entry.
        m_IptChangeAppellation.text = m_IptChangeAppellation.DefaultText;
        PopupMask.instance.Add(m_ChangeAppell.transform);
        string str = DataShortcut.M_SuperGroupData.GetAppellation(m_DataView.SelectIndex);
        // Shows a fallback from the language table when the row has no title yet.
        if(string.IsNullOrEmpty(str))
        {
            str = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE1];
        }
        m_OldAppell.text = str;
    }

    private void OnChangeAppell()
    {
        string str = m_IptChangeAppellation.text;
        if(str == m_IptChangeAppellation.DefaultText)
        {
            // Text equal to the default counts as no entry, so an empty title is sent.
            str = string.Empty;
        }
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_CHANGE_TITLE_CLICK, m_DataView.SelectIndex, str);
        CloseChangeAppell();
    }

    private void CloseChangeAppell()
    {
        PopupMask.instance.Remove(m_ChangeAppell.transform);
        m_ChangeAppell.SetActive(false);
    }

    public void OnGroupInfoClose()
    {
        // The view is taken off PopupMask before DestroyImmediate; destruction runs OnDestroy,
        // which unsubscribes and raises the close event.
        PopupMask.instance.Remove(TransCache);
        DestroyImmediate(this.gameObject);
    }

    public void RefreshRedDot(bool show)
    {
        // The dot is hidden by setting alpha to 0 rather than by deactivating it, so its object
        // stays active.
        m_RedDot.alpha = show ? 1 : 0;
    }
}
