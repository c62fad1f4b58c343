/*
 * Runs diamond and month-card recharge through platform SDKs and the game server. Start registers
 * the money-refresh event and the platform recharge callbacks, requests current state, hides the
 * service button on listed platforms, and shows the shared waiting panel, which OnRefreshMoney
 * later hides. OnDiamondSelect routes the selected grid entry by platform name: one platform goes
 * straight to Recharge with the stored token, pay-request platforms send a server order request,
 * and all others call Recharge directly. Recharge builds a parameter dictionary, serialises it
 * with JsonMapper and passes it to the platform. The token and order acks can call Recharge again
 * with authorization entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Text.RegularExpressions;

public class RechargeDialog : EventBehaviour {
	/// <summary>
	/// Selected texts are read from costs and diamonds, and costs.resourceGrid.selectionIndex is
	/// used as the index into productIds.
	/// </summary>
	public GridStringContents costs;
	public GridStringContents diamonds;
	public GridStringContents products;
	/// <summary>
	/// Grid index 0 is the month card and indices 1 to 7 are the tiers, so IndexOf(product) is
	/// product + 1 for every tier.
	/// </summary>
	private readonly List<int> productIds = new List<int>()
	{
		(int)Product.Card_Month,//11
		(int)Product.Product_6,
		(int)Product.Product_30,
		(int)Product.Product_68,
		(int)Product.Product_128,
		(int)Product.Product_198,
		(int)Product.Product_328,
		(int)Product.Product_648
	}; // unity3d 的grid数组下标  对应于  productIds中实际充值档次的开始下标

	private readonly int[] firstChargeProducts = new int[]
	{
		(int)Product.Product_6,
		(int)Product.Product_30,
		(int)Product.Product_68,
		(int)Product.Product_128,
		(int)Product.Product_198,
		(int)Product.Product_328,
		(int)Product.Product_648
	}; // 首次充值的档次

	/// <summary>
	/// Indexed by the first-charge byte from the server; a byte other than 0 or 1 throws.
	/// </summary>
	private readonly string[] productState = new string[]
	{
		"FirstCharge",
		"Normal"
	}; // 首次充值的状态
    
	public enum Product
	{
		Product_6,
		Product_30,
		Product_68,
		Product_128,
		Product_198,
		Product_328,
		Product_648,
		/// <summary>
		/// Explicitly 11 here. Recharge compares productId against it to choose the month-card name
		/// and the extra-info suffix.
		/// </summary>
		Card_Month = 11,
	}



	/// <summary>
	/// 当前钻石数
	/// </summary>
	[HideInInspector]
	public int currentDiamonds;

	/// <summary>
	/// 是否已有月卡
	/// </summary>
	[HideInInspector]
	public bool hasCard;

	/// <summary>
	/// 月卡剩余时间 秒为单位
	/// </summary>
	[HideInInspector]
	public int cardRemainingTime;

    [SerializeField]
    private GameObject m_ServiceDialog;
    [SerializeField]
    private GameObject m_ServiceBtn;
    /// <summary>
    /// Static, so every dialog instance shares it. The Unity null check also treats a destroyed
    /// object as absent.
    /// </summary>
    public static GameObject PanelWaiting;
	// Use this for initialization
	void Start () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);

        PlatformListener.OnRechargeSuccessHandler += OnRechargeSuccess;
        PlatformListener.OnRechargeErrorHandler += OnRechargeError;

        Singleton<ClientSocket>.instance.SendMessage(5000, 0);
		GameCommonMessage.XG_GET_NOW_MB_REQ();

        // The service button stays visible unless the current platform name matches an entry in
        // the setting. For example, a setting of A;B hides the button on platforms A and B.
        bool isCanShowService = true;
        string harmonyPlatformStr = Singleton<GlobalManager>.instance.RechargeServicePlatform;
        if (!string.IsNullOrEmpty(harmonyPlatformStr))
        {
            string[] harmonyPlatformList = harmonyPlatformStr.Split(';');
            foreach (string harmony in harmonyPlatformList)
            {
                if (Singleton<Platform>.instance.platform.platformName == harmony)
                {
                    isCanShowService = false;
                    break;
                }
            }
        }
        m_ServiceBtn.SetActive(isCanShowService);
		if(PanelWaiting)
		{
			PanelWaiting.SetActive(true);
		}
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);
        PlatformListener.OnRechargeSuccessHandler -= OnRechargeSuccess;
        PlatformListener.OnRechargeErrorHandler -= OnRechargeError;
    }
	
	private void OnDiamondSelect()
    {
        // While recharge is switched off, nothing is sent and a prompt is shown instead.
        if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY], -250f);
            return;
        }
		// This platform skips the server order step and passes the stored refresh token as
		// accessToken.
		if (Singleton<Platform>.instance.platform.platformName == "360")
		{
            Dictionary<string,object> authorization = new Dictionary<string, object>();
			authorization["accessToken"] = ModelLocator.getInstance.refreshToken;
			Recharge(authorization);
		}
		else if(Singleton<Platform>.instance.IsPayRequestPlatform())
		{
			// Each branch sends the same 700, 123 request. It carries the app id, an extra-info
			// string built from the server address and the user id, and the selected name and
			// price, formatted as that platform expects.
			if(Singleton<Platform>.instance.platform.platformName == "XMW")
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*"+DataShortcut.GetMyDatail ().strUserId+"*0",ModelLocator.getInstance.refreshToken,((string)diamonds.selectedItem)+"MB",Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty));
			}
			else if(Singleton<Platform>.instance.platform.platformName == "Amigo")
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*"+DataShortcut.GetMyDatail ().strUserId+"*0",((string)diamonds.selectedItem)+UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_DIALOG_TIP1],((string)diamonds.selectedItem)+UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_DIALOG_TIP1],Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty)+".00");
			}
			else if(Singleton<Platform>.instance.platform.platformName == "Vivo")
			{
				// In this branch the address colon becomes an underscore, a fixed suffix is added,
				// and the price gets 00 appended. A cost stripped to 30 is therefore sent as 3000,
				// where most other branches send 30.00.
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort.Replace(":", "_")+"_"+DataShortcut.GetMyDatail ().strUserId+"_0_3.0.1",((string)diamonds.selectedItem)+"MB",((string)diamonds.selectedItem)+"MB",Regex.Replace((string)costs.selectedItem,"[^\\d.\\d]",string.Empty)+"00");					
			}
			else if(Singleton<Platform>.instance.platform.platformName == "NEWMZ")
			{
				// Sends the numeric product id from productIds in place of a name, with both
				// amounts reduced to digits and dots.
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*"+DataShortcut.GetMyDatail ().strUserId+"*0",productIds[costs.resourceGrid.selectionIndex].ToString(),Regex.Replace((string)diamonds.selectedItem, "[^\\d.\\d]", string.Empty),Regex.Replace((string)costs.selectedItem,"[^\\d.\\d]",string.Empty));					
			}
			else if(Singleton<Platform>.instance.platform.platformName == "yktx")
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*"+DataShortcut.GetMyDatail ().strUserId+"*0",((string)diamonds.selectedItem)+"MB",((string)diamonds.selectedItem)+"MB",Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty)+".00");					
			}
			else if(Singleton<Platform>.instance.platform.platformName == "yktx2")
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*"+DataShortcut.GetMyDatail ().strUserId+"*0",((string)diamonds.selectedItem)+"MB",((string)diamonds.selectedItem)+"MB",Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty)+".00");					
			}
			else
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 123, Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort.Replace(":", "_")+"_"+DataShortcut.GetMyDatail ().strUserId+"_0",((string)diamonds.selectedItem)+"MB",((string)diamonds.selectedItem)+"MB",Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty)+".00");					
			}
		}
		else
		{
			Recharge();
		}
	}

	/// <summary>
	/// 各个运营商充值请求
	/// </summary>
	private void Recharge()
	{
		Recharge(null);
	}
	
	/// <summary>
	/// Authorization entries are copied first, so any fixed key written below, such as accessToken,
	/// replaces an entry of the same name.
	/// </summary>
	private void Recharge(Dictionary<string,object> authorization)
	{
		Dictionary<string, object> parameter = new Dictionary<string, object>();
        if (authorization != null)
        {
            //加入可能存在的授权信息
            foreach (string authKey in authorization.Keys)
            {
                parameter[authKey] = authorization[authKey];
            }
        }
		
		UserDetail detail = DataShortcut.GetMyDatail();
		// uid is the part of strUserId after the first underscore, so ab_123 gives 123. Without an
		// underscore, the whole id is used.
		int splitIndex = detail.strUserId.IndexOf("_");
        int productId = productIds[costs.resourceGrid.selectionIndex];
		parameter["uid"] = (splitIndex == -1 ? detail.strUserId : detail.strUserId.Substring(splitIndex + 1, detail.strUserId.Length - splitIndex - 1));		
		parameter["userId"] = detail.strUserId;
		parameter["userName"] = detail.M_NickName;
        // int.Parse throws FormatException if a decimal point survives the strip, as with the text
        // 6.00.
        parameter["coins"] = int.Parse(Regex.Replace((string)diamonds.selectedItem, "[^\\d.\\d]", string.Empty));
		parameter["money"] = int.Parse(Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty));
		parameter["productId"] = productId;//属于哪个产品
		// One platform gets a leading x marker. The month card uses the RCHG_CRD_M text; any other
		// product uses its diamond text plus TIP1.
		parameter["productName"] = (Singleton<Platform>.instance.platform.platformName == "OPPO" ? " x" : string.Empty) + 
			(productId == (int)Product.Card_Month ?
			UserMgr.getInstance.languageReader[LanguageKey.RCHG_CRD_M]:((string)diamonds.selectedItem) + UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_DIALOG_TIP1]);
		// The extra info is the server address, a star, then the user index on one platform or the
		// user id elsewhere, then *2 for the month card or *0 otherwise.
		if(Singleton<Platform>.instance.platform.platformName == "WoGame")
		{
			parameter["extInfo"] = ModelLocator.getInstance.strIpPort+"*"+detail.userIndex+(productId == (int)Product.Card_Month ? "*2" : "*0");
		}
		else
		{
			parameter["extInfo"] = ModelLocator.getInstance.strIpPort+"*"+detail.strUserId+(productId == (int)Product.Card_Month ? "*2" : "*0");
		}
		// strIpPort must contain a colon, or reading index 1 throws.
		string[] strIpPorts = ModelLocator.getInstance.strIpPort.Split (':');
		parameter["dbAddress"] = strIpPorts [0];
		parameter["dbPort"] = strIpPorts [1];
		parameter["rechargeFlag"] = "0";
		parameter["serverName"] = Msg.name;//服务器名字
		parameter["level"] = detail.M_Level;
		parameter["openId"] = ModelLocator.getInstance.openappid;	
		parameter["accessToken"] = ModelLocator.getInstance.refreshToken;		
		parameter["notify_ip"] = Singleton<ServerManager>.instance.GetNotifyAddress();
		UserMgr.getInstance.rechargeMoney = int.Parse(Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty));
		// money was stored above as a boxed int, so the later (int) cast succeeds.
		Singleton<ClientSocket>.instance.SendMessage(5000, 66, parameter["money"]);
		Singleton<Platform>.instance.platform.recharge(JsonMapper.ToJson(parameter));
		// The selection is reset after the platform call, so a repeat tap must choose again.
		costs.resourceGrid.selectionIndex = -1;
		UICamera.selectedObject = null;
		
		// Set before the final request; OnApplicationPause clears it when the app resumes.
		Singleton<ClientSocket>.instance.background = true;
		Singleton<ClientSocket>.instance.SendMessage(5000, 76, (int)parameter["money"]);
	}

    private void OnRechargeSuccess(string json)
    {
    }

    private void OnRechargeError(string json)
    {
    }

    private void OnOtherPayPrizeInfoAck(Message message)
	{
		message.Clear();

		foreach (int product in firstChargeProducts)
		{
			byte isFirstCharge = 0;

			message.Pop(ref isFirstCharge);
			// Only tier slots are written; index 0, the month card, keeps its text.
			products.stringContents[productIds.IndexOf(product)] = productState[isFirstCharge];
		}
	}
	
	void OnOtherYKInfoAck(Message message)
	{
		message.Clear();
		
		byte hasCardFlag = 0;
		// Pop returns the message, so the calls chain: the flag is read first, then the remaining
		// seconds.
		message.Pop(ref hasCardFlag).Pop(ref cardRemainingTime);
		// Only a flag of exactly 1 counts as having the card.
		hasCard = hasCardFlag == 1;
	}
	
	void OnGWRefreshTokenAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
            string access_token = string.Empty;
			// On success, the new access token is used for this recharge, and the refresh token
			// field is overwritten for later ones.
			message.Pop(ref access_token).Pop(ref ModelLocator.getInstance.refreshToken);
            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["accessToken"] = access_token;
            Recharge(authorization);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.RECHARGE_DIALOG_TIP2, -250f);
		}
    }
	
	void OnXGPayOrderCheckAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
            string order = string.Empty;
            string signature = string.Empty;
			// The returned order and signature go to Recharge as authorization entries.
			message.Pop(ref order).Pop(ref signature);
            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["order"] = order;
            authorization["signature"] = signature;
            authorization["subtime"] = signature;
            Recharge(authorization);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.RECHARGE_DIALOG_TIP3, -250f);
		}
	}
	
	void OnXGAppStorePayOKAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		byte rewardCount = 0;
		byte rewardGoodId = 0;
		message.Pop(ref result);
		if (result == 0)
		{
			message.Pop(ref rewardCount);
			// Reward ids are discarded but must be read so that the diamond total after them lines
			// up.
			for (int i = 0; i < rewardCount; ++i)
			{
				message.Pop(ref rewardGoodId);
			}
			message.Pop (ref currentDiamonds);
            DataShortcut.GetMyDatail().SetDiamondCash(currentDiamonds);
			// Unlike the App Store screen, no prompt is shown here, and the refresh request is
			// sent only on success.
			Singleton<ClientSocket>.instance.SendMessage(5000, 0);
		}
    }

	void OnApplicationPause(bool pause)
	{
		// Only resuming clears the background flag set by Recharge; pausing leaves it set.
		if (!pause)
		{
			Singleton<ClientSocket>.instance.background = false;
		}
	}

	/// <summary>
	/// Also hides the shared waiting panel shown in Start once the balance arrives.
	/// </summary>
	void OnRefreshMoney(object[] objs)
    {
        currentDiamonds = DataShortcut.GetMyDatail().M_DiamondCash;
		if(PanelWaiting)
		{
			PanelWaiting.SetActive(false);
		}
    }

    /// <summary>
    /// Shows the service dialog under the popup mask; OnCloseServer hides it and removes it from
    /// the mask.
    /// </summary>
    void OnClickServerHelp()
    {
        m_ServiceDialog.SetActive(true);
        PopupMask.instance.Add(m_ServiceDialog.transform, "Dialog1");
    }
    void OnCloseServer()
    {
        m_ServiceDialog.SetActive(false);
        PopupMask.instance.Remove(m_ServiceDialog.transform);
    }
}
