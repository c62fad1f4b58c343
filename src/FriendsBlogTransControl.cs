/*
 * Builds a repost of a blog dynamic. The creation arguments fix the target id and, for a
 * non-source repost, the earlier author's nickname and text. Initialising the view pre-fills that
 * chain into the input. A send click from this view appends the chain, caps the length and issues
 * the transfer request. On success the control closes itself and raises events so the detail and
 * comment lists reload for the same dynamic id.
 */
using UnityEngine;

public class FriendsBlogTransControl : FriendsBlogSendDynamicBaseControl<FriendsBlogTransView>
{
	int m_DynamicId;
    bool m_IsSrcId = true;
    string m_Nickname = string.Empty;
    string m_Content = string.Empty;

	/// <summary>
	/// 构造方法
	/// </summary>
	public FriendsBlogTransControl()
	{
	}

	protected override void OnInit()
	{
	}
	
	protected override void AddEvent()
	{
        base.AddEvent();
		this.AddCreateViewEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_CREATE);
		this.AddOpenViewEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_OPEN);
		this.AddCloseViewEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_CLOSE);
	}

	protected override void OnCreateView(params object[] objs)
	{

        // Arguments arrive in the order id, source flag, nickname, content; each is an unboxing
        // cast, so an argument of another boxed type throws InvalidCastException.
        m_DynamicId = (int)objs[0];
        m_IsSrcId = (bool)(objs[1]);
        m_Nickname = (string)(objs[2]);
        m_Content = (string)(objs[3]);
	}
	
	protected override void OnInitView(params object[] objs)
	{
		if(this.acn == null)
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogTrans View Missing!");
            return;
        }
		base.OnInitView();

        string content = string.Empty;
        if (!m_IsSrcId && !string.IsNullOrEmpty(m_Content))
        {
            // The collapsed text is stored back into m_Content, so the send path later appends
            // this same collapsed text; e.g. nickname A and content "hi////x" pre-fill the input
            // with "//@A:hi//x//".
            m_Content = m_Content.Replace("////","//");
            content = "//@" + m_Nickname + ":" + m_Content + "//";
            acn.DefalutInputChange(content);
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
        
        // The send-click event carries the raising view, and this reference comparison drops
        // clicks that came from any other view.
        if(acn != objs[0])
            return;
        string content = (string)objs[1];
        bool isSyncWeibo = (bool)objs[2];
        if (!m_IsSrcId)
        {
            content = content + "//@" + m_Nickname + ":" + m_Content;
        }
        // A 150-character message becomes its first 136 characters plus "...", 139 in all; a
        // message of exactly 140 characters is left as it is.
        if (content.Length > 140)
        {
            content = content.Substring(0, 136) + "...";
        }

        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

		string theme = string.Empty;

        FriendsBlogMsg.OnTranferReq(m_DynamicId, ProcessInputText(content), data.GetPhotoUserIndexs(), 0, theme, (byte)(int)data.M_SendDynamicAuth, isSyncWeibo,
        (success) =>
        {
            if(success)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_DYNAMIC_TRANS_SUCCESS, -250f);
                this.OnCloseClick();
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                        .TriggerEvent(GameEvent.FRIENDSBLOGTRANS_SEND_SUCCESS);
                // 3 刷新详情
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_DYDETAIL_REFRESH, m_DynamicId);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, m_DynamicId, CommentType.Forward);
            }
        });
    }

}
