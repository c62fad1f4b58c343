/*
 * Sends the friends-blog HTTP traffic through WebRequestUtil and reports each outcome to a
 * callback supplied by the caller. SetUrl stores three base addresses and SetToken builds the
 * cookie header; both need to run before requests are made, because each call appends its route to
 * a stored address. UploadMsg and Request record their start time under a new task ID in
 * m_RequestTasks and remove it when the response arrives, and HasHttpMsgProcessing checks that
 * table. Non-OK responses call back with false and show a prompt built from the response code.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class FriendsBlogHttp : Singleton<FriendsBlogHttp>
{
    public delegate void UploadFinishDelegate(bool isSuccess, string key);
    public delegate void RequestFinishDelegate(bool isSuccess, JsonData data);

    private string m_BaseUrl;
    private string m_PhotoUrl;
    private string m_ReportUrl;
    /// <summary>
    /// Start times, in Time.time seconds, of UploadMsg and Request calls still awaiting a response,
    /// keyed by task ID; report and photo uploads are not entered here.
    /// </summary>
    private Dictionary<int, float> m_RequestTasks = new Dictionary<int, float>();
    /// <summary>
    /// Holds the Cookie header. It stays null until SetToken runs, and UploadMsg and Request pass
    /// it as it stands.
    /// </summary>
    private Hashtable m_head;
    /// <summary>
    /// Pre-incremented before use, so the first task ID is 1 and each later call gets the next
    /// number.
    /// </summary>
    private int m_NextTaskID;

    public void SetUrl(string baseUrl, string photoUrl, string reportUrl)
    {
        m_BaseUrl = baseUrl;
        m_PhotoUrl = photoUrl;
        m_ReportUrl = reportUrl;
    }

    public string M_PhotoUrl
    {
        get { return m_PhotoUrl; }
    }

    public void SetToken(string value)
    {
        // A new table is created on every call, so a later token replaces the earlier cookie
        // rather than being added beside it.
        m_head = new Hashtable();
        m_head.Add("Cookie", value);
    }

    public void UploadMsg(string route, JsonData jsonData, UploadFinishDelegate callback)
    {
        LogManager.instance.DebugLog("UploadMsg: " + jsonData.ToJson());
        byte[] postData = Encoding.UTF8.GetBytes(jsonData.ToJson());
        int curTaskID = ++m_NextTaskID;
        m_RequestTasks.Add(curTaskID, Time.time);
        WebRequestUtil.PostData(m_BaseUrl + route, postData, m_head, false,
            delegate(HTTPTaskBase task)
            {
                if (task.ResponseCode != (long)HTTPStatusCode.OK)
                {
                    // error
                    Debug.LogError("upload res code: " + task.ResponseCode);
                    // The callback runs before the prompt is shown. Both failure and success pass
                    // an empty key, so only the flag carries information.
                    callback(false, string.Empty);
                    PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString((int)task.ResponseCode),
                        "Notice");
                }
                else
                {
                    callback(true, string.Empty);
                }
                // The entry may already have been dropped by HasHttpMsgProcessing as expired, so
                // it is checked before removal.
                if (m_RequestTasks.ContainsKey(curTaskID))
                {
                    m_RequestTasks.Remove(curTaskID);
                }
            }, 1);
    }

    public void UploadReport(string route, JsonData jsonData, UploadFinishDelegate callback)
    {
        LogManager.instance.DebugLog("UploadReport: " + jsonData.ToJson());
        byte[] postData = Encoding.UTF8.GetBytes(jsonData.ToJson());
        // Reports use their own JSON content-type header instead of the cookie header, and they
        // are not tracked in m_RequestTasks.
        Hashtable header = new Hashtable();
        header.Add("Content-Type", "application/json; charset=UTF-8");
        WebRequestUtil.PostData(m_ReportUrl + route, postData, header, false,
            delegate(HTTPTaskBase task)
            {
                if (task.ResponseCode != (long)HTTPStatusCode.OK)
                {
                    // error
                    Debug.LogError("upload res code: " + task.ResponseCode);
                    callback(false, string.Empty);
                    PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString((int)task.ResponseCode),
                        "Notice");
                }
                else
                {
                    callback(true, string.Empty);
                }
            }, 3);
    }

    public void UploadPhoto(string route, byte[] data, UploadFinishDelegate callback)
    {
        WebRequestUtil.PostData(m_PhotoUrl + route, data, null, true,
            delegate(HTTPTaskBase task)
            {
                if (task.ResponseCode == (long)HTTPStatusCode.OK)
                {
                    // A successful response body is parsed as JSON, and its filekey field is
                    // handed to the callback as the key.
                    string str = Encoding.UTF8.GetString(task.Data);
                    JsonData photoUrl = JsonMapper.ToObject(str);
                    string key = photoUrl["filekey"].ToString();
                    callback(true, key);
                }
                else
                {
                    Debug.LogError("upload res code: " + task.ResponseCode);
                    callback(false, string.Empty);
                    PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString((int)task.ResponseCode),
                        "Notice");
                }
            }, 1);
    }

    /// <summary>
    /// Returns whether any tracked request is still pending, after discarding entries older than
    /// interval seconds. With interval 5, a task started at Time.time 10.0 is discarded once
    /// Time.time passes 15.0. A zero or negative interval skips the discarding, so every pending
    /// entry counts.
    /// </summary>
    public bool HasHttpMsgProcessing(int interval)
    {
        if (interval > 0 && m_RequestTasks.Count > 0)
        {
            // Expired IDs are collected first and removed afterwards, because removing from a
            // Dictionary while enumerating it throws.
            var toRemoveIDs = new List<int>();
            foreach (var pair in m_RequestTasks)
            {
                if (Time.time - pair.Value > interval)
                {
                    toRemoveIDs.Add(pair.Key);
                }
            }
            for (int i = 0; i < toRemoveIDs.Count; i++)
            {
                var taskID = toRemoveIDs[i];
                if (m_RequestTasks.ContainsKey(taskID))
                {
                    m_RequestTasks.Remove(taskID);
                }
            }
        }
        return m_RequestTasks.Count > 0;
    }

    public void Request(string route, RequestFinishDelegate callback)
    {
        LogManager.instance.DebugLogError("Request url:" + m_BaseUrl + route);
        int curTaskID = ++m_NextTaskID;
        m_RequestTasks.Add(curTaskID, Time.time);
        WebRequestUtil.RequestWithHead(m_BaseUrl + route, m_head,
            delegate(HTTPTaskBase task)
            {
                if (task.ResponseCode != (long)HTTPStatusCode.OK)
                {
                    // error
                    LogManager.instance.DebugLogError("ResponseCode err: " + task.ResponseCode);
                    // A failed HTTP status passes null data, so callbacks must check the flag
                    // before touching it.
                    callback(false, null);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HTTPRESPONSECODE_ACK, (int)task.ResponseCode);
                    PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString((int)task.ResponseCode),
                        "Notice");
                }
                else
                {
                    string str = Encoding.UTF8.GetString(task.Data);
                    JsonData data = JsonMapper.ToObject(str);
                    LogManager.instance.DebugLogError("json" + data.ToJson());
                    // The callback receives the parsed data before the code field is examined, so
                    // it sees every OK response, including those carrying a nonzero code.
                    callback(true, data);

                    int rsp = data["code"].ToInt();

                    if (rsp != 0)
                    {
                        // A code of 703 still fires the HTTPRESPONSECODE_ACK event below but shows
                        // no prompt; any other nonzero code does both.
                        if (rsp != 703)
                        {
                            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(data["code"].ToInt()),
                                "Notice");
                        }

                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HTTPRESPONSECODE_ACK, data["code"].ToInt());
                    }
                }
                if (m_RequestTasks.ContainsKey(curTaskID))
                {
                    m_RequestTasks.Remove(curTaskID);
                }
            }, 3);
    }
}
