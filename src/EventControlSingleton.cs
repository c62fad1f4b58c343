/*
 * Event hub reached through Singleton instead of a scene object, with its handler table held
 * statically for each generic instantiation. It is an ICollectionSingleton, and Clear empties
 * every key at once. Adding skips a handler already listed under a key, removing drops a key once
 * its delegate becomes null, and TriggerEvent calls OnEventTrigger before invoking the key's
 * combined delegate.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class EventControlSingleton<T1, T2> : Singleton<EventControlSingleton<T1, T2>>, ICollectionSingleton where T1 : EventControlSingleton<T1, T2>
{
    // Shared by every instance of one hub type: callers reach the hub both as
    // Singleton<GameEventControl> and as Singleton<EventControlSingleton<GameEventControl, GameEvent>>.
    private static Dictionary<T2, EventHandler> _eventHandlers = new Dictionary<T2, EventHandler>();
    /// <summary>
    /// Removes every handler of this hub type from every key, including handlers registered by
    /// objects that are still alive.
    /// </summary>
    public void Clear()
    {
        _eventHandlers.Clear();
    }
    /// <summary>
    /// 增加委托
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="eventHandler"></param>
    public void AddEventHandler(object flag, EventHandler eventHandler)
    {
        // Non-T2 flags are converted with Enum.ToObject for enum types, else Convert.ChangeType; one that can't convert throws.
        T2 type = flag is T2 ? (T2)flag : (T2)(typeof(T2).IsEnum ? Enum.ToObject(typeof(T2), flag) : System.Convert.ChangeType(flag, typeof(T2)));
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
            // The first handler for a key is stored as it is; later ones are combined into a
            // multicast delegate that runs in the order they were registered.
            _eventHandlers.Add(type, eventHandler);
        }
    }
    /// <summary>
    /// 移除委托
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="eventHandler"></param>
    public void RemoveEventHandler(object flag, EventHandler eventHandler)
    {
        T2 type = flag is T2 ? (T2)flag : (T2)(typeof(T2).IsEnum ? Enum.ToObject(typeof(T2), flag) : System.Convert.ChangeType(flag, typeof(T2)));
        if (_eventHandlers.ContainsKey(type))
        {
            var eventHandlers = _eventHandlers[type].GetInvocationList();
            if (eventHandlers.Contains(eventHandler))
            {
                _eventHandlers[type] = (EventHandler)System.Delegate.Remove(_eventHandlers[type], eventHandler);
                if (_eventHandlers[type] == null || eventHandlers.Length == 0)
                {
                    _eventHandlers.Remove(type);
                }
            }
        }
    }

    public void TriggerEvent(object flag, params object[] args)
    {
        T2 type = flag is T2 ? (T2)flag : (T2)(typeof(T2).IsEnum ? Enum.ToObject(typeof(T2), flag) : System.Convert.ChangeType(flag, typeof(T2)));
        OnEventTrigger(type, args);
        if (_eventHandlers.ContainsKey(type))
        {
            // Handlers run in the order they were added, and an exception in one stops the ones
            // after it.
            _eventHandlers[type](args);
        }
    }

    protected virtual void OnEventTrigger(T2 eventFlag, params object[] args)
    { }
}
