/*
 * Splash screen that plays the Animation on its own object at Start and loads the "StateUpdate"
 * level when OnAnimationEnd runs. It raises open and close events for its controller.
 */
using UnityEngine;

public class SplashView : BaseView
{
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SPLASH_VIEW_OPEN, this);
    }

    void Start () 
    {
        PlayAni();
    }

    private void PlayAni()
    {
        gameObject.GetComponent<Animation>().Play();
    }

	void OnAnimationEnd()
    {
        Application.LoadLevel("StateUpdate");
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SPLASH_VIEW_CLOSE);
    }
}
