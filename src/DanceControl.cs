using MyJSON;
using UnityEngine;

/// <summary>
/// Event hub and shared state of one dance round: the round's data as a JSON object (danceData),
/// the song clock (passTime, from StartDance on, stopped while paused) and the start flags.
/// DanceEvent, RoleEvent, ClubEvent and the statis events all go through it as ints.
/// </summary>
public class DanceControl : EventControl<DanceControl, int>
{
    private string _danceData = "{}";
    private bool _preloadFinish;

    /// <summary>False when a local driver (guide, rift) answers the dance events instead of a server.</summary>
    public bool onlineGame = true;

    /// <summary>Assets still loading; PreloadFinish fires once it is back at 0.</summary>
    public int preloading;

    public bool startDance;

    /// <summary>Seconds since StartDance, not counting paused time.</summary>
    public float passTime;

    /// <summary>Seconds since this hub woke, paused or not.</summary>
    public float realTime;

    private bool _isPause;
    public bool IsPause { get { return _isPause; } }

    public string danceData
    {
        get { return _danceData; }
        set { _danceData = string.IsNullOrEmpty(value) ? "{}" : value; }
    }

    /// <summary>
    /// The value stored under key, or null when danceData has none.
    /// </summary>
    public JsonData GetDanceData(string key)
    {
        JsonData data = JsonMapper.ToObject(_danceData);
        if (!data.ContainsKey(key))
            return null;
        return data[key];
    }

    public void SetDanceData(string key, object value)
    {
        JsonData data = JsonMapper.ToObject(_danceData);
        data[key] = ToJsonData(value);
        _danceData = data.ToJson();
    }

    /// <summary>
    /// The slot of a role by its name in danceData's "slots", or -1.
    /// </summary>
    public int GetDanceSlot(string roleName)
    {
        JsonData data = JsonMapper.ToObject(_danceData);
        if (roleName == null || !data.ContainsKey("slots") || !data["slots"].ContainsKey(roleName))
            return -1;
        return data["slots"][roleName].ToInt();
    }

    public void SetPause(bool isPause)
    {
        _isPause = isPause;
    }

    /// <summary>
    /// Shows the game's waiting indicator while the dance is left.
    /// </summary>
    public void StartWaiting()
    {
        if (SingletonBehaviour<GameMainControl>.instance != null)
            SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
    }

    protected override void OnEventTrigger(int eventFlag, params object[] args)
    {
        if (eventFlag == (int)DanceEvent.StartDance)
        {
            startDance = true;
            passTime = 0f;
        }
        else if (eventFlag == (int)DanceEvent.EndDance)
        {
            startDance = false;
        }
    }

    void Update()
    {
        realTime += Time.unscaledDeltaTime;

        // Every Start has run by the first Update, so loads counted there are pending now.
        if (!_preloadFinish && preloading <= 0)
        {
            _preloadFinish = true;
            TriggerEvent(DanceEvent.PreloadFinish);
        }

        if (startDance && !_isPause)
        {
            passTime += Time.deltaTime;
            TriggerEvent(DanceEvent.TimePass);
        }
    }

    static JsonData ToJsonData(object value)
    {
        if (value == null) return null;
        if (value is JsonData) return (JsonData)value;
        if (value is LitJson.JsonData) return JsonMapper.ToObject(((LitJson.JsonData)value).ToJson());
        if (value is bool) return new JsonData((bool)value);
        if (value is string) return new JsonData((string)value);
        if (value is int) return new JsonData((int)value);
        if (value is long) return new JsonData((long)value);
        if (value is float || value is double) return new JsonData(System.Convert.ToDouble(value));
        return new JsonData(System.Convert.ToInt32(value));
    }
}
