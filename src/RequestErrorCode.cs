/*
 * Builds the user-facing error text for a failed update step. It pairs a title looked up by flow
 * with a message looked up by error code, both fetched over HTTP. The title request finishes
 * first, then the message request, and only then does the caller's callback get both. Start caches
 * the messages for NetworkError and serverNoticeContext in m_dicErrorString, so those two are
 * later answered without a request. Every other code is fetched each time.
 */
using System.Collections.Generic;
using MyJSON;
using System.Text;
using UnityEngine;

public class RequestErrorCode : MonoBehaviour
{
    private delegate void RequestErrorCodeDelegator(string errString);
	private delegate void RequestStepStringDelegator(string title);
    public delegate void ErrorCodeDelegate(string title, string error);
    private const string CONST_StrDefaultNeTworkError = "无法连接服务器，请检查您的设备网络。";
		
    /// <summary>
    /// Cache of error messages by code. Only InitErrorString adds to it.
    /// </summary>
    private Dictionary<ErrorCode, string> m_dicErrorString = new Dictionary<ErrorCode, string>();


	void Start()
    {
        InitErrorString(ErrorCode.NetworkError);
        InitErrorString(ErrorCode.serverNoticeContext);
    }
    
    /// <summary>
    /// Passes Flow.Invaild so no title is requested; only the message is fetched and cached.
    /// </summary>
    private void InitErrorString(ErrorCode code)
    {
        if (!m_dicErrorString.ContainsKey(code))
        {
            UpdateCurFailureStep(Flow.Invaild, code, string.Empty, delegate(string title, string error)
            {
                m_dicErrorString.Add(code, error);
            });
        }
    }

    public void UpdateCurFailureStep(Flow flow, ErrorCode code, string ex, ErrorCodeDelegate callback)
    {
        Singleton<LogManager>.instance.DebugLog("UpdateCurFailureStep:" + code.ToString());
        switch (code)
        {
            default:
                BeginRequestError(flow, code, ex, callback);
                break;
        }
    }

	/// <summary>
	/// Flow.Invaild gives an empty title with no request. Otherwise TitleURL returns a JSON array
	/// indexed by flow value minus one; for example, flow value 3 reads element 2. If the request
	/// fails, the title is the flow number as text.
	/// </summary>
	private void _RequestStepString(Flow flow, RequestStepStringDelegator callback)
	{
        string title = string.Empty;
		if (flow != Flow.Invaild)
		{
            WebRequestUtil.Request(VersionConfig.TitleURL, delegate(HTTPTaskBase task)
            {
                byte[] responseBytes = task.Data;
                if (responseBytes != null)
                {
                    string yamlStr = System.Text.Encoding.UTF8.GetString(responseBytes);
                    JsonData lineJD = JsonMapper.ToObject(yamlStr);
                    int showindex = (int)flow - 1;                
                    title = lineJD[showindex].ToString();
                }
                else
                {
                    title = ((int)flow).ToString();
                }
                callback(title);
            }, 1, -1f);
        }
        else
		{
        	callback(title);
		}  
    }
	
	/// <summary>
	/// ErrorCode.None gives its enum name. A cached code gives the cached text. A positive uncached
	/// code is fetched from ErrorURL with the numeric code appended, and the fixed default message
	/// is used if that request fails.
	/// </summary>
	private void _RequestErrorCode(ErrorCode errorCode, RequestErrorCodeDelegator callback)
	{
		string error = errorCode.ToString();
        if (errorCode != ErrorCode.None)
        {
            if (m_dicErrorString.ContainsKey(errorCode))
            {
                error = m_dicErrorString[errorCode];
                callback(error);
            }
            else
            { 
                if (errorCode > 0)
                {
                    WebRequestUtil.Request(VersionConfig.ErrorURL + (int)errorCode, delegate(HTTPTaskBase task)
                    {
                        byte[] responseBytes = task.Data;
                        if (responseBytes != null)
                        {
                            error = System.Text.Encoding.UTF8.GetString(responseBytes);
                        }
                        else
                        {
                            error = CONST_StrDefaultNeTworkError;
                        }
                        callback(error);
                    }, 1, -1f);
                }
            }
        }
        else
        {
            callback(error);
        }
	}

    /// <summary>
    /// ex is appended directly after the fetched message text.
    /// </summary>
    private void BeginRequestError(Flow flow, ErrorCode errorCode, string ex, ErrorCodeDelegate callback)
    {
        Debug.LogErrorFormat("flow: {0}, errorCode: {1}", flow.ToString(), errorCode.ToString());

        _RequestStepString(flow, delegate(string title) {
            _RequestErrorCode(errorCode, delegate(string error) {
                callback(title, error + ex);
            });
        });
    }
}
