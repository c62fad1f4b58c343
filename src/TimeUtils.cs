using System;
using UnityEngine;

/// <summary>
/// Keeps the device clock and the running time side by side, so that times measured on the device
/// can be told from the running time: SynTime takes the pair when a scene opens, SynTime_battle
/// when a dance starts.
/// </summary>
public class TimeUtils
{
    private DateTime m_SyncTime;
    private float m_SyncRealtime;
    private DateTime m_BattleSyncTime;
    private float m_BattleSyncRealtime;

    public void SynTime()
    {
        m_SyncTime = DateTime.Now;
        m_SyncRealtime = Time.realtimeSinceStartup;
    }

    public void SynTime_battle(object arg = null)
    {
        m_BattleSyncTime = DateTime.Now;
        m_BattleSyncRealtime = Time.realtimeSinceStartup;
    }
}
