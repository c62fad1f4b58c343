/*
 * Wraps the ShareSDK component for sharing an image, or a link with an image. Each share call
 * stores the caller's callbacks in static fields and sends the content, and the result handler
 * later invokes them. Start must have run on the object carrying ShareSDK before any share,
 * because both share methods use the static _ssdk. Only one pair of callbacks is held, so a new
 * share replaces those of a pending one.
 */
using System;
using UnityEngine;
using cn.sharesdk.unity3d;

public class ShareSDKUtil: MonoBehaviour
{
	public delegate void SuccessDele();
	public delegate void FailedDele(string error);
	protected static SuccessDele _successCallback = null;
	protected static FailedDele _failCallback;

	protected static ShareSDK _ssdk;

	void Start ()
	{
		_ssdk = gameObject.GetComponent<ShareSDK>();
		//监听分享结果
		_ssdk.shareHandler = ShareResultHandler;
	}
	
	void Update ()
	{
		
	}

	public static void ShareImage(PlatformType sharePlatformType, string title, string text
		, string imagePath, SuccessDele shareSuccess, FailedDele shareFailed)
	{
		_successCallback = shareSuccess;
		_failCallback = shareFailed;
		
		ShareContent shareContent = new ShareContent();
		shareContent.SetText(text);
		shareContent.SetImagePath(imagePath);
		shareContent.SetTitle(title);
		shareContent.SetShareType((int)ContentType.Image);
		
		_ssdk.ShareContent(sharePlatformType, shareContent);
	}

	public static void ShareWithImageUrl(PlatformType sharePlatformType, string title, string text, string imageUrl, string url, 
	                                     SuccessDele shareSuccess, FailedDele shareFailed)
	{
		_successCallback = shareSuccess;
		_failCallback = shareFailed;
		
		ShareContent shareContent = new ShareContent();
		shareContent.SetText(text);
		shareContent.SetImageUrl(imageUrl);
		shareContent.SetTitle(title);
		shareContent.SetUrl(url);
		
		// The link content type is set per platform. Weibo gets a fresh GUID object ID and the
		// automatic type, while QQ and QZone also set the title URL, and QQ adds a thumbnail. Both
		// WeChat targets use the webpage type, and other platforms get no SetShareType call.
		switch (sharePlatformType) {
		case PlatformType.SinaWeibo: 
			shareContent.SetObjectID(System.Guid.NewGuid().ToString());
			shareContent.SetShareType((int)ContentType.Auto);
			break;
		case PlatformType.QZone:
			shareContent.SetTitleUrl(url);
			shareContent.SetShareType((int)ContentType.Webpage);
			break;
		case PlatformType.QQ:
			shareContent.SetThumbImageUrl(imageUrl);
			shareContent.SetTitleUrl(url);
			shareContent.SetShareType((int)ContentType.Webpage);
			break;
		case PlatformType.WeChat:
			shareContent.SetShareType((int)ContentType.Webpage);
			break;
		case PlatformType.WeChatMoments: 
			shareContent.SetShareType((int)ContentType.Webpage);
			break;
		}
		_ssdk.ShareContent(sharePlatformType, shareContent);
	}

	private static void ShareResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			LogManager.instance.DebugLog("share result :");
			LogManager.instance.DebugLog(MiniJSON.jsonEncode(result));
			if(_successCallback != null)
			{
				_successCallback.Invoke();
			}
		}
		else if (state == ResponseState.Fail)
		{
			if(_failCallback != null)
			{
				// The failure callback receives error_msg from the result when present, otherwise
				// null.
				if(result.ContainsKey("error_msg"))
				{
					_failCallback.Invoke(result["error_msg"].ToString());
				}
				else
				{
					_failCallback.Invoke(null);
				}
			}
		}
		else if (state == ResponseState.Cancel)
		{
			LogManager.instance.DebugLog("cancel !");
			// Cancel invokes the success callback, the same as a completed share.
			if(_successCallback != null)
			{
				_successCallback.Invoke();
			}
		}
	}
}
