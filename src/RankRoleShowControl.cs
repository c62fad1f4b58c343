/*
 * Shows the first-place player of each ranking as a 3D model on the rank entry screen. When the
 * view initialises, a first-place request goes out for the total or weekly ranking, chosen by
 * StateRankData.CurRanakSort. The reply reads the stored first names and asks for their user
 * details with this control as owner. The detail reply then builds one model and one name label
 * per rank type in the view, and the exit event returns to the previous scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankRoleShowControl : BaseViewControl<RankRoleShowView>
{
    public RankRoleShowControl() : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.RANKROLESHOW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.RANKROLESHOW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RANKROLESHOW_VIEW_CLOSE);
		// GET_USER_DETAIL_ACK is also handled by the rank list controls, so OnUserDetailAck checks
		// that the reply names this control.
		AddSingleViewEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK, OnGetAllFirstRoleAck);
		AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
		AddSingleViewEvent(GameEvent.RANKENTRY_EXIST_CLICK, OnExitBtnClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
		{
			if (DataShortcut.M_StateRankData.CurRanakSort == StateRankData.RankSort.Total)
			{
			    StateRankMessage.OnRKGetTotalRankFirstReq();
			}
            else if (DataShortcut.M_StateRankData.CurRanakSort == StateRankData.RankSort.Week)
			{
				WeekRankMessage.OnWeekFirstReq();
			}
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("RankRoleShow View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

	private void OnExitBtnClick (params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SCENE_BACK_TO_LAST_SCENE);
	}
	
	private void OnGetAllFirstRoleAck(params object[] objs)
	{
		// With no first names there is nothing to load, but the loading screen still has to be
		// released.
		if (!DataShortcut.M_StateRankData.HasFirstName())
		{
			HideSceneLoad.ShowScene = true;
			return;
		}
		List<string> nicks = new List<string>();
		// Only the first nickname of each rank type is collected here; partner names are looked up
		// later from user data.
		DataShortcut.M_StateRankData.ForeachFirstName((int index, string nickName1, string nickName2)=>{
			nicks.Add(nickName1);});
		
		UserDetailTaskData taskData = new UserDetailTaskData();
		taskData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, nicks, this, true, false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskData);
	}

	private void OnUserDetailAck(params object[] objs)
	{
		List<string> roleNames = (List<string>)objs[0];
		
		// Replies meant for another requester, or with no names, are ignored and leave the loading
		// screen as it is.
		if (objs[1] != this || roleNames.Count == 0)
			return;
		
		// index is the numeric RankListType value, used directly as the view's model slot; a
		// partner adds its name on a second line of the label.
		DataShortcut.M_StateRankData.ForeachFirstName((int index, string nickname1, string nickname2)=>{
			string name = nickname1;
			RoleInfo roleInfoMain = DataShortcut.M_UserData.GetRoleInfoByNickName(nickname1);
			RoleInfo roleInfoPartner = null;
			if (!string.IsNullOrEmpty(nickname2))
			{
                roleInfoPartner = DataShortcut.M_UserData.GetRoleInfoByNickName(nickname2);
				name += "\n" + nickname2;
			}
			acn.CreatRole(roleInfoMain, roleInfoPartner, index);
			acn.SetName(name, index);
		});
		
		HideSceneLoad.ShowScene = true;
	}
}
