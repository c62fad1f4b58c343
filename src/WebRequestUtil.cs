/*
 * Static entry points that build, configure and start one HTTP task per call and record every
 * started task in a shared list. Each call first prunes tasks whose state is DONE, so tasks that
 * ended in a timeout or error stay listed. A timeout argument of zero or less leaves the task's
 * own Timeout unchanged. Callers keep the returned task to read its results or to pass it to
 * CancelTask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// 基于此类地网络请求管理
/// </summary>
public class WebRequestUtil
{
    /// <summary>
    /// Shared by all calls; entries leave only through ClearCompletedTask once their state is DONE.
    /// </summary>
    static List<HTTPTaskBase> _taskList = new List<HTTPTaskBase>();

    /// <summary>
    /// 发起一个请求（不等待，添加任务管理）
    /// </summary>
    public static HTTPTaskBase Request(string url, HTTPTaskBase.OnFinishDelegate onFinish = null, int retryTimes = 3, float timeout = -1)
    {
        // Pruning happens before each new task, so finished tasks are released only when the next
        // request is made.
        ClearCompletedTask();

        var task = new RequestTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.RetryTimes = retryTimes;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    /// <summary>
    /// 发起一个请求（不等待，添加任务管理）
    /// </summary>
    public static HTTPTaskBase RequestWithHead(string url, Hashtable head, HTTPTaskBase.OnFinishDelegate onFinish = null, int retryTimes = 3, float timeout = -1)
    {
        ClearCompletedTask();

        var task = new RequestTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.RetryTimes = retryTimes;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        // The table is read when each attempt is built, so changes made to it before a retry also
        // apply to that retry.
        task.Head = head;
        _taskList.Add(task);
        task.Start();
        return task;
    }

    /// <summary>
    /// 下载一个文件（不等待，添加任务管理）
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="onFinish">On finish.</param>
    /// <param name="startPos">Start position.</param>
    /// <param name="endPos">End position.</param>
    /// <param name="retryTimes">Retry times.</param>
    /// <param name="timeout">Timeout.</param>
    public static HTTPTaskBase RequestFile(string url, HTTPTaskBase.OnDataReceivedDelegate onData, HTTPTaskBase.OnFinishDelegate onFinish, int startPos, int endPos, int retryTimes = 3, float timeout = -1)
    {
        ClearCompletedTask();

        var task = new RequestFileTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.onData = onData;
        // A negative startPos sends no Range header; endPos only bounds the range when it is
        // greater than startPos.
        task.startPos = startPos;
        task.endPos = endPos;
        task.RetryTimes = retryTimes;
        // Streaming mode: chunks go only to onData, and no body array is kept.
        task.needBuffer = false;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    /// <summary>
    /// 下载一个文件（不等待，添加任务管理）
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="onFinish">On finish.</param>
    /// <param name="retryTimes">Retry times.</param>
    /// <param name="timeout">Timeout.</param>
    public static HTTPTaskBase RequestFile(string url, HTTPTaskBase.OnDataReceivedDelegate onData, HTTPTaskBase.OnFinishDelegate onFinish, int retryTimes = 3, float timeout = -1)
    {
        ClearCompletedTask();

        var task = new RequestFileTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.onData = onData;
        task.RetryTimes = retryTimes;
        task.needBuffer = false;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    public static HTTPTaskBase RequestFile(string url, HTTPTaskBase.OnFinishDelegate onFinish, int retryTimes = 3, float timeout = -1, byte[] exBuffer = null)
    {
        ClearCompletedTask();

        var task = new RequestFileTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.RetryTimes = retryTimes;
        // Buffered mode: the whole body is collected for the finish callback. A supplied exBuffer
        // is filled in place and never resized, so it must hold the entire response.
        task.needBuffer = true;
        if(exBuffer == null)
        {
        }
        else
        {
            Debug.LogError(".....set buffer 1");
            task.M_Buffer = exBuffer;
        }
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    /// <summary>
    /// HEAD请求（不等待，添加任务管理）
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="onFinish">On finish.</param>
    /// <param name="retryTimes">Retry times.</param>
    /// <param name="timeout">Timeout.</param>
    public static HTTPTaskBase RequestHead(string url, HTTPTaskBase.OnFinishDelegate onFinish, int retryTimes = 3, float timeout = -1)
    {
        ClearCompletedTask();

        var task = new RequestHeadTask();
        task.URL = url;
        task.onFinish = onFinish;
        task.RetryTimes = retryTimes;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    /// <summary>
    /// 提交数据（不等待，添加任务管理）,网络消息发送接口
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="onFinish">On finish.</param>
    /// <param name="retryTimes">Retry times.</param>
    /// <param name="timeout">Timeout.</param>
    public static HTTPTaskBase PostData(string url, byte[] buffer, Hashtable head, bool needDownloadData, HTTPTaskBase.OnFinishDelegate onFinish, int retryTimes = 3, float timeout = -1)
    {
        ClearCompletedTask();

        // needDownloadData decides whether the server's reply body is kept on the task.
        var task = new PostDataTask(buffer, needDownloadData);
        task.URL = url;
        task.onFinish = onFinish;
        task.RetryTimes = retryTimes;
        task.Head = head;
        if (timeout > 0)
        {
            task.Timeout = timeout;
        }
        _taskList.Add(task);
        task.Start();
        return task;
    }

    public static HTTPTaskBase PostFile(string url, byte[] buffer, Hashtable head, HTTPTaskBase.OnFinishDelegate onFinish, int retryTimes = 3, float timeout = -1)
    {
        // Always posts without a download handler, so any response body is discarded.
        return PostData(url, buffer, head, false, onFinish, retryTimes, timeout);
    }

    /// <summary>
    /// 取消任务
    /// </summary>
    public static void CancelTask(HTTPTaskBase task)
    {
        // A null task is ignored; otherwise cancellation is left to the task itself.
        if (task != null)
        {
            task.Cancel();
        }
    }

    public static void ClearCompletedTask()
    {
        _taskList.RemoveAll((task) =>
        {
            // Only DONE counts as completed, so timed-out, failed or still-running tasks are kept.
            return task.TaskState == HTTPTaskBase.TaskStateType.DONE;
        });
        if (_taskList.Count > 0)
        {
        }
    }
}
