/*
 * Downloads one file from a primary URL with an optional backup, can unzip it, records a version
 * number and reports the outcome through callbacks. Init stores URLs and paths, sends HEAD
 * requests to learn the file size and creates the first WebFileDownloadToFile. Begin then runs a
 * chain: a download coroutine, a pass-through check step, an optional unzip coroutine on a worker
 * thread, and a final step that saves the version and calls the success callback. Failures go to
 * StepInterrupt, which retries from the next URL in m_URLGroup and reports only when none remain.
 * Progress, speed and unzip state are exposed as properties for polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class WebFileDownload : MonoBehaviour
{
    /// <summary>
    /// 当前使用URLGroup中第几个URL，默认包文件下载中使用
    /// </summary>
    private int m_iCurURLIndex = 0;
    /// <summary>
    /// Segment check data handed to every downloader this object creates.
    /// </summary>
    private VersionConfigDataField.FileDownloadInfo m_downloadInfo;
    /// <summary>
    /// Primary URL first, then the backup; m_iCurURLIndex moves past each entry once it is tried.
    /// </summary>
    private List<string> m_URLGroup = new List<string>();
    /// <summary>
    /// 下载文件总长
    /// </summary>
    private long m_DownloadFileSize = 0;
    /// <summary>
    /// After Init this always ends in "/", so appending m_FileName gives a valid path.
    /// </summary>
    private string m_DownloadDir;
    private string m_UnzipDir;
    private string m_FileName;
    private string m_FileFullName;
    public float M_CurDownloadPercent
    {
        get
        {
            return m_CurDownloadPercent;
        }
    }

    public int M_CurDownloadSize
    {
        get
        {
            // Example: size 2,000,000 and percent 0.25 give 500,000. It stays 0 until a HEAD
            // response sets the size.
            return (int)(m_DownloadFileSize * m_CurDownloadPercent);
        }
    }

    private float m_CurDownloadPercent = 0f;
    /// <summary>
    /// Speed in KB per second, from the downloader's speed divided by 1024.
    /// </summary>
    private int m_iDownloadpeed = 0;

    public int M_iDownloadpeed
    {
        get
        {
            return m_iDownloadpeed;
        }
    }

    public void ClearSDownloadpeed()
    {
        m_iDownloadpeed = 0;
    }

    private float m_UnzipCurDownloadPrecent = 0f;

    public float M_UnzipCurDownloadPrecent
    {
        get
        {
            return m_UnzipCurDownloadPrecent;
        }
    }

    private PatchDownloadCtrl.CommonCallback m_FinalSucess = null;
    private PatchDownloadCtrl.CommonCallback m_FinalFailure = null;

    private bool m_bIsNeedUnzip = false;

    private int m_iVersionID = 0;
    private string m_iVersionFileName = null;
    private bool m_bIsStartUnzip = false;

    public bool M_IsStartUnzip
    {
        get
        {
            return m_bIsStartUnzip;
        }
    }

    /// <summary>
    /// Replaced by a new downloader for each backup URL attempt.
    /// </summary>
    private WebFileDownloadToFile m_CurDownloader = null;

    public long M_DownloadFileSize
    {
        get
        {
            return m_DownloadFileSize;
        }
    }

    public void Init(string url1, string url2, VersionConfigDataField.FileDownloadInfo downloadInfo, string downloadDir, bool needUnzip, string unzipDir, string fileFullName = "")
    {

        m_FileFullName = fileFullName;
        m_URLGroup.Add(url1);
        // The backup is added only when non-empty, so the group has one or two URLs.
        if (!string.IsNullOrEmpty(url2) && url2 != string.Empty)
            m_URLGroup.Add(url2);
        m_downloadInfo = downloadInfo;
        m_DownloadDir = downloadDir;
        m_UnzipDir = unzipDir;

        // The HEAD request is asynchronous and runs alongside the rest of Init. The size is taken
        // only from a 200 or 206 response. On any other code the backup URL is asked, if there is
        // one.
        WebRequestUtil.RequestHead(url1, delegate(HTTPTaskBase task)
        {
            long responseCode = task.ResponseCode;
            if (responseCode == 200 || responseCode == 206)
            {
                m_DownloadFileSize = task.RequestContentLength;
            }
            else if (!string.IsNullOrEmpty(url2))
            {
                WebRequestUtil.RequestHead(url2, delegate(HTTPTaskBase taskBackup)
                {
                    long responseCodeBackUp = taskBackup.ResponseCode;
                    if (responseCodeBackUp == 200 || responseCodeBackUp == 206)
                    {
                        m_DownloadFileSize = taskBackup.RequestContentLength;
                    }
                });
            }
        });

        if (!m_DownloadDir.EndsWith("/"))
        {
            m_DownloadDir += "/";
        }

        m_bIsNeedUnzip = needUnzip;

        if (string.IsNullOrEmpty(m_FileFullName))
        {
            // Without an explicit name, the last URL segment is used, so ".../pkg/res.zip" gives
            // "res.zip".
            string[] split = url1.Split('/');
            m_FileName = split[split.Length - 1];
        }
        else
        {
            m_FileName = m_FileFullName;
        }


        m_CurDownloader = new WebFileDownloadToFile();
        // The first downloader gets both URLs; later attempts get one URL each.
        m_CurDownloader.Init(url1, url2, Path.Combine(m_DownloadDir, m_FileName),
                             m_downloadInfo.Info, () =>
                             {

                             }, 15
        );
    }


    /// <summary>
    /// Both values are used only by SaveVersionInfoToFile in the final step.
    /// </summary>
    public void InitVersionInfo(int ver, string path)
    {
        m_iVersionID = ver;
        m_iVersionFileName = path;
    }


    private void DelDownloadFile()
    {
        if (Directory.Exists(m_DownloadDir))
        {
            // Deletes the whole download folder recursively, not just the downloaded file.
            Directory.Delete(m_DownloadDir, true);
        }
    }

    public void Begin(PatchDownloadCtrl.CommonCallback sucess, PatchDownloadCtrl.CommonCallback failure)
    {
        m_FinalSucess = sucess;
        m_FinalFailure = failure;
        BeginDownloadStep();
    }

    private void UpdateErrorMsg(ErrorCode code)
    {
        StateUpdate.instance.UpdateErrorMsg_Code(code);
    }

    /// <summary>
    /// Clears the unzip flag. After an unzip error it deletes the download folder so the next
    /// attempt starts fresh. Example with two URLs: the first fails with MD5, and index 1 &lt; 2,
    /// so the download restarts from the backup. If that fails too, index 2 ends the retries and
    /// the MD5 code goes to StateUpdate as an error message.
    /// </summary>
    private void StepInterrupt(ErrorCode code, params object[] args)
    {
        Singleton<LogManager>.instance.DebugLog("StepInterrupt ErrorCode: " + code.ToString());

        m_bIsStartUnzip = false;
        if (code == ErrorCode.Unzip)
        {
            DelDownloadFile();
        }

        if (m_iCurURLIndex < m_URLGroup.Count)
        {
            BeginDownloadStep();
        }
        else
        {
            if (code != ErrorCode.None)
            {
                UpdateErrorMsg(code);
            }
            else
            {
                if (m_FinalFailure != null)
                {
                    m_FinalFailure(args);
                }
            }
        }
    }

    private void BeginDownloadStep()
    {
        // Returns with no callback once every URL has been tried.
        if (m_iCurURLIndex >= m_URLGroup.Count)
            return;

        string url = m_URLGroup[m_iCurURLIndex];
        if (!string.IsNullOrEmpty(url))
        {
            // From the second URL on, a new downloader is built for that URL alone, writing to the
            // same target path.
            if (m_iCurURLIndex > 0)
            {
                m_CurDownloader = new WebFileDownloadToFile();
                m_CurDownloader.Init(url, string.Empty, Path.Combine(m_DownloadDir, m_FileName),
                                     m_downloadInfo.Info, () =>
                                     {

                                     }, 15
                                     );
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls_Log = new AndroidJavaClass("android.util.Log");
                cls_Log.CallStatic<int>("i", "TestinExternalLog",
                    "TestinLog-Event>>>> ID BeginDownloadStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
            }

            // Progress and speed are reset so the UI does not show the previous attempt's values.
            m_CurDownloadPercent = 0;
            m_iDownloadpeed = 0;

            string url2 = string.Empty;
            if (m_iCurURLIndex < m_URLGroup.Count)
                url2 = m_URLGroup[m_iCurURLIndex];
            // On success the chain moves to FinishDownloadStep; on failure the first element of
            // the failure array is cast to ErrorCode for StepInterrupt.
            StartCoroutine(DownloadFileCommon(url, url2, m_downloadInfo, OnDownloadProcessing, (object[] arg) =>
                {
                    FinishDownloadStep(arg);
                },
                (object[] arg) =>
                {
                    StepInterrupt((ErrorCode)arg[0], arg);
                }
                , 3, 1));
        }
        // Advanced after the coroutine starts, so StepInterrupt sees whether another URL remains.
        // Because it is advanced even for an empty URL, such an entry is skipped.
        m_iCurURLIndex++;
    }

    private void FinishDownloadStep(params object[] args)
    {

        // args[0] is the checkCode slot of the success array built in DownloadFileCommon.
        string checkCode = (string)args[0];

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass cls_Log = new AndroidJavaClass("android.util.Log");
            cls_Log.CallStatic<int>("i", "TestinExternalLog",
                "TestinLog-Event>>>> ID FinishDownloadStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
        }

        BeginCheckMD5Step(checkCode);
    }

    /// <summary>
    /// Polls once per frame: CheckTimeout, then IsDone. On OK it reports 100% and succeeds.
    /// FAIL_CHECKCODE maps to MD5, FAIL_CREATE_FILE to NotEnoughSpace, and any other error stays
    /// Invaild.
    /// </summary>
    private IEnumerator DownloadFileCommon(string url, string url2, VersionConfigDataField.FileDownloadInfo downloadInfo, WebFileUtil.OnProcessing progressDelegate, PatchDownloadCtrl.CommonCallback nextSucessFun, PatchDownloadCtrl.CommonCallback nextFailFun, int maxFailure, float interval = 1.0f)
    {
        int failureTime = 0;
        string exception = string.Empty;
        Singleton<LogManager>.instance.DebugLog("DownloadFileCommon Start:" + m_DownloadDir + m_FileName + "    " + Time.realtimeSinceStartup + "  " + url);

        bool isSucess = false;
        int failedCount = 0;
        string checkCode = "";

        ErrorCode errCode = ErrorCode.Invaild;
        m_CurDownloader.Begin();
        while (true)
        {
            this.m_CurDownloader.CheckTimeout();

            if (this.m_CurDownloader.IsDone)
            {
                if (this.m_CurDownloader.ErrorCode == WebFileDownloadToFile.ERROR_CODE.OK)
                {
                    progressDelegate((float)1.0, 0);
                    isSucess = true;
                    break;
                }
                else
                {
                    isSucess = false;
                    if (this.m_CurDownloader.ErrorCode == WebFileDownloadToFile.ERROR_CODE.FAIL_CHECKCODE)
                    {
                        errCode = ErrorCode.MD5;
                    }
                    else if (this.m_CurDownloader.ErrorCode == WebFileDownloadToFile.ERROR_CODE.FAIL_CREATE_FILE)
                    {
                        errCode = ErrorCode.NotEnoughSpace;
                    }
                    break;
                }

            }

            // Integer division turns bytes into KB, so 51,200 bytes per second reports 50.
            progressDelegate((float)this.m_CurDownloader.Progress, (int)this.m_CurDownloader.Speed / 1024);
            // Yielding a non-null value in a Unity coroutine resumes on the next frame.
            yield return 1;
        }

        if (nextSucessFun != null && isSucess)
        {
            Singleton<LogManager>.instance.DebugLog("DownloadFileCommon Sucess:" + m_DownloadDir + m_FileName + "    " + Time.realtimeSinceStartup);
            // Success payload order is {checkCode, url, download folder, file name}.
            object[] objs = { checkCode, url, m_DownloadDir, m_FileName };
            nextSucessFun(objs);
        }
        else if (nextFailFun != null && !isSucess)
        {
            Singleton<LogManager>.instance.DebugLog("DownloadFileCommon Failure:" + m_DownloadDir + m_FileName + "    " + Time.realtimeSinceStartup);
            // Failure payload order is {error code, empty string}.
            object[] objs = { errCode, string.Empty };
            nextFailFun(objs);
        }
    }
    private void OnDownloadProcessing(float percent, int deltaSpeed)
    {
        m_CurDownloadPercent = percent;
        m_iDownloadpeed = deltaSpeed;
    }

    private void BeginCheckMD5Step(string checkCode)
    {
        // Runs synchronously, so a download success flows straight on to the unzip step within the
        // same call.
        Singleton<LogManager>.instance.DebugLog("CheckMD5AndUnzipFile:" + m_FileName + "    " + Time.realtimeSinceStartup);

        //不需要在进行md5校验，直接到下一步
        FinishCheckMD5Step();
    }

    private void FinishCheckMD5Step()
    {
        Singleton<LogManager>.instance.DebugLog("FinishCheckMD5Step" + Time.realtimeSinceStartup);
        BeginUnzipStep();
    }



    private void BeginUnzipStep()
    {
        // Non-zipped files skip straight to FinishUnzipStep.
        if (!m_bIsNeedUnzip)
        {
            FinishUnzipStep();
        }
        else
        {
            // An archive that cannot be opened counts as an unzip error, which deletes the
            // download and retries from the next URL.
            if (!CanUnzip())
            {
                StepInterrupt(ErrorCode.Unzip);
                return;
            }
            // Space is checked against the unpacked size. When it is short, an error message is
            // shown and the chain stops without calling either callback.
            if (!StorageUtil.HasEnoughStorage(GetUnzipSize()))
            {
                UpdateErrorMsg(ErrorCode.NotEnoughSpace);
                return;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls_Log = new AndroidJavaClass("android.util.Log");
                cls_Log.CallStatic<int>("i", "TestinExternalLog",
                    "TestinLog-Event>>>> ID BeginUnzipStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
            }
            StartCoroutine(UnzipFile(m_DownloadDir + m_FileName, m_UnzipDir,
                                     (object[] args) =>
                                     {
                                         FinishUnzipStep();
                                     },
                                     (object[] args) =>
                                     {
                                         StepInterrupt(ErrorCode.Unzip);
                                     }
                , UnzipProcessing
            ));
        }
    }

    private void FinishUnzipStep()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass cls_Log = new AndroidJavaClass("android.util.Log");
            cls_Log.CallStatic<int>("i", "TestinExternalLog",
                "TestinLog-Event>>>> ID FinishUnzipStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
        }

        // The download folder is deleted only after an unzip; a plain file stays where it is for
        // the success callback.
        if (m_bIsNeedUnzip)
        {
            DelDownloadFile();
        }
        m_bIsStartUnzip = false;
        BeginFinalStep();
    }

    /// <summary>
    /// WebFileUtil.Unzip returns a running thread. The coroutine yields each frame while the thread
    /// is alive, then reads the result that its callbacks set. The outer loop always runs exactly
    /// once.
    /// </summary>
    private IEnumerator UnzipFile(string fromDir, string toDir, PatchDownloadCtrl.CommonCallback onSucess, PatchDownloadCtrl.CommonCallback onFailure, WebFileUtil.OnProcessing progressDelegate)
    {
        m_bIsStartUnzip = true;
        m_UnzipCurDownloadPrecent = 0f;

        System.Threading.Thread t;
        bool result = false;
        while (true)
        {
            t = WebFileUtil.Unzip(fromDir, toDir, delegate
            {
                result = true;
            }, delegate(string url1, string msg)
            {
                result = false;
            }, progressDelegate);

            while (t.IsAlive)
            {
                yield return 1;
            }
            break;
        }

        if (result)
        {
            if (onSucess != null)
            {
                onSucess();
            }
        }
        else
        {
            if (onFailure != null)
            {
                onFailure();
            }
        }
    }

    private void UnzipProcessing(float percent, int speed)
    {
        // Each progress report sets the unzip flag again and stores the percent.
        m_bIsStartUnzip = true;
        m_UnzipCurDownloadPrecent = percent;
    }

    private long GetUnzipSize()
    {
        return WebFileUtil.GetUnzipSize(m_DownloadDir + m_FileName);
    }

    private bool CanUnzip()
    {
        return WebFileUtil.CanUnzip(m_DownloadDir + m_FileName);
    }

    private void BeginFinalStep()
    {
        // The version is saved before the success callback, whose payload order is {unzip folder,
        // download folder, file name}.
        SaveVersionInfoToFile();

        if (m_FinalSucess != null)
        {
            object[] param = { m_UnzipDir, m_DownloadDir, m_FileName };
            m_FinalSucess(param);
        }
    }

    private void SaveVersionInfoToFile()
    {
        // Writes only when InitVersionInfo has supplied a file name.
        if (!string.IsNullOrEmpty(m_iVersionFileName))
        {
            WebFileUtil.SaveIntToFile(m_iVersionID, m_iVersionFileName);
        }
    }

    public bool CheckValid()
    {
        // Returns false before Init has created a downloader; after that it uses the current
        // downloader's CheckFile.
        if (m_CurDownloader != null)
        {
            return m_CurDownloader.CheckFile();
        }
        return false;
    }
}
