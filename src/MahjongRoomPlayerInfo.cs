/*
 * Binds one seat widget of the mahjong room to that seat's MahjongRoomUser data. It refreshes
 * avatar, cash, name, host and ready marks, the ding que icon and the status text whenever room,
 * process-start or score broadcasts arrive. The serialized m_StartGame flag splits instances into
 * lobby and in-game widgets: only in-game ones listen for ding que selection and next-player
 * events and map their seat through GetUserSlot. In-game widgets are visible after the game
 * starts, while lobby ones show only before the start and only when the seat is taken. RefreshUser
 * rebuilds the display; SelectLostEnd and the tween finish step end up calling it too, and
 * m_Defeat carries across refreshes so the defeat sound event is raised once per loss.
 */
using UnityEngine;
using System.Collections.Generic;

public class MahjongRoomPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private byte m_Slot;
    [SerializeField]
    private bool m_StartGame;
    [SerializeField]
    private GameObject m_GameObj;
    [SerializeField]
    private UIPhoto m_Photo;
    [SerializeField]
    private UISprite m_HeadFrame;
    [SerializeField]
    private UILabel m_Nickname;
    [SerializeField]
    private UILabel m_ServerName;
    [SerializeField]
    private UILabel m_Cash;
    [SerializeField]
    private UISprite m_MasterState;
    [SerializeField]
    private UISprite m_ReadyState;
    [SerializeField]
    private UISprite m_DingQue;
    /// <summary>
    /// Tweens played together by PlayerDingQueTween; the list may be left null.
    /// </summary>
    [SerializeField]
    private List<UITweener> m_SelectDingQueTween;
    [SerializeField]
    private UISprite m_SelectDingQue;
    [SerializeField]
    private GameObject m_DingQueIng;           // 在第一局的时候游戏体会有个定缺中的效果
    [SerializeField]
    private UILabel m_PlayerStatus;
    [SerializeField]
    private UISprite m_PlayerLost;
    [SerializeField]
    private MJChatBubble m_MJChatBubble;
    [SerializeField]
    private GameObject m_NowSelectEffect;             // 当前行动的玩家提示效果
    [SerializeField]
    private ParticleSystem m_DingQuePosEnd;             // 玩家执行动画结束点 
    [SerializeField]
    private ParticleSystem m_DingQueScaleEnd;           // 玩家缺牌变小动画结束点
    private bool m_Defeat = false;                      // 是否已经触发玩家已经提示炮牌游戏音效

    private MahjongRoomUser m_RoomUser;
    /// <summary>
    /// In game, m_Slot is a position that GetUserSlot turns into the room-user slot; outside the
    /// game the two are the same. Recomputed on every read.
    /// </summary>
    private byte M_UserSlot
    {
        get
        {
            return m_StartGame ? (byte)DataShortcut.M_MahjongData.GetUserSlot(m_Slot) : m_Slot;
        }
    }

    void Awake()
    {
        // Every handler added here is removed in OnDestroy under the same m_StartGame test; keep
        // both lists in step when adding an event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONGROOM_REFRESH_USER, RefreshUser);
        if(m_StartGame)
        { 
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_SELECTLOST, SelectLostStart);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_SELECTLOST_END, SelectLostEnd);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_NEXTPLAYER, OnNextPlayer);     
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_PROCESS_START, RefreshUser);     
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_SCORECHANGE_BROAD, RefreshUser);
        // Initial fill so the widget matches current room data before any broadcast arrives.
        RefreshUser();   

        m_MJChatBubble.PanelAlphaInactiveWhenHide(false);
    }


    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONGROOM_REFRESH_USER, RefreshUser);
        if (m_StartGame)
        { 
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_SELECTLOST, SelectLostStart);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_SELECTLOST_END, SelectLostEnd);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_NEXTPLAYER, OnNextPlayer);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_PROCESS_START, RefreshUser);    
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_SCORECHANGE_BROAD, RefreshUser);

        if(m_DingQueIng != null)
        {
            m_DingQueIng.SetActive(false);
        }

        m_MJChatBubble.OnRelease();
    }

    void RefreshUser(params object[] objs)
    {
        MahjongRoomData data = DataShortcut.M_MahjongRoomData;
        // Re-read on each call; null means the seat is empty, which takes the else branch that
        // removes the chat bubble user.
        m_RoomUser = data.GetRoomUser(M_UserSlot);
        bool isStartVisible = data.M_IsStartGame;

        if (m_RoomUser!=null)
        {
            // The bubble is bound only when the returned user reports the same slot that was
            // requested.
            if (m_RoomUser.M_Slot == M_UserSlot)
            {
                m_MJChatBubble.CreateUser(m_RoomUser.M_UserDetail.M_NickName, m_RoomUser.M_GSCode);
            }
            
            // refresh head
            m_Photo.textureNameEx = m_RoomUser.M_UserDetail.strHeadTime;

            // refresh cash
            m_Cash.text = CommonUtil.ForMatCoinNumber(int.Parse(m_RoomUser.M_CasualCash));

            //// refresh frame
            if (m_HeadFrame != null)
                m_HeadFrame.spriteName = m_RoomUser.M_UserDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString();
            // refresh name
            if (m_Nickname != null)
                m_Nickname.text = m_RoomUser.M_UserDetail.M_NickName;

            if (m_ServerName != null)
                m_ServerName.text = m_RoomUser.M_ServerName;

            // refresh leader state
            if (m_MasterState != null)
                m_MasterState.opaque = m_RoomUser.M_IsMaster;

            // refresh ready state
            if (m_ReadyState != null)
                m_ReadyState.opaque = m_RoomUser.M_IsReady;

            // refresh ding que
            if(m_DingQue != null)
            { 
                // Ding que is looked up by m_Slot, not M_UserSlot; the icon is hidden for
                // PaiType.NONE, and any type other than Wang or Tong falls through to the third
                // sprite name.
                PaiType lostType = DataShortcut.M_MahjongData.GetLostPaiType(m_Slot);
                m_DingQue.opaque = lostType != PaiType.NONE;
                m_DingQue.spriteName = lostType ==PaiType.Wang ? "wanxiao" : (lostType ==PaiType.Tong? "tongxiao" :"tiaoxiao");
            }

            // refresh player status
            if (m_PlayerStatus != null)
            {
                // This whole status block, defeat handling included, runs only when m_PlayerStatus
                // is assigned. Text is the trusteeship string only for the TrusteeShip sub-status
                // and empty otherwise; later branches may overwrite it.
                m_PlayerStatus.text = m_RoomUser.M_PlayerSubStatus == MJPlayerSubStatus.TrusteeShip ? UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_TUOGUAN_ZHONG] : string.Empty;
                // Broadcast on every refresh with the mapped slot and sub-status, whether or not
                // the sub-status changed.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_TRUSTEESHIP_BROAD, M_UserSlot, m_RoomUser.M_PlayerSubStatus);

                // READY and PLAYING both clear m_Defeat and hide the lost mark, re-arming defeat
                // handling for the next loss; PLAYING with Paying also replaces the status text.
                if (m_RoomUser.M_PlayerStatus == MJPlayerStatus.READY)
                {
                    m_Defeat = false;
                    if(m_PlayerLost != null)
                    { 
                       m_PlayerLost.alpha = 0;
                    }         
                }
                else if (m_RoomUser.M_PlayerStatus == MJPlayerStatus.PLAYING)
                {
                    if (m_PlayerLost != null)
                    {
                        m_PlayerLost.alpha = 0;
                    }

                    m_Defeat = false;
                    switch (m_RoomUser.M_PlayerSubStatus)
                    {
                        case MJPlayerSubStatus.Paying:
                            m_PlayerStatus.text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_100];
                            break;
                    }
                }
                else if(m_RoomUser.M_PlayerStatus == MJPlayerStatus.END)
                {
                    switch (m_RoomUser.M_PlayerSubStatus)
                    {
                        case MJPlayerSubStatus.Defeat:
                            // m_Defeat holds across refreshes, so repeated END/Defeat refreshes
                            // raise the extra trusteeship broadcast and the defeat effect event
                            // only once; the text, lost mark and welfare close below run on every
                            // such refresh.
                            if(!m_Defeat)
                            { 
                                m_Defeat = true;
                                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_TRUSTEESHIP_BROAD, M_UserSlot, m_RoomUser.M_PlayerSubStatus);

                                // 触发打开音效接口
                                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_DEFEAT_BRD, (int)m_Slot);
                            }
                            m_PlayerStatus.text = string.Empty;
                            if (m_PlayerLost != null)
                            {
                                m_PlayerLost.alpha = 1;
                            }

                            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGWELFARE_CLOSE_VIEW);

                            break;
                    }
                }
            }
        }
        else
        {
            m_MJChatBubble.RomoveUser();
        }

        // Example: with an empty seat before the start, both kinds of widget hide; once the game
        // starts, an in-game widget shows even for an empty seat, while a lobby widget hides.
        if (m_StartGame)
        {
            m_GameObj.SetActive(isStartVisible);
        }
        else
        {
            m_GameObj.SetActive(!isStartVisible && m_RoomUser != null);
        }

    }

    /// <summary>
    /// Shows the in-progress effect when selection begins; SelectLostEnd turns it off.
    /// </summary>
    void SelectLostStart(params object[] objs)
    {
        if(m_DingQueIng != null)
        { 
            m_DingQueIng.SetActive(true);
        }
    }

    void SelectLostEnd(params object[] objs)
    {
        if (m_DingQueIng != null)
        { 
            m_DingQueIng.SetActive(false);
        }        
        // Nothing further happens without m_DingQue. With m_SelectDingQue the large icon is set
        // and the tweens play, and the refresh waits for SelectLostTweenFinished; without it the
        // small icon is refreshed at once.
        if(m_DingQue != null)
        {
            PaiType lostType = DataShortcut.M_MahjongData.GetLostPaiType(m_Slot);
            if(m_SelectDingQue != null)
            { 
                m_SelectDingQue.opaque = lostType != PaiType.NONE;
                m_SelectDingQue.spriteName = lostType == PaiType.Wang ? "wan" : (lostType == PaiType.Tong ? "tong" : "tiao");
                PlayerDingQueTween(true);
            }
            else
            { 
               RefreshUser();
            }
        }
    }

    /// <summary>
    /// Runs after the selection tween. Only the in-game widget at slot 0 raises
    /// MAHJONGEFFECT_SELECTLOST, so one widget emits it instead of every seat; it then plays the
    /// position particle and refreshes to show the small icon.
    /// </summary>
    void SelectLostTweenFinished()
    {
        if(m_Slot == 0 && m_StartGame)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_SELECTLOST);
        }

        if(m_DingQuePosEnd != null)
        {
            m_DingQuePosEnd.Play();
        }
        RefreshUser();
    }

    /// <summary>
    /// Plays the scale end particle when present; nothing else changes.
    /// </summary>
    void DingQueScaleFinished()
    {
        if(m_DingQueScaleEnd != null)
        {
            m_DingQueScaleEnd.Play();
        }
    }

    /// <summary>
    /// Each tween is reset before Play so a replay starts from its first frame; the argument is
    /// passed through as UITweener's forward flag.
    /// </summary>
    void PlayerDingQueTween(bool play)
    {
        if (m_SelectDingQueTween != null)
        {
            for (int i = 0; i < m_SelectDingQueTween.Count; i++)
            {
                m_SelectDingQueTween[i].Reset();
                m_SelectDingQueTween[i].Play(play);
            }
        }
    }

    void OnNextPlayer(params object[] objs)
    {
        // objs[0] must be a boxed int, or the cast throws. The highlight turns on only in the
        // widget whose m_Slot equals it and off in every other.
        int slot = (int)objs[0];
        if(m_NowSelectEffect != null)
        { 
            m_NowSelectEffect.SetActive(slot == m_Slot);
        }
    }

    void OnHeadClick()
    {
        // The create event carries the seat user's UID and nickname, then the show event is
        // raised.
        MahjongRoomUser roomUser = DataShortcut.M_MahjongRoomData.GetRoomUser(M_UserSlot);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_CREATE, roomUser.M_UID, roomUser.M_UserDetail.M_NickName);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGUSERDETAIL_PANEL_SHOW);
    }
}
