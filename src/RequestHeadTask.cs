/*
 * Sends an HTTP HEAD request with up to RetryTimes attempts and reports through onFinish. Unlike
 * the other tasks, it never checks Timeout or transport activity and just polls every half second
 * until the request is done or setup has failed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
///  HEAD请求
/// </summary>
public class RequestHeadTask : HTTPTaskBase
{
    public RequestHeadTask()
    {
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
                    _www.method = "HEAD";
                    _www.url = URL; 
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

                // No timeout applies, so an attempt can wait for as long as the request stays
                // unfinished.
                while (!_www.isDone && !HasError)
                {
                    yield return new WaitForSeconds(.5f);
                }

                RecordResult();
                // Any finished request, whatever its status, ends the retries as DONE.
                if (_www.isDone)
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
