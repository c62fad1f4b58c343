/*
 * Base for HTTP tasks that run a UnityWebRequest as a coroutine on one shared WebRequestMono
 * object, which the first Start creates and keeps across scene loads. Subclasses supply the _do
 * coroutine; once the request ends, RecordResult copies status, error text, body and
 * Content-Length from _www into the public properties. The download and upload variants differ
 * only in which byte counter _CheckTransportTimeout watches, so a stall check can tell whether
 * data still moves. Cancel aborts the current request, if any.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Networking;

public class HTTPTaskBase {
    public delegate void OnDataReceivedDelegate(byte[] data, int dataLength, float progress);
    public delegate void OnFinishDelegate(HTTPTaskBase task);
    public enum TaskStateType
	{
		NONE,
		RUNNING,
		URI_ERROR,
		TIMEOUT,
		UNKOWN_ERROR,
		DONE
	}

    public OnFinishDelegate onFinish;
    public OnDataReceivedDelegate onData;

    public TaskStateType TaskState{get;set;}
    public string URL{get;set;}
    public float Timeout{get;set;}
    public int RetryTimes{get;set;}
    public long ResponseCode{get;set;}
    public string ErrorString{get;set;}
    public bool HasError{get;set;}
    public byte[] Data { get; protected set; }
    public int RequestContentLength { get; protected set; }
    

    protected UnityWebRequest _www;
    /// <summary>
    /// Shared by every task; set together with _go on the first Start and reused afterwards.
    /// </summary>
    protected static WebRequestMono _mono;

    protected float _lastActiveTime;
    protected ulong _lastTrasnportBytes;
    public HTTPTaskBase()
    {
        TaskState = TaskStateType.NONE;
        URL = string.Empty;
        Timeout = 5f;
        RetryTimes = 0;
        ResponseCode = 0;
        HasError = false;
        Data = null;
        RequestContentLength = 0;
    }

    protected static GameObject _go = null;

    protected virtual ulong _GetTransportBytes()
    {
        return 0;
    }
    protected virtual void _ResetLastActiveTime()
    {
        _lastActiveTime = Time.time;
    }
    /// <summary>
    /// Returns false and refreshes _lastActiveTime whenever more bytes moved than at the previous
    /// call, and true when none did; it does not compare elapsed time with Timeout. E.g. counts of
    /// 100 then 100 give false, then true.
    /// </summary>
    protected virtual bool _CheckTransportTimeout()
    {
        ulong value = _GetTransportBytes();
        if (value > _lastTrasnportBytes)
        {
            _lastTrasnportBytes = value;
            _ResetLastActiveTime();
            return false;
        }
        return true;
    }
    /// <summary>
    /// Yields the body only for a non-error response with code 200 or 206; any other code, such as
    /// 404, gives null.
    /// </summary>
    protected virtual byte[] GetData()
    {
        long code = _www.responseCode;
        if (_www.isError == false)
        {
            if (code == 200 || code == 206)
            {
                if (_www.downloadHandler != null)
                    return _www.downloadHandler.data;
                else
                    return null;
            }
        }
        return null;
    }
    protected virtual int GetRequestContentLength()
    {
        // Stays -1 unless the response is a non-error 200 or 206; int.TryParse then writes 0 when
        // the header is missing or not a number.
        int ret = -1;
        long code = _www.responseCode;
        if (_www != null)
        {
            if (_www.isError == false)
            {
                if (code == 200 || code == 206)
                {
                    int.TryParse(_www.GetResponseHeader("Content-Length"), out ret);
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Call only after _www completes, since GetData and GetRequestContentLength read the same
    /// finished request.
    /// </summary>
    protected virtual void RecordResult()
    {
        ResponseCode = _www.responseCode;
        HasError = _www.isError;
        ErrorString = _www.error;
        Data = GetData();
        RequestContentLength = GetRequestContentLength();
    }
    public virtual void Start()
    {
        // The host object is built once per process, so every later task reuses the same _mono.
        if (_go == null)
        {
            _go = new GameObject("__WebRequest_RequestTask___", typeof(WebRequestMono));
            Object.DontDestroyOnLoad(_go);
            _mono = _go.GetComponent<WebRequestMono>();
        }
        _mono.StartCoroutine(_do());
    }

    public virtual void Cancel()
    {
        if (_www != null)
        {
            _www.Abort();
        }
    }

    protected virtual System.Collections.IEnumerator _do()
    {
        Singleton<LogManager>.instance.DebugLogError("You can't call this base class function.");
        yield break;
    }
}

public class HTTPTaskDownloadBase : HTTPTaskBase
{
    public HTTPTaskDownloadBase()
    { }
    protected override ulong _GetTransportBytes()
    {
        ulong ret = 0;
        if (_www != null)
        {
            ret = _www.downloadedBytes;
        }
        return ret;
    } 
}
public class HTTPTaskUploadBase : HTTPTaskBase
{
    public HTTPTaskUploadBase()
    { }
    protected override ulong _GetTransportBytes()
    {
        ulong ret = 0;
        if (_www != null)
        {
            ret = _www.uploadedBytes;
        }
        return ret;
    }
}
