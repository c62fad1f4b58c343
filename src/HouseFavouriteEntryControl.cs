/*
 * Drives the weekly entry panel for the Host and Forbes lists. When the view is initialised, it
 * requests both lists. When the view reports that an animation has finished, it fills that list's
 * panel with the top weekly entry and the player's own rank. m_FinishAnim records that at least
 * one finish event has arrived, so later view refreshes repaint from the current rank type; Reset
 * clears it.
 */
using System;
using UnityEngine;

public class HouseFavouriteEntryControl : StateRankBaseControl<HouseFavouriteEntryView>
{
    bool m_FinishAnim;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        AddCreateViewEvent(GameEvent.HOUSEFAVOURITEENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.HOUSEFAVOURITEENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.HOUSEFAVOURITEENTRY_VIEW_CLOSE);

        // The finish event carries the list type as its first argument, and OnRefreshRank reads it
        // from there.
        AddSingleViewEvent(GameEvent.HOUSEFAVOURITERANK_FINISH_ANIM, new EventHandler(OnRefreshRank));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Both lists are requested up front at page 0, one request per type.
            SendListQuery(0, StateRankData.RankListType.Host);
            SendListQuery(0, StateRankData.RankListType.Forbes);
        }
        else
            Singleton<LogManager>.instance.DebugLogError("HouseFavourite View Missing!");
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_FinishAnim = false;
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Week;
    }

    protected override void SendReq(int page)
    {
        // Always asks for page 0 of the current type's weekly list, whatever page is passed in;
        // any other type sends nothing.
        if (DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Host)        //请求主播一周排行数据
            WeekRankMessage.OnWeekNewRankInfoReq(StateRankData.RankListType.Host, 0);
        else if (DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Forbes)        //请求富豪一周排行数据
            WeekRankMessage.OnWeekNewRankInfoReq(StateRankData.RankListType.Forbes, 0);
    }

    protected override void OnRefreshView(params object[] objs)
    {
		if (m_FinishAnim)
		{
			// An empty argument array makes OnRefreshRank fall back to CurRankType.
			OnRefreshRank(new object[0]);
		}

		HideSceneLoad.ShowScene = true;
	}

    void OnRefreshRank(params object[] objs)
    {
        m_FinishAnim = true;

        StateRankData.RankListType type = StateRankData.RankListType.Host;

        if (objs.Length > 0)
            type = (StateRankData.RankListType)(int)objs[0];
        else
            type = DataShortcut.M_StateRankData.CurRankType;

        // Only index 0 is used, for both the top weekly entry and the player's own entry. The
        // own-rank text falls back to RANK_NO_RANK when the own entry is null, and nothing is
        // painted when the top entry is null.
        RankInfo rankInfo = DataShortcut.M_StateRankData.GetStateRankDataCollection(StateRankData.RankSort.Week, type).GetDataValueAt(0);
        RankInfo mine = DataShortcut.M_StateRankData.GetSelfDataCollection(StateRankData.RankSort.Week, type).GetDataValueAt(0);

        string myRank = (mine != null) ? string.Format(UserMgr.getInstance.languageReader["RANK_MY_RANK"], mine.M_Rank) : UserMgr.getInstance.languageReader["RANK_NO_RANK"];

        if (rankInfo != null)
        {
            if (type == StateRankData.RankListType.Host)
                acn.RefreshHost(rankInfo.M_VAL2, rankInfo.M_VAL3, rankInfo.M_PlayerName, myRank);
            else if (type == StateRankData.RankListType.Forbes)
                acn.RefreshForbes(rankInfo.M_VAL2, rankInfo.M_VAL3, rankInfo.M_PlayerName, myRank);
        }
    }
}
