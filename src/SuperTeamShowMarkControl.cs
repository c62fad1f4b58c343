/*
 * Controls the team-show marking view. Selecting an entry looks up its text and its score from
 * GlobalManager.superTeamMark, and a mark click sends the stored score and then closes the view.
 */
using UnityEngine;

public class SuperTeamShowMarkControl : BaseViewControl<SuperTeamShowMarkView>
{
	private int index;

	private int score;

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.SUPERTEAMSHOWMARK_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.SUPERTEAMSHOWMARK_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERTEAMSHOWMARK_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.SUPERTEAMSHOWMARK_SELECT, OnSelect);
		AddSingleViewEvent(GameEvent.SUPERTEAMSHOWSEAT_MARK_CLICK, OnMarkClick);
	}

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
		{
			acn.SetMarkLabel(DataShortcut.M_SuperTeamShowData.M_TeamName);
			acn.OnClickVeryLike();
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("SuperTeamShowMark View Missing!");
		}
	}

	private void OnMarkClick(params object[] objs)
	{
		SuperTeamShowMsg.OnRoomMarkReq(score);
		acn.CloseView();
	}

	private void OnSelect(params object[] objs)
	{
		// The index selects both the language key suffix and the superTeamMark entry. int.Parse
		// throws if that entry is not numeric, and score stays 0 until this method runs.
		index = (int)objs[0];
		string msg = UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO6_" + index];
		score = int.Parse(Singleton<GlobalManager>.instance.superTeamMark[index]);
		string info = string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO7"], score);
		acn.ShowData(msg, info);
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
	}
}
