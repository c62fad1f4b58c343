/*
 * Adapts a native platform SDK to the IPlatform interface by naming each operation with an entry
 * string and passing that name to one of four abstract call overloads that a subclass implements.
 * An entry field left null means the platform lacks that feature, and the need and has properties
 * report this by testing for a null or empty entry. A few entries have defaults, such as login,
 * logout, recharge and the user queries, and a subclass can overwrite any of them before use. Most
 * public operations are thin forwards; the only local logic is the login check and the name
 * fallbacks.
 */
using MyJSON;

public abstract class PlatformBase<T> : Singleton<T>, IPlatform where T : new()
{
    public string platformName => _platformName;

    public string appId => _appId;

    public bool isNeedInitAgain => false;

    public string XinGeAPPID => _XinGeAPPID;

    public string XinGeSecret => _XinGeSecret;

    protected string autoShowLoginViewEntry;

    protected string switchAccountEntry;

    protected string logoffEntry;

    protected string hasPlatformEntry;

    protected string hasQuitEntry;

    protected string hasLoginEntry;

    protected string showFloatBarEntry;

    protected string hideFloatBarEntry;

    protected string antiAddictionEntry;

    protected string isLoginedEntry;

    protected string _platformName;

    protected string _appId;

    public string weChatId => call<string>(weChatIdEntry);

    protected string weChatIdEntry;

    protected string _XinGeAPPID;

    protected string _XinGeSecret;

    /// <summary>
    /// Each of these six flags is true exactly when a subclass has assigned a non-empty entry name,
    /// because the base class leaves all six entries unset.
    /// </summary>
    public bool needMultiLogin => !string.IsNullOrEmpty(multiLoginEntry);

    public bool needSwitchAccount => !string.IsNullOrEmpty(switchAccountEntry);

    public bool needLogoff => !string.IsNullOrEmpty(logoffEntry);

    public bool hasPlatform => !string.IsNullOrEmpty(hasPlatformEntry);

    public bool hasQuit => !string.IsNullOrEmpty(hasQuitEntry);

    public bool hasLogin => !string.IsNullOrEmpty(hasLoginEntry);

    protected string multiLoginEntry;

    protected string showPlatformEntry;

    protected string QuitEntry;

    public bool isShowExitDialog()
    {
        return false;
    }

    /// <summary>
    /// Subclasses implement these to dispatch an entry name, with optional arguments, to the native
    /// side; the generic forms return a value of type T2.
    /// </summary>
    protected abstract void call(string entry);

    protected abstract void call(string entry, params object[] args);

    protected abstract T2 call<T2>(string entry);

    protected abstract T2 call<T2>(string entry, params object[] args);

    public void login()
    {
        call(loginEntry);
    }

    protected string loginEntry = "login";

    /// <summary>
    /// The login type is boxed into the params array and sent as the only argument with the entry.
    /// </summary>
    public void multiLogin(int type)
    {
        call(multiLoginEntry, type);
    }

    public void autoShowLoginView()
    {
        call(autoShowLoginViewEntry);
    }

    public void switchAccount()
    {
        call(switchAccountEntry);
    }

    public void logout()
    {
        call(logoutEntry);
    }

    protected string logoutEntry = "logout";

    public void logoff()
    {
        call(logoffEntry);
    }

    public void initSDK()
    {
    }

    public void showFloatBar()
    {
        call(showFloatBarEntry);
    }

    public void hideFloatBar()
    {
        call(hideFloatBarEntry);
    }

    public void recharge(string json)
    {
        call(rechargeEntry, json);
    }

    protected string rechargeEntry = "recharge";

    public void antiAddiction(string json)
    {
        call(antiAddictionEntry, json);
    }

    public void submitExtendData(string json)
    {
        call(submitExtendDataEntry, json);
    }

    protected string submitExtendDataEntry = "submitExtendData";

    public void showPlatform()
    {
        call(showPlatformEntry);
    }

    public void Quit()
    {
        call(QuitEntry);
    }

    /// <summary>
    /// With no entry configured, the user is treated as logged in, so a platform without a login
    /// query reports true and no native call is made.
    /// </summary>
    public bool isLogined {
        get
        {
            return string.IsNullOrEmpty(isLoginedEntry) || call<bool>(isLoginedEntry);
        }
    }

    public string userId => call<string>(userIdEntry);

	protected string userIdEntry = "getUserId";

	public string username {
		get
		{
			// When no username entry is set, it falls back to the user id entry and stores that
			// back, so later reads and the nickname fallback see the same name. Example: with
			// usernameEntry null and userIdEntry "getUserId", this calls "getUserId".
			usernameEntry = (string.IsNullOrEmpty(usernameEntry) ? userIdEntry : usernameEntry);
			return call<string>(usernameEntry);
		}
	}

	protected string usernameEntry = "getUserName";

	public string nickname {
		get {
			// Falls back first to the username entry, then to the user id entry, and keeps the
			// choice. Example: with nicknameEntry and usernameEntry both empty and userIdEntry
			// "getUserId", this field becomes "getUserId" and the nickname is the user id.
			nicknameEntry = (string.IsNullOrEmpty(nicknameEntry) ? ((string.IsNullOrEmpty(usernameEntry) ? userIdEntry : usernameEntry)) : nicknameEntry);
			return call<string>(nicknameEntry);
		}
	}

	protected string nicknameEntry = "getNickName";

	public string token => call<string>(tokenEntry);

	protected string tokenEntry = "getToken";

	public void SetSDKEventCallBackAndUploadData(string json)
    {
        call(setSDKEventCallBackAndUploadData, json);
    }

    protected string setSDKEventCallBackAndUploadData = "SetSDKEventCallBackAndUploadData";

    public void SetUserPortraitSDKEventCallBack(string json)
    {
        call(setUserPortraitSDKEventCallBack, json);
    }

    protected string setUserPortraitSDKEventCallBack = "SetUserPortraitSDKEventCallBack";

    public void OpenTacticForum()
    {
        call(openTacticForum);
    }

    public void OpenSpreadForum()
    {
        call(openSpreadForum);
    }

    public void OpenClubForum()
    {
        call(openClubForum);
    }

    public void OpenPrayForum()
    {
        call(openPrayForum);
    }

    protected string openTacticForum = "OpenTacticForum";

    protected string openSpreadForum = "OpenSpreadForum";

    protected string openClubForum = "OpenClubForum";

    protected string openPrayForum = "OpenPrayForum";
}
