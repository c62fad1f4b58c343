/*
 * Base controllers that subscribe handlers to GameEventControl and remember them so they can be
 * unsubscribed later. BaseControl's Init runs OnInit and then AddEvent, and Update reaches
 * OnUpdate only while SetActive(true) is in effect. BaseViewControl adds handlers bound to a view:
 * they are registered when the open event delivers the view and removed when the close event
 * fires, after which Reset runs.
 */
using System.Collections.Generic;

public abstract class  BaseControl {
    protected abstract void AddEvent();
    protected abstract void OnUpdate();
    protected abstract void OnInit();
    public abstract void Reset();

    protected Dictionary<GameEvent, EventHandler> m_CustomerEventDic = new Dictionary<GameEvent, EventHandler>();//其他的事件

    private bool m_bIsActive = false;
    public void Update() {
        if (m_bIsActive) {
            OnUpdate();
        }
    }

    protected void SetActive(bool value) {
        m_bIsActive = value;
    }
    protected bool IsActive() {
        return m_bIsActive;
    }

    public void Init() {
        OnInit();
        AddEvent();
    }
    /// <summary>
    /// An event can be recorded only once; a repeat throws from Dictionary.Add after
    /// GameEventControl has already received the handler.
    /// </summary>
    protected void AddCustomerEvent(GameEvent gameEvent, EventHandler handler) {
        GameEventControl.instance.AddEventHandler(gameEvent, handler);
        m_CustomerEventDic.Add(gameEvent, handler);
    }
    public virtual void ClearEvents() {
        foreach (KeyValuePair<GameEvent, EventHandler> item in m_CustomerEventDic) {
            GameEventControl.instance.RemoveEventHandler(item.Key, item.Value);
        }
        m_CustomerEventDic.Clear();
    }

}

public abstract class BaseViewControl<T> : BaseControl where T : BaseView {
    protected T acn = null;
    protected abstract void OnInitView(params object[] objs);
    protected Dictionary<GameEvent, EventHandler> m_ViewEventDic = new Dictionary<GameEvent, EventHandler>();//绑定View上的事件

    protected void AddCreateViewEvent(GameEvent value) {
        AddCustomerEvent(value, CreateView);
    }
    protected void AddOpenViewEvent(GameEvent value) {
        AddCustomerEvent(value, InitView);
    }
    protected void AddCloseViewEvent(GameEvent value) {
        AddCustomerEvent(value, CloseView);
    }
    protected virtual void OnCreateView(params object[] objs) { }
    private void CreateView(params object[] objs) {
        OnCreateView(objs);
    }
    private void InitView(params object[] objs) {
        // objs[0] must be the view; if it is not a T, acn becomes null.
        acn = objs[0] as T;
        foreach (KeyValuePair<GameEvent, EventHandler> item in m_ViewEventDic) {
            GameEventControl.instance.AddEventHandler(item.Key, item.Value);
        }
        OnInitView(objs);
    }
    private void CloseView(params object[] objs) {
        foreach (KeyValuePair<GameEvent, EventHandler> item in m_ViewEventDic) {
            GameEventControl.instance.RemoveEventHandler(item.Key, item.Value);
        }
        // Reset is the abstract hook each subclass uses to clear its state when its view closes.
        Reset();
    }

    /// <summary>
    /// Only recorded here; the handler is subscribed later, when the open event fires.
    /// </summary>
    protected void AddSingleViewEvent(GameEvent gameEvent, EventHandler handler) {
        m_ViewEventDic.Add(gameEvent, handler);
    }
    /// <summary>
    /// Unsubscribes both sets and empties them, so a later open event re-adds no view handlers.
    /// </summary>
    public override void ClearEvents() {
        base.ClearEvents();
        foreach (KeyValuePair<GameEvent, EventHandler> item in m_ViewEventDic) {
            GameEventControl.instance.RemoveEventHandler(item.Key, item.Value);
        }
        m_ViewEventDic.Clear();
    }

}
