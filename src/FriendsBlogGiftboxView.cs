/*
 * Shows the gift grid and reports its own lifecycle. Awake fires the open event, passing the view
 * itself, and OnDestroy fires the close event. RefreshItems rebuilds the grid from a list of
 * indexes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交友礼物盒子礼物集合
/// </summary>
public class FriendsBlogGiftboxView : BaseView
{
    #region UnityEditor members
    [SerializeField]
    private UIResourceGrid m_FriendsGiftBoxGrid;
    [SerializeField]
    private GridIntContents m_FriendsGridBoxIntItem;
    #endregion UnityEditor members

    public FriendsBlogGiftboxView()
    {
    }

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGGIFTBOX_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGGIFTBOX_VIEW_CLOSE);
    }

    public void RefreshItems(List<int> items)
    {
        // The grid is reset first and its count is set last, once the new index list is in place.
        m_FriendsGridBoxIntItem.resourceGrid.Reset();
        m_FriendsGridBoxIntItem.intContents = items;
        m_FriendsGridBoxIntItem.resourceGrid.refreshCount = items.Count;
    }
}
