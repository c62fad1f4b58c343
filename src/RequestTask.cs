/*
 * Sends an HTTP GET with optional headers and keeps the response in a DownloadHandlerBuffer,
 * retrying on timeout or an unfinished request. A setup exception ends the task at once rather
 * than retrying, and onFinish still runs with the error state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
/// <summary>
///  普通数据请求
/// </summary>
public class RequestTask : HTTPTaskDownloadBase
{
    public Hashtable Head
    {
        get;
        set;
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
                    _www.method = "GET";
                    _www.url = URL;
                    // A fresh buffer handler per attempt means a retried request never mixes in
                    // bytes from an earlier try.
                    _www.downloadHandler = new DownloadHandlerBuffer();
                    if (Head != null)
                    {
                        // Every key and value is passed through ToString, so non-string entries
                        // become their string form.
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
                    // This break leaves the retry loop, not just the using block, so a bad URI is
                    // not retried.
                    break;
                }
                catch (System.Exception e)
                {
                    this.TaskState = TaskStateType.UNKOWN_ERROR;
                    ErrorString = e.Message;
                    HasError = true;
                    break;
                }

                _lastActiveTime = Time.time;
                // A timeout from the previous attempt is cleared before polling begins.
                this.TaskState = TaskStateType.RUNNING;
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

                // Captured before the check because reaching DONE ends the loop; otherwise a
                // one-second pause precedes the next attempt.
                var timeOut = this.TaskState == TaskStateType.TIMEOUT;
                if (!timeOut && _www.isDone)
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
}
