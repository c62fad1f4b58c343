/*
 * Unity view for the member management panel: it announces its own lifetime through game events,
 * forwards row button clicks as events carrying the row's data index, and shows what its
 * controller pushes in. Awake subscribes to the data view's clicks and raises the open event with
 * the view itself as payload; OnDestroy removes the subscription and raises the close event. The
 * two handler changes must stay paired so a destroyed view leaves no handler on the data view.
 */
using UnityEngine;
using System;

public class MyFamilyManagerView : BaseView
{
    #region Enum
    #endregion

    #region Info
    [SerializeField]
    private UIDataView m_DataView;
    [SerializeField]
    private UILabel m_MemberCount;
    [SerializeField]
    private UILabel m_GoldCash;
    [SerializeField]
    private UILabel m_DiamondCash;
    #endregion

    #region Method

    private void Awake()
    {
        m_DataView.ItemClicked += OnItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_VIEW_OPEN, this);
    }
	private void OnDestroy()
	{
        m_DataView.ItemClicked -= OnItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_VIEW_CLOSE);
    }
	private void OnItemClick(int cellIndex, int dataIndex, string message)
    {
        // The message string names the row's button; any string outside the five cases is ignored,
        // and cellIndex is not forwarded.
        switch (message)
        {
            case "Promote":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_PROMOTE_CLICK, dataIndex);
                break;
            case "Demote":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_DEMOTE_CLICK, dataIndex);
                break;
            case "Kick":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_KICK_CLICK, dataIndex);
                break;
            case "Transfer":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_TRANSFER_CLICK, dataIndex);
                break;
            case "TransferCancel":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MYFAMILYMANAGER_TRANSFER_CANCEL_CLICK, dataIndex);
                break;
        }
    }
    public void OnRefreshDataView(FamilyUserColletion userColletion)
    {
        // Assigning a new collection replaces whatever the data view was showing.
        m_DataView.DataCollection = userColletion;
    }
    public void OnRefreshMemberCount(string memberCount)
    {
        m_MemberCount.text = memberCount;
    }
    public void OnRefreshMoney(userProperty property,int value)
    {
        // Only GCash and MCash have labels; any other property leaves the panel unchanged.
        switch (property)
        {
            case userProperty.GCash:
                m_GoldCash.text = value.ToString();
                break;
            case userProperty.MCash:
                m_DiamondCash.text = value.ToString();
                break;
        }
    }
    #endregion
}
