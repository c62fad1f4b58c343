/*
 * Unity component for the record button. Awake and OnDestroy announce the view's creation and
 * removal on the game event bus, and a click is forwarded as a menu-click event. The controller
 * hides or shows the whole object and swaps the button sprite to reflect the recording state.
 */
using UnityEngine;

/// <summary>
/// 录屏界面
/// </summary>
public class ReplayKitView : BaseView
{
    [SerializeField]
    private UISprite m_BtnSprite;
    
    private void Awake()
    {
        // Passes itself as the event argument, so the open handler receives this instance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPLAYKIT_VIEW_OPEN, this);
    }
    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPLAYKIT_VIEW_CLOSE);
    }

    public void OnRePlayKitClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPLAYKIT_MENU_CLICK);
    }

    public void SetRePlayKitMenuState(bool isOn)
    {
        transform.gameObject.SetActive(isOn);
    }

    public void UpdateUI(bool isRecording)
    {
        if (isRecording)
        {
            m_BtnSprite.spriteName = "bt_luzhi02";
        } else
        {
            m_BtnSprite.spriteName = "bt_luzhi";
        }
    }
}
