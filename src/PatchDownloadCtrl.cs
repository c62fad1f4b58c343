/*
 * Runs the startup update sequence as a chain of callbacks. It fetches the remote version config,
 * then checks the app package, then the config tables, then the resource patches, and finally
 * calls StateUpdate.GotoNextState. Each Begin step sets m_CurFlow and starts a web request, a
 * coroutine or a WebFileDownload component, and its success callback starts the next step. Failure
 * callbacks hand the error to StateUpdate.instance.CheckException, and the chain does not
 * continue. m_versionConfigData is filled by FinishURLVersionStep and must exist before any later
 * step runs. The public properties read the WebFileDownload of the matching step, so each one is
 * usable only after that step has created its download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MyJSON;
using SimpleJSON;
using System.Text;

public partial class PatchDownloadCtrl : MonoBehaviour
{
    /// <summary>
    /// Shared signature for every step callback. Arguments are positional, so each handler casts by
    /// index: from RequestURLCommon, success gives {url, bytes} and failure gives {url, response
    /// code, error string}.
    /// </summary>
    public delegate void CommonCallback(params object[] args);
    private const string CONST_ERROR = "Netword Error";
    /// <summary>
    /// Set in Awake and null until then; if several instances exist, the one that woke last is
    /// stored.
    /// </summary>
    public static PatchDownloadCtrl instance = null;
    /// <summary>
    /// Parsed remote version config. Only FinishURLVersionStep sets it, and every later step reads
    /// it.
    /// </summary>
    private VersionConfigDataField m_versionConfigData;
    private WebFileDownload m_PkgDownload;
    private WebFileDownload m_ConfigDataDownload;
    /// <summary>
    /// Resource patches that still need downloading, in ascending patch-key order. They are
    /// downloaded one at a time, starting at m_CurResIndex.
    /// </summary>
    private List<WebFileDownload> m_ResDownloadList;
    private WebFileDownload m_OBBDownload;
    private int m_CurResIndex = 0;
    /// <summary>
    /// Sum of M_DownloadFileSize over every queued patch. UpdateResTotalSize fills it and it stays
    /// 0 until all sizes are known.
    /// </summary>
    private long m_ResTotalSize = 0;
    /// <summary>
    /// Bytes of the patches already finished. OnGetResURLFileSucess adds to it before moving to the
    /// next patch.
    /// </summary>
    private long m_ResCurDownloadSize = 0;
    /// <summary>
    /// Static, so it outlives this component; OnDestroy empties it.
    /// </summary>
    public static Dictionary<string, long> contentLengthTable = new Dictionary<string, long>();
    /// <summary>
    /// Each Begin step overwrites this, and the value goes to StateUpdate when an error message is
    /// built.
    /// </summary>
    private Flow m_CurFlow = Flow.VersionCompare;

    public Flow M_CurFlow
    {
        get { return m_CurFlow; }
    }

    public int M_CurResIndex
    {
        get { return m_CurResIndex; }
    }

    public long M_ResTotalSize
    {
        get { return m_ResTotalSize; }
    }

    /// <summary>
    /// Needs m_ResDownloadList to hold at least one download, which is only true after
    /// DownLoadAsset has queued patches.
    /// </summary>
    public float M_ResCurDownloadPrecent
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_CurDownloadPercent;
        }
    }

    public float M_UnzipCurDownloadPrecent
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_UnzipCurDownloadPrecent;
        }
    }

    public bool M_IsStartUnzip
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_IsStartUnzip;
        }
    }

    /// <summary>
    /// Finished bytes plus the current patch's bytes, over the total. Example: with patches of 100
    /// and 300 bytes (total 400) and 150 bytes of the second done, the result is (100 + 150) / 400
    /// = 0.625. Returning 0 for a zero total avoids dividing before the sizes are summed.
    /// </summary>
    public float M_ResTotalDownloadPercent
    {
        get
        {
            if (m_ResTotalSize == 0)
            {
                return 0;
            }
            return (m_ResCurDownloadSize + m_ResDownloadList[m_CurResIndex].M_CurDownloadSize) * 1.00f / m_ResTotalSize;
        }
    }

    public int M_ResPatchCount
    {
        get
        {
            return m_ResDownloadList.Count;
        }
    }

    /// <summary>
    /// m_PkgDownload exists only when PackagesMethod is 2, so the package properties need that case
    /// to have run.
    /// </summary>
    public float M_PkgCurDownloadPercent
    {
        get
        {
            return this.m_PkgDownload.M_CurDownloadPercent;
        }
    }

    public int M_iPkgSDownloadpeed
    {
        get
        {
            return this.m_PkgDownload.M_iDownloadpeed;
        }
    }

    /// <summary>
    /// m_OBBDownload is created only by BeginOBBStep.
    /// </summary>
    public float M_OBBCurDownloadPercent
    {
        get
        {
            return this.m_OBBDownload.M_CurDownloadPercent;
        }
    }

    public int M_OBBDownloadpeed
    {
        get
        {
            return this.m_OBBDownload.M_iDownloadpeed;
        }
    }

    /// <summary>
    /// m_ConfigDataDownload is created only when CheckConfigDataVersion finds a newer remote config
    /// version.
    /// </summary>
    public float M_ConfigDataDownloadPercent
    {
        get
        {
            return m_ConfigDataDownload.M_CurDownloadPercent;
        }
    }

    public float M_ConfigDataUnzipCurDownloadPrecent
    {
        get
        {
            return m_ConfigDataDownload.M_UnzipCurDownloadPrecent;
        }
    }

    public int M_iResDownloadSpeed
    {
        get
        {
            return this.m_ResDownloadList[this.m_CurResIndex].M_iDownloadpeed;
        }
    }

/*
 * Unity Send message methods
 */
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The one-second Invoke looks the method up by its name string, so renaming
    /// BeginURLVersionStep would stop the sequence without a compile error.
    /// </summary>
    void Start()
    {
        Invoke("BeginURLVersionStep", 1);
    }

    void OnDestroy()
    {
        contentLengthTable.Clear();
    }

    /// <summary>
    /// Reads a whole file through WWW and passes its text as args[0]. On a read error it passes a
    /// null array, so callbacks must handle objs being null.
    /// </summary>
    IEnumerator GetFileText(string filePath, CommonCallback callback)
    {
        object[] firstArgs = null;

        using (WWW www = new WWW(filePath))
        {
            yield return www;
            if (www.error == null)
            {
                Singleton<LogManager>.instance.DebugLogError("cdv :" + www.text);
                firstArgs = new object[] { www.text };
            }
        }
        callback.Invoke(firstArgs);
    }

    /// <summary>
    /// Reads the paths in order and gives one text per path. The result array has exactly two
    /// slots, so callers pass two paths. A failed read yields "-1", which parses as version -1 in
    /// DownLoadAsset.
    /// </summary>
    IEnumerator GetFileTextGroup(string[] filePaths, CommonCallback callback)
    {
        object[] firstArgs = new object[] { string.Empty, string.Empty };
        for (int i = 0; i < filePaths.Length; ++i)
        {
            string filePath = filePaths[i];
            using (WWW www = new WWW(filePath))
            {
                yield return www;
                if (www.error == null)
                {
                    firstArgs[i] = www.text;
                }
                else
                {
                    firstArgs[i] = "-1";
                }
            }
        }
        callback.Invoke(firstArgs);
    }

    /// <summary>
    /// Treats a null response body as failure whatever the status. Success passes {url, bytes} and
    /// failure passes {url, ResponseCode, ErrorString}; each callback is skipped when it is null.
    /// </summary>
    void RequestURLCommon(string url, CommonCallback nextSucessFun, CommonCallback nextFailFun)
    {
        Singleton<LogManager>.instance.DebugLogError("RequestURLCommon Start:" + url + "    " + Time.realtimeSinceStartup);

        WebRequestUtil.Request(url, delegate(HTTPTaskBase task)
        {
            byte[] responseBytes = task.Data;
            if (responseBytes != null)
            {
                if (nextSucessFun != null)
                {
                    object[] args = new object[] { url, responseBytes };
                    Singleton<LogManager>.instance.DebugLog("RequestURLCommon Sucess:" + url + "    " + Time.realtimeSinceStartup);
                    nextSucessFun.Invoke(args);
                }
            }
            else
            {
                Debug.LogErrorFormat("error code: {0}, msg: {1}", task.ResponseCode, task.ErrorString);
                if (nextFailFun != null)
                {
					UnityEngine.Debug.LogError(4);
					object[] args = new object[] { url, task.ResponseCode, task.ErrorString };
                    Singleton<LogManager>.instance.DebugLog("RequestURLCommon Failure:" + url + "    " + Time.realtimeSinceStartup);
                    nextFailFun.Invoke(args);
                }
            }
        }, 2, 10f);
    }

    void BeginURLVersionStep()
    {
        m_CurFlow = Flow.VersionCompare;
        Singleton<LogManager>.instance.DebugLog("BeginURLVersionStep:" + Time.realtimeSinceStartup);
        RequestURLCommon(VersionConfig.CurURL,  FinishURLVersionStep, OnRequestURLVersionFailure);
    }

    void OnRequestURLVersionFailure(params object[] args)
    {
        Singleton<LogManager>.instance.DebugLog("RequestURLVersionFailure:" + Time.realtimeSinceStartup);
        StateUpdate.instance.CheckException((long)args[1], (string)args[2]);
    }

    /// <summary>
    /// The response is compressed: it is unzipped, decoded as UTF-8 and parsed with JsonMapper.
    /// When unzipping returns null, no further step starts.
    /// </summary>
    void FinishURLVersionStep(params object[] args)
    {
        Singleton<LogManager>.instance.DebugLog("FinishURLVersionStep:" + Time.realtimeSinceStartup);

        byte[] responseBytes = (byte[])args[1];
        byte[] versionConfigBytes = WebFileUtil.UnzipBytes(responseBytes);
        if (versionConfigBytes != null)
        {
            string yamlStr = System.Text.Encoding.UTF8.GetString(versionConfigBytes);

            m_versionConfigData = new VersionConfigDataField(JsonMapper.ToObject(yamlStr));

            BeginPackageVersionStep();
        }
    }
    /// <summary>
    /// An update is needed only when the remote PackagesVersion is strictly greater than the local
    /// one. For example, 12 against 11 selects by PackagesMethod, while 11 against 11 goes straight
    /// to the config step. Values of PackagesMethod outside 0–3 do nothing.
    /// </summary>
    void BeginPackageVersionStep()
    {
        m_CurFlow = Flow.PkgUpdate;
		Singleton<LogManager>.instance.DebugLog("BeginPackageVersionStep：" + m_versionConfigData.PackagesVersion +"  "+ VersionConfig.PackagesVer+" "+ m_versionConfigData.PackagesMethod +"    "+ Time.realtimeSinceStartup);
        if (m_versionConfigData.PackagesVersion > VersionConfig.PackagesVer)
        {
            // Runs for every method, so a package left from an earlier download is never reused
            // for the newer version.
            ClearPrePkgDir();
			switch(m_versionConfigData.PackagesMethod)
			{
				case 0 :  //弹框后让玩家选择跳转
                    Singleton<LogManager>.instance.DebugLog("Popup");
                    StateUpdate.instance.UpdateErrorMsg(m_CurFlow, ErrorCode.UpdatePkgError, string.Empty, false);
					break;
				case 1 :  // 强制玩家第三方下载更新包
                    Singleton<LogManager>.instance.DebugLog("JumpTo 1");
                    ImportExternalDll.PopupBox0(m_versionConfigData.PackagesURL);
					break;
				case 2 : //后台下载更新包然后在弹框
                    Singleton<LogManager>.instance.DebugLog("BeginDownloadPackage:" + m_versionConfigData.PackagesURL + "    " + Time.realtimeSinceStartup);

                    // The download component lives on this GameObject. On success,
                    // OnDownloadPackageSucess hands the file to the Android installer.
                    m_PkgDownload = gameObject.AddComponent<WebFileDownload>();
                    m_PkgDownload.Init(m_versionConfigData.PackagesURL, string.Empty, m_versionConfigData.PackagesDownloadInfo, WebFileUtil.GetDownloadPackageDir(), false, string.Empty, string.Empty);
                    m_PkgDownload.Begin(OnDownloadPackageSucess, OnDownloadPackageFailure);
                    StateUpdate.instance.BeginDownloadPackage();
					break;
				case 3 :   //跳转手机浏览器进行更新包的下载
                    Singleton<LogManager>.instance.DebugLog("JumpTo 2");
                    StateUpdate.instance.JumpToPackageUrl(m_versionConfigData.PackagesURL);
					break;				
			}
        }
        else
        {
            FinishPackageVersionStep();
        }
    }

    public void ClearPkgSDownloadpeed()
    {
        this.m_PkgDownload.ClearSDownloadpeed();
    }

    /// <summary>
    /// Removes the package that an earlier update downloaded, before a newer one is fetched.
    /// </summary>
    void ClearPrePkgDir()
    {
        string dir = WebFileUtil.GetDownloadPackageDir();
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// objs[1] is the downloaded file's full path and objs[2] its MD5, and both go to the Java
    /// static InstallAPK. This relies on AndroidJavaClass, so it works only on Android.
    /// </summary>
    void OnDownloadPackageSucess(params object[] objs)
    {
        StateUpdate.instance.FinishDownloadPackage();

        Singleton<LogManager>.instance.DebugLog("OnDownloadPackageSucess");

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.Download"))
        {
            string pkgVersionFullPath = (string)objs[1];
            string pkgVersionMD5 = (string)objs[2];
            jc.CallStatic("InstallAPK", pkgVersionFullPath, pkgVersionMD5);
        }
    }

    void OnDownloadPackageFailure(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("OnDownloadPackageFailure");

        string error = (string)objs[1];
        StateUpdate.instance.CheckException(error);
    }

    void FinishPackageVersionStep()
    {
        Singleton<LogManager>.instance.DebugLog("FinishPackageVersionStep");
        string packageName = WebFileUtil.GetDownloadPackageDir();
        if (File.Exists(packageName))
            File.Delete(packageName);
        BeginConfigDataVersionStep();
    }

    void BeginConfigDataVersionStep()
    {
        m_CurFlow = Flow.ConfigTabelUpdate;

        string fileName = "file:///" + GetConfigDataVersionName();
        StartCoroutine(GetFileText(fileName, CheckConfigDataVersion));
    }

    string GetConfigDataVersionName()
    {
        return VersionConfig.GetBasePath() + m_versionConfigData.ConfigDataVersionName;
    }

    /// <summary>
    /// A missing or unreadable version file gives -1, so any remote version of 0 or more triggers a
    /// download. Example: remote 5 against local 4 downloads, and 5 against 5 skips. int.Parse
    /// throws if the file holds non-numeric text.
    /// </summary>
    void CheckConfigDataVersion(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("CheckConfigDataVersion    " + Time.realtimeSinceStartup);

        int localVersion = objs != null ? int.Parse((string)objs[0]) : -1;
        if (m_versionConfigData.ConfigDataVersion - localVersion > 0)
        {
            // Both the download folder and the data folder are removed first, so old and new
            // tables never mix.
            string downloadPath = WebFileUtil.GetDownloadConfigTabelsDir();
            if (Directory.Exists(downloadPath))
            {
                Directory.Delete(downloadPath, true);
            }
            downloadPath = VersionConfig.GetDataPath();
            if (Directory.Exists(downloadPath))
            {
                Directory.Delete(downloadPath, true);
            }

            m_ConfigDataDownload = gameObject.AddComponent<WebFileDownload>();
            m_ConfigDataDownload.Init(m_versionConfigData.ConfigDataURL_1, m_versionConfigData.ConfigDataURL_2, m_versionConfigData.ConfigDataDownloadInfo, WebFileUtil.GetDownloadConfigTabelsDir(), true, VersionConfig.GetDataPath(), string.Empty);
            // Gives the download the target version and the path of the local version file.
            m_ConfigDataDownload.InitVersionInfo(m_versionConfigData.ConfigDataVersion, GetConfigDataVersionName());
            m_ConfigDataDownload.Begin(OnGetConfigDataURLFileSucess, OnGetConfigDataURLFileFailure);
            StateUpdate.instance.BeginDownloadConfigData();
        }
        else
        {
            FinishConfigDataVersionStep(false);
        }
    }

    void FinishConfigDataVersionStep(bool isDownload)
    {
        Singleton<LogManager>.instance.DebugLog("FinishConfigDataVersionStep    " + Time.realtimeSinceStartup);
        // StateUpdate decides when to run LoadConfigData. isDownload tells it whether new tables
        // were fetched.
        StateUpdate.instance.FinishConfigDataVersion(isDownload, LoadConfigData);
    }

    /// <summary>
    /// The resource step starts only when the tables load. If loading fails, nothing further runs
    /// from here.
    /// </summary>
    void LoadConfigData()
    {
        ConfigTableDataMgr indexTableDataMgr = gameObject.AddComponent<ConfigTableDataMgr>();
        if (indexTableDataMgr.LoadConfigTableData())
        {
            BeginCheckAssetStep();

            Singleton<IndexTableModel>.instance.DeleteFile();
        }
    }

    void OnGetConfigDataURLFileSucess(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("OnGetConfigDataURLFileSucess    " + Time.realtimeSinceStartup);

        FinishConfigDataVersionStep(true);
    }

    void OnGetConfigDataURLFileFailure(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog(string.Format("Login:OnRequestConfigDataURLFailure"));
        string error = (string)objs[1];
        StateUpdate.instance.CheckException(error);
    }

    class ResDownloadInfo
    {
        public string FileName;
        public long FileSize;
        public string URL;
        public string BackURL;
        public string MD5;
        public string ZipFullName;
        public long UnzipFileSize;
    }
    
    /// <summary>
    /// Deletes the whole downloaded-asset root, including every patch applied so far.
    /// </summary>
    void ClearRes()
    {
        string destPath = VersionConfig.GetBigDataAssetRoot();
        if (Directory.Exists(destPath))
        {
            Directory.Delete(destPath, true);
        }
    }

    string GetResVerionFileName()
    {
        return VersionConfig.GetBasePath() + m_versionConfigData.ResVersionName;
    }

    /// <summary>
    /// Compares two version numbers: the one shipped in the streaming path and the one recorded for
    /// downloaded resources. The two paths are passed in that order, and DownLoadAsset reads them
    /// by that position.
    /// </summary>
    void BeginCheckAssetStep()
    {
        m_CurFlow = Flow.ResUpdate;

        string localPath = VersionConfig.GetStreamingPath() + m_versionConfigData.ResVersionName;
        string downloadPath = "file:///" + GetResVerionFileName();
        string[] paths = new string[] { localPath, downloadPath };
        StartCoroutine(GetFileTextGroup(paths, DownLoadAsset));
    }

    void FinishCheckAssetStep()
    {
        FinishAllStep();
    }

    /// <summary>
    /// args[0] is the shipped version and args[1] the downloaded one.
    /// </summary>
    void DownLoadAsset(params object[] args)
    {
        string localVersionText = (string)args[0];
        string downVersionText = (string)args[1];
        int localVersion = int.Parse(localVersionText);
        int downVersion = int.Parse(downVersionText);

        // If the shipped assets are newer than the downloaded ones (for example after an app
        // update ships 20 while 15 was downloaded), the downloaded assets are wiped and the
        // version file is reset to the shipped number.
        if (localVersion > downVersion)
        {
            ClearRes();
            downVersion = localVersion;
            WebFileUtil.SaveIntToFile(localVersion, GetResVerionFileName());
        }

        bool hasCurVer = false;
            
        // Queues every patch key above downVersion and up to ResVer. Example: downVersion 15,
        // ResVer 18 and keys {14, 16, 17, 18} queue 16, 17 and 18.
        if (m_versionConfigData.ResVer > downVersion)
        {
            if (m_ResDownloadList == null)
            {
                m_ResDownloadList = new List<WebFileDownload>();
            }
            else
            {
                m_ResDownloadList.Clear();
            }

            List<int> patchKeyList = new List<int>();
            JsonData resPatches = m_versionConfigData.ResPatches;
            foreach (KeyValuePair<string, JSONNode> pair in resPatches)
            {
                patchKeyList.Add(int.Parse(pair.Key));
            }

            // Sorting ascending makes patches download oldest first, whatever order the JSON keys
            // came in.
            patchKeyList.Sort((int x, int y) =>
            {
                return x.CompareTo(y);
            });

            string downDir = WebFileUtil.GetDownloadResDir();

            for (int i = 0; i < patchKeyList.Count; ++i)
            {
                if (patchKeyList[i] > downVersion && patchKeyList[i] <= m_versionConfigData.ResVer)
                {
                    WebFileDownload resDld = gameObject.AddComponent<WebFileDownload>();
                    InitResDownloadInfo(patchKeyList[i], resDld);

                    // Patches that CheckValid accepts are left out of the queue, but they still
                    // count toward hasCurVer.
                    if (!resDld.CheckValid())
                    {
                        m_ResDownloadList.Add(resDld);
                    }

                    // hasCurVer records whether a patch with exactly ResVer exists. Without it,
                    // the downloads could not reach the target version.
                    if (!hasCurVer)
                    {
                        hasCurVer = patchKeyList[i] == m_versionConfigData.ResVer;
                    }
                }
            }
            patchKeyList.Clear();
            patchKeyList = null;
        }

        // When the queue is empty, no download is needed and the step ends at once.
        if (m_ResDownloadList != null && m_ResDownloadList.Count != 0)
        {
            StartCoroutine(UpdateResTotalSize(hasCurVer));
        }
        else
        {
            FinishCheckAssetStep();
        }
    }

    void BeginLoadRes(bool hasCurVer)
    {
        // Reports ResPatchKeyMissing and stops instead of downloading a chain that cannot reach
        // ResVer.
        if (!hasCurVer)
        {
            StateUpdate.instance.UpdateErrorMsg(m_CurFlow, ErrorCode.ResPatchKeyMissing, string.Empty, false);
            return;
        }

        m_CurResIndex = 0;
        // Only the first patch starts here. Each success callback starts the next one, so
        // downloads run one after another.
        m_ResDownloadList[m_CurResIndex].Begin(OnGetResURLFileSucess, OnGetResURLFileFailure);
        StateUpdate.instance.BeginDownloadRes();
    }

    /// <summary>
    /// Polls once per frame until every queued download reports a non-zero size, restarting the sum
    /// each pass. Only then does it show the Wi-Fi dialog with the total, and that dialog's
    /// callback starts BeginLoadRes.
    /// </summary>
    IEnumerator UpdateResTotalSize(bool hasCurVer)
    {
        bool isEnd = false;
        while (!isEnd)
        {
            m_ResTotalSize = 0;
            isEnd = true;
            for (int i = 0; i < m_ResDownloadList.Count; ++i)
            {
                if (m_ResDownloadList[i].M_DownloadFileSize != 0)
                {
                    m_ResTotalSize += m_ResDownloadList[i].M_DownloadFileSize;
                }
                else
                {
                    isEnd = false;
                    break;
                }
            }
            yield return 1;
        }

        StateUpdate.instance.OpenWifiDlg(m_ResTotalSize, delegate () { BeginLoadRes(hasCurVer); });
    }

    void InitResDownloadInfo(int key, WebFileDownload resDld)
    {
        string resFile = m_versionConfigData.GetResPatchFileName(key);
        // The main URL and the backup URL both end in the same patch file name. The MD5 comes from
        // the config, and the files go to the downloaded-asset root.
        resDld.Init(m_versionConfigData.ResURL + resFile, m_versionConfigData.ResBackURL + resFile, m_versionConfigData.GetResPatchMD5(key), VersionConfig.GetBigDataAssetRoot(), false, string.Empty, string.Empty);
    }

    public void ClearResSpeed()
    {
        this.m_ResDownloadList[m_CurResIndex].ClearSDownloadpeed();
    }

    /// <summary>
    /// The finished patch's size is added before the index moves on, so M_ResTotalDownloadPercent
    /// does not drop back when the next patch starts at 0. After the last patch, the step finishes.
    /// </summary>
    void OnGetResURLFileSucess(params object[] objs)
    {
        if (m_CurResIndex + 1 < m_ResDownloadList.Count)
        {
            m_ResCurDownloadSize += m_ResDownloadList[m_CurResIndex].M_DownloadFileSize;
            ++m_CurResIndex;
            m_ResDownloadList[m_CurResIndex].Begin(OnGetResURLFileSucess, OnGetResURLFileFailure);
        }
        else
        {
            FinishDownloadRes();
        }
    }

    void FinishDownloadRes()
    {
        StateUpdate.instance.FinishDownloadRes();
        FinishCheckAssetStep();
    }

    void OnGetResURLFileFailure(params object[] objs)
    {
        string error = (string)objs[1];
        StateUpdate.instance.CheckException(error);
    }

    /// <summary>
    /// Sets the Java-side version fields, then asks Java for the data folder and the file to keep.
    /// It empties the folder of everything else and downloads unless CheckValid accepts what is
    /// already there. Both branches continue into the resource check step.
    /// </summary>
    void BeginOBBStep()
    {
        m_CurFlow = Flow.OBBUpdate;
        Singleton<LogManager>.instance.DebugLog("BeginOBBDownload:" + Time.realtimeSinceStartup);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.Download");
        jc.SetStatic<int>("versionRes", VersionConfig.ResVersion);

        jc.SetStatic<string>("versionName", VersionConfig.ResVersion.ToString());
        string destDataDir = jc.CallStatic<string>("GetDataPath");
        string fileNotDel = jc.CallStatic<string>("getObbFullPath");
        EmptyDirectory(destDataDir, fileNotDel);

        m_OBBDownload = gameObject.AddComponent<WebFileDownload>();
        m_OBBDownload.Init(m_versionConfigData.OBBURL, string.Empty, m_versionConfigData.OBBDownloadInfo, destDataDir, false, string.Empty, string.Empty);
        if (!m_OBBDownload.CheckValid())
        {
            m_OBBDownload.Begin(OnDownloadOBBSucess, OnDownloadOBBFailure);
            StateUpdate.instance.BeginDownloadOBB();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLog("OBB check md5 :true");
            FinishOBBStep();
        }
    }
    void FinishOBBStep()
    {
        BeginCheckAssetStep();
    }

    void OnDownloadOBBSucess(params object[] objs)
    {
        StateUpdate.instance.FinishDownloadOBB();
        FinishOBBStep();
    }

    void OnDownloadOBBFailure(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("OnDownloadOBBFailure");

        string error = (string)objs[1];
        StateUpdate.instance.CheckException(error);
    }

    /// <summary>
    /// Deletes only top-level files; subfolders stay. Two files are kept: fileNotDel itself and the
    /// file with the same path plus ".dcf". A missing folder is logged and nothing is deleted.
    /// </summary>
    void EmptyDirectory(string source,string fileNotDel)
    {
        Singleton<LogManager>.instance.DebugLog("Empty Dir: " + source);
        if (!Directory.Exists(source))
        {
            Debug.LogError("Can Not empty " + source);
            return;
        }
        else
        { 
            string md5 = fileNotDel+".dcf";
            string[] files = Directory.GetFiles(source);
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i].Replace("\\","/");
                if (fileNotDel.Equals(files[i]) || md5.Equals(files[i]))
                {
                    continue;
                }
                Singleton<LogManager>.instance.DebugLog("del file:" + file);
                File.Delete(file);
            }

        }
    }

    public void ClearOBBDownloadpeed()
    {
        this.m_OBBDownload.ClearSDownloadpeed();
    }

    /// <summary>
    /// The last step of the chain; StateUpdate takes over from here.
    /// </summary>
    void FinishAllStep()
    {
        StateUpdate.instance.GotoNextState();
    }
}
