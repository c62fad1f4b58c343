/*
 * Holds social profile state for the local player and the currently viewed user as a singleton,
 * and builds a download URL and album paths. Each getter first looks up the current server's
 * address. Only GetPhotoCatalog uses that address, while the album paths come from TargetUserID
 * alone. MSG_OTHER_UPLOAD_PHOTO_ACK reads a photo upload reply and, for type 0, stores the
 * returned time as the player's head-photo time.
 */
using UnityEngine;



public class SocialInfoManager : Singleton<SocialInfoManager>, ICollectionSingleton
{
    //國籍
    public string PlayerCity = string.Empty;

    //省份
    public string PlayerProvince = string.Empty;

    //地区
    public string PlayerDistrict = string.Empty;

    //签名录音
    public string PlayerVoice = string.Empty;

    // 社交情报相册存储位置
    public string PlayerPhotoCatalog = Application.persistentDataPath + "/Photo/";

    //信鸽token
    public string PlayerXinGeToken = string.Empty;
    //=========================
    //external parameter 
    //=========================
    //isFromOtherChat
    public bool isPlayerIsMine = true;

    //TargetUserID 
    public string TargetUserID = string.Empty;

    //XinGe SecretKey
    public string XinGeSecretKey = string.Empty;

    //XinGe DeviceToken
    public string XinGeDeviceToken = string.Empty;

    public bool isInitSendXinGeInfo;

    public long XinGeAppID;

    public int VoiceSignLength;

    public int addPhotoIndex;

    // server url
    private string _url = "http://203.0.113.10:8001";

    //function:getUrl
    private void initUrl()
    {
        // Replaces _url with the charaddress of the server record matching Msg.serverID, looked up
        // again on every getter call.
        _url = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress;
    }

    /// <summary>
    /// 选择社交照片标识
    /// </summary>
    public bool isSelectSocialPhoto = false;

    /// <summary>
    /// 玩家VIP级别
    /// </summary>
    public int PlayerVIPLevel = 0;
	
	public void MSG_OTHER_UPLOAD_PHOTO_ACK(Message msg)
	{
		msg.Clear();
		int type = 0;
		string photoFullName = string.Empty;
		string photoTime = string.Empty;

		// Fields are popped in a fixed order: first a type, then, only for type 0, the file name
		// and the time.
		msg.Pop(ref type);
		// Any other type pops nothing more and leaves the stored time unchanged.
		if(type == 0)
		{
			// The name is popped to reach the time stored after it.
			msg.Pop(ref photoFullName);
			msg.Pop(ref photoTime);

			DataShortcut.GetMyDatail().strHeadTime = photoTime;
		}
	}

    //=========================
    // inner interface 
    //=========================
    #region info : inner interface

    //function:init XinGe
    public void initXinGe()
    {
    }

    //function:get Photo catalog
    public string GetPhotoCatalog()
    {
        initUrl();
        // The result ends in "file=" so a file name can be appended directly.
        return _url + "/download/image?file=";
    }

    //function:get Player Photo catalog
    public string GetPlayerPhotoCatalog()
    {
        initUrl();
        // Example: TargetUserID "42" gives "/42/Album/". An empty TargetUserID gives "//Album/".
        return "/" + TargetUserID + "/Album/";
    }

    //function:get Photo catalog WithOut slash
    public string GetPhotoCatalogWithOutSlash()
    {
        initUrl();
        // Same as the album path, but under "/SocialDir" and with no trailing slash.
        return "/SocialDir/" + TargetUserID + "/Album";
    }
    #endregion
}
