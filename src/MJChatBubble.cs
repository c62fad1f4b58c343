using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one player's room chat as a bubble that fades out after m_DisappearDuration seconds, and
/// plays that player's voice record when clicked.
/// </summary>
public class MJChatBubble : MonoBehaviour
{
    #region SerializeField

    // 目前MJ聊天泡包的HTML標籤只用來顯示消息傳送者的暱稱，內容最多只會有文字和表情
    [SerializeField]
    NGUIHTML            m_NguiHtml                      = null;

    [SerializeField]
    UIExAnchor          m_Anchor                        = null;

    /// <summary>
    /// Seconds a bubble stays fully visible before it fades out; every new message restarts this
    /// countdown.
    /// </summary>
    [SerializeField]
    float               m_DisappearDuration             = 6.0f;

    #endregion

    #region field

    UIPanelAlpha        panelAlpha                      = null;

    // multiple player might has the same nickname, but each player has unique gsCode, so we can find out one chat record
    int                 chatID                          = 0;
    string              nickname                        = null;
    int                 gsCode                          = 0;
    bool                inited                          = false;

    #endregion

    #region property

    UIPanelAlpha PanelAlpha
    {
        get
        {
            // Lazily cached, so a missing UIPanelAlpha is looked up again on every access.
            if (panelAlpha == null)
            {
                panelAlpha = GetComponent<UIPanelAlpha>();
            }
            return panelAlpha;
        }
    }

    #endregion

    #region MonoBehaviour

    void OnDisable()
    {
        // Disabling the object always hides the bubble and clears its record, but the event
        // subscriptions stay until RomoveUser or OnRelease.
        BubbleDisappearNow();
    }

    #endregion

    #region method

    // it is active normally, however it should be inactive while it is moved toward to locked location
    public void PanelAlphaInactiveWhenHide(bool active)
    {
        PanelAlpha.inactiveWhenHide = active;
    }

    #endregion

    #region MJ_user

    /*
     * MJUser is inactive initially, so we need to create it for initializing itself
     */
    public void CreateUser(string nickname, int gsCode)
    {
        // Guarded so repeated calls never subscribe the handlers twice; a second nickname or
        // gsCode is ignored until OnRelease resets inited.
        if (!inited)
        {
            this.nickname = nickname;
            this.gsCode = gsCode;

            Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
            Singleton<ChatRecordManager>.instance.DataLoadSuccessed += HandleRecordLoadSuccessed;
            m_Anchor.RepositionFinished += HandleRepositionFinished;

            inited = true;
        }
    }

    /*
     * MJUser is active initially, so we have to remove it for releasing itself explicitly 
     * after it becomes inactive! It is not a good ideal if we release MJUser in OnDisable/OnRelease, 
     * because OnDisable/OnRelease might occur in some irrelevant code. For example, we change AvatarEditMode
     * from 520 to 524, and we deactivate game object of MJUser originally, which causes 
     * that OnDisable/OnRelease is invoked and the following releasing procedure is in progress, however we want to keep 
     * MJUser as initialized state while the game object remains in inactive state only. 
     */
    public void RomoveUser()
    {
        if (inited)
        {
            // Clearing the nickname first means HandleChatInfoEnqueued can no longer match this
            // player.
            this.nickname = string.Empty;
            OnRelease();
            
            // Stops a pending fade coroutine so it cannot fire after the user is removed.
            StopAllCoroutines();
            BubbleDisappearNow();
        }
    }

    public void OnRelease()
    {
        // Unsubscribes only when inited, so calling it twice never removes handlers that were not
        // added.
        if (inited)
        {
            Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
            Singleton<ChatRecordManager>.instance.DataLoadSuccessed -= HandleRecordLoadSuccessed;
            m_Anchor.RepositionFinished -= HandleRepositionFinished;

            inited = false;
        }
    }

    #endregion

    #region handle_event

