/*
 * Event hub for a scene: the last instance to run Awake becomes the static instance, and handlers
 * are kept per key of type T2 in a dictionary owned by that instance. Callers add and remove
 * EventHandler delegates under a key. TriggerEvent converts the flag to T2, calls the
 * OnEventTrigger hook, and then invokes the combined delegate for that key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// T1 is the derived hub type itself, so instance returns it without a cast.
/// </summary>
public class EventControl<T1, T2> : MonoBehaviour where T1 : EventControl<T1, T2>
{
    private static T1 _instance;
    private Dictionary<T2, EventHandler> _eventHandlers = new Dictionary<T2, EventHandler>();

    public static T1 instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Subclasses hook into start-up through OnAwake, because Awake is what sets the instance.
    /// </summary>
    void Awake()
    {
        _instance = this as T1;
        OnAwake();
    }

    public virtual void OnAwake()
    { }


    /// <summary>
    /// 增加委托
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="eventHandler"></param>
    /// <returns></returns>
    public void AddEventHanlder(object flag, EventHandler eventHandler)
    {
        // A flag not already of type T2 is converted with Enum.ToObject for an enum key, or with
        // Convert.ChangeType otherwise, so an enum key can be sent as its number; a value that can't convert throws.
        T2 type = flag is T2 ? (T2)flag : typeof(T2).IsEnum ? (T2)System.Enum.ToObject(typeof(T2), flag) : (T2)System.Convert.ChangeType(flag, typeof(T2));
        // A handler already in the key's invocation list is not added again, so each handler runs
        // once per trigger.
        if (_eventHandlers.ContainsKey(type))
        {
            var eventHandlers = _eventHandlers[type].GetInvocationList();
            if (!eventHandlers.Contains(eventHandler))
            {
                _eventHandlers[type] = (EventHandler)System.Delegate.Combine(_eventHandlers[type], eventHandler);
            }
        }
        else
        {
            _eventHandlers.Add(type, eventHandler);
        }
    }
    /// <summary>
    /// 移除委托
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="eventHandler"></param>
    /// <returns></returns>
    public void RemoveEventHandler(object flag, EventHandler eventHandler)
    {
        T2 type = flag is T2 ? (T2)flag : typeof(T2).IsEnum ? (T2)System.Enum.ToObject(typeof(T2), flag) : (T2)System.Convert.ChangeType(flag, typeof(T2));
        if (_eventHandlers.ContainsKey(type))
        {
            var eventHandlers = _eventHandlers[type].GetInvocationList();
            if (eventHandlers.Contains(eventHandler))
            {
                _eventHandlers[type] = (EventHandler)System.Delegate.Remove(_eventHandlers[type], eventHandler);
                // Delegate.Remove returns null once the last handler is gone, and the key is then
                // dropped.
                if (_eventHandlers[type] == null || eventHandlers.Length == 0)
                {
                    _eventHandlers.Remove(type);
                }
            }
        }
    }

    public void TriggerEvent(object flag, params object[] args)
    {
        T2 type = flag is T2 ? (T2)flag : typeof(T2).IsEnum ? (T2)System.Enum.ToObject(typeof(T2), flag) : (T2)System.Convert.ChangeType(flag, typeof(T2));
        // OnEventTrigger runs on every trigger, even for keys with no handlers.
        OnEventTrigger(type, args);
        if (_eventHandlers.ContainsKey(type))
        {
            _eventHandlers[type](args);
        }
    }

    protected virtual void OnEventTrigger(T2 eventFlag, params object[] args)
    { }

}
