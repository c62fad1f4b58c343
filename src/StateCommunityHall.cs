/*
 * Sets up the community hall scene. Awake publishes this instance, hands the waiting panel and
 * popup parent to other classes, and subscribes to platform entrance and red-spot callbacks, which
 * OnDestroy unsubscribes. Start runs the guide, time syncs and a socket request, then shows the
 * waiting panel, which the private-talk path reply hides again. The platform callbacks ignore
 * their JSON and read flags from DataShortcut to raise menu events, and red-packet broadcasts show
 * a banner for a configured time.
 */
using System.Xml.Serialization;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateCommunityHall : EventBehaviour
{
    public GameObject PanelWaiting;
    public GameObject RedBall;
    public GameObject RedBallMail;
    public GameObject RedBallAch;
    public GameObject PanelMask;
    public UILabel AchCount;
    public UILabel MailCount;
    public UILabel UnreadCount;
    public UILabel ActivityCount;
    public UILabel NoticeText;
    public GameObject PanelUpdate;
    public UILabel PanelUpdateTxt;
    public GameObject RedPacket;
    public UILabel redPacketLab;
    public GameObject PopupMaskPanel;

    public static StateCommunityHall instance;
    public GameObject popupParent;

    public ShieldSystem M_ShielSystem;
    void Awake()
    {
        instance = this;
        RechargeDialog.PanelWaiting = PanelWaiting;
        RechargeAppStore.PanelWaiting = PanelWaiting;
        Popup.popupParent = popupParent;

		Singleton<SocialInfoManager>.instance.initXinGe();

        PlatformListener.OnUpdateEntranceHandler += OnUpdateEntrance;
        PlatformListener.OnUpdateRedSpotHandler += OnUpdateRedSpot;
        Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - Awake");
    }

    private void OnUpdateEntrance(string json)
    {
        bool isSpreadOpen = false;
        bool isPrayOpen = false;
        bool isClubOpen = false;
        bool isTacticOpen = false;
        bool isActivityOpen = false;

        isClubOpen = DataShortcut.M_BlocActivityData.M_IsClubOpen;
        isPrayOpen = DataShortcut.M_BlocActivityData.M_IsPrayOpen;
        isSpreadOpen = DataShortcut.M_BlocActivityData.M_IsSpreadOpen;
        isTacticOpen = DataShortcut.M_BlocActivityData.M_IsTacticOpen;
        // The event carries true when any of spread, pray or club is open.
        isActivityOpen = isSpreadOpen || isPrayOpen || isClubOpen;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_REFRESH_FORUM_OPENINGS, isActivityOpen);
    }

    private void OnUpdateRedSpot(string json)
    {
        bool isActivityShowRedSpot = false;
        Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - OnUpdateRedSpot" + json);
        isActivityShowRedSpot = DataShortcut.M_BlocActivityData.showPraySpot || DataShortcut.M_BlocActivityData.showSpreadSpot || DataShortcut.M_BlocActivityData.showClubSpot;
        // Only true is ever sent; when no spot is due, no event fires, so this handler never
        // clears a red spot.
        if (isActivityShowRedSpot)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_REFRESH_FORUM_REDSPOT, true);
        }
    }

    void Start()
    {
        // GPS start and the clearing of isNeedHint are skipped only while a hint is still needed
        // and Agree.txt is missing from persistent data. Otherwise GPS starts when isCloseLBS is 1
        // and no location has been got yet.
        if (UserMgr.getInstance.isNeedHint && !File.Exists(Application.persistentDataPath + "/Agree.txt"))
        {

        }
        else
        {
            if (UserMgr.getInstance.isCloseLBS == 1 && !GPSManager.getInstance.isGetLBS) StartCoroutine(GPSManager.getInstance.StartGPS());
            UserMgr.getInstance.isNeedHint = false;
        }

        //新手引导
        SingletonBehaviour<NewPlayerGuideManager>.instance.StartGuide();
        Singleton<TimeUtils>.instance.SynTime();
        Singleton<TimeUtils>.instance.SynTime_battle();

        Singleton<ClientSocket>.instance.SendMessage(700, 94);

        //初始化递归时间
        Calculagraph.timeSpan = TimeSpan.Zero;

        PanelWaiting.SetActive(true);


    }

    void LateUpdate()
    {
        // Passes the waiting panel to the socket's SwitchWaiting once per frame, after all Update
        // calls.
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaiting);
    }

    void Update()
    {
    }

    /// <summary>
    ///查询私聊在线上传目录返回协议 
    /// </summary>
    /// <param name="msg"></param>
    void MSG_XG_PRIVATE_TALK_PATH_ACK(Message msg)
    {
        msg.Clear();
        string str = string.Empty;

        // The path is popped as one string and each backslash is turned into a forward slash, so
        // a\b\c becomes a/b/c.
        msg.Pop<string>(ref str);

        UserMgr.getInstance.strPrivateUploadPath = str.Replace("\\", "/");


        // Ends the waiting state that Start turned on and lets the scene show.
        PanelWaiting.SetActive(false);
        HideSceneLoad.ShowScene = true;
    }
    void ExitGame()
    {
        Application.Quit();
    }
    void XG_SYNC_TIME_ACK(Message msg)
    {
    }

    void OnGUI()
    {
    }
    /// <summary>
    /// vip tips 
    /// </summary>
    /// <param name="go"></param>
    void OnVIPNEWItemClick(GameObject go)
    {
        int btn = go.GetComponentInChildren<PropsBorder>().nItemCode;
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(btn, "Notice", 0f);
    }
    private void OnDestroy()
    {
        PlatformListener.OnUpdateEntranceHandler -= OnUpdateEntrance;
        PlatformListener.OnUpdateRedSpotHandler -= OnUpdateRedSpot;
        Singleton<LogManager>.instance.DebugLogWarning(" StateCommunityHall - OnDestroy");
    }

    //红包消息
    void MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        // Each broadcast shows the banner with the manager's text and starts a timer that hides it
        // after GlobalManager's DiamondsTime seconds.
        string textMsg = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
        RedPacket.SetActive(true);

        redPacketLab.text = textMsg;

        StartCoroutine(IERedPacket());
    }
    IEnumerator IERedPacket()
    {
        yield return new WaitForSeconds(Singleton<GlobalManager>.instance.DiamondsTime);
        RedPacket.SetActive(false);
        StopCoroutine("IERedPacket");
    }

    void onClickRedPacket()
    {
        RedPacket.SetActive(false);
        // Hides the banner at once and sends a socket message with the values 17000 and 0.
        Singleton<ClientSocket>.instance.SendMessage(17000, 0);
    }
    /// <summary>
    /// 返回上级场景
    /// </summary>
    private void BackState()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
    }
}
