
/// <summary>
/// Controls the reply-to-comment input box. Creation receives the dynamic id, the comment id, the
/// commenter's nickname and whether the comment is the user's own; when it is not, the input shows
/// a reply prefix. On send, it checks that the click came from its own view, prefixes the text the
/// same way and sends the reply. On success it confirms, closes, and raises refresh events for that
/// dynamic's detail and comment list.
/// </summary>
public class FriendsblogReplyCommentControl : FriendsBlogSendDynamicBaseControl<FriendsblogReplyCommentView>
{
    private int m_CommentId;
    private string m_Nickname;
    private bool m_IsSelf;

    // dynamic
    private int m_dynamic;

    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        AddCreateViewEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The argument order is fixed, and each cast throws if the caller passes another type.
        m_dynamic = (int)objs[0];
        m_CommentId = (int)objs[1];
        m_Nickname = (string)objs[2];
        m_IsSelf = (bool)objs[3];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            base.OnInitView();
            if (!m_IsSelf)
            {
                // The prefix is the reply template filled with the nickname.
                acn.DefalutInputChange(string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_REPLY_COMMENT], m_Nickname));
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsblogReplyComment View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
        
    }

    protected override void OnSendClick(params object[] objs)
    {
        // The view raises the general send-dynamic event with itself as the first argument;
        // comparing it with acn ignores clicks from other views.
        if (acn == objs[0])
        {
            string message = (string)objs[1];
            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
            // The reply prefix is prepended here for replies to others; replies to one's own
            // comment are sent as typed.
            message = !m_IsSelf ? string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_REPLY_COMMENT], m_Nickname) + message : message;
            FriendsBlogMsg.OnReplyCommentReq(m_CommentId, ProcessInputText(message), (bool success) => {
                // Nothing is done on failure, so the box stays open.
                if (success)
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_DYNAMIC_REPLY_COMMENT_SUCCESS, -250);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_SUCCESS);
                    OnCloseClick();                  
                    // 回复评论成功刷新至第一页
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_DYDETAIL_REFRESH, m_dynamic);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, m_dynamic, CommentType.Comment);
                }
            });
        }
    }

}
