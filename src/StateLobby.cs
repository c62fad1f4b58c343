/*
 * Controls the lobby scene. Awake points static fields on RechargeDialog, RechargeAppStore and
 * Popup at this scene's waiting panel and popup parent. It also hides the award, NiuDan and casino
 * buttons when ShieldState is 1, and raises the lobby-open event. Start shows the waiting panel,
 * clears Calculagraph's time span, records this object as the current state and sends message
 * 4000/14. After that, LateUpdate passes the panel to ClientSocket every frame. Handlers named
 * after server acks pop their fields from a Message after calling Clear. OnDestroy raises the
 * lobby-close event.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Collections;

public class StateLobby : EventBehaviour {
    public GameObject[] StateLobbyObject;
    public GameObject PanelCreateRoom;
    public GameObject PanelWaiting;
    public GameObject PanelMask;
    public UISpriteAnimation saVIP;                 
    public GameObject LevelupNode;                  
    private float _volume;
    public GameObject RedPacket;
    public UILabel redPacketLab;
    public GameObject Activity;
    private ROOM_TYPE m_SelRoomType;
    private bool LoadedMotion;
    public Popup popupTipsAct;
    public GameObject VIPButton;
    public GameObject GiftSptrite;
    public UILabel GiftLabel;
    public GameObject AchievementSprite;
    public UILabel AchievementLabel;
    public GameObject popupParent;
    public int nTaskNew = 0;
    public GameObject btnMenu;
    public UIButton ButtonAward;
    public UIButton ButtonNiuDan;
    public GameObject PanelInfoDlg;
    public GameObject PanelInfoDlgEnergy;
    private Vector3 m_oneSize = new Vector3(14f, 14f, 1f);
    private Vector3 m_otherSize = new Vector3(20f, 14f, 1f);
    public GameObject SaoDang_1;
    public GameObject Panel_Comment;
    public GameObject buttonTask;
    public GameObject M_ButtonStateCasino;
    int chooseid = 0;
    byte m_selectRoomID = 0;
    private void Awake()
    {
        popupTipsAct.resource.dynamicLoading = true;                                                                                  
        Singleton<ClientSocket>.instance.still = false;
        // Those classes can show this panel without a reference to the lobby.
        RechargeDialog.PanelWaiting = PanelWaiting;
        RechargeAppStore.PanelWaiting = PanelWaiting;
        Popup.popupParent = popupParent;
        // With ShieldState 1, Start also hides buttonTask, so four entry points are hidden in all.
        if(UserMgr.getInstance.ShieldState == 1)
        {
            ButtonAward.gameObject.SetActive(false);
            ButtonNiuDan.gameObject.SetActive(false);
            M_ButtonStateCasino.SetActive(false);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_STATELOBBY_OPEN, this);
    }
    void Start()
    {

        PanelWaiting.SetActive(true);
        Calculagraph.timeSpan = System.TimeSpan.Zero;
        Singleton<NormalStateManager>.instance.state = this.gameObject;

        if (Singleton<SwitchSceneManager>.instance.GetLastState() == State.StateRiftGame)
        {
        }
        Singleton<ClientSocket>.instance.SendMessage(4000, 14);
        if (UserMgr.getInstance.ShieldState == 1)
        {
            buttonTask.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        // ClientSocket gets the panel every frame, so the panel shown in Start may be switched
        // here.
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaiting);
    }

    private void Update()
    {
        
    }

    private void OnDestroy()
    {
        // Removes a Light component at once if the object has one.
        if (gameObject.GetComponent<Light>() != null)
        {
            DestroyImmediate(gameObject.GetComponent<Light>());
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_STATELOBBY_CLOSE);
    }
    //视频广告
    void OnXG_GVLIVE_ACK(Message message)
    {
        message.Clear();
        int nType = -1;
        message.Pop(ref nType);
    }

    void VIPOpen()
    {
        PanelCreateRoom.SetActive(false);
        // Hides the create-room panel and sends OnClick to VIPButton, as if the user had pressed
        // it.
        VIPButton.SendMessage("OnClick");
    }

    void SetGBMusic()
    {

        // The background volume is divided by 100, so a setting of 80 is sent as 0.8.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, DataShortcut.M_GetGameSettingData.GetBGVolume() / 100f);
    }
	
	void ExitGame()
	{
			Application.Quit();
	}

    void GET_VIP_LEVEL_ACK(Message message)
    {
        message.Clear();
        byte Sendlevel = 0;
        byte vipLevel = 0;
        // Fields are popped in order, Sendlevel first and then vipLevel, and only vipLevel is
        // used.
        message.Pop(ref Sendlevel).Pop(ref vipLevel);
        // The serialized saVIP is replaced by a lookup at this scene path on every ack.
        saVIP = GameObject.Find("UI Root (2D)/Camera/Anchor - TopLeft/PanelInfoTopLeft/VIP/VIP").GetComponent<UISpriteAnimation>();
        // VIP level 3 gives the prefix "vip3", which selects that level's animation frames.
        saVIP.namePrefix = "vip" + vipLevel.ToString();
    }
    void menuClick()
    {
        btnMenu.SendMessage("OnClick");
    }

    private void OnVIPNEWItemClick(GameObject go)
    {
        // The item code comes from the PropsBorder on a child of the clicked object.
        int nItemCode = go.GetComponentInChildren<PropsBorder>().nItemCode;
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(nItemCode, "Notice", 0f);
    }

    void IN_TOP_FAMILY_ACK(Message msg)
    {
        msg.Clear();
        // The byte is written straight into UserMgr's bySendColor field.
        msg.Pop<byte>(ref UserMgr.getInstance.bySendColor);
    }

    void MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        // RedpacketManager parses the message and returns the name shown on the banner.
        string strName = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
        RedPacket.SetActive(true);
        redPacketLab.text = strName;
        // Each broadcast starts its own timer, so an earlier timer can hide a later banner early.
        StartCoroutine(IERedPacket());
    }

    IEnumerator IERedPacket()
    {
        // The banner stays up for three seconds.
        yield return new WaitForSeconds(3f);
        RedPacket.SetActive(false);
        StopCoroutine("IERedPacket");
    }

    void onClickRedPacket()
    {
        RedPacket.SetActive(false);
        // A click hides the banner and sends message 17000/0.
        Singleton<ClientSocket>.instance.SendMessage(17000, 0);
    }

}
