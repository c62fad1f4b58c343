/*
 * Plays back a scripted show stored as timed events on a millisecond timeline, sorted by start
 * time. UGCInfo holds the events, the roles and the background music, and role events drive
 * characters that are built only when first needed. UGCPlayer advances the clock each frame, runs
 * events whose start time has passed, forwards the role index each one returns, and reports when
 * the last event has ended. Locate seeks by moving the cursor and asking every event to restore
 * its mid-way state. Reload must come before Play or Locate, because it also hands the show rule
 * to every role before any of them is built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UGCInfo
{
    const int PRECISION = 1000;
    public List<UGCEventInfo> M_UGCEvents
    {
        // Sorts by begin time on first read after a change, because UGCPlayer's cursor assumes
        // ascending order.
        get{
            if (!sorted)
            {
                Sort();
                sorted = true;
            }
            return m_UGCEvents;
        }
    }

    public List<UGCRoleInfo> M_UGCRoles
    {
        get { return m_UGCRoles; }
    }

    public List<int> M_BGMusics
    {
        get { return m_BGMusics; }
    }

    public int M_Duration
    {
        // The largest end time, computed on demand: events ending at 4000 and 7000 give 7000. With
        // no events it stays at -1 and is computed again on every read.
        get 
        {
            if (m_Duration < 0)
            {
                foreach (var ugcEvents in m_UGCEvents)
                {
                    if (ugcEvents.M_EndTime > m_Duration)
                    {
                        m_Duration = ugcEvents.M_EndTime;
                    }
                }
            }
            return m_Duration; 
        }


    }

    int m_Duration = -1;
    string m_SceneName;
    List<UGCEventInfo> m_UGCEvents = new List<UGCEventInfo>();
    List<UGCRoleInfo> m_UGCRoles = new List<UGCRoleInfo>();
    List<int> m_BGMusics = new List<int>();

    public void AddBGMusic(int musicID)
    {
        m_BGMusics.Add(musicID);
    }

    public void AddEvents(UGCEventInfo info)
    {
        m_UGCEvents.Add(info);
        sorted = false;
        // Invalidates both cached values so the next read sorts and measures again.
        m_Duration = -1;
    }

    bool sorted = false;
    private void Sort()
    {
        // List.Sort is not stable, so events sharing a begin time have no guaranteed order.
        m_UGCEvents.Sort((UGCEventInfo x, UGCEventInfo y) =>
        {
            return x.M_BeginTime.CompareTo(y.M_BeginTime);
        });

    }
}

public class UGCRoleInfo
{
    const string ROLENODETAG = "Player";
    public int M_Index;
    public string M_RoleName;
    public int M_UserIndex;
    public Gender M_Gender;
    public List<TeamShowAvatarInfo> M_AvatarInfo;
    public List<int> M_DefaultAvatas;
    public List<int> M_Motions;
    public int M_LastEventEndTime
    {
        get { return m_LastEventEndTime; }
    }
    int m_LastEventEndTime;
    UGCRole m_UGCRole;
    /// <summary>
    /// Builds the character on first use from the gender, name, default parts and avatar list, so
    /// those and the show rule must be set first. DestroyRoleGroup clears it, so the next call
    /// rebuilds it.
    /// </summary>
    UGCRole M_UGCRole
    {
        get {
            if (m_UGCRole == null)
            {
                RoleInfo info = new RoleInfo();
                info.InitMainRoleInfo(M_Gender, M_RoleName);
                info.EquipMainRoleDefaultParts(M_DefaultAvatas);
                for (int i = 0; i < M_AvatarInfo.Count; i++)
                {
                    info.EquipMainRolePart(M_AvatarInfo[i].itemCode, M_AvatarInfo[i].quality,M_AvatarInfo[i].effectItemCode);
                }
                // Uses the show rule that UGCPlayer.Reload passes in through SetShowRule.
                RoleGroup rg = SingletonBehaviour<RoleFactory>.instance.CreateRole(info, false,m_ShowRule);
                UGCRole role = new GameObject().AddComponent<UGCRole>();
                role.SetRoleGroup(rg);
                // The scene must contain an object tagged "Player" to parent the character under.
                rg.transform.parent = GameObject.FindWithTag(ROLENODETAG).transform;
                // The character starts at a fixed far local position, and later Move events place
                // it.
                rg.transform.localPosition = new Vector3(9999, 9999, 9999);
                rg.ChangeLayer("3D");
                m_UGCRole = role;
            }
            return m_UGCRole; }
    }

    public void SetData(int index,Gender gender,string roleName,int roleIndex ,
        List<TeamShowAvatarInfo> avatars, List<int> defaultAvat, List<int> motions)
    {
        M_Index = index;
        M_Gender = gender;
        M_RoleName = roleName;
        M_UserIndex = roleIndex;
        M_AvatarInfo = avatars;
        M_DefaultAvatas = defaultAvat;
        M_Motions = motions;
    }

    public void SetShowRule(RoleShowRule showRule)
    {
        m_ShowRule = showRule;
    }

    /// <summary>
    /// Keeps the latest end time of this role's events; it starts at 0, so a role without events
    /// counts as finished from the start.
    /// </summary>
    public void AddEventEndTime(int time)
    {
        if (time > m_LastEventEndTime)
            m_LastEventEndTime = time;
    }

    public void Move(Vector3 positionFrom,Vector3 positionTo,float duration)
    {
        M_UGCRole.Move(positionFrom, positionTo, duration);
    }

    public void Rotate(Vector3 rotationFrom, Vector3 rotationTo, float duration)
    {
        M_UGCRole.Rotate(rotationFrom, rotationTo, duration);
    }

    public void PlayMotion(string motionName, bool isLoop, float normalizedTime, float frameZoom,int itemCode,int slot)
    {
        M_UGCRole.PlayMotion(motionName, isLoop, normalizedTime, frameZoom,itemCode,slot);
    }

    public void PlayEffect(string effectName, float duration, float eventTime)
    {
        M_UGCRole.PlayEffect(effectName, duration, eventTime);
    }

    public void DestroyRoleGroup()
    {
        if (m_UGCRole != null)
        {
            m_UGCRole.DestroyRoleGroup();
            m_UGCRole = null;
        }
    }

    RoleShowRule m_ShowRule;
}

/// <summary>
/// Begin and end times are in milliseconds, on the same clock as UGCPlayer's playing time.
/// </summary>
public abstract class UGCEventInfo
{
    protected const float PRECISION = 1000f;
    public int M_BeginTime;
    public int M_EndTime;

    public abstract string Excute();

    public abstract void Locate(float time);

    /// <summary>
    /// Length in seconds: begin 2000 and end 5000 give 3.
    /// </summary>
    protected float m_Duration
    {
        get { return (M_EndTime - M_BeginTime) / PRECISION ; }
    }

    
    protected UGCEventInfo()
    { 
    }
}

public abstract class RoleEventInfo : UGCEventInfo
{
    protected UGCRoleInfo m_RoleInfo;

    /// <summary>
    /// Records the current M_EndTime, so set the end time before this call, or the role's unload
    /// time will be wrong.
    /// </summary>
    public void SetRoleInfo(UGCRoleInfo roleInfo)
    {
        m_RoleInfo = roleInfo;
        roleInfo.AddEventEndTime(M_EndTime);
    }

    protected RoleEventInfo()
        : base()
    { 
    }
}

public class CameraEventInfo : UGCEventInfo
{
    public string aniName;

    public override void Locate(float time)
    {
        // Strict bounds: seeking exactly to the begin or end time does nothing.
        if (M_BeginTime < time && M_EndTime > time)
        {
            Animation ani = Camera.main.GetComponent<Animation>();
            // Offset into the clip in seconds, clamped to its length: begin 2000 and time 2500
            // give 0.5.
            time = (time - M_BeginTime) / PRECISION;
            time = time > ani[aniName].length ? ani[aniName].length : time;
            ani[aniName].time = time;
            ani.Play(aniName);
        }
    }

    public override string Excute()
    {
        if (Camera.main != null)
        {
            Singleton<LogManager>.instance.DebugLog("excute camera:  cameraname " + aniName);
            Animation ani = Camera.main.GetComponent<Animation>();
            ani.Play(aniName);
        }
        return string.Empty;
    }
}

public class MotionInfo : RoleEventInfo
{
    public string M_MotionName;
    public int M_BeginClip;
    public int M_EndClip;
    /// <summary>
    /// Stored scaled by 1000, so the default becomes a speed of 1.0 after dividing by PRECISION.
    /// </summary>
    public float M_PlaySpeed = 1000f;
    public bool M_Loop;
    public bool M_Forever;
    /// <summary>
    /// The default works as a marker: Locate moves the role only when the position differs from it.
    /// </summary>
    public Vector3 M_Pos = new Vector3(999,999,999);
    public int itemCode;
    public Vector3 M_Rotate;
    public int M_Slot;

    public override string Excute()
    {
        Singleton<LogManager>.instance.DebugLog("excute motion: " + m_RoleInfo.M_RoleName + " play " + M_MotionName);
        m_RoleInfo.PlayMotion(M_MotionName, M_Loop,0,M_PlaySpeed / PRECISION,itemCode,M_Slot);
        // The role index string reaches OnEventExcute through UGCPlayer.Update.
        return m_RoleInfo.M_Index.ToString();
    }

    public override void Locate(float time)
    {
        if (M_BeginTime < time)
        {
            // A forever motion is restored even after its end time.
            if (M_EndTime > time || M_Forever)
            {
                if (M_Pos != new Vector3(999, 999, 999))
                {
                    Singleton<LogManager>.instance.DebugLog("set pos--------------------------------->");
                    // Equal from and to values over 0.1 s place the role at once.
                    m_RoleInfo.Move(M_Pos, M_Pos, 0.1f);
                    m_RoleInfo.Rotate(M_Rotate, M_Rotate, 0.1f);
                } 
                // Progress through the event: begin 1000, end 3000 and time 1500 give 0.25.
                float normalTime = (time - M_BeginTime) / (M_EndTime - M_BeginTime);
                m_RoleInfo.PlayMotion(M_MotionName, M_Loop, normalTime, M_PlaySpeed / PRECISION, itemCode, M_Slot);
            }
        }
    }
}

public class TransformInfo : RoleEventInfo
{
    public Vector3 M_PositionFrom;
    public Vector3 M_RotationFrom;
    public Vector3 M_PositionTo;
    public Vector3 M_RotationTo;

    public override string Excute()
    {
        Singleton<LogManager>.instance.DebugLog("excute transform: "+ m_RoleInfo.M_RoleName + " from "+ M_PositionFrom + " to " + M_PositionTo);
        // Tweens over the event's own length in seconds.
        m_RoleInfo.Move(M_PositionFrom, M_PositionTo, m_Duration);
        m_RoleInfo.Rotate(M_RotationFrom, M_RotationTo, m_Duration);
        return m_RoleInfo.M_Index.ToString();
    }

    public override void Locate(float time)
    {
        if (M_BeginTime < time && M_EndTime > time)
        {
            // Begin 2000, end 6000 and time 3000 give 0.25 of the way along and (6000 - 3000) /
            // 1000 = 3 s left, so the tween resumes from that point and still ends on time.
            float normalTime = (time - M_BeginTime) / (M_EndTime - M_BeginTime);
            Vector3 position = Vector3.Lerp(M_PositionFrom, M_PositionTo, normalTime);
            Vector3 rotation = Vector3.Lerp(M_RotationFrom, M_RotationTo, normalTime);
            float duration = (M_EndTime - time) / PRECISION;
            m_RoleInfo.Move(position,M_PositionTo,duration);
            m_RoleInfo.Rotate(rotation, M_RotationTo, duration);
        }
    }
}

public class EffectInfos : RoleEventInfo
{
    public string effectName;
    public float duration;
    public float eventTime;

    public override string Excute()
    {
        Singleton<LogManager>.instance.DebugLog("excute effect: " + m_RoleInfo.M_RoleName + " effectname = " + effectName);
        m_RoleInfo.PlayEffect(effectName, duration, eventTime);
        // Returns empty, so effect events don't trigger OnEventExcute.
        return string.Empty;
    }

    /// <summary>
    /// Seeking doesn't restore effects, so an effect already under way at the seek time is not
    /// shown again.
    /// </summary>
    public override void Locate(float time)
    {
    }

 
}

public class UGCPlayer : MonoBehaviour
{
    public enum State
    { 
        Playing,
        Pause,
        Stop
    }

    public System.Action<string> OnEventExcute;
    [SerializeField]
    RoleShowRule m_ShowRule;
    [SerializeField]
    Transform m_NodeScene;

    public float M_PlayingTime
    {
        get { return m_PlayingTime; }
    }

    public State M_State
    {
        get {  return m_State; }
    }

    UGCInfo m_UGCInfo;
    /// <summary>
    /// End of the timeline in milliseconds, the largest event end time.
    /// </summary>
    float length = 0;

    State m_State = State.Stop;
    public System.Action M_OnPlayFinish;
    /// <summary>
    /// Index of the next event to run in the sorted event list.
    /// </summary>
    int m_EventCursor;
    private float m_PlayingTime;
    private bool m_AutoUnloadRole = true;

    public void Reload(UGCInfo ugcInfo, bool autoUnloadRole = true)
    {
        // Destroys the previous show's characters before the new info replaces the reference to
        // them.
        UnloadUGCInfo();
        Stop();
        m_UGCInfo = ugcInfo;
        length = 0;
        // Events ending at 3000 and 8000 give a length of 8000.
        for (int i = 0; i < m_UGCInfo.M_UGCEvents.Count; i++)
        {
            if (length < m_UGCInfo.M_UGCEvents[i].M_EndTime)
                length = m_UGCInfo.M_UGCEvents[i].M_EndTime;
        }
        for (int i = 0; i < m_UGCInfo.M_UGCRoles.Count; i++)
        {
            m_UGCInfo.M_UGCRoles[i].SetShowRule(m_ShowRule);
        }
        m_AutoUnloadRole = autoUnloadRole;
    }

    public void Play()
    {
        if (m_UGCInfo == null)
            return;
        // From Stop, playback restarts at 0; from Pause, it resumes at the current time.
        if (m_State == State.Stop)
            Stop();
        // Sends the music list and current time so music can start in step with the show.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMUSIC_PLAY_ACK, new object[] { m_UGCInfo.M_BGMusics, m_PlayingTime });
        m_State = State.Playing;
    }

    public void Pause()
    {
        m_State = State.Pause;
    }

    public void Stop()
    {
        m_PlayingTime = 0;
        m_EventCursor = 0;
        m_State = State.Stop;
    }

    /// <summary>
    /// Sets the cursor past the events that began before time. Every event then gets Locate, so
    /// events already in progress resume mid-way.
    /// </summary>
    public void Locate(float time)
    {
        if (m_UGCInfo == null)
            return;
        m_PlayingTime = time;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMUSIC_PLAY_ACK, new object[] { m_UGCInfo.M_BGMusics, m_PlayingTime });
        m_EventCursor = 0;
        // The count of events that began before the target time: begins of 0, 1000 and 3000 with
        // time 2000 give a cursor of 2, so the event at 3000 still runs later.
        for (int i = 0; i < m_UGCInfo.M_UGCEvents.Count; i++)
        {
            if (m_UGCInfo.M_UGCEvents[i].M_BeginTime < m_PlayingTime)
                m_EventCursor = i + 1;
        }
        // Every event is told the time, and each checks for itself whether it is in progress.
        foreach (var evt in m_UGCInfo.M_UGCEvents)
        {
            evt.Locate(time);
        }
        m_State = State.Playing;
    }

    void Update()
    {
        if (m_State != State.Playing || m_UGCInfo == null)
            return;
        // Runs at most one event per frame, even if several have come due.
        if (m_EventCursor < m_UGCInfo.M_UGCEvents.Count && m_UGCInfo.M_UGCEvents[m_EventCursor].M_BeginTime < m_PlayingTime)
        {
            string excedEvent = m_UGCInfo.M_UGCEvents[m_EventCursor].Excute();
            if (!string.IsNullOrEmpty(excedEvent))
            {
                OnEventExcute.Invoke(excedEvent);
            }
            m_EventCursor++;
        }
        // deltaTime is in seconds, so it is scaled to milliseconds.
        m_PlayingTime += Time.deltaTime * 1000;
        // The rest of this frame still runs after stopping, including the role unload below.
        if (m_PlayingTime > length)
        {
            m_State = State.Stop;
            OnPlayFinish();
        }
        // Destroys each character once the clock passes its last event end time; a later event for
        // that role would rebuild it.
        if (m_AutoUnloadRole)
        {
            foreach (UGCRoleInfo info in m_UGCInfo.M_UGCRoles)
            {
                if (m_PlayingTime > info.M_LastEventEndTime)
                {
                    info.DestroyRoleGroup();
                }
            }
        }
    }

    void LoadScene(string sceneName)
    {
        // The folder is set right before loading because the asset manager is a shared singleton.
        Singleton<AssetManager<GameObject>>.instance.folder = "Scene3D";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, sceneName, OnSceneLoadFinish);
    }

    void OnSceneLoadFinish(GameObject asset, object[] args)
    {
        GameObject scene = UnityEngine.GameObject.Instantiate(asset) as GameObject;
        // The new scene is parented at the origin of m_NodeScene and moved to the Default layer.
        scene.transform.parent = m_NodeScene;
        scene.transform.localPosition = Vector3.zero;
        CommonUtil.ChangeLayer(scene.transform, "Default");
    }

    

    void UnloadUGCInfo()
    {
        RemoveAllRoleGroups();
    }

    void RemoveAllRoleGroups()
    {
        if (m_UGCInfo != null) {
            foreach (UGCRoleInfo info in m_UGCInfo.M_UGCRoles)
            {
                info.DestroyRoleGroup();
            }
        }
    }

    void OnPlayFinish()
    {
        // Null-checked, so having no finish handler is allowed.
        if (M_OnPlayFinish != null)
            M_OnPlayFinish.Invoke();
    }
}
