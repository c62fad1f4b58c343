/*
 * Fills the family notice view with the player's own family notice when the view wakes. On a
 * change click it either rejects the edited text locally or sends it to the server.
 */
using UnityEngine;


public class FamilyNoticeControl : BaseViewControl<FamilyNoticeView> 
{
	#region init

	public FamilyNoticeControl()
	{
		
	}

	protected override void OnInit()
	{
		//必须有！清空自己管理的数据
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent (GameEvent.FAMILYNOTICE_VIEW_CREATE);
		AddOpenViewEvent( GameEvent.FAMILYNOTICE_VIEW_OPEN );
		AddCloseViewEvent( GameEvent.FAMILYNOTICE_VIEW_CLOSE );
		// The view raises this event with the input's current text as the only argument.
		AddSingleViewEvent (GameEvent.FAMILYNOTICE_CHANGE_CLICK, OnChangeNoticeClick);
	}

	protected override void OnCreateView (params object[] objs)
	{

	}

	//收到View的Awake消息时调用
	protected override void OnInitView( params object[] objs )
	{
		if( acn != null )
		{
			// If the notice is empty, the input keeps whatever text it already shows.
			string defaultNotice = DataShortcut.M_FamilyData.GetFamilyNotice (DataShortcut.GetMyDetail().GetFamilyID());
			if (!string.IsNullOrEmpty(defaultNotice)) {
				acn.RefreshNoticeText(defaultNotice);
			}
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FamilyNotice View Missing!");
		}
	}
	#endregion
	
	#region update
	//发送或收到特定消息时
	protected override void OnUpdate()
	{
		
	}
	
	public override void Reset()
	{
		
	}

	//修改家族公告
	private void OnChangeNoticeClick(params object[] objs)
	{
		string notice = (string)objs [0];
		// Any text containing an asterisk is refused with a prompt, and no request is sent.
		if (notice.Contains ("*")) {
			PromptDlg.getInstance.initSimple (LanguageKey.STATE_FAMILY_CHANGE_ANNOUNCEMENT_ERROR, -250);
		} else {
			FamilyMessage.OnFamilyAlterNoticeReq(notice);
		}
	}
	#endregion
}
