/*
 * Downloads a URL with GET through a custom script download handler. The handler can stream each
 * chunk to onData, copy the body into a byte array, or do both, and the request can ask for a byte
 * range. _do runs a retry, poll and timeout loop and creates a new DownloadHandlerEx for every
 * attempt. That handler copies NeedBuffer, OnData and any caller-supplied M_Buffer from the task
 * when it is built, so these must be set before an attempt begins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
///  文件下载请求
/// </summary>
public class RequestFileTask : HTTPTaskDownloadBase
{
    /// <summary>
    /// Size in bytes, 1 MiB, of the chunk array given to the DownloadHandlerScript base, which
    /// Unity fills and passes to ReceiveData.
    /// </summary>
    const int _preAllocCacheSize = 1048576;
    private bool _needBuffer;
    /// <summary>
    /// Optional caller-supplied destination for the body; the handler never resizes this array, so
    /// it must be large enough for the whole response.
    /// </summary>
    private byte[] _buffer;
    /// <summary>
    /// A negative start means no Range header is sent and the whole resource is requested.
    /// </summary>
    private int _startPos = -1;
    private int _endPos = -1;

    public byte[] M_Buffer
    {
        get
        {
            return _buffer;
        }
        set
        {
            _buffer = value;
        }
    }

    public int startPos
    {
        get { return _startPos; }
        set { _startPos = value; }
    }

    /// <summary>
    /// expected end pos when downloading
    /// </summary>
    public int endPos
    {
        get { return _endPos; }
        set { _endPos = value; }
    }

    public bool needBuffer
    {
        get
        {
            return _needBuffer;
        }
        set
        {
            _needBuffer = value;
        }
    }
    

    public RequestFileTask()
	{
        
    }

    protected override ulong _GetTransportBytes()
    {
        // Reports the request's downloaded byte count; _www must still be alive here.
        ulong transportedBytes = _www.downloadedBytes;
        return transportedBytes;
    }

    protected override IEnumerator _do()
    {
        this.TaskState = TaskStateType.RUNNING;
        var count = 0;
        while (count < RetryTimes)
        {
            // Each attempt starts again from RUNNING, clearing a TIMEOUT left by the previous
            // attempt.
            this.TaskState = TaskStateType.RUNNING;
            using (_www = new UnityWebRequest())
            {
                try
                {
                    _www.method = "GET";
                    _www.url = URL;
                    var handler = new DownloadHandlerEx(this, _preAllocCacheSize);
                    handler.OnData = onData;
                    handler.NeedBuffer = _needBuffer;
                    _www.downloadHandler = handler;
                    _www.disposeDownloadHandlerOnDispose = true;

                    // Builds an HTTP Range: start 100 and end 199 give "bytes=100-199", while an
                    // end of -1 or 100 gives the open-ended "bytes=100-".
                    if (_startPos >= 0)
                    {
                        var range = "bytes=" + _startPos + "-";
                        if (_endPos > _startPos)
                        {
                            range += _endPos;
                        }
                        _www.SetRequestHeader("Range", range);
                    }

                    _www.Send();
                }
                catch (System.UriFormatException e)
                {
                    this.TaskState = TaskStateType.URI_ERROR;
                    ErrorString = e.Message;
                    HasError = true;
                }
                catch (System.Exception e)
                {
                    this.TaskState = TaskStateType.UNKOWN_ERROR;
                    ErrorString = e.Message;
                    HasError = true;
                }

                _lastActiveTime = Time.time;
                while (!_www.isDone && !HasError)
                {
                    _CheckTransportTimeout();

                    if (Time.time - _lastActiveTime > Timeout)
                    {
                        this.TaskState = TaskStateType.TIMEOUT;
                        break;
                    }
                    yield return new WaitForSeconds(.5f);
                }

                RecordResult();
                // A finished request counts as DONE regardless of its HTTP status; only a timeout
                // or an unfinished request leads to another attempt.
                if (this.TaskState != TaskStateType.TIMEOUT && _www.isDone)
                {
                    this.TaskState = TaskStateType.DONE;
                    break;
                }
            }
            yield return new WaitForSeconds(1f);
            count++;
        }
        _www = null;
        if (onFinish != null)
        {
            onFinish(this);
        }
    }

    /// <summary>
    /// Script download handler that counts received bytes for progress and, when NeedBuffer is set,
    /// copies them into _buffer.
    /// </summary>
    private class DownloadHandlerEx : DownloadHandlerScript
    {
        private byte[] _buffer;
        private int _contentLength;
        private int _currentReceivedLength;
        private RequestFileTask _taskObj;
        
        public bool NeedBuffer;
        public OnDataReceivedDelegate OnData;

        /// <summary>
        /// The base receives a newly allocated chunk array of cacheSize bytes; _buffer starts as
        /// the task's M_Buffer, or null until the content length arrives.
        /// </summary>
        public DownloadHandlerEx(RequestFileTask taskObj, int cacheSize = _preAllocCacheSize) : base(new byte[cacheSize])
        {
            _taskObj = taskObj;
            if (taskObj.M_Buffer != null)
            {
                _buffer = taskObj.M_Buffer;
                Debug.LogError(".....set buffer 2");
            }
            else
            {
                Debug.LogError(".....set buffer 3");
            }
        }
        /// <summary>
        /// Same as the other constructor but uses the given array as the chunk array instead of
        /// allocating one.
        /// </summary>
        public DownloadHandlerEx(RequestFileTask taskObj, byte[] buf) : base(buf)
        {
            _taskObj = taskObj;

            if (taskObj.M_Buffer != null)
            {
                _buffer = taskObj.M_Buffer;
                Debug.LogError(".....set buffer 4");
            }
            else
            {
                Debug.LogError(".....set buffer 5");
            }
        }

        /// <summary>
        /// Returns null when NeedBuffer is false and no buffer was supplied or allocated.
        /// </summary>
        protected override byte[] GetData()
        { 
            return _buffer;
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            // Null or empty chunks are rejected with false, which tells UnityWebRequest to stop
            // receiving.
            if (data == null || data.Length < 1)
            {
                return false;
            }

            if (NeedBuffer)
            {
                if (_taskObj == null)
                {
                }
                else
                {
                    // Logs the URL and up to the first ten byte values of each chunk.
                    string trace = "WebRequestUtil-ReceiveData[" + _taskObj.URL + "]:";
                    for (var i = 0; i < Mathf.Min(data.Length, 10); ++i)
                    {
                        trace += data[i] + ";";
                    }
                    Singleton<LogManager>.instance.DebugLogError(trace);
                }
                // A buffer the handler owns grows to fit exactly: with length 1000, 600 received
                // and a 500-byte chunk, it is resized to 1100. The task's M_Buffer is only
                // replaced when it was never set.
                if (_buffer == null || (_currentReceivedLength + dataLength > _buffer.Length && (_taskObj == null || _buffer != _taskObj.M_Buffer)))
                {
                    System.Array.Resize(ref _buffer, _currentReceivedLength + dataLength);
                }
                System.Buffer.BlockCopy(data, 0, _buffer, _currentReceivedLength, dataLength);
            }
            // Counted even when not buffering, so progress and onData keep working for streamed
            // downloads.
            _currentReceivedLength += dataLength;
            if (OnData != null)
            {
                OnData(data, dataLength, GetProgress());
            }
            return true;
        }

        protected override void ReceiveContentLength(int contentLength)
        {
            _contentLength = contentLength;
            // With a known length and no supplied buffer, the body goes into one exact-size array,
            // avoiding resizes in ReceiveData.
            if (NeedBuffer && _buffer == null)
            {
                _buffer = new byte[_contentLength];
                Debug.LogError(".....ReceiveContentLength 6");
            }
            Debug.LogError(".....ReceiveContentLength 7");
        }

        protected override float GetProgress()
        {
            // A length of zero means none was reported, and dividing by it would give infinity or
            // NaN.
            if (_contentLength == 0)
            {
                return 0;
            }

            // For example, 250 of 1000 bytes gives 0.25.
            return (float)_currentReceivedLength / _contentLength;
        }
    }
}
