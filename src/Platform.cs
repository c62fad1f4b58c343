/*
 * Holds the active IPlatform and answers channel questions by comparing its platformName against
 * fixed name lists. isEscapeDown merges the Escape key with a one-shot isBackDown flag, clearing
 * the flag on each call. It lets the platform take over the key for its own exit handling.
 */
using UnityEngine;

public class Platform : Singleton<Platform>
{
    public enum State
    {
        Uninit = 0,
        Inited,
        Logined,
        SwitchAccount,
    }

    public State state;

    public IPlatform platform;
    public bool isBackDown = false;

	public string [] noLoginPlatfom = new string[]{"MeiZu","ZhouYou"};

	//使用requet方式支付的平台
	public string [] payRequestPlatform = new string[]{"Vivo","XMW","Amigo","NEWMZ","yktx","yktx2","yktx_safe"};

	//返回登陆界面时是否不需要登陆，不登陆的渠道：魅族、周游
	public bool IsNoLoginPlatform()
	{
		// Exact, case-sensitive string comparison; a null or empty platform name matches no entry.
		for(int i=0;i<noLoginPlatfom.Length;i++)
		{
			if(platform.platformName == noLoginPlatfom[i])
			{
				return true;
			}
		}
		return false;
	}

	public bool IsPayRequestPlatform()
	{
		for(int i=0;i<payRequestPlatform.Length;i++)
		{
			if(platform.platformName == payRequestPlatform[i])
			{
				return true;
			}
		}
		return false;
	}
	#region 检测返回键
	public bool isEscapeDown()	//在指定平台检测返回键
	{
		// Call once per frame. The flag is consumed even when the result is later overridden, so a
		// back press set from elsewhere is reported at most once. When Escape is pressed, the
		// result is false if the platform shows its own dialog or quits by itself.
		bool keyDown = Input.GetKeyDown(KeyCode.Escape);
		bool result = keyDown || isBackDown;
		isBackDown = false;
		if (keyDown)
		{
			Debug.Log("isEscapeDown()111");
			if (Singleton<Platform>.instance.platform.isShowExitDialog())
			{
				Debug.Log("Platform.instance.platform.isShowExitDialog");
				result = false;
			}
			else if (Singleton<Platform>.instance.platform.hasQuit)
			{
				Debug.Log("Platform.instance.platform.hasQuit");
				Singleton<Platform>.instance.platform.Quit();
				result = false;
			}
		}
		return result;
	}
	#endregion
}
