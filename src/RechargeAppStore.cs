/*
 * Drives in-app purchase of diamonds through the StoreKit plugin. Start subscribes to a
 * money-refresh game event and to the StoreKit product and purchase events, then either requests
 * product data or shows a prompt when payments are unavailable; OnDestroy removes each
 * subscription. productListReceived fills the diamonds, costs and picture lists and sends two
 * server requests, and OnDiamondSelect starts a purchase for the selected grid index. The Message
 * handlers update first-charge labels, prompts and the diamond balance. _purchase lets
 * OnApplicationPause toggle the waiting panel while a purchase is pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[AddComponentMenu("Recharge/App Store")]
public class RechargeAppStore : EventBehaviour
{
    public UIResourceGrid diamondGrid;
	
    [HideInInspector]
    public List<string>	diamonds = new List<string>();
    [HideInInspector]
    public List<string>	costs = new List<string>();
    [HideInInspector]
    public List<string>	diamondPictures = new List<string>();

    /// <summary>
    /// 当前钻石数
    /// </summary>
    [HideInInspector]
    public int currentDiamonds;

    public GridStringContents products;

	/// <summary>
	/// Maps grid index to product. Index 0 is the month card and indices 1 to 7 hold tiers 0 to 6,
	/// so IndexOf(Product_30) returns 2.
	/// </summary>
	private readonly List<int> productIds = new List<int>()
	{
		(int)Product.Card_Month,//7
		(int)Product.Product_6,
		(int)Product.Product_30,
		(int)Product.Product_68,
		(int)Product.Product_128,
		(int)Product.Product_198,
		(int)Product.Product_328,
		(int)Product.Product_648
	}; // unity3d 的grid数组下标  对应于  productIds中实际充值档次的开始下标

	/// <summary>
	/// OnOtherPayPrizeInfoAck reads one byte per tier, in this order.
	/// </summary>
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
	/// Indexed by the first-charge byte: 0 gives FirstCharge and 1 gives Normal. Any other byte
	/// throws IndexOutOfRangeException.
	/// </summary>
	private readonly string[] productState = new string[]
	{
		"FirstCharge",
		"Normal"
	}; // 首次充值的状态

    [SerializeField]
    private GameObject m_ServiceDialog;
    public static GameObject PanelWaiting;

    void Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);
        // 苹果支付
        StoreKitManager.productListReceived += productListReceived;
        StoreKitManager.purchaseSuccessful += purchaseSuccessful;
        StoreKitManager.purchaseCancelled += purchaseCancelled;
        StoreKitManager.purchaseFailed += purchaseFailed;
        // Product data is requested only when the device allows payments. The waiting panel shown
        // here stays up until a later handler calls HideWaiting.
        if (StoreKitBinding.canMakePayments())
        {
            StoreKitBinding.requestProductData(DataShortcut.M_ProductData.GetProductIdentifierRequest());
            SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP1], -250f);
        }
     }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);
        StoreKitManager.productListReceived -= productListReceived;
        StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
        StoreKitManager.purchaseCancelled -= purchaseCancelled;
        StoreKitManager.purchaseFailed -= purchaseFailed;
    }
    public int diamondCount
    {
        get { return diamonds.Count; }
    }

    /// <summary>
    /// Refuses when the recharge switch is closed. Otherwise it buys one unit of the product at the
    /// selected grid index, records its cost in UserMgr, reports the cost to the server, and clears
    /// the selection so the next tap must choose again.
    /// </summary>
    private void OnDiamondSelect()
    {
        if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY], -250f);
            return;
        }
        StoreKitBinding.purchaseProduct(DataShortcut.M_ProductData.GetProductIdentifierByIndex(diamondGrid.selectionIndex), 1);
		UserMgr.getInstance.rechargeMoney = DataShortcut.M_ProductData.GetProductCostByIndex(diamondGrid.selectionIndex);

		Singleton<ClientSocket>.instance.SendMessage(5000, 66, UserMgr.getInstance.rechargeMoney);
		diamondGrid.selectionIndex = -1;
        UICamera.selectedObject = null;
        SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
        // Stays true until one of the StoreKit purchase callbacks clears it.
        _purchase = true;
	}

	void OnOtherPayPrizeInfoAck(Message message)
	{
		message.Clear();
		
		foreach (int product in firstChargeProducts)
		{
			byte isFirstCharge = 0;
			
			message.Pop(ref isFirstCharge);
            // Index 0, the month card slot, is never written here.
            products.stringContents[productIds.IndexOf(product)] = productState[isFirstCharge];
		}
		SingletonBehaviour<GameMainControl>.instance.HideWaiting();
	}
    
    private bool _purchase = false;

	void OnRefreshMoney(object[] objs)
    {
        currentDiamonds = DataShortcut.GetMyDatail().M_DiamondCash;
		SingletonBehaviour<GameMainControl>.instance.HideWaiting();
	}

    /// <summary>
    /// App Store Purchase Process
    /// </summary>
    private void productListReceived(List<StoreKitProduct> productList)
    {
        int currentIndex = 0;
		foreach (StoreKitProduct skp in productList)
		{
			// Keeps only digits and dots from the title, so a title of 60 Diamonds gives 60.
			diamonds.Add(Regex.Replace(skp.title, "[^\\d.\\d]", string.Empty));
            costs.Add(skp.price + skp.currencySymbol);
            // Pictures are numbered from 1 in list order (Diamond1, Diamond2, and so on); entries
            // are appended to the lists.
            diamondPictures.Add("Diamond" + (++currentIndex));
        }

		Singleton<ClientSocket>.instance.SendMessage(700, 113);
        Singleton<ClientSocket>.instance.SendMessage(5000, 0);
	}

    private void purchaseFailed(string error)
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP2] + " [" + error + "]", -250f);
        _purchase = false;
        SingletonBehaviour<GameMainControl>.instance.HideWaiting();
    }

    private void purchaseCancelled(string error)
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP3] + " [" + error + "]", -250f);
        _purchase = false;
        SingletonBehaviour<GameMainControl>.instance.HideWaiting();
    }

    /// <summary>
    /// Only clears the pending flag. The waiting panel stays up until a server reply handler such
    /// as OnXGAppStorePayAck hides it.
    /// </summary>
    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        _purchase = false;
    }

	void OnXGAppStorePayAck(Message message)
	{
		message.Clear ();    
		
		int result = 0;
		message.Pop (ref result);
		// Result 0 re-sends the 700, 113 request and shows TIP4. Results 1 and 2 show TIP5 and
		// TIP6, and any other value shows no prompt. The waiting panel is hidden in every case.
		switch (result) {
		case 0:
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 113);
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP4], -250f);
			}
			break;
		case 1:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP5], -250f);
			break;
		case 2:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP6], -250f);
			break;
		}
		SingletonBehaviour<GameMainControl>.instance.HideWaiting();
	}

	void OnXGAppStorePayOKAck(Message message)
	{
		message.Clear ();  
		
		int result = 0;
		byte rewardCount = 0;
		byte rewardGoodId = 0;
		message.Pop (ref result);
		if (result == 0)
		{
			message.Pop(ref rewardCount);
			// Reward ids are read and discarded, so that the diamond total after them is read from
			// the right position.
			for (int i = 0; i < rewardCount; ++i)
			{
				message.Pop(ref rewardGoodId);
			}
			message.Pop (ref currentDiamonds);
			DataShortcut.GetMyDatail().SetDiamondCash(currentDiamonds);
		}
		string[] prompt = new string[]{" ", UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP9]};
		// Clamp01 maps a result of 0 or below to index 0, the blank prompt, and any positive
		// result to TIP9.
		PromptDlg.getInstance.initSimple(prompt[(int)Mathf.Clamp01(result)], -250f);
		Singleton<ClientSocket>.instance.SendMessage(5000, 0);
	}

    void OnApplicationPause(bool pause)
    {
        // Acts only while a purchase is pending: leaving the app hides the waiting panel, and
        // returning shows it again.
        if (!_purchase) return;
        if (pause)
            SingletonBehaviour<GameMainControl>.instance.HideWaiting();
        else
            SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
    }

    /// <summary>
    /// Shows the service dialog and registers it with the popup mask; OnCloseServer undoes both.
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

	private enum Product
	{
		Product_6,
		Product_30,
		Product_68,
		Product_128,
		Product_198,
		Product_328,
		Product_648,
		/// <summary>
		/// Set explicitly to 7; the tiers before it take 0 to 6.
		/// </summary>
		Card_Month = 7,
	}
}
