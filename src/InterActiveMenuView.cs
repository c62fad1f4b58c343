/*
 * Presents the character menu's buttons and turns a click into a game event once the pop-up has
 * closed. Awake and OnDestroy fire the open and close events that bind it to its controller, which
 * fills it through RefreshInfo. That call also stores the nickname, server code, user index and
 * uid that every later action reads. A click goes through PopupClose, which defers Operate until
 * the parent's unload finishes, so the menu is gone before the next view or request starts.
 */
using System;
using UnityEngine;

public class InterActiveMenuView : BaseView
{
    [SerializeField]
    private PopupClose m_PopupClose;
    [SerializeField]
    private GameObject m_AddFriendBtn;
    [SerializeField]
    private GameObject m_DelFriendBtn;
    [SerializeField]
    private GameObject m_TogetherBtn;
    [SerializeField]
    private GameObject m_InterActiveBtn;
    [SerializeField]
    private GameObject m_ProposeBtn;
    [SerializeField]
    private GameObject m_FamilyBtn;
    [SerializeField]
    private GameObject m_SendFlowerBtn;
    [SerializeField]
    private GameObject m_PrivateChatBtn;
    [SerializeField]
    private GameObject m_SelfAddFriend;
    [SerializeField]
    private GameObject m_SelfTogetherBtn;
    [SerializeField]
    private GameObject m_SelfInterActiveBtn;
    [SerializeField]
    private GameObject m_SelfProposeBtn;
    [SerializeField]
    private GameObject m_SelfFamilyBtn;
    [SerializeField]
    private GameObject m_SelfSendFlowerBtn;
    [SerializeField]
    private GameObject m_SelfPrivateChatBtn;
    [SerializeField]
    private UIPhoto m_Head;

    public Action<string, int> onPlayerWatch;

    private int m_UserIndex;
    private string m_Nickname;
    private int m_GSCode;
    private uint m_Uid;

