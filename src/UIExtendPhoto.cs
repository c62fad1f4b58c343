/*
 * Shows a photo that is cached on disk and fetched from a URL when absent. InitData stores the
 * URL, file name and save folder, then assigns textureName, whose setter either loads the cached
 * file or downloads it, writes it to the folder and loads it from there. Loading goes through a
 * WWW coroutine on a file URL; after the texture is assigned, the success callback runs. Both
 * paths log up to the first 100 bytes of the data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Collections;

public class UIExtendPhoto : UIDynamicTexture
{
    private string mTextureName;
    private string mUrl;
    private string mSavePath;
    private string mFileName;
    /// <summary>
    /// Runs only after a texture has been loaded from disk and assigned.
    /// </summary>
    private Action mSucess;

    public string textureName
    {
        get
        {
            return mTextureName;
        }
        set
        {
            // Null or empty names fall back to VersionConfig.DEFINE_FILENAME.
            if (string.IsNullOrEmpty(value))
            {
                value = VersionConfig.DEFINE_FILENAME;
            }

            // Work happens only when the name changes or no texture is loaded yet; the file path
            // comes from the save folder and file name, not from the texture name.
            if (mTextureName != value || mainTexture == null)
            {
                mTextureName = value;
                // Plain concatenation, so the save folder must end with a path separator.
                string fullName = mSavePath + mFileName;
                if (File.Exists(fullName))
                {
                    StartCoroutine(LoadTexture());
                }
                else
                {
                    //下载图片
                    string reqFileName = mFileName;
                    // The folder and name are captured so the callback can detect that InitData
                    // was called again before the download finished.
                    string reqSavePath = mSavePath;
                    WebRequestUtil.RequestFile(mUrl, (task) =>
                    {
                        if (reqFileName != mFileName || reqSavePath != mSavePath)
                        {
                            // The widget was given another item while downloading.
                            return;
                        }
                        // A null payload goes to the failure handler; any non-null payload is
                        // saved and loaded, whatever the error fields say.
                        byte[] pic = task.Data;
                        if (pic != null)
                        {
                            string msg = "Pic-Download[" + pic.Length + "]: ";
                            msg += task.HasError + ";" + task.ErrorString + ";";
                            int i;
                            // Appends each of the first min(length, 100) bytes as a decimal number
                            // followed by ';'.
                            for (i = 0; i != Mathf.Min(pic.Length, 100); ++i)
                            {
                                msg += pic[i] + ";";
                            }

                            Singleton<LogManager>.instance.DebugLogError(msg);   // 打印最开始的100个字节
                            // The bytes are written to disk first because LoadTexture reads the
                            // file rather than the downloaded buffer.
                            HandlePhotoLoadSuccessed(pic);
                            StartCoroutine(LoadTexture());
                        }
                        else
                        {
                            HandlePhotoLoadFailure();
                        }
                    }, 3);
                }
            }
        }
    }

    public void InitData(string url, string fileName, string savePath, Action onSucess = null)
    {
        mUrl = url;
        mFileName = fileName;
        mSavePath = savePath;
        mSucess = onSucess;
        // Routed through the setter so the load or download starts immediately.
        textureName = mFileName;
    }

    /// <summary>
    /// 读取图片
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadTexture()
    {
        string fullName = mSavePath + mFileName;
        using (WWW www = new WWW("file:///" + fullName))
        {
            yield return www;
            // Only a finished request with no error string assigns the texture and calls the
            // success callback.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                byte[] data = www.bytes;
                string msg = "Pic-Local[" + data.Length + "]: ";
                int i;
                for (i = 0; i != Mathf.Min(data.Length, 100); ++i)
                {
                    msg += data[i] + ";";
                }
                Singleton<LogManager>.instance.DebugLogError(msg);  // 打印最开始的100个字节

                mainTexture = www.texture;

                //成功
                if (mSucess != null)
                {
                    mSucess();
                }
            }
            else
            {
                // On error the coroutine yields once more and ends without calling the callback.
                yield return 1;
            }
        }
    }

    /// <summary>
    /// 处理图片下载成功后处理
    /// </summary>
    /// <param name="bytes"></param>
    private void HandlePhotoLoadSuccessed(byte[] bytes)
    {
        // Creates the save folder on first use so the write below has a directory to go into.
        if (!Directory.Exists(mSavePath))
        {
            Directory.CreateDirectory(mSavePath);
        }

        string fullName = mSavePath + mFileName;
        WebFileUtil.SaveBytesToFile(bytes, fullName);
    }

    private void HandlePhotoLoadFailure()
    {
    }
}
