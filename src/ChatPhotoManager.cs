using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ChatPhoto
{
    public Texture2D photo;
    public Action<Texture2D, string> LoadSuccessed;
    public bool isDone;
}

public class ChatPhotoManager : Singleton<ChatPhotoManager>
{
    //缓存
    private Dictionary<string, ChatPhoto> chatPhotoes = new Dictionary<string, ChatPhoto>();

    public void Clear()
    {
        chatPhotoes.Clear();
    }

    private string photoDirectory
    {
        get { return VersionConfig.GetIconPath(string.Empty); }
    }

    /// <summary>
    /// A request for a cached name with a null callback does nothing. A new name always creates an
    /// entry and starts a load, even when the callback is null.
    /// </summary>
    public void LoadImage(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        if (chatPhotoes.ContainsKey(photoName))
        {
            if (LoadSuccessed != null)
            {
                ChatPhoto chatPhoto = chatPhotoes[photoName];
                // A finished entry with a texture answers at once from the cache.
                if (chatPhoto.isDone && chatPhoto.photo != null)
                {
                    LoadSuccessed(chatPhoto.photo, photoName);
                }
                else if (chatPhoto.isDone)
                {
                    // A finished entry without a texture means the last load failed, so it is
                    // marked unfinished and loaded again.
                    chatPhoto.isDone = false;
                    LoadPhoto(photoName, LoadSuccessed);
                }
                else
                {
                    // While a load is running, the callback joins the entry's multicast delegate
                    // and is called when the texture arrives.
                    chatPhoto.LoadSuccessed += LoadSuccessed;
                }
            }
        }
        else
        {
            // The entry is added before loading starts, because the coroutine and the download
            // callback both look it up by name.
            ChatPhoto chatPhoto = new ChatPhoto();
            chatPhotoes.Add(photoName, chatPhoto);
            LoadPhoto(photoName, LoadSuccessed);
        }
    }

    private void LoadPhoto(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        //Download
        DownloadPhoto(photoName, LoadSuccessed);
    }

    private IEnumerator WWWLoadPhotoAsset(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        string path = photoDirectory + photoName;
        string url = "file:///" + path;
        using (WWW www = new WWW(url))
        {
            yield return www;
            ChatPhoto chatPhoto = chatPhotoes[photoName];
            if (chatPhoto != null)
            {
                if (www.isDone&&string.IsNullOrEmpty(www.error))
                {
                    // On success, the queued callbacks and then the callback that started this
                    // load each receive the texture.
                    chatPhoto.photo = www.texture;
                    if (chatPhoto.LoadSuccessed != null)
                    {
                        chatPhoto.LoadSuccessed(chatPhoto.photo, photoName);
                    }
                    if (LoadSuccessed != null)
                    {
                        LoadSuccessed(chatPhoto.photo, photoName);
                    }
                }
                // Set even when the load fails, so a later request sees isDone with a null photo and
                // starts the load again.
                chatPhoto.isDone = true;
            }
        }
    }

    private void DownloadPhoto(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        string photopath = photoDirectory + photoName;
        // The download is started only for files that are missing. Its callback either marks the
        // entry finished when the result is 1, or starts a second file load for any other result.
        if (!File.Exists(photopath))
        {
            PictureChatManager.instance.DownloadFileNew(photoName, (int result) =>
            {
                ChatPhoto chatPhoto = chatPhotoes[photoName];
                if (chatPhoto != null)
                {
                    if (result == 1)
                    {
                        chatPhoto.isDone = true;
                    }
                    else
                    {
                        ChatControl.instance.StartCoroutine(WWWLoadPhotoAsset(photoName, LoadSuccessed));
                    }
                }
            },
            null, null, false);
        }
        // This file load starts right away, whether or not a download was just requested.
        ChatControl.instance.StartCoroutine(WWWLoadPhotoAsset(photoName, LoadSuccessed));
    }
}