    /// <summary>
    /// Announces this instance with the open event so the controller can attach it; the close event
    /// in OnDestroy detaches it again.
    /// </summary>
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEMENU_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEMENU_VIEW_CLOSE);
    }

    /// <summary>
    /// Each visibility flag drives a main button and its Self counterpart in opposition: a true
    /// flag shows the main button and hides the counterpart, and a false flag does the reverse. The
    /// controller passes the propose, family, flower and private-chat flags as the inverse of
    /// isSelf, so on the local player's own character only the Self variants show.
    /// </summary>
    public void RefreshInfo(int userIndex, string nickname, int gsCode, bool isFriend, string head, uint uid, bool isShowTogetherBtn, bool isShowInterActiveBtn,
        bool isShowSelfAddFriendBtn, bool isShowSelfProposeBtn, bool isShowSelfFamliyBtn, bool isShowSelfSendFlower, bool isShowSelfPrivateChat)
    {
        InterActiveCommunityData interActiveData = DataShortcut.M_InterActiveCommunityData;

        // Add Friend appears only for a non-friend who isn't the local player, while Del Friend
        // follows isFriend alone. Example: isFriend false and isShowSelfAddFriendBtn true show
        // Self Add Friend and hide both regular friend buttons.
        m_AddFriendBtn.SetActive(!isFriend && !isShowSelfAddFriendBtn);
        m_DelFriendBtn.SetActive(isFriend);
        m_TogetherBtn.SetActive(isShowTogetherBtn);
        m_InterActiveBtn.SetActive(isShowInterActiveBtn);
        m_ProposeBtn.SetActive(isShowSelfProposeBtn);
        m_PrivateChatBtn.SetActive(isShowSelfPrivateChat);
        m_SendFlowerBtn.SetActive(isShowSelfSendFlower);
        m_FamilyBtn.SetActive(isShowSelfFamliyBtn);
        m_SelfAddFriend.SetActive(isShowSelfAddFriendBtn);
        m_SelfTogetherBtn.SetActive(!isShowTogetherBtn);
        m_SelfInterActiveBtn.SetActive(!isShowInterActiveBtn);
        m_SelfProposeBtn.SetActive(!isShowSelfProposeBtn);
        m_SelfFamilyBtn.SetActive(!isShowSelfFamliyBtn);
        m_SelfSendFlowerBtn.SetActive(!isShowSelfSendFlower);
        m_SelfPrivateChatBtn.SetActive(!isShowSelfPrivateChat);


        // head arrives from the user detail's strHeadTime and is used directly as the photo's
        // texture name.
        m_Head.textureNameEx = head;

        // These values outlive this call: Operate reads them after the pop-up closes, so
        // RefreshInfo has to run before any button can act.
        m_Nickname = nickname;
        m_GSCode = gsCode;
        m_UserIndex = userIndex;

        m_Uid = uid;
    }

    private void OnAddFriendClick()
    {
        PopupClose(ChatDetialOperation.AddFriend);
    }

    private void OnWatchPlayerClick()
    {
        PopupClose(ChatDetialOperation.WatchPlayer);
    }

    private void OnTogetherMountClick()
    {
        PopupClose(ChatDetialOperation.TogetherMount);
    }

    private void OnInteractiveClick()
    {
        PopupClose(ChatDetialOperation.InterActive);
    }
    private void OnProposeClick()
    {
        PopupClose(ChatDetialOperation.CourtShip);
    }

    private void OnFamilyClick()
    {
        PopupClose(ChatDetialOperation.Family);
    }
    private void OnSendFlowerClick()
    {
        PopupClose(ChatDetialOperation.SendFlower);
    }

    private void OnPrivateChat()
    {
        PopupClose(ChatDetialOperation.PrivateChat);
    }

    /// <summary>
    /// Registers the action as the parent's UnloadFinished callback before closing, so it runs only
    /// once unloading finishes; the lambda captures oper, so each click keeps its own operation.
    /// </summary>
    private void PopupClose(ChatDetialOperation oper)
    {
        m_PopupClose.popupParent.UnloadFinished = () => { Operate(oper); };
        m_PopupClose.Close();
    }

    /// <summary>
    /// Propose, family invite and send flower run only when the target's server code equals the
    /// local one and otherwise show the different-server prompt. Watch, add friend and private chat
    /// pass the server code along, while together-ride and interaction need only the uid.
    /// </summary>
    private void Operate(ChatDetialOperation oper)
    {
        switch(oper)
        {
            case ChatDetialOperation.WatchPlayer:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, m_Nickname, m_GSCode);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_POPUP_OPEN);
                break;

            case ChatDetialOperation.AddFriend:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATDETAILNEW_MENU_ADD_FRIEND_CLICK, m_Nickname, m_UserIndex, m_GSCode);
                break;

            case ChatDetialOperation.TogetherMount://同骑
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEMENU_TOGETHER_REQ, m_Uid);
                break;

            case ChatDetialOperation.InterActive://互动
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_VIEW_CREATE, m_Uid);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_ON_POPUP_MENU);
                break;

            case ChatDetialOperation.CourtShip://求婚
                if (Singleton<ServerManager>.instance.M_MyGSCode == m_GSCode)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, m_Nickname);
                }
                else
                {
                    DifferentServerNotice();
                }
                break;

            case ChatDetialOperation.Family:
                if (Singleton<ServerManager>.instance.M_MyGSCode == m_GSCode)
                {
                    FamilyMessage.FAMILY_INVITE_REQ(m_Nickname);
                }
                else
                {
                    DifferentServerNotice();
                }
                break;

            case ChatDetialOperation.SendFlower://送花
                if (Singleton<ServerManager>.instance.M_MyGSCode == m_GSCode)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_CREATE, m_Nickname);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SENDFLOWER);
                }
                else
                {
                    DifferentServerNotice();
                }
                break;
            
            case ChatDetialOperation.PrivateChat:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_CREATE,m_UserIndex,m_GSCode,m_Nickname);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEMENU_PRIVATE_CHAT);
                break;
        }

        // Clears the callback after it has run so the parent no longer holds this operation.
        m_PopupClose.popupParent.UnloadFinished = null;
    }

    private void DifferentServerNotice()
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["DIFFERENT_SERVER_NOTICE"], -250);
    }
}
