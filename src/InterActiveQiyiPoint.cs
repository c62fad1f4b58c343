using UnityEngine;

/// <summary>
/// 社区 奇遇点
/// </summary>
public class InterActiveQiyiPoint : MonoBehaviour {

    /// <summary>
    /// 奇遇ID
    /// </summary>
    public uint m_adventuerId = 0;
    /// <summary>
    /// 上次奇遇时间
    /// </summary>
    float m_lastAdventureTime = 0;
   
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}
    /// <summary>
    /// The cooldown is per point and uses Time.time. Because the last time starts at 0, entries
    /// earlier than M_adventure_CD seconds after startup are also blocked; with a CD of 30,
    /// entering at t=10 does nothing.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (Time.time - m_lastAdventureTime < Singleton<CommunityGlobalManager>.instance.M_adventure_CD)
        {
            Singleton<LogManager>.instance.DebugLog("OnTriggerEnter time limit m_adventuerId=" + m_adventuerId);
            return;
        }
        //奇遇有cd控制
        Singleton<LogManager>.instance.DebugLog("OnTriggerEnter happended m_adventuerId=" + m_adventuerId);
        // The time is recorded before the event fires, so a re-entry caused by the event's
        // handling still counts against the cooldown.
        m_lastAdventureTime = Time.time;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>
            .instance.TriggerEvent(GameEvent.COMMUNITYQIYI_POINT_TRIGGER,this.m_adventuerId);
    }

}
