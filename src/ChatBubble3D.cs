/*
 * Shows a chat bubble over one user's avatar for room messages sent by that user, styled by the
 * user's chat bubble dress item, and fades it out after a fixed delay. Awake subscribes to the
 * ChatInfoManager enqueue event, and Init has to set the user before messages can match. Each
 * accepted message restarts the fade-in, six-second wait and fade-out cycle. On fade-out, the
 * stored chat record for the shown message is cleared unless the chat user list has a locked
 * index.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChatBubble3D : MonoBehaviour
{
    //UI
    [SerializeField]
    private NGUIHTML nguiHtml;
    [SerializeField]
    private UIExAnchor anchor;
    [SerializeField]
    private UISprite m_Bubble;
    [SerializeField]
    private UISprite m_Arrow;
    [SerializeField]
    private Vector2 m_OffectBounds;
    private Vector3 arrowDefaulPos=new Vector3(68.07f,0,5);
    private Vector3 arrowPos=new Vector3(61,6,5);
    private Color defaulColor = new Color(142/255f,86/255f,26/255f);
    /// <summary>
    /// Filled through the PanelAlpha property in Awake; BubbleAppear later reads this field
    /// directly.
    /// </summary>
    private UIPanelAlpha panelAlpha;
    //DATA
    private string m_nickName;
    private int m_GSCode;
    /// <summary>
    /// Id of the message currently shown, with 0 for none; BubbleDisappearNow clears its record and
    /// resets the id.
    /// </summary>
    private int chatID = 0;
    private UserDetail m_userDetail;

    private UIPanelAlpha PanelAlpha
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
    private const float disappearDuration = 6;

    void Awake()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
        PanelAlpha.inactiveWhenHide = false;
    }

    void OnDestroy()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
    }

    public void Init(UserDetail userDetail)
    {
        this.m_userDetail = userDetail;
        m_nickName = userDetail.M_NickName;
        m_GSCode = userDetail.M_GSCode;
        RefreshSprite();
    }

    void RefreshSprite()
    {
        // Dress code 0 means no bubble item. Otherwise the code names the sprites, so 5012 selects
        // "5012" for the bubble and "5012d" for the arrow.
        int dressCode = m_userDetail.GetDressItemCodeByType(DressUpType.ChatBubble);
        if (dressCode == 0)
        {
            m_Bubble.spriteName = "default";
            m_Arrow.spriteName = "defaultd";
            nguiHtml.fontColor = defaulColor;
            m_Arrow.transform.localPosition = arrowDefaulPos;
            return;  
        }
        m_Bubble.spriteName = dressCode.ToString();
        m_Arrow.spriteName = dressCode.ToString()+"d";
        m_Arrow.transform.localPosition = arrowPos;
        nguiHtml.fontColor=Singleton<DressUpColorModel>.instance.GetColor(dressCode.ToString());
    }


    void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        // A message is accepted only if it is a room chat whose server code and nickname both
        // match this bubble's user.
        if (chatInfo.chatInfoType == ChatInfoType.ROOM && m_GSCode == chatInfo.gsCode && chatInfo.nickname == m_nickName)
        {
            // Messages without a record are shown at once; messages with a record only after their
            // state is Success.
            if (chatInfo.recordID == 0 || (chatInfo.chatRecord != null && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success))
            {
                string replaceStr = chatInfo.chatInfoText;
                ChatEmojiPackInfo info = chatInfo.GetAnimatedStickersPack();
                if (info != null)
                {
                    //animated stickers parser
                    string width = "width=";
                    string height = "height=";
                    // Sticker markup is rescaled by replacing the pack's size with its airSize in
                    // both attributes; with size 64 and airSize 32, "width=64" becomes "width=32".
                    replaceStr = replaceStr.Replace(width+info.size,width+info.airSize)
                        .Replace(height+info.size, height+info.airSize);
                }
                BubbleAppear(replaceStr);
                //气泡存储id
                chatID = chatInfo.id;
            }
        }
    }

    private void BubbleAppear(string html)
    {
        RefreshSprite();
        nguiHtml.html = html;
        // Repositions the bubble for the new content before it fades in.
        anchor.ReLocalPositionNow(transform, m_OffectBounds);
        panelAlpha.Reset(1f);
        BubbleAppear();
    }

    void BubbleAppear()
    {
        // Stopping the earlier timer lets a new message restart the full six-second display.
        StopAllCoroutines();
        TweenAlpha.Begin(gameObject, 0.2f, 1).method = UITweener.Method.EaseInOut;
        StartCoroutine(BubbleDisappear());
    }

    IEnumerator BubbleDisappear()
    {
        yield return new WaitForSeconds(disappearDuration);
        BubbleDisappearNow();
    }

    private void BubbleDisappearNow()
    {
        TweenAlpha.Begin(gameObject, 0.2f, 0).method = UITweener.Method.EaseInOut;
        if (chatID != 0)
        {
            //强制消失气泡消除内存
            ChatInfo chatInfo = Singleton<ChatInfoManager>.instance[chatID];
            // The record data is kept while a chat user list index is locked, meaning LockedIndex
            // is not -1.
            if (chatInfo != null && chatInfo.chatRecord != null && Singleton<ChatUserListManager>.instance.LockedIndex == -1)
            {
                Singleton<ChatRecordManager>.instance.ClearData(chatInfo.recordID);
            }
            chatID = 0;
        }
    }
}
