/*
 * Controls the full Host/Forbes rank screen. Creating the screen stores the chosen list type
 * together with the Total sort and moves to the StateHouseFavouriteRank state. Initialising the
 * view binds its data collections and toggles. Page requests go to the total or the weekly
 * request, depending on the current sort.
 */
using UnityEngine;

public class HouseFavouriteRankControl : StateRankBaseControl<HouseFavouriteRankView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        AddCreateViewEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.RANKENTRY_EXIST_CLICK, OnBackBtnClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Total;
        // objs[0] must hold the list type. The sort always restarts at Total, so a new screen
        // opens on the total list.
        DataShortcut.M_StateRankData.CurRankType = (StateRankData.RankListType)(int)objs[0];

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateHouseFavouriteRank);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.InitDataView(true);
            acn.SetCheckBoxActive();
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("HouseFavouriteRank View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return DataShortcut.M_StateRankData.CurRanakSort;
    }

    protected override void SendReq(int page)
    {
        // Unlike the entry panel, this passes the requested page through.
        if (GetCurSort() == StateRankData.RankSort.Total)     //总榜排行数据
            StateRankMessage.OnRKNewRankInfoReq(DataShortcut.M_StateRankData.CurRankType, page);
        else
            WeekRankMessage.OnWeekNewRankInfoReq(DataShortcut.M_StateRankData.CurRankType, page);
    }

    void OnBackBtnClick(params object[] objs)
    {
        // Reached through RANKENTRY_EXIST_CLICK, which the view's ReturnToLastScene sends.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
    }
}
