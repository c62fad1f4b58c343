/*
 * Shows the chat-detail popup's row of action buttons and turns a button click into an action on
 * the chosen player. RefreshView decides which buttons are visible, their order and positions, and
 * whether the row scrolls, and it also records the target's nickname, user index and GS code. A
 * click first closes the popup. The chosen action runs only after the popup has finished
 * unloading, either through a public callback or through a global game event that carries the
 * recorded target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ChatDetailNewView : BaseView
{
    [SerializeField]
    private List<GameObject> m_HandleGroup = null;
    [SerializeField]
    private UISprite[] m_LeftRightSprite = null;
    [SerializeField]
    private PopupClose m_PopupClose = null;
    [SerializeField]
    private UISprite m_StickTopSprite = null;
    [SerializeField]
    private UISprite m_AddFriendSprite = null;
    [SerializeField]
    private UIDraggablePanel m_DraggablePanel = null;
    [SerializeField]
    private UIPanel m_Panel = null;
    /// <summary>
    /// In the scrolling layout, the side sprites are set opaque only when more buttons are shown
    /// than this count.
    /// </summary>
    [SerializeField]
    private int m_MaxViewShowCount = 4;
    //朋友圈按钮在List中的位置
    [SerializeField]
    private int m_FriendsBlogIndex = 0;
    //点击邀请按钮
    [SerializeField]
    private int m_InviteIndex = 0;

    /// <summary>
    /// These callbacks are assigned from outside and invoked by Operate after the popup closes. A
    /// callback left null skips its action silently.
    /// </summary>
    public Action<string, int> onPlayerWatch;
    public Action<string, int,int> onPrivateChat;
    public Action<string> onFriendsBlog;
    public Action<string> onSendFlower;
    private int m_UserIndex;
    private string m_Nickname;
    private int m_GSCode = 0;
    void Awake()
    {
        // Passing this along hands the view to the control, which stores it and then initialises
        // it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATDETAILNEW_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATDETAILNEW_VIEW_CLOSE);
    }

    /// <summary>
    /// showIndex lists indices into m_HandleGroup in display order, and every entry must be below
    /// m_HandleGroup.Count.
    /// </summary>
    public void RefreshView(ChatDetailType type, List<int> showIndex, int userIndex, string nickname, int gsCode, bool isAddFriend, bool isStickTop)
    {
        m_StickTopSprite.spriteName = isStickTop ? "bt_QuxiaoZhiding" : "bt_Zhiding";
        m_AddFriendSprite.spriteName = isAddFriend ? "bt_Shanchu" : "AddFriend";
        m_Nickname = nickname;
        m_UserIndex = userIndex;
        m_GSCode = gsCode;
        // The Normal layouts turn clipping and dragging off, so every button is drawn in place
        // with no scrolling.
        bool isNormal = type == ChatDetailType.Normal || type == ChatDetailType.Normal_GS;
        if (isNormal)
        {
            m_Panel.clipping = UIDrawCall.Clipping.None;
            for (int i = 0; i < m_LeftRightSprite.Length; i++)
            {
                m_LeftRightSprite[i].opaque = false;
            }
        }
        else
        {
            m_Panel.clipping = UIDrawCall.Clipping.AlphaClip;
            // The clip window is a fixed 300 by 70 area centred at x 188.
            m_Panel.clipRange = new Vector4(168 + 20, 0, 300, 70);
            for (int i = 0; i < m_LeftRightSprite.Length; i++)
            {
                m_LeftRightSprite[i].opaque = showIndex.Count > m_MaxViewShowCount;
            }
        }
        m_DraggablePanel.enabled = !isNormal;
        //计算位置，anchorpoint = (0.5,0.5),隐藏后重排offset
        for (int i = 0; i < m_HandleGroup.Count; i++)
        {
            // Buttons whose index is not in showIndex are hidden, so only the listed ones take
            // part in the layout below.
            m_HandleGroup[i].SetActive(showIndex.Contains(i));
        }
        for (int i = 0; i < showIndex.Count; i++)
        {
            // Buttons are placed 66 units apart from x 40 in list order. For example, [0,3,5] puts
            // button 0 at 40, button 3 at 106 and button 5 at 172.
            m_HandleGroup[showIndex[i]].transform.localPosition = new Vector3(40 + i * 66,0);
        }
    }

    private void OnWatchPlayer()
    {
        PopupClose(ChatDetialOperation.WatchPlayer);
    }

    private void OnSendFlowerClick()
    {
        PopupClose(ChatDetialOperation.SendFlower);
    }

    private void OnPrivateChatClick()
    {
        PopupClose(ChatDetialOperation.PrivateChat);
    }
    private void OnCourtShipClick()
    {
        PopupClose(ChatDetialOperation.CourtShip);
    }

    private void OnChaseRoomClick()
    {
       
        PopupClose(ChatDetialOperation.ChaseRoom);
    }

    private void OnAddFriendClick()
    {
        PopupClose(ChatDetialOperation.AddFriend);
    }
    
    private void OnCopyNameClick()
    {
        PopupClose(ChatDetialOperation.CopyName);
    }

    private void OnTeaseClick()
    {
        PopupClose(ChatDetialOperation.Tease);
    }
    private void OnStickTopClick()
    {
        PopupClose(ChatDetialOperation.StickTop);
    }
    private void OnFriendsBlogClick()
    {
        PopupClose(ChatDetialOperation.FriendsBlog);
    }
    private void OnInviteClick()
    {
        PopupClose(ChatDetialOperation.Invite);
    }
    private void OnRmoveClick()
    {
        PopupClose(ChatDetialOperation.Remove);
    }
    /// <summary>
    /// The action is deferred to the popup parent's UnloadFinished, so it runs only after the close
    /// has completed. Another click before then replaces the pending action.
    /// </summary>
    private void PopupClose(ChatDetialOperation oper)
    {
        m_PopupClose.popupParent.UnloadFinished = () => { Operate(oper); };
        m_PopupClose.Close();
    }

    private void Operate(ChatDetialOperation oper)
    {
        // Every action uses the nickname, user index and GS code stored by the most recent
        // RefreshView.
        switch (oper)
        {
            case ChatDetialOperation.WatchPlayer:
                if (onPlayerWatch != null)
                {
                    onPlayerWatch(m_Nickname, m_GSCode);
                }
                break;
            case ChatDetialOperation.AddFriend:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATDETAILNEW_MENU_ADD_FRIEND_CLICK, m_Nickname, m_UserIndex, m_GSCode);
                break;
            case ChatDetialOperation.SendFlower:
                if (onSendFlower != null)
                {
                    onSendFlower(m_Nickname);
                }
                break;
            case ChatDetialOperation.PrivateChat:
                if (onPrivateChat != null)
                {
                    onPrivateChat(m_Nickname,m_UserIndex,m_GSCode);
                }
                break;
            case ChatDetialOperation.CopyName:
                // The nickname is copied to the clipboard and then a localised confirmation prompt
                // is shown.
                CommonUtil.CopyToClipBoard(m_Nickname);
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_COPY_NAME_TIP]);
                break;
            case ChatDetialOperation.ChaseRoom:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM,m_Nickname,m_GSCode);
                break;
            case ChatDetialOperation.CourtShip:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, m_Nickname);
                break;
            case ChatDetialOperation.Tease:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_TEASE_CLICK, m_UserIndex);
                break;
            case ChatDetialOperation.StickTop:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_STICK_TOP_CLICK, m_UserIndex);
                break;
            case ChatDetialOperation.FriendsBlog:
                if (onFriendsBlog != null)
                {
                    onFriendsBlog(m_Nickname);
                }
                break;
            case ChatDetialOperation.Invite:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATDETAILNEW_INVITE_CLICK, m_UserIndex,m_Nickname,m_GSCode);
                break;
            case ChatDetialOperation.Remove:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_DELETE_LOCAL_CHAT_USER, m_UserIndex, m_GSCode);
                break;
        }
        // Clearing the callback stops this action from running again on a later unload of the same
        // parent.
        m_PopupClose.popupParent.UnloadFinished = null;
    }
}
