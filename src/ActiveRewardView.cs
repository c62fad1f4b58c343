/*
 * Shows the reward shop screen: a 3D role preview, a season list and a "not enough coins" panel.
 * User input becomes GameEvent triggers for a controller to handle. Enabling and disabling
 * subscribe and unsubscribe the handlers and raise the open and close events. The role is kept
 * between openings and only destroyed with the view.
 */
using System;
using UnityEngine;

public class ActiveRewardView : BaseView
{
    [SerializeField]
    private RenderShow m_RenderShowRole;

    [SerializeField]
    private UIDataView m_DataViewSeasonList;

    [SerializeField]
    private RoleShowRule m_ShowRule;

    [SerializeField]
    private GameObject m_PanelActiveCoinNotEnough;
    [SerializeField]
    private UIEventListener m_ButtonCloseNotEnough;

    private RoleGroup m_RoleGroup;

    /// <summary>
    /// The open event passes this view as its argument. Click handlers are attached here and
    /// removed in OnDisable, so they are never attached twice.
    /// </summary>
    void OnEnable()
    {
        m_ButtonCloseNotEnough.onClick += OnClosePanelNotEnough;

        m_DataViewSeasonList.ItemClicked += OnCellExchangeClick;
        GameEventControl.instance.TriggerEvent(GameEvent.ACTIVEREWARD_VIEW_OPEN, this);
        if (m_RoleGroup != null)
        {
            m_RoleGroup.transform.position = Vector3.zero;
        }
    }
    void OnDisable()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ACTIVEREWARD_VIEW_CLOSE);

        m_DataViewSeasonList.ItemClicked -= OnCellExchangeClick;
        if (m_RoleGroup != null)
        {
            // Hides the role by moving it far off instead of deleting it. OnEnable moves it back
            // to the origin, and OnDestroy frees it.
            m_RoleGroup.transform.position = new Vector3(999, 999, 999);
        }

        m_ButtonCloseNotEnough.onClick -= OnClosePanelNotEnough;
    }

    /// <summary>
    /// Turning the list component off and on again makes Unity run its OnDisable and OnEnable
    /// callbacks.
    /// </summary>
    public void RestView()
    {
        m_DataViewSeasonList.enabled = false;
        m_DataViewSeasonList.enabled = true;
    }

    void OnDestroy()
    {
        if (m_RoleGroup != null)
        {
            RoleFactory.instance.DeleteRole(m_RoleGroup);
        }
    }

    /// <summary>
    /// Deletes the current role before building a new one. With a null roleInfo, no new role is
    /// created.
    /// </summary>
    public void CreatRole(RoleInfo roleInfo)
    {
        RoleFactory.instance.DeleteRole(m_RoleGroup);
        if (roleInfo != null)
        {
            m_RoleGroup = RoleFactory.instance.CreateRole(roleInfo, true,m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShowRole, null);
            m_RoleGroup.AllowScale();
        }
    }
    public bool IsRoleEquipedWith(int itemCode)
    {
        return m_RoleGroup.IsEquip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, itemCode);
    }
    public void RefreshRoleAvatar(AvatarInfo aInfo)
    {
        if (m_RoleGroup != null)
        {
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, aInfo);
        }
    }

    /// <summary>
    /// An empty collection is ignored, so the list keeps whatever it showed before.
    /// </summary>
    public void SetListDataCollection(IDataCollection dataCollection)
    {
        if (dataCollection.count > 0)
        {
            m_DataViewSeasonList.DataCollection = dataCollection;
        }
    }

    public void SetPanelActiveCoinNotEnoughActive(bool active)
    {
        SetGameObjectActive(m_PanelActiveCoinNotEnough, active);
    }
    private void OnClosePanelNotEnough(GameObject obj)
    {
        SetPanelActiveCoinNotEnoughActive(false);
    }

     /// <summary>
     /// A message starting with "Cell" is a click on a cell background, and its fifth character is
     /// the slot digit, so "Cell3" sends slot 3. Any other message must parse as a whole int and is
     /// sent as an exchange click.
     /// </summary>
     void OnCellExchangeClick(int cellIndex, int dataIndex, string buttonMessage)
     {
         if (buttonMessage.StartsWith("Cell"))
         {
             GameEventControl.instance.TriggerEvent(GameEvent.ACTIVEREWARD_CELLBG_CLICK, dataIndex, int.Parse(buttonMessage.Substring(4, 1)));
         }
         else
         {
             GameEventControl.instance.TriggerEvent(GameEvent.ACTIVEREWARD_CELLEXCHANGE_CLICK, dataIndex, int.Parse(buttonMessage));
         }
     }
}