    void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        // chat info is one of info received recently
        if (chatInfo.chatInfoType == ChatInfoType.ROOM
            && chatInfo.nickname == this.nickname
            && chatInfo.gsCode == this.gsCode
            && gameObject.activeInHierarchy)
        {
            // A plain text message (recordID 0) shows at once; a voice message shows here only if
            // its record has already loaded, otherwise HandleRecordLoadSuccessed shows it later.
            if (chatInfo.recordID == 0
                || (chatInfo.chatRecord != null && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success))
            {
                string html = chatInfo.chatInfoText;

                // 動態表情的大小在小飛機上使用比較小的寬度和高度
                ChatEmojiPackInfo animatedStickersPack = chatInfo.GetAnimatedStickersPack();
                if (animatedStickersPack != null)
                {
                    string wKey = "width=";
                    string hKey = "height=";
                    // Only the exact "width=<size>" text is swapped, so a size written in any
                    // other form keeps the full sticker size.
                    html = html.Replace(wKey + animatedStickersPack.size, wKey + animatedStickersPack.airSize);
                    html = html.Replace(hKey + animatedStickersPack.size, hKey + animatedStickersPack.airSize);
                }

                chatID = chatInfo.id;
                BubbleAppear(html);
            }

            // Set even when nothing is shown yet, so a later record load can find this message.
            chatID = chatInfo.id;
        }
    }

    void HandleRecordLoadSuccessed(ChatRecord chatRecord)
    {
        // chat info is one of info received recently
        ChatInfo chatInfo = (chatID == 0) ? null : Singleton<ChatInfoManager>.instance[chatID];
        // Reacts only to the record belonging to the last message bound to this bubble; records of
        // other messages are ignored.
        if (chatInfo != null && chatInfo.recordID == chatRecord.id)
        {
            string html = HtmlWord.ProcessSystemText("/vo", 0, true, 0);

            BubbleAppear(html);
        }
    }

    void HandleRepositionFinished()
    {
        // a chat record makes the bubble clickable, otherwise its collider is disabled
        ChatInfo chatInfo = (chatID == 0) ? null : Singleton<ChatInfoManager>.instance[chatID];
        if (chatInfo != null && chatInfo.chatRecord != null)
        {
            // The collider is added only after repositioning, so it fits the new bubble size.
            Collider widgetCollider = NGUITools.AddWidgetCollider(gameObject);
            if (widgetCollider != null)
            {
                widgetCollider.enabled = true;
            }
        }
        else if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
    }

    #endregion

    #region action

    void BubbleAppear(string html)
    {
        // set HTML text for showing the content on UI
        m_NguiHtml.html = html;
        // Repositions at once so the anchor finishes and HandleRepositionFinished updates the
        // collider for the new content.
        m_Anchor.RepositionNow();

        // to reset alpha value of UIPanel
        PanelAlpha.Reset(1.0f);

        BubbleAppear();
    }
    void BubbleAppear()
    {
        // to stop what we do lastest and starts what we do now
        StopAllCoroutines();

        // when we get new chat information, we should appear and then disappear automatically within 6 seconds finally
        TweenAlpha.Begin(gameObject, 0.2f, 1f).method = UITweener.Method.EaseInOut;
        // Each appearance cancels the previous fade countdown, so a new message keeps the bubble
        // open for the full duration again.
        StartCoroutine(BubbleDisappear());
    }
    IEnumerator BubbleDisappear()
    {
        yield return new WaitForSeconds(m_DisappearDuration);
        BubbleDisappearNow();
    }

    void BubbleDisappearNow()
    {
        // to inactive MJChatBubble
        TweenAlpha.Begin(gameObject, 0.2f, 0f).method = UITweener.Method.EaseInOut;

        // remove this chat recor from used records, that is, we can it again
        if (chatID != 0)
        {
            ChatInfo chatInfo = Singleton<ChatInfoManager>.instance[chatID];
            // The record is kept while a user list entry is locked (LockedIndex is not -1);
            // otherwise its data is cleared once the bubble hides.
            if (chatInfo != null && chatInfo.chatRecord != null && Singleton<ChatUserListManager>.instance.LockedIndex == -1)
            {
                Singleton<ChatRecordManager>.instance.ClearData(chatInfo.recordID);
            }
            // Resetting chatID disables OnClick playback and collider handling until the next
            // message arrives.
            chatID = 0;
        }

        // collider se to be deactivated, otherwise we will always receive OnClick event even though we do not set any html text on it
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////

    #region handle_Click

    void OnClick()
    {
        // chat info is one of info received recently
        ChatInfo chatInfo = (chatID == 0) ? null : Singleton<ChatInfoManager>.instance[chatID];
        if (chatInfo != null
            && chatInfo.chatRecord != null
            && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success)
        {
            // Plays only a record that loaded successfully; clicks on text-only bubbles do
            // nothing.
            AudioClip audioClip = Singleton<ChatRecordManager>.instance.CreateAudioClip(chatInfo.chatRecord.id);
            Singleton<ChatManager>.instance.OnRecordPlay(audioClip);
        }
    }

    #endregion
}
