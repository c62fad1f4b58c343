/*
 * Paged photo wall view that reports its lifecycle and clicks as game events. Enabling announces
 * the view with itself, disabling hides the empty label and announces the close, and an item click
 * sends the clicked data index rather than the cell index.
 */
using System;
using UnityEngine;

public class FriendsPhotoView : PagingView
{
    [SerializeField]
    GameObject m_EmptyLabel;

    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSPHOTO_VIEW_OPEN, this);
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        m_EmptyLabel.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSPHOTO_VIEW_CLOSE);
    }

    protected override void OnItemClick(int cellindex, int index, string msg)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSPHOTO_PHOTO_CLICK, index);
    }

    public void OnResourceHandler(Func<int, int> hander)
    {
        ((UIExtendDataView)m_DataView).OnResourceHandler = hander;
    }

    public void ShowEmptyLabel(bool state)
    {
        m_EmptyLabel.SetActive(state);
    }
}
