/*
 * Plays a curtain animation once when the SUPERGROUP_MUBU_PLAY game event fires, then closes its
 * popup and announces completion. Awake disables every child tweener and subscribes to the event.
 * Play starts all of them, and the m_isPlay flag makes later events do nothing because it is never
 * cleared. When the serialized end tweener finishes, the popup closes and
 * SUPERGROUP_CURTAINANIM_FINISH is raised. OnDestroy removes both handlers.
 */
using UnityEngine;

public class CurtainAnimView : BaseView {

    [SerializeField]
    private UITweener m_TweenerEnd;

    [SerializeField] 
    private PopupClose m_PopupClose;

    UITweener[] m_tweens;

    bool m_isPlay;

    // Use this for initialization
    void Awake () {
        m_TweenerEnd.onFinished += OnFinishedTweener;

        m_tweens = GetComponentsInChildren<UITweener>();

        m_isPlay = false;

        foreach (UITweener t in m_tweens)
            t.enabled = false;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.SUPERGROUP_MUBU_PLAY, Play);
	}

    void Play(params object[] objs)
    {
        if (m_isPlay)
            return;

        m_isPlay = true;

        foreach (UITweener t in m_tweens)
            t.Play(true);
    }
	
    void OnDestroy()
    {
        m_TweenerEnd.onFinished -= OnFinishedTweener;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.SUPERGROUP_MUBU_PLAY, Play);
    }

    void OnFinishedTweener(UITweener tween)
    {
        //结束界面
        m_PopupClose.Close();


        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_CURTAINANIM_FINISH);
    }
}
