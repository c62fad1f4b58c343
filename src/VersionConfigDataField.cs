/*
 * Parses the version configuration JSON into fields, and its constructor also pushes parts of it
 * into other singletons: recharge flags, the server status table for ServerManager, the asset
 * version string and the share SDK keys. FileDownloadInfo turns a JSON array of check-code
 * segments into WebFileDownloadTaskInfo entries, which WebFileDownload hands to its downloader.
 * ResPatches stays raw JSON keyed by version number, and HasPatchVer, GetResPatchFileName and
 * GetResPatchMD5 query it.
 */
using System;

using MyJSON;

public class VersionConfigDataField
{
    /// <summary>
    /// Each array element describes one byte range (startPos to endPos) with its sum and xor value.
    /// </summary>
    public class FileDownloadInfo
    {
        public FileDownloadInfo()
        {
        }
        public WebFileDownloadToFile.WebFileDownloadTaskInfo[] Info { get; protected set; }
        /// <summary>
        /// Returns true only for a non-empty array whose elements all parse. An empty array returns
        /// false and leaves Info as it was. Any exception is logged and returns false. Every value
        /// goes through ToString and then int, uint or byte Parse, so an xor outside 0 to 255
        /// fails.
        /// </summary>
        public bool Parse(JsonData jd)
        {
            try
            {
                int count = jd.Count;
                if (count > 0)
                {
                    Info = new WebFileDownloadToFile.WebFileDownloadTaskInfo[count];
                    for (int i = 0; i < count; i++)
                    {
                        JsonData data = jd[i];
                        Info[i] = new WebFileDownloadToFile.WebFileDownloadTaskInfo();
                        Info[i].StartPos = int.Parse(data["startPos"].ToString());
                        Info[i].EndPos = int.Parse(data["endPos"].ToString());
                        Info[i].Sum = uint.Parse(data["sum"].ToString());
                        Info[i].Xor = byte.Parse(data["xor"].ToString());
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Index-aligned with Info; null when Info is null or empty.
        /// </summary>
        public uint[] GetSums()
        {
            if (Info != null && Info.Length > 0)
            {
                uint[] result = new uint[Info.Length];
                for (int i = 0; i < Info.Length; i++)
                {
                    result[i] = Info[i].Sum;
                }
                return result;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Same alignment and null rule as GetSums, taking each segment's Xor.
        /// </summary>
        public byte[] GetXOR()
        {
            if (Info != null && Info.Length > 0)
            {
                byte[] result = new byte[Info.Length];
                for (int i = 0; i < Info.Length; i++)
                {
                    result[i] = Info[i].Xor;
                }
                return result;
            }
            else
            {
                return null;
            }
        }
    }

    public int ConfigDataVersion;
    public string ConfigDataURL_1;
    public string ConfigDataURL_2;
    public FileDownloadInfo ConfigDataDownloadInfo = new FileDownloadInfo();
    /// <summary>
    /// Default file names; the constructor does not change them.
    /// </summary>
    public string ConfigDataVersionName = "cdv.txt";
    public int ResVer;
    public string ResVersionName = "rpv.txt";
    public string ResURL;
    public string ResBackURL;
    public JsonData ResPatches;
    public int PackagesVersion;
    public int PackagesMethod;
    public string PackagesURL;
    public FileDownloadInfo PackagesDownloadInfo = new FileDownloadInfo();
    public bool PackagesOpenRecharge = true;
    public bool IsAppstoreRecharge = true;
    public string OBBURL;
    public FileDownloadInfo OBBDownloadInfo = new FileDownloadInfo();

    public string appId = null;
    public string appSecret = null;

    public VersionConfigDataField(JsonData jData)
    {
        ConfigDataVersion = jData["ConfigDataVersion"].ToInt();
        ConfigDataURL_1 = jData["ConfigDataURL_1"].ToString();
        ConfigDataURL_2 = jData["ConfigDataURL_2"].ToString();
        // The result of Parse is ignored here, so a bad check-code array leaves this Info null.
        ConfigDataDownloadInfo.Parse(jData["ConfigDataCheckCode"]);

        ResVer = jData["ResVer"].ToInt();
        ResURL = jData["ResURL"].ToString();
        ResBackURL = jData["BACKUP_ResURL"].ToString();
        ResPatches = jData["ResPatches"];

        PackagesVersion = jData["PackagesVersion"].ToInt();
        PackagesMethod = jData["PackagesMethod"].ToInt();
        PackagesURL = jData["PackagesURL"].ToString();
        PackagesDownloadInfo.Parse(jData["PackagesCheckCode"]);
        OBBURL = jData["OBBURL"].ToString();
        OBBDownloadInfo.Parse(jData["OBBMD5"]);
        // The recharge flags default to true when their keys are absent.
        PackagesOpenRecharge = true;
        if (jData.ContainsKey("PackagesOpenRecharge"))
        {
            PackagesOpenRecharge = jData["PackagesOpenRecharge"].ToBoolean();
        }
        IsAppstoreRecharge = true;
        if (jData.ContainsKey("IsAppstoreRecharge"))
        {
            IsAppstoreRecharge = jData["IsAppstoreRecharge"].ToBoolean();
        }

        // Pushes the partner and app store recharge flags to RechargeSwitch before the server
        // table is loaded.
        Singleton<RechargeSwitch>.instance.SetRechargeOpenPartnerFlag(PackagesOpenRecharge);
        Singleton<RechargeSwitch>.instance.SetIsAppstoreRechargeFlag(IsAppstoreRecharge);
        // ServerManager.LoadData only completes entries created here, so this constructor must run
        // first.
        ServerManager.instance.SetServerStatusData(jData["serverStatus"]);
        // Example: RequestVer 501 and ResVer 13 give "501.13".
        SingletonBehaviour<AssetUpdate>.instance.version = VersionConfig.RequestVer.ToString() + "." + ResVer.ToString();
        Singleton<LogManager>.instance.DebugLog("---------------------->appid");
        Singleton<LogManager>.instance.DebugLog("---------------------->appid" + jData["appId"].ToString());
        Singleton<LogManager>.instance.DebugLog("---------------------->appSecret");
        // Only the appId is logged; the appSecret goes straight to ConfigShareSdk.
        ShareSDKAndroidWeChatConfig.ConfigShareSdk(jData["appId"].ToString(), jData["appSecret"].ToString());

    }

    /// <summary>
    /// VersionConfigData 是否有可应用的增量包版本
    /// </summary>
    /// <param name="ver"></param>
    /// <returns></returns>
    public bool HasPatchVer(int ver)
    {
        // Patch keys are version numbers as strings, so ver 12 looks up "12".
        return ResPatches.ContainsKey(ver.ToString());
    }

    /// <summary>
    /// 若 VersionConfigData 有可应用的增量包版本，请从这返回该版本资源增量包文件相对路径及名称
    /// </summary>
    /// <param name="ver"></param>
    /// <returns></returns>
    public string GetResPatchFileName(int ver)
    {
        // The null branch covers an entry that is null in ResPatches.
        JsonData jd = ResPatches[ver.ToString()];
        if (jd != null)
        {
            return jd["ResPatchFileName"].ToString();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 若 VersionConfigData 有可应用的增量包版本，请从这返回该版本资源增量包文件MD5文件数据
    /// </summary>
    /// <param name="ver"></param>
    /// <returns></returns>
    public FileDownloadInfo GetResPatchMD5(int ver)
    {
        // Builds a fresh FileDownloadInfo and returns it only when the entry's CheckCode array
        // parses with at least one element; otherwise returns null.
        JsonData jd = ResPatches[ver.ToString()];
        if (jd != null)
        {
            FileDownloadInfo returnValue = new FileDownloadInfo();
            if (returnValue.Parse(jd["CheckCode"]))
            {
                return returnValue;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
