/*
 * Holds the build constants and builds the local file paths and server URLs the client uses. Every
 * local path hangs off Application.persistentDataPath through GetBasePath, and several roots are
 * worked out once and cached in static fields. Server URLs join BaseURL, which the
 * GAME_HTTP_SERVER environment variable can replace, with RequestVer and a suffix for each
 * endpoint.
 */
using UnityEngine;
using System.IO;

public static class VersionConfig
{
    /// <summary>
    /// Appended to BaseURL in every endpoint URL, and VersionConfigDataField uses it as the first
    /// part of the asset version string.
    /// </summary>
    public static readonly int RequestVer = 501;
    public static readonly string platform = "Android";
    public static readonly string platformPostfix = "_A";
    /// <summary>
    /// Used only when GAME_HTTP_SERVER is unset.
    /// </summary>
    static string _BaseURL = "http://203.0.113.10:8084/c/v";
    /// <summary>
    /// These cached roots stay null until their getter first runs.
    /// </summary>
    static string _assetRoot = null;
    static string _assetRootBigData = null;
    static string _basePath = null;
    static string _screenShotPath = null;

    /// <summary>
    /// 默认资源加载都是指向这里
    /// </summary>
    public static readonly string assetFolder = "ttxw/";

    public static readonly string assetFolderBD = "BD3_6/";

    static readonly string dataFolder = "Data/";
    static readonly string superShowSceneDataFolder = "Data/SuperShowSceneData/";

    public static readonly string stateFolder = "Scene/";
    public static readonly string playerMusic = "PlayerMusic/";

    static readonly string targetPhotoFileName = "targetPhoto.jpg";
    static string _targetPhotoPath = null;

    public static readonly string DEFINE_FILENAME = "define.txt";

    public static readonly int PackagesVer = 360;

    /// <summary>
    /// 服务器状态文件名
    /// </summary>
    static readonly string MyServerFileName = "MySer.txt";
    /// <summary>
    /// 服务器配置文件名
    /// </summary>
    static readonly string ServerListFileName = "patchlist";
    /// <summary>
    /// 活动文件名称
    /// </summary>
    static readonly string ActivityFileName = "act.sav";

    static readonly string OftenEmojiFileName = "OftenEmoji.txt";

    public static readonly string IconUploadPath = "allIcon";
    static readonly string URLFileName = "BaseURL.txt";

    public static readonly string UploadThumbimage = "/upload/thumbimage";
    public static readonly string DownloadImage = "/download/image?file=";

    public static readonly int ResVersion = 13;

    public static string BaseURL
    {
        get
        {
            // GAME_HTTP_SERVER points the HTTP servers at a stand-in (README: Start).
            string server = System.Environment.GetEnvironmentVariable("GAME_HTTP_SERVER");
            // The variable is read on every access, not cached. With it set to X, BaseURL is X +
            // "/c/v", so TitleURL becomes X/c/v501/StepString.
            return server == null ? _BaseURL : server + "/c/v";
        }
    }

    #region 资源路径相关

    /// <summary>
    /// 获取资源绝对路径
    /// </summary>
    /// <returns></returns>
    public static string GetAssetRoot()
    {
        if (string.IsNullOrEmpty(_assetRoot))
        {
            // The cache check is IsNullOrEmpty, so an empty result would be rebuilt on the next
            // call.
            _assetRoot = GetBasePath() + VersionConfig.assetFolder;
        }

        return _assetRoot;
    }

    public static string GetBigDataAssetRoot()
    {
        if (string.IsNullOrEmpty(_assetRootBigData))
        {
            _assetRootBigData = GetBasePath() + VersionConfig.assetFolderBD;
        }

        return _assetRootBigData;
    }
    static string _streamingPath = string.Empty;
    /// <summary>
    /// 获取stream asset路径
    /// </summary>
    /// <returns></returns>
    public static string GetStreamingPath()
    {
        if (string.IsNullOrEmpty(_streamingPath))
        {
            // Unity's Android form for files inside the package's assets folder.
            _streamingPath = "jar:file://" + Application.dataPath + "!/assets/";
        }
        // Logs on every call, including calls that hit the cache.
        Singleton<LogManager>.instance.DebugLog(_streamingPath);
        return _streamingPath;
    }

