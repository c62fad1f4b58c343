/*
 * Base controller for ranking list screens: it requests pages, tracks the selected row and loads
 * the 3D model of the selected player. A rank type click or view init goes through SendListQuery,
 * which shows a cached page at once or calls the subclass's SendReq. The refresh reply then
 * selects the top row and shows or hides the no-rank panel depending on whether an own row exists.
 * Selecting a row asks for user details with this control as owner, and the detail reply builds
 * the model in the view. Subclasses choose the data sort through GetCurSort.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class StateRankBaseControl<T> : BaseViewControl<T> where T : StateRankBaseView
{
	/// <summary>
	/// Name and server code of the player whose model is shown; used to skip a repeated detail
	/// request and to open the player info view.
	/// </summary>
	private string nameSelected;
	private int gsCode;

    protected abstract void SendReq(int page);

    protected StateRankBaseControl() : base()
    {
    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.STATERANK_RANKTYPE_CLICK, OnRankListReq);
        AddSingleViewEvent(GameEvent.STATERANK_REFRESH_ACK, OnRefreshView);
        AddSingleViewEvent(GameEvent.STATERANK_ITEM_READ_CLICK, OnReadItemReq);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
		AddSingleViewEvent(GameEvent.GET_GS_USER_DETAIL_ACK, OnUserDetailAck);
		AddSingleViewEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, OnCheckNeedLoadNextPageClick);
		AddSingleViewEvent(GameEvent.USER_DETAIL_CLICK, OnUserDetailClick);
    }
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
			gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
            acn.InitDataView(true);

			// Opening always starts at page 0 of whatever rank type is current, which is LV after
			// Reset.
			SendListQuery(0, DataShortcut.M_StateRankData.CurRankType);

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StateRank View Missing!");
        }
    }
	
	private void OnCheckNeedLoadNextPageClick(params object[] objs)
	{
		int index = (int)objs[0];

		// The touched row index lets the data decide whether more rows should be loaded; the page
		// requested is the current page plus one.
		if (DataShortcut.M_StateRankData.CanQueryNextPage(GetCurSort(), index))
		{
			SendListQuery(DataShortcut.M_StateRankData.GetCurPage(GetCurSort()) + 1, 
			              DataShortcut.M_StateRankData.CurRankType);
		}
	}

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
		nameSelected = string.Empty;
        // CurRankType goes back to LV so the next open starts on the level list.
        acn.RemoveDataViewDel(true);
		DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.LV;
    }

    protected virtual StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Total;
    }

    private void OnReadItemReq(params object[] objs)
    {
        int index = (int)objs[0];
		// A second argument of 0 marks the player's own row rather than a list row.
		bool isSelf = (int)objs[1] == 0;

		SetSelect(index, isSelf, GetCurSort());

        OnRankListClick(index, isSelf);
    }

	private void SetSelect(int index, bool isSelf, StateRankData.RankSort _rankSort)
    {
		DataShortcut.M_StateRankData.SetSelect(_rankSort, index, isSelf);
    }

	protected virtual void OnRankListReq(params object[] objs)
	{
		Singleton<PictureChatManager>.instance.ClearTasks();
		SendListQuery(0, (StateRankData.RankListType)(int)objs[0]);
	}


    protected virtual void SendListQuery(int page, StateRankData.RankListType rankListType)
    {
		DataShortcut.M_StateRankData.SetLastSelectFalse (GetCurSort());
		DataShortcut.M_StateRankData.CurRankType = rankListType;
		acn.RefreshDataview ();

		// A cached page is shown by calling OnRefreshView with status 0, as if the server had
		// answered.
		if (DataShortcut.M_StateRankData.HasCurPage (GetCurSort (), page))
        {
            OnRefreshView(0);
        }
        else
        {
            SendReq(page);
        }
        
    }

    protected virtual void OnRefreshView(params object[] objs)
    {
        int staus = (int)objs[0];

        // Status 0 with at least one row selects the top row and loads its player model.
        if (staus == 0 && DataShortcut.M_StateRankData.GetRankInfoCount(GetCurSort()) > 0)
        {
			SetSelect(0, false, GetCurSort());
			OnRankListClick(0, false);
        }

		DataShortcut.M_StateRankData.AcceptChangeAll (GetCurSort());

		// The no-rank panel shows when the player has no own row in this list.
		if (DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), 0) != null)
		{
		    acn.HideNoRankPanel();
		}
		else
		{
			acn.ShowNoRankPanel();
		}
    }

	private void OnUserDetailClick(params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, nameSelected, gsCode);
	}

	protected void OnRankListClick(int index, bool isSelf)
    {
		RankInfo rankInfo;

		if (isSelf)
		{
		    rankInfo = DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), index);
		}
		else
		{
			rankInfo = DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), index);
		}

		// Clicking the player who is already shown does nothing, so no second detail request goes
		// out.
		if (nameSelected == rankInfo.M_PlayerName && gsCode == rankInfo.M_GSCode)
			return;

		nameSelected = rankInfo.M_PlayerName;
		gsCode = rankInfo.M_GSCode;

		// Partner data is requested only on the Couple and Wedding lists.
		bool isShowPartner = DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Couple
						|| DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Wedding;
		UserDetailTaskData taskData = new UserDetailTaskData();
		taskData.SetInfo(gsCode, nameSelected, this, isShowPartner, false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskData);
    }

	private void OnUserDetailAck(params object[] objs)
	{
		List<string> roleNames = (List<string>)objs[0];

		if (objs[1] != this || roleNames.Count == 0)
			return;

		// A missing third element counts as the same server. When it is false, the main role comes
		// from per-server user data keyed by gsCode and nameSelected instead of roleNames[0].
		bool isSameGS = objs.Length > 2 ? (bool)objs[2] : true;

		RoleInfo roleInfoMain = isSameGS ? DataShortcut.M_UserData.GetRoleInfoByNickName(roleNames[0]) : DataShortcut.M_GSUserData.GetRoleInfo(gsCode, nameSelected);
		RoleInfo roleInfoPartner = null;
		if (roleNames.Count > 1)
		{
			// Partner names from another server are split at the first '_' and the rest is used; a
			// name without '_' would throw here.
			string partnerName = isSameGS ? roleNames[1] : roleNames[1].Split(new char[] { '_' }, 2)[1];
			roleInfoPartner = isSameGS ? DataShortcut.M_UserData.GetRoleInfoByNickName(partnerName) : DataShortcut.M_GSUserData.GetRoleInfo(gsCode, partnerName);
		}

		acn.CreatRole(roleInfoMain, roleInfoPartner);
		HideSceneLoad.ShowScene = true;
	}
}
