/*
 * Drives the chat bubble for one room seat slot. It listens for room events, and once a user sits
 * in the slot it subscribes to new chat messages and voice-record loads. Text messages from that
 * user, or a voice marker once a recording has loaded, are faded in and then faded out after
 * disappearDuration. Clicking plays the recording. chatID links the bubble to the last message,
 * and inited/isHandleRoomUserCreated track whether the per-user subscriptions are live.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIPanelAlpha))]
public class ChatRoomBubble : MonoBehaviour
{
    [SerializeField]
    NGUIHTML nguiHtml;
    [SerializeField]
    UIExAnchor anchor;

    [SerializeField]
    byte slot;
    public byte GetSlot() { return slot; }

    [SerializeField]
    float disappearDuration;
    UIPanelAlpha panelAlpha;
    UIPanelAlpha PanelAlpha
    {
        get
        {
            if (panelAlpha == null)
            {
                panelAlpha = GetComponent<UIPanelAlpha>();
            }
            return panelAlpha;
        }
    }

    string nickname;
    int chatID;
    bool inited;
    int m_GSCode;
    void Awake()
    {
        // These are added here and removed in OnDestroy.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_UPDATEROOMUSERINFO, HandleRoomUserCreated);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_USER_LEAVE, HandleRoomUserLeaved);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_UPDATE_CHAT_BUBBLE, HandleRoomUpdateChatBubble);
        
        RoomData rd = DataShortcut.M_RoomData;
        // This binds to whoever already holds the slot, since their join event may have fired
        // before this bubble existed.
        if (rd.M_HasRoom)
        {
            UserDetail ud = rd.GetUserDetailBySlot(slot);
            HandleRoomUserCreated(slot, ud);
        }
        PanelAlpha.inactiveWhenHide = false;
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_UPDATEROOMUSERINFO, HandleRoomUserCreated);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_USER_LEAVE, HandleRoomUserLeaved);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_UPDATE_CHAT_BUBBLE, HandleRoomUpdateChatBubble);
        // The per-user subscriptions exist only after binding, so they are released only in that
        // case.
        if (inited)
        {
            OnRelease();
        }
    }

    /// <summary>
    /// Clearing the flags lets HandleRoomUserCreated bind again for the next occupant.
    /// </summary>
    void OnRelease()
    {
        nickname = null;
        Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
        Singleton<ChatRecordManager>.instance.DataLoadSuccessed -= HandleRecordLoadSuccessed;

        anchor.RepositionFinished -= HandleRepositionFinished;
        inited = false;
        isHandleRoomUserCreated = false;
    }

    bool isHandleRoomUserCreated = false;
    /// <summary>
    /// objs[0] is the slot byte and objs[1] is the UserDetail. Other slots, a null detail, or an
    /// existing binding are ignored, so handlers are never added twice.
    /// </summary>
    void HandleRoomUserCreated(params object[] objs)
    {
        byte eSlot = (byte)objs[0];
        UserDetail ud = (UserDetail)objs[1];
        if (slot == eSlot)
        {
            if (ud == null || isHandleRoomUserCreated)
                return;
            isHandleRoomUserCreated = true;
            m_GSCode = ud.M_GSCode;
            nickname = ud.M_NickName;
            Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
            Singleton<ChatRecordManager>.instance.DataLoadSuccessed += HandleRecordLoadSuccessed;
            anchor.RepositionFinished += HandleRepositionFinished;
            inited = true;
        }
    }
    void HandleRoomUserLeaved(params object[] objs)
    {
        // Stopping coroutines cancels the pending timed fade-out before the bubble is hidden at
        // once.
        byte leavedSlot = (byte)objs[0];
        if (slot == leavedSlot && inited)
        {
            OnRelease();
            StopAllCoroutines();
            BubbleDisappearNow();
        }
    }

    /// <summary>
    /// For a seat change, objs holds the new slot and detail followed by the old slot and detail.
    /// Both slots are released first, then rebound, and each bubble reacts only to its own slot.
    /// </summary>
    void HandleRoomUpdateChatBubble(params object[] objs)
    {
        byte curSlot = (byte)objs[0];
        UserDetail curUd = (UserDetail)objs[1];
        byte oldSlot = (byte)objs[2];
        UserDetail oldUd = (UserDetail)objs[3];

        HandleRoomUserLeaved(curSlot);
        HandleRoomUserLeaved(oldSlot);

        HandleRoomUserCreated(curSlot, curUd);
        HandleRoomUserCreated(oldSlot, oldUd);
    }

    void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        if (chatInfo.chatInfoType == ChatInfoType.ROOM)
        {
            // A message belongs to this seat when both its nickname and gsCode match the bound
            // user.
            if (chatInfo.nickname == nickname && chatInfo.gsCode == m_GSCode)
            {
                // recordID 0 is a plain text message. A voice message is shown only once its
                // record loaded successfully; otherwise HandleRecordLoadSuccessed shows it later
                // using the chatID stored below.
                if (chatInfo.recordID == 0 || (chatInfo.chatRecord != null && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success))
                {
                    string text = chatInfo.chatInfoText;
                    ChatEmojiPackInfo animatedStickersPack = chatInfo.GetAnimatedStickersPack();
                    if (animatedStickersPack != null)
                    {
                        string widthKey = "width=";
                        string heightKey = "height=";
                        // Sticker size attributes are rewritten to airSize; for example, with size
                        // 120 and airSize 80, width=120 becomes width=80.
                        text = text.Replace(widthKey + animatedStickersPack.size, widthKey + animatedStickersPack.airSize)
                                    .Replace(heightKey + animatedStickersPack.size, heightKey + animatedStickersPack.airSize);
                    }

                    BubbleAppear(text);
                }
                chatID = chatInfo.id;
            }
        }
    }

    void HandleRecordLoadSuccessed(ChatRecord chatRecord)
    {
        ChatInfo ci = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        if (ci != null && ci.recordID == chatRecord.id)
        {
            // The match is made through the stored chatID, so only a recording for this seat's
            // latest message shows the voice marker.
            BubbleAppear(HtmlWord.ProcessSystemText("/vo", 0, true, 0));
        }
    }

    /// <summary>
    /// This runs after the anchor reposition started in BubbleAppear. Only voice messages get a
    /// collider, so only they can be clicked to play.
    /// </summary>
    void HandleRepositionFinished()
    {
        ChatInfo ci = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        if (ci != null && ci.chatRecord != null)
        {
            NGUITools.AddWidgetCollider(gameObject);
        }
        else if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
    }
    void BubbleAppear(string html)
    {
        nguiHtml.html = html;
        // Repositioning happens before the fade so the bubble fits the new text, and its
        // completion sets the collider.
        anchor.RepositionNow();

        panelAlpha.Reset(1f);
        BubbleAppear();
    }
    void BubbleAppear()
    {
        // Restarting the coroutine resets the hide timer, so a new message keeps the bubble up for
        // a full disappearDuration.
        StopAllCoroutines();
        TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.2f, 1f);
        ta.method = UITweener.Method.EaseInOut;
        StartCoroutine(BubbleDisappear());
    }

    IEnumerator BubbleDisappear()
    {
        yield return new WaitForSeconds(disappearDuration);
        BubbleDisappearNow();
    }

    /// <summary>
    /// Fades out over 0.2 s. When LockedIndex is -1 it also clears the message's record data.
    /// Resetting chatID to 0 makes later clicks and record loads do nothing.
    /// </summary>
    void BubbleDisappearNow()
    {
        TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.2f, 0f);
        ta.method = UITweener.Method.EaseInOut;
        if (chatID != 0)
        {
            ChatInfo ci = Singleton<ChatInfoManager>.instance[chatID];
            if (ci != null && ci.chatRecord != null && Singleton<ChatUserListManager>.instance.LockedIndex == -1)
            {
                Singleton<ChatRecordManager>.instance.ClearData(ci.recordID);
            }
            chatID = 0;
        }
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
    }
    void OnClick()
    {
        ChatInfo ci = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        // Playback requires the record to have loaded successfully.
        if (ci != null && ci.chatRecord != null && ci.chatRecord.chatRecordState == ChatRecordState.Success)
        {
            AudioClip ac = Singleton<ChatRecordManager>.instance.CreateAudioClip(ci.chatRecord.id);
            Singleton<ChatManager>.instance.OnRecordPlay(ac);
        }
    }
}
