/*
 * Uploads a byte array to a URL under a fresh GUID filename and reports the result to the
 * callback. Status 200 reports success with that GUID as the key. Status 601 starts the upload
 * over with a new GUID, repeating for as long as 601 comes back. Any other status reports failure
 * with an empty key.
 */
using System;
using System.Collections;
using UnityEngine;
public class WebUploadToFileServer
{
	public delegate void UploadFinishDelegate(bool isSuccess, string key);

	public WebUploadToFileServer()
	{
	}

	public static void UploadToGallery(string url, byte[] data, WebUploadToFileServer.UploadFinishDelegate callback)
	{
		string text = Guid.NewGuid().ToString();
		Hashtable hashtable = new Hashtable();
		hashtable.Add("filename", text);
		WebRequestUtil.PostFile(url, data, hashtable, delegate(HTTPTaskBase task)
		{
			long responseCode = task.ResponseCode;
			if (responseCode != 200L)
			{
				switch (responseCode)
				{
				case 601L:
					WebUploadToFileServer.UploadToGallery(url, data, callback);
					break;
				default:
					Debug.LogError("upload res code: " + task.ResponseCode);
					callback(false, string.Empty);
					break;
				}
			}
			else
			{
				callback(true, text);
			}
		}, 3, -1f);
	}
}