    public static string GetAssetRootStreaming()
    {
        return GetStreamingPath() + VersionConfig.assetFolder;
    }

    #endregion

    #region 网络配置相关

    public static string TitleURL
    {
        get
        {
            return BaseURL + RequestVer.ToString() + "/StepString";
        }
    }

    public static string ErrorURL
    {
        get
        {
            // Ends in "?id=" so callers append the error id directly.
            return BaseURL + RequestVer.ToString() + "/ErrorCode?id=";
        }
    }

    public static string CurURL
    {
        get
        {
            // Falls back to an empty platform name when the Platform singleton or its platform is
            // null.
            string platformName = Singleton<Platform>.instance != null && Singleton<Platform>.instance.platform != null ? Singleton<Platform>.instance.platform.platformName : string.Empty;
            // platformPostfix is appended to the platform name. Example: name "abc" gives BaseURL
            // + "501?platform=Android&platformName=abc_A".
            string result = BaseURL + RequestVer.ToString() + "?platform=" + platform + "&platformName=" + platformName + platformPostfix;
            return result;
        }
    }

    /// <summary>
    /// 该存储路径下可能没有创建目录，需要检查调用 WebFileUtil.CheckDirectoryExist(DataPath);
    /// </summary>
    /// <returns></returns>
    public static string GetBasePath()
    {
        if (string.IsNullOrEmpty(_basePath))
        {
            // Only the raw path is cached; the trailing "/" is added on each call.
            _basePath = Application.persistentDataPath;
        }

        return _basePath + "/";
    }

    public static string GetTagetPhotoFullName()
    {
        if (string.IsNullOrEmpty(_targetPhotoPath))
        {
            _targetPhotoPath = Application.persistentDataPath;
        }

        return _targetPhotoPath + "/" + targetPhotoFileName;
    }

    /// <summary>
    /// 获取数据路径
    /// </summary>
    /// <returns></returns>
    public static string GetDataPath()
    {
        return GetBasePath() + dataFolder;
    }

    public static string GetSuperShowSceneDataPath()
    {
        return GetBasePath() + superShowSceneDataFolder;
    }

    /// <summary>
    /// 获取我的服务器状态文件名称
    /// </summary>
    /// <returns></returns>
    public static string GetMyServerFileName()
    {
        return GetBasePath() + MyServerFileName;
    }

    public static string GetMyOftenEmojiFileName()
    {
        // Gives one file per member: base path + member ID + "_OftenEmoji.txt", so member details
        // must already be loaded.
        return GetBasePath() + DataShortcut.GetMyDatail().M_MemberID + "_" + OftenEmojiFileName;
    }

    /// <summary>
    /// 获取服务器配置文件名称
    /// </summary>
    /// <returns></returns>
    public static string GetServerListFileName()
    {
        // Lives under the Data/ folder; ServerManager.LoadServerList reads it.
        return GetDataPath() + ServerListFileName;
    }

    public static string GetActivityFileName()
    {
        return GetBasePath() + ActivityFileName;
    }

    public static string GetPlayerMusic()
    {
        return GetBasePath() + playerMusic;
    }

    public static string GetIconPath(string savePath = "")
    {
        // The default folder is "picCut" plus the fourth dot-separated part of Msg.address, so
        // "a.b.c.d" gives "picCutd/". An address with fewer than four parts makes the index throw.
        string path = string.IsNullOrEmpty(savePath) ? GetBasePath() + "picCut" + Msg.address.Split('.')[3] + "/" : GetBasePath() + savePath + "/";
        // Unlike the other getters, this one creates the folder when it is missing.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }
    #endregion

    public static string GetScreenShotPath()
    {
        // Cached with a null check, so the first call fixes the value.
        if (_screenShotPath == null)
        {
            _screenShotPath = Application.persistentDataPath + "/";
        }

        return _screenShotPath;
    }
}
