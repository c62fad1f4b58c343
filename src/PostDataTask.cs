/*
 * Sends a byte array as the body of an HTTP POST and reports the outcome once through onFinish.
 * _do builds a fresh UnityWebRequest for each attempt from URL, the buffer and the optional Head
 * table. It polls the request every half second against Timeout and stops retrying once an attempt
 * finishes without timing out. If RetryTimes is zero or less, no request is sent and onFinish runs
 * with the state still RUNNING.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;

/// <summary>
///  数据提交请求
/// </summary>
public class PostDataTask : HTTPTaskUploadBase
{
    public Hashtable Head
    {
        get;
        set;
    }

    /// <summary>
    /// Body bytes handed to a new UploadHandlerRaw on every attempt, so each retry sends the same
    /// payload.
    /// </summary>
    private byte[] _buffer;
    /// <summary>
    /// When false, no download handler is attached, so the response body is not kept.
    /// </summary>
    bool _needDownloadHander = false;

    public PostDataTask(byte[] buffer)
    {
        _buffer = buffer;
        Head = null;
    }

    public PostDataTask(byte[] buffer, bool needDownloadData)
    {
        _buffer = buffer;
        Head = null;
        _needDownloadHander = needDownloadData;
    }

    protected override IEnumerator _do()
    {
        this.TaskState = TaskStateType.RUNNING;
        var count = 0;
        while (count < RetryTimes)
        { 
            using (_www = new UnityWebRequest())
            {
                try
                {
                    _www.method = "POST";
                    _www.url = URL;
                    var uploader = new UploadHandlerRaw(_buffer);
                    uploader.contentType = "custom/content-type";
                    _www.uploadHandler = uploader;
                    if(_needDownloadHander == true)
                    {
                        _www.downloadHandler = new DownloadHandlerBuffer();
                    }

                    if (Head != null)
                    {
                        // A null header value makes value.ToString() throw inside the try, which
                        // lands in the general catch as UNKOWN_ERROR.
                        foreach (var key in Head.Keys)
                        {
                            var value = Head[key];
                            _www.SetRequestHeader(key.ToString(), value.ToString());
                        }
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
                this.TaskState = TaskStateType.RUNNING;
                // The wait is skipped when setup threw, because HasError is already true.
                while (!_www.isDone && !HasError)
                {
                    _CheckTransportTimeout();

                    // The timeout counts from _lastActiveTime, which is set just before this loop,
                    // so a Timeout of 5 gives up on the first poll more than 5 seconds later.
                    if (Time.time - _lastActiveTime > Timeout)
                    {
                        this.TaskState = TaskStateType.TIMEOUT;
                        break;
                    }
                    yield return new WaitForSeconds(.5f);
                }

                RecordResult();
                var timeOut = this.TaskState == TaskStateType.TIMEOUT;
                // Only a finished request that did not time out ends the retry loop; otherwise the
                // request is disposed, the loop waits one second and tries again.
                if (!timeOut && _www.isDone)
                {
                    this.TaskState = TaskStateType.DONE;
                    break;
                }
            }
            yield return new WaitForSeconds(1f);
            count++;
        }
        // The request was disposed when the using block ended, so the reference is cleared before
        // onFinish sees the task.
        _www = null;
        if (onFinish != null)
        {
            onFinish(this);
        }
    }
}
