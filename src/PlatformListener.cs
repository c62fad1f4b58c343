/*
 * Receives string callbacks from the native platform SDK, updates shared game state for some of
 * them, and relays each payload to static events that other code subscribes to. Entrance and
 * red-spot callbacks set community feature flags, while logout and logoff callbacks set the
 * platform state and return the game to the login scene. Share results fire one-shot handlers. App
 * Store purchases are forwarded to the server. After the server accepts a payment, the listener
 * polls it every five seconds until a successful confirmation arrives or a disconnect or the login
 * scene resets it. While the recharge title is shown, a hint animates with cycling dots.
 */
using MyJSON;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlatformListener : SingletonBehaviour<PlatformListener>
{
    /// <summary>
    /// Number of dots appended to the recharge hint on the next redraw; it starts at 0 and then
    /// cycles 1, 2, 3.
    /// </summary>
    private int _dot;

    private string _rechargeWord;

    public GameObject rechargeTitle;

    public UILabel rechargeHint;

    public GameObject panelMask;

    [SerializeField]
    private GameObject m_PanelWaiting;

    /// <summary>
    /// Last 0.4-second time slot in which the hint was redrawn, so the hint changes at most once
    /// per slot.
    /// </summary>
    private long _ticks;

    /// <summary>
    /// Set once the server accepts a payment; while it is true, Update sends a status query every
    /// five seconds.
    /// </summary>
    private bool _request;

    /// <summary>
    /// Value of _realTime when the last status query went out.
    /// </summary>
    private float _checkTime;

    private float _realTime
    {
        get
        {
            // Seconds since DateTime's epoch, reduced modulo 100000, so the value wraps about
            // every 27.8 hours; near the top of that range a float keeps a precision of about 8
            // ms.
            return (float)(DateTime.UtcNow.Ticks / 1e7 % 100000.0);
        }
    }

    public void OnUpdateEntrance(string json)
    {
        // All three flags start false and are always written below, so an empty payload or a
        // missing key closes that entrance.
        bool isSpreadOpen = false;
        bool isPrayOpen = false;
        bool isClubOpen = false;
        if (!string.IsNullOrEmpty(json))
        {
            JsonData jsonData = JsonMapper.ToObject(json);
            if (jsonData.ContainsKey("spread"))
            {
                // An entrance opens only when the SDK reports it and the matching GlobalManager
                // switch is on; the log shows the SDK value alone.
                isSpreadOpen = (jsonData["spread"].ToBoolean() && Singleton<GlobalManager>.instance.M_ForumIsSpreadOpen);
                Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - isSpreadOpen:" + jsonData["spread"].ToBoolean());
            }
            if (jsonData.ContainsKey("club"))
            {
                isClubOpen = (jsonData["club"].ToBoolean() && Singleton<GlobalManager>.instance.M_ForumIsClubOpen);
                Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - isClubOpen:" + jsonData["club"].ToBoolean());
            }
            if (jsonData.ContainsKey("pray"))
            {
                isPrayOpen = (jsonData["pray"].ToBoolean() && Singleton<GlobalManager>.instance.M_ForumIsPrayOpen);
                Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - isPrayOpen:" + jsonData["pray"].ToBoolean());
            }
        }
        DataShortcut.M_BlocActivityData.M_IsClubOpen = isClubOpen;
        DataShortcut.M_BlocActivityData.M_IsPrayOpen = isPrayOpen;
        DataShortcut.M_BlocActivityData.M_IsSpreadOpen = isSpreadOpen;
        Singleton<LogManager>.instance.DebugLogWarning("Bloc_Unity_PlatformListener_OnUpdateEntrance" + json);
        OnHandler(OnUpdateEntranceHandler, json);
    }

    public void OnUpdateRedSpot(string json)
    {
        // The payload is a bare token, not JSON. Each known token only raises its spot, nothing
        // here clears a spot, and unknown tokens still reach the handlers.
        if (!string.IsNullOrEmpty(json))
        {
            if (json == "clubpot")
            {
                DataShortcut.M_BlocActivityData.showClubSpot = true;
            }
            else if (json == "pot")
            {
                DataShortcut.M_BlocActivityData.showSpreadSpot = true;
            }
            else if (json == "praypot")
            {
                DataShortcut.M_BlocActivityData.showPraySpot = true;
            }
        }
        Singleton<LogManager>.instance.DebugLogWarning("Bloc_Unity_PlatformListener_OnUpdateRedSpot" + json);
        OnHandler(OnUpdateRedSpotHandler, json);
    }

    public void OnInitSuccess(string json)
    {
        OnHandler(OnInitSuccessHandler, json);
    }

    public void OnError(string json)
    {
        // Subscribers run before isBackDown is updated, so they still see its previous value.
        OnHandler(OnErrorHandler, json);
        if (!string.IsNullOrEmpty(json))
        {
            JsonData jsonData = JsonMapper.ToObject(json);
            if (jsonData.ContainsKey("quit"))
            {
                Singleton<Platform>.instance.isBackDown = jsonData["quit"].ToBoolean();
            }
        }
    }

    public void OnLoginSuccess(string json)
    {
        // For MengBao, a login that arrives outside the login scene is treated as an account
        // switch, and the state is set before the handlers run.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateLogin && Singleton<Platform>.instance.platform.platformName == "MengBao")
        {
            Singleton<Platform>.instance.state = Platform.State.SwitchAccount;
        }
        OnHandler(OnLoginSuccessHandler, json);
    }

    public void OnLoginError(string json)
    {
        OnHandler(OnLoginErrorHandler, json);
    }

    public void OnInfoSuccess(string json)
    {
        OnHandler(OnInfoSuccessHandler, json);
    }

    public void OnInfoError(string json)
    {
        OnHandler(OnInfoErrorHandler, json);
    }

    public void OnInfoXGSuccess(string json)
    {
        OnHandler(OnInfoXGSuccessHandler, json);
    }

    public void OnMemberCenterBack(string json)
    {
        OnHandler(OnMemberCenterBackHandler, json);
    }

    public void OnMemberCenterError(string json)
    {
        OnHandler(OnMemberCenterErrorHandler, json);
    }

    public void OnRechargeSuccess(string json)
    {
        RechargeSwitch();
        OnHandler(OnRechargeSuccessHandler, json);
    }

    public void OnRechargeError(string json)
    {
        OnHandler(OnRechargeErrorHandler, json);
    }

    public void OnLogoutSuccess(string json)
    {
        // Inside the login scene only the handlers run; anywhere else the state is updated and the
        // game returns to the login scene.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateLogin)
        {
            if (Singleton<Platform>.instance.platform.platformName == "MengBao")
            {
                // MengBao keeps a pending SwitchAccount state that was set at login time;
                // otherwise the state falls back to Inited.
                if (Singleton<Platform>.instance.state != Platform.State.SwitchAccount)
                {
                    Singleton<Platform>.instance.state = Platform.State.Inited;
                }
            }
            else
            {
                bool isSwitchAccount = false;
                bool isLogout = false;
                if (!string.IsNullOrEmpty(json))
                {
                    JsonData jsonData = JsonMapper.ToObject(json);
                    isSwitchAccount = (jsonData.ContainsKey("isSwitchAccount") && jsonData["isSwitchAccount"].ToBoolean());
                    isLogout = (jsonData.ContainsKey("isLogout") && jsonData["isLogout"].ToBoolean());
                }
                // isSwitchAccount wins when both flags are true, and with neither flag the state
                // is left as it was. Example: {"isLogout":true} sets Inited.
                if (isSwitchAccount)
                {
                    Singleton<Platform>.instance.state = Platform.State.SwitchAccount;
                }
                else if (isLogout)
                {
                    Singleton<Platform>.instance.state = Platform.State.Inited;
                }
            }
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
        }
        OnHandler(OnLogoutSuccessHandler, json);
    }

    public void OnLogoutError(string json)
    {
        OnHandler(OnLogoutErrorHandler, json);
    }

    public void OnLogoffSuccess(string json)
    {
        // Same flow as OnLogoutSuccess: outside the login scene it updates the state and returns
        // to that scene, and the handlers run in every case.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateLogin)
        {
            if (Singleton<Platform>.instance.platform.platformName == "MengBao")
            {
                if (Singleton<Platform>.instance.state != Platform.State.SwitchAccount)
                {
                    Singleton<Platform>.instance.state = Platform.State.Inited;
                }
            }
            else
            {
                bool isSwitchAccount = false;
                bool isLogout = false;
                if (!string.IsNullOrEmpty(json))
                {
                    JsonData jsonData = JsonMapper.ToObject(json);
                    isSwitchAccount = (jsonData.ContainsKey("isSwitchAccount") && jsonData["isSwitchAccount"].ToBoolean());
                    isLogout = (jsonData.ContainsKey("isLogout") && jsonData["isLogout"].ToBoolean());
                }
                if (isSwitchAccount)
                {
                    Singleton<Platform>.instance.state = Platform.State.SwitchAccount;
                }
                else if (isLogout)
                {
                    Singleton<Platform>.instance.state = Platform.State.Inited;
                }
            }
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
        }
        OnHandler(OnLogoffSuccessHandler, json);
    }

    public void OnLogoffError(string json)
    {
        OnHandler(OnLogoffErrorHandler, json);
    }

    public void OnAntiAddictionQuery(string json)
    {
        OnHandler(OnAntiAddictionQueryHandler, json);
    }

    public void OnAntiAddictionError(string json)
    {
        OnHandler(OnAntiAddictionErrorHandler, json);
    }

    public void OnVipViewBack(string json)
    {
        OnHandler(OnVipViewBackHandler, json);
    }

    public void OnTakePhotoSuccess(string json)
    {
        OnHandler(OnTakePhotoSuccessHandler, json);
    }

    public void OnTakePhotoError(string json)
    {
        OnHandler(OnTakePhotoErrorHandler, json);
    }

    /// <summary>
    /// The handler is not cleared after it fires.
    /// </summary>
    public static void AddOnXGSuccess(Handler onXGSuccess)
    {
        OnInfoXGSuccessHandler = (Handler)Delegate.Combine(OnInfoXGSuccessHandler, onXGSuccess);
    }

    public static void AddOnShareSuccessOnce(Handler onShareSuccess)
    {
        // Handlers added here run at most once, because OnShareSuccess or OnShareFailed calls
        // every combined handler and then clears the list.
        OnShareSuccessHandler = (Handler)Delegate.Combine(OnShareSuccessHandler, onShareSuccess);
    }

    public static void AddOnShareFailedOnce(Handler onShareFailed)
    {
        OnShareFailedHandler = (Handler)Delegate.Combine(OnShareFailedHandler, onShareFailed);
    }

    public static void OnShareSuccess(string msg)
    {
        if (OnShareSuccessHandler == null)
        {
            return;
        }
        // Clearing after the call also drops any handler that was registered during the call
        // itself.
        OnShareSuccessHandler(msg);
        OnShareSuccessHandler = null;
    }

    public static void OnShareFailed(string error)
    {
        if (OnShareFailedHandler != null)
        {
            OnShareFailedHandler(error);
            OnShareFailedHandler = null;
        }
    }

    public static event Handler OnInitSuccessHandler;

    public static event Handler OnErrorHandler;

    public static event Handler OnLoginSuccessHandler;

    public static event Handler OnLoginErrorHandler;

    public static event Handler OnInfoSuccessHandler;

    public static event Handler OnInfoErrorHandler;

    public static event Handler OnMemberCenterBackHandler;

    public static event Handler OnMemberCenterErrorHandler;

    public static event Handler OnRechargeSuccessHandler;

    public static event Handler OnRechargeErrorHandler;

    public static event Handler OnLogoutSuccessHandler;

    public static event Handler OnLogoutErrorHandler;

    public static event Handler OnLogoffSuccessHandler;

    public static event Handler OnLogoffErrorHandler;

    public static event Handler OnAntiAddictionQueryHandler;

    public static event Handler OnAntiAddictionErrorHandler;

    public static event Handler OnVipViewBackHandler;

    public static event Handler OnTakePhotoSuccessHandler;

    public static event Handler OnTakePhotoErrorHandler;

    public static event Handler OnInfoXGSuccessHandler;

    private static event Handler OnShareSuccessHandler;

    private static event Handler OnShareFailedHandler;

    public static event Handler OnOnSetBlocHandler;

    public static event Handler OnUpdateEntranceHandler;

    public static event Handler OnUpdateRedSpotHandler;

    public delegate void Handler(string json);

    /// <summary>
    /// The delegate is passed in as a value, so this null check covers events that have no
    /// subscribers.
    /// </summary>
    public void OnHandler(Handler handler, string json)
    {
        if (handler == null)
        {
            return;
        }
        handler(json);
    }

    private void OnApplicationPause(bool pause)
    {
        // Only resuming is handled here: it clears the background flag, and pausing leaves that
        // flag unchanged.
        if (!pause)
        {
            Singleton<ClientSocket>.instance.background = false;
        }
    }

    private void Start()
    {
        // Subscribes to the static purchase event; OnDestroy removes the subscription so the
        // static event stops calling a destroyed listener.
        InitStoreKit();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.USER_PROPERTY_CHANGE, OnUserPropertyChange);
    }

    private void OnDestroy()
    {
        DestoryStoreKit();
    }

    private void InitStoreKit()
    {
        StoreKitManager.purchaseSuccessful += purchaseSuccessful;
    }

    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        bool flag = DataShortcut.M_ProductData.GetProductIdentifierByIndex(0) == productIdentifier;
        // Classifies the product as 1 when the product data knows the identifier, else 2 when it
        // equals the identifier at index 0, else 0.
        byte b = (byte)(DataShortcut.M_ProductData.HasIdentifier(productIdentifier) ? 1 : (flag ? 2 : 0));
        string[] array = new string[4];
        int num = 0;
        for (int i = 0; i != 4; i++)
        {
            // Splits the receipt into four nearly equal parts and gives the first Length % 4 parts
            // one extra character. Example: a length of 10 gives 3, 3, 2, 2; an empty receipt
            // gives four empty strings.
            int num2 = receipt.Length / 4 + ((i < receipt.Length % 4) ? 1 : 0);
            array[i] = receipt.Substring(num, num2);
            num += num2;
        }
        // The message carries, in this order, a fresh GUID with its dashes removed, the four
        // receipt parts and the classification byte.
        Singleton<ClientSocket>.instance.SendMessage(700, 111, new object[6]
        {
            Guid.NewGuid().ToString().Replace("-", string.Empty),
            array[0],
            array[1],
            array[2],
            array[3],
            b
        });
        // The local recharge-success path and its handlers run right after sending, with an empty
        // payload, and do not wait for a server reply.
        OnRechargeSuccess(string.Empty);
    }

    private void DestoryStoreKit()
    {
        StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
    }

    private void OnUserPropertyChange(params object[] args)
    {
        // Only diamond changes are reported, and only when the third argument is positive; in that
        // case the second argument is submitted with type 2.
        userProperty userProperty = (userProperty)(int)args[0];
        if (userProperty == userProperty.diamond)
        {
            UserDetail myDatail = DataShortcut.GetMyDatail();
            if ((int)args[2] > 0)
            {
                myDatail.submitExtendData(2, (int)args[1]);
            }
        }
    }

    private void Update()
    {
        // While the socket is disconnected or the game is in the login scene, polling stops and
        // the pending recharge amount is reset every frame.
        if (!Singleton<ClientSocket>.instance.IsConnected() || Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLogin)
        {
            _request = false;
            UserMgr.getInstance.rechargeMoney = 0;
            if (rechargeTitle.activeInHierarchy)
            {
                RechargeSwitch();
            }
        }
        // Sends a status query at most once every five seconds while a payment is pending.
        if (_request && _realTime - _checkTime > 5f)
        {
            Singleton<ClientSocket>.instance.SendMessage(5000, 64, 0);
            _checkTime = _realTime;
        }
        DateTime utcNow = DateTime.UtcNow;
        // One tick is 100 ns, so dividing by 4,000,000 gives 0.4-second slots, and the hint
        // redraws once per slot.
        long ticks = utcNow.Ticks / 4000000;
        if (rechargeTitle.activeInHierarchy && _ticks != ticks)
        {
            rechargeHint.text = _rechargeWord;
            for (int i = 0; i != _dot; i++)
            {
                rechargeHint.text += ".";
            }
            // The net effect is _dot = _dot % 3 + 1, mapping 0 to 1, 1 to 2, 2 to 3 and 3 to 1.
            // After the first redraw with no dots, the hint cycles through one to three dots.
            _dot = (_dot++ % 3 + 1);
            _ticks = ticks;
        }
    }

    private void LateUpdate()
    {
        if (SingletonBehaviour<GameMainControl>.instance != null)
        {
            // The waiting panel mirrors GameMainControl's waiting state each frame and is left as
            // it is when that control does not exist.
            m_PanelWaiting.SetActive(SingletonBehaviour<GameMainControl>.instance.MsgIsWaiting());
        }
        // On Android, for YouKuGames, pressing Escape hides an open notice dialog.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && Singleton<Platform>.instance.platform.platformName == "YouKuGames" && NoticeDlg.instance != null)
        {
            NoticeDlg.instance.gameObject.SetActive(false);
        }
    }

    private void OnXGPayFinishACK(Message message)
    {
        message.Clear();
        int num = 0;
        message.Pop(ref num);
        // A zero status means the server accepted the payment, so it is sent the pending amount
        // and polling begins; any other status calls RechargeSwitch instead.
        if (num == 0)
        {
            Singleton<ClientSocket>.instance.SendMessage(5000, 64, UserMgr.getInstance.rechargeMoney);
            _checkTime = _realTime;
            _request = true;
        }
        else
        {
            RechargeSwitch();
        }
    }

    private void OnXGAppStorePayOKAck(Message message)
    {
        message.Clear();
        int num = 0;
        message.Pop(ref num);
        if (_request)
        {
            LanguageKey[] array = new LanguageKey[2]
            {
                LanguageKey.RCHG_RES_0,
                LanguageKey.RCHG_RES_1
            };
            // Clamp01 maps status 0, or any negative status, to the first message and any positive
            // status to the second. The prompt only shows while a payment is pending.
            PromptDlg.getInstance.initSimple(array[(int)Mathf.Clamp01(num)], -250f);
        }
        if (num == 0)
        {
            int num2 = 0;
            int num3 = 0;
            string empty = string.Empty;
            byte b = 0;
            byte b2 = 0;
            // The reads must follow this order: a count byte, that many bytes which are skipped,
            // two ints and a string. Only the first int is used, as the new diamond cash.
            message.Pop(ref b);
            for (int i = 0; i < b; i++)
            {
                message.Pop(ref b2);
            }
            message.Pop(ref num2).Pop(ref num3).Pop(ref empty);
            DataShortcut.GetMyDatail().SetDiamondCash(num2);
            // Clearing _request stops the five-second status polling in Update.
            _request = false;
            RechargeSwitch();
        }
    }

    private void RechargeSwitch()
    {
    }

    public void RechargeStart()
    {
        if (rechargeTitle.activeInHierarchy)
        {
            RechargeSwitch();
        }
    }
}
