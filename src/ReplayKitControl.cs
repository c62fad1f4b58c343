/*
 * Drives the screen-recording button view through game events. The create, open and close events
 * bind and release the view that this class reaches as acn, and a separately registered listen
 * event switches the button between its recording and idle looks. When the view is initialised,
 * its game object is deactivated, so the button stays hidden until something activates it again.
 * The menu-click, state-change and offline-confirm handlers are registered but have empty bodies.
 */
using UnityEngine;

/// <summary>
/// 录屏控制器
/// </summary>
public class ReplayKitControl : BaseViewControl<ReplayKitView>
{
    public ReplayKitControl()
    { }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.REPLAYKIT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.REPLAYKIT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.REPLAYKIT_VIEW_CLOSE);
        
        AddSingleViewEvent(GameEvent.REPLAYKIT_MENU_CLICK, RePlayKitMenuClick);
        AddSingleViewEvent(GameEvent.REPLAYKIT_STATE_CHANGE, OnRePlayKitChange);
        AddSingleViewEvent(GameEvent.OFFLINE_CONFIRM, OnOfflineConfirm);
        AddCustomerEvent(GameEvent.REPLAYKIT_LISTEN, OnRePlayKitListen);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Passing false deactivates the view's game object, which hides the record button
            // right after it is bound.
            acn.SetRePlayKitMenuState(false);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ReplayKit View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    protected void RePlayKitMenuClick(params object[] objs)
    {
    }

    protected void OnOfflineConfirm(params object[] objs)
    {
    }

    private void OnRePlayKitChange(params object[] objs)
    {
    }

    private void OnRePlayKitListen(params object[] objs)
    {
        // objs[0] must be a string: a non-string argument throws on the cast, and a null one
        // throws at Equals once acn is set.
        string state = (string)objs[0];
        if (acn == null)
        {
            return;
        }
        // Any state other than "start" or "stop" leaves the button sprite unchanged.
        if (state.Equals("start"))
        {
            // Unlike the other handlers this is a customer event, so it may arrive while the view
            // is not open; acn is checked above.
            acn.UpdateUI(true);
        } else if(state.Equals("stop"))
        {
            acn.UpdateUI(false);
        }
    }
}
