/*
 * Shows a photo on a dynamic texture by name, downloading it first if it is not already on disk.
 * Setting textureName only records the name and a dirty flag. The next Update passes it to
 * StartLoadTexture, so several sets in one frame collapse into the last one. StartLoadTexture
 * starts the LoadTexture coroutine, which waits for PictureChatManager to download the file if
 * needed, loads it from disk with WWW and reports through HandlePhotoLoadSuccessed or
 * HandlePhotoLoadFailed. The coroutine and the success handler compare against mTextureName, so a
 * result for a name that has since changed is not shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class UIPhoto : UIDynamicTexture
{
    /// <summary>
    /// Name currently being loaded or shown; m_LoadPhotoName holds the pending request until Update
    /// applies it.
    /// </summary>
    private string mTextureName;

    private Action mSucessCallback;

    private Action m_FailthCallBack;

    /// <summary>
    /// Used only to tell whether a load is running; ClearPreTexture stops every coroutine on this
    /// component when it is set.
    /// </summary>
    private Coroutine mPreLoadTextureCoroutine;

    [SerializeField]
    [HideInInspector]
    private Texture mDefaultTexture;

    [SerializeField]
    [HideInInspector]
    private Texture mFailexture;
    [SerializeField]
    [HideInInspector]
    private string m_DownFilePath;
    [SerializeField]
    [HideInInspector]
    private string m_SaveFilePath;

    /// <summary>
    /// Passed through to the download request unchanged.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool m_DontNeedBasePath = false;

    public Texture M_DefaultTexture
    {
        get
        {
            return this.mDefaultTexture;
        }
        set
        {
            this.mDefaultTexture = value;
        }
    }

    public Texture M_FailTexture
    {
        get
        {
            return this.mFailexture;
        }
        set
        {
            this.mFailexture = value;
        }
    }

    public string M_DownFilePath
    {
        get { return m_DownFilePath; }
        set { m_DownFilePath = value; }
    }

    public string M_SaveFilePath
    {
        get { return m_SaveFilePath; }
        set { m_SaveFilePath = value; }
    }

    public bool M_DontNeedBasePath
    {
        get { return m_DontNeedBasePath; }
        set { m_DontNeedBasePath = value; }
    }

    void OnDisable()
    {
        base.OnDisable();
        // Assigning an empty name clears the current photo and queues a request that Update turns
        // into the default file name once the component runs again.
        this.textureName = string.Empty;
    }


    private bool m_IsDirty;

    private bool m_ShouldClear = true;

    public string textureNameEx
    {
        get
        {
            return this.mTextureName;
        }
        set
        {
            // Compares against the name already applied, not the pending one, so repeating an
            // applied name does nothing.
            if (this.textureName == value)
            {
                return;
            }
            this.textureName = value;
        }
    }

    private string m_LoadPhotoName;

    public string textureName
    {
        get
        {
            return this.mTextureName;
        }
        set
        {
            // m_ShouldClear keeps whatever the last SetTextureName call chose, so it also governs
            // later direct sets.
            if (m_ShouldClear)
            {
                this.ClearPreTexture();
                this.mainTexture = this.GetDefaultTexture();
            }
            m_IsDirty = true;
            m_LoadPhotoName = value;
        }
    }

    //加载图片
    private void StartLoadTexture(string value)
    {
        // Null or empty names become the default file name, which is never loaded.
        if (string.IsNullOrEmpty(value))
        {
            value = VersionConfig.DEFINE_FILENAME;
        }
        // The same name is reloaded when only the default or nothing is showing, for example when
        // a failed load left the placeholder in place.
        if (this.mTextureName != value || IsDefaultTexture())
        {
            this.ClearPreTexture();
            this.mTextureName = value;

            if(m_ShouldClear == true){
                this.mainTexture = this.GetDefaultTexture();
            }
            if (this.mTextureName != VersionConfig.DEFINE_FILENAME)
            {
                mPreLoadTextureCoroutine = StartCoroutine(this.LoadTexture(this.mTextureName));
            }
        }
    }

    Texture GetDefaultTexture()
    {
        // Falls back from this component's own default to AssetCache's shared photo texture, and
        // to null when no AssetCache exists.
        return mDefaultTexture == null ? 
               (SingletonBehaviour<AssetCache>.instance == null ? null : SingletonBehaviour<AssetCache>.instance.m_DefinePhotoTextrue) : 
               mDefaultTexture;
    }

    bool IsDefaultTexture()
    {
        return mainTexture == null || mainTexture == GetDefaultTexture();
    }

    /// <summary>
    /// 卸载上一张贴图
    /// </summary>
    public void ClearPreTexture()
    {
        if (this.mPreLoadTextureCoroutine != null)
        {
            // Stops every coroutine on this component, not only the pending load.
            this.StopAllCoroutines();
            this.mPreLoadTextureCoroutine = null;
        }
        if (m_ShouldClear == true)
        {
            this.mTextureName = string.Empty;
            // Only a texture that is neither AssetCache's photo placeholder, one of its team
            // flags, nor this default is destroyed, and only while AssetCache exists.
            if (this.mTexture != null && SingletonBehaviour<AssetCache>.instance && !IsAssetCacheTex() && this.mTexture != mDefaultTexture)
            {
                UnityEngine.Object.Destroy(this.mTexture);
            }
        }
    }

    bool IsAssetCacheTex()
    {
        if (mTexture == SingletonBehaviour<AssetCache>.instance.m_DefinePhotoTextrue)
            return true;
        for(int i = 0; i < SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags.Length; ++i)
        {
            if (mTexture == SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// 显示并且清除上一个texName
    /// </summary>
    /// <param name="texture"></param>
    public void SetMainTexture(Texture texture)
    {
        // Clearing the name and callbacks means a load still in flight no longer matches, so it
        // cannot replace this texture or fire them.
        this.mainTexture = texture;
        this.mTextureName = string.Empty;
        this.mSucessCallback = null;
        this.m_FailthCallBack = null;
    }

    /// <summary>
    /// 显示texName
    /// </summary>
    /// <param name="tName"></param>
    /// <param name="onSucess"></param>
    /// <param name="OnFailth"></param>
    public void SetTextureName(string tName, Action onSucess, Action OnFailth = null, bool shouldClear = true)
    {
        // The callbacks are stored here and used by the load that Update starts for tName.
        m_ShouldClear = shouldClear;
        this.mSucessCallback = onSucess;
        this.m_FailthCallBack = OnFailth;
        this.textureName = tName;
    }

    void Update()
    {
        base.Update();
        if (m_IsDirty)
        {
            StartLoadTexture(m_LoadPhotoName);
            // Cleared after starting, so each queued name starts at most one load.
            m_IsDirty = false;
        }
    }

    private void HandlePhotoLoadSuccessed(Texture2D texture2D, string tName)
    {
        // Results for names that have been replaced are dropped.
        if (this.mTextureName == tName)
        {
            this.mainTexture = texture2D;
            if (this.mSucessCallback != null)
            {
                this.mSucessCallback();
            }
        }
    }

    private void HandlePhotoLoadFailed(string tName)
    {
        // The failure callback runs even when tName is no longer current. The fail texture is
        // shown only for the current name, and the name is then cleared so that setting it again
        // reloads.
        if (this.m_FailthCallBack != null)
        {
            this.m_FailthCallBack();
        }

        if (this.mTextureName == tName && this.mFailexture != null)
        {
            this.mTextureName = string.Empty;
            this.mainTexture = this.mFailexture;
        }
    }

    void OnDestroy()
    {
        if (mainTexture != null && SingletonBehaviour<AssetUpdate>.instance != null)
        {
            SingletonBehaviour<AssetUpdate>.instance.waitingUnload++;
            SingletonBehaviour<AssetUpdate>.instance.waitingUnload--;
        }
        base.OnDestroy();
    }

    private IEnumerator LoadTexture(string tName)
    {
		PictureModel.singlen ();

        // -1 means the download has not reported yet. 1 is treated as failure and any other value
        // as success.
        int result = -1;
        string path = VersionConfig.GetIconPath(m_SaveFilePath) + tName;

        // A file already on disk skips the download and leaves result at -1, which goes straight
        // on to loading.
        if (!File.Exists(path))
        {
            Singleton<PictureChatManager>.instance.DownloadFileNew(tName, (arg) =>
            {
                result = arg;
            }, m_DownFilePath, m_SaveFilePath, m_DontNeedBasePath);

            while (result == -1)
            {
                // Waits one frame per check until the download callback sets result.
                yield return 1;
            }
        }

        // Drops the load if a different name was requested while downloading.
        if (tName != mTextureName)
            yield break;

        if (result == 1)
        {
            HandlePhotoLoadFailed(tName);
            yield break;
        }

        // Loads the local file through a file URL; the using block disposes the WWW after the
        // texture has been handed over.
        using (WWW www = new WWW("file:///" + path))
        {
            yield return www;

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                HandlePhotoLoadSuccessed(www.texture, tName);
                Singleton<LogManager>.instance.DebugLog("LoadTexture sucess:" + tName);
            }
            else
            {
                // Waits one more frame before reporting failure.
                yield return 1;
                HandlePhotoLoadFailed(tName);
            }
        }

        this.mPreLoadTextureCoroutine = null;
    }
}
