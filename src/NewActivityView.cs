using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's new-activity pop-up (the dialog that CommunityHallView's m_NewActivity opens): the
/// big images of the new activities, one sprite each.
/// </summary>
public class NewActivityView : BaseView
{
    [SerializeField]
    private UISprite[] m_BigImages;

    private void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWACTIVITY_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWACTIVITY_VIEW_CLOSE);
    }

    /// <summary>
    /// The sprites show the images in order; a sprite without an image is hidden.
    /// </summary>
    public void ShowBigImages(List<string> bigImages)
    {
        for (int i = 0; i < m_BigImages.Length; i++)
        {
            m_BigImages[i].gameObject.SetActive(i < bigImages.Count);
            if (i < bigImages.Count)
            {
                m_BigImages[i].spriteName = bigImages[i];
            }
        }
    }
}
