/*
 * Provides a shared controller for the compose-a-dynamic screens, generic over the view type. It
 * keeps the draft text and the visibility choice in the shared FriendsBlogSendDynamicData, enables
 * send only while the text is non-empty, inserts chosen emoji, shows the GPS city, and resets both
 * data and view on close. OnInitView starts the GPS info and requests user details for followed
 * members with itself as requester; the matching ack refreshes the attention collection.
 * Subclasses override OnSendClick and can use ProcessInputText to rewrite emoji markers.
 */
using System;
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSendDynamicBase控制类
/// </summary>
public abstract class FriendsBlogSendDynamicBaseControl<T> : BaseViewControl<T> where T : FriendsBlogSendDynamicBaseView
{
    /// <summary>
    /// Reads the base-class view reference acn, typed as the subclass's view.
    /// </summary>
    T m_View { get { return acn; } }
    protected FriendsBlogSendDynamicBaseControl()
    {
    }

    #region 重写方法

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 加入事件
    /// </summary>
    protected override void AddEvent()
    {
        // Only content events are registered here; this class adds no create, open or close
        // events.
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED, OnInputChanged);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, OnSendClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SHOW_TYPE_SELECT, OnShowTypeSelect);

        AddSingleViewEvent(GameEvent.CHAT_EMOJI_CHOOSE, OnEmojiSelected);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGGPS_RFRESH_GPS, RefreshGPS);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnGetUserAck);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_POPUP_CLOSE_CLICK, OnCloseClick);
    }

    /// <summary>
    /// 打开视图
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
            data.InitGPSInfos();

            // Sends the followed-member ids with this controller as requester, so that
            // OnGetUserAck can pick out its own reply.
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER,
                DataShortcut.M_FriendsBlogSocialData.GetMemberIds(FriendsBlogSocialType.Attention),
                this);

            RefreshSendBtnState();
        }
        else
            LogManager.instance.DebugLogError("FriendsBlogSendDynamicBase View Missing!");
    }

    /// <summary>
    /// 更新事件
    /// </summary>
    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    #endregion

    #region 收到事件

    protected virtual void OnInputChanged(params object[] objs)
    {
        string content = (string)objs[0];

        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

        // Ignores repeats, so reporting the same text again does not refresh the button.
        if (content != data.M_SendDynamicInputContent)
        {
            data.M_SendDynamicInputContent = content;
            RefreshSendBtnState();
        }
    }

    protected virtual void RefreshSendBtnState()
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        // Any non-empty text enables sending, even a single space.
        m_View.RefreshSendBtnState(!string.IsNullOrEmpty(data.M_SendDynamicInputContent));
    }

    protected virtual void OnSendClick(params object[] objs)
    {

    }

    private void OnShowTypeSelect(params object[] objs)
    {
        int selectIndex = (int)objs[0];
        // The grid index is cast straight to SendDynamicAuth, so the grid order must match the
        // enum order.
        DataShortcut.M_FriendsBlogSendDynamicData.M_SendDynamicAuth = (SendDynamicAuth)selectIndex;
        m_View.RefrshPopupGridSelection(selectIndex);
    }

    private void OnEmojiSelected(object[] args)
    {
        int emojiCode = (int)args[0];
        // args[1] is the popup that raised the choice; the view inserts the emoji only when it is
        // the view's own expression popup.
        Popup popup = (Popup)args[1];

        ChatEmojiInfo emojiInfo = Singleton<ChatEmojiModel>.instance[emojiCode];
        if (emojiInfo != null)
        {
            // Inserts "/" plus the emoji shortcut, the same marker that ProcessInputText later
            // splits on.
            string emojiString = "/" + emojiInfo.shortcut;

            m_View.RefresEmojiContent(emojiString, popup);
        }
    }

    private void RefreshGPS(params object[] objs)
    {
        string gpsCity = (string)objs[0];
        m_View.RefreshGPSCity(gpsCity);
    }

    private void OnGetUserAck(params object[] objs)
    {
        if (objs[1] != this)
            return;

        DataShortcut.M_FriendsBlogSocialData.RefreshDataCollection(FriendsBlogSocialType.Attention);
    }

    protected virtual void OnCloseClick(params object[] objs)
    {
        // Clears the draft data and the attention selection before clearing and closing the view.
        DataShortcut.M_FriendsBlogSendDynamicData.ClearSendDynamic();
        DataShortcut.M_FriendsBlogSocialData.ResetAttentionSelect();
        m_View.ClearView();
        m_View.OnCloseView();
    }

    protected virtual string ProcessInputText(string content)
    {
        string str = string.Empty;

        // Splits on "/". The first piece is copied as is, and each later piece gets a "/" or "//"
        // prefix depending on the emoji it starts with.
        string[] splits = content.Split(new char[] { '/' });
        bool first = true;
        foreach (string split in splits)
        {
            if (first == true)
            {
                str += split;
                first = false;
            }
            else
            {
                string pre = "/";
                // Empty pieces keep a single "/": "a//b" splits into "a", "", "b", so "a" and then
                // "/" are appended before "b" is handled.
                if (!string.IsNullOrEmpty(split))
                {
                    // Looks up an emoji by a prefix test: the piece must start with the string the
                    // model passes to the predicate.
                    ChatEmojiInfo emojiInfo = Singleton<ChatEmojiModel>.instance.GetEmojiInfo(
                        x => split.StartsWith(x));

                    // Pieces that match no emoji keep a single "/".
                    if (emojiInfo != null)
                    {
                        if (emojiInfo.pictureTextMixed == true)
                        {
                            // For mixed picture-text emoji, pack 740001 keeps "/", pack 740002
                            // keeps "/" only when membership is above 0, and any other pack keeps
                            // "/" only when its bag entry reports GetEquiped() == 1. Every other
                            // case gets "//".
                            if (emojiInfo.packCode == 740001)
                                pre = "/";
                            else if (emojiInfo.packCode == 740002)
                            {
                                if (DataShortcut.GetMyDetail().M_Membership > 0)
                                    pre = "/";
                                else
                                    pre = "//";
                            }
                            else
                            {
                                var bagData = DataShortcut.M_BagData.GetBagInfoByItemcode(emojiInfo.packCode);
                                if (bagData != null && bagData.GetEquiped() == 1)
                                    pre = "/";
                                else
                                    pre = "//";
                            }
                        }
                        else
                        {
                            // Emoji that are not mixed use only the bag-equipped check.
                            var bagData = DataShortcut.M_BagData.GetBagInfoByItemcode(emojiInfo.packCode);
                            if (bagData != null && bagData.GetEquiped() == 1)
                                pre = "/";
                            else
                                pre = "//";
                        }
                    }
                }
                // For "hi/abc" where "abc" matches an emoji from an equipped pack, the result is
                // "hi/abc"; if the pack is not equipped, it is "hi//abc".
                str += pre + split;
            }
        }

        return str;
    }

    #endregion
}
