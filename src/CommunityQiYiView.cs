/*
 * Plays a scale tween when an adventure starts and accepts a click to close only after one second
 * has passed, tracked by m_isFinish. It registers itself with its controller on Awake and signals
 * close when destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 小窝，奇遇 View
/// </summary>
public class CommunityQiYiView : BaseView
{
    [UnityEngine.SerializeField]
    private TweenScale m_tween;

    private bool m_isFinish = false;

    #region Unity Callback

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>
        .instance.TriggerEvent(GameEvent.COMMUNITYQIYI_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>
        .instance.TriggerEvent(GameEvent.COMMUNITYQIYI_VIEW_CLOSE);
    }
    #endregion

    public void startAdventure()
    {
        m_tween.Reset();
        m_tween.Play(true);
        // Cleared on every start, so clicks during the new tween are ignored until startWait sets
        // the flag again.
        m_isFinish = false;

        StartCoroutine(startWait());
    }

    IEnumerator startWait()
    {
        yield return new WaitForSeconds(1.0f);
        m_isFinish = true;
    }

    private void onClickItem()
    {
        if (m_isFinish)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>
            .instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ADVENTURE_CLOSE);
        }
       
    }

}
