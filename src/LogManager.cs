/*
 * Provides a shared singleton with debug, warning, error and exception log methods; all four
 * bodies are empty, so every call does nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// Log管理类.
/// </summary>
public class LogManager : Singleton<LogManager>
{
    public void DebugLog(object message)
    {
    }

    public void DebugLogWarning(object message)
    {
    }

    public void DebugLogError(object message)
    {
    }

    public void DebugLogException(Exception exception)
    {
    }
}
