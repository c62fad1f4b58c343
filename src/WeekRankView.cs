/*
 * Unity view for the local week ranking: Awake initialises and raises the open event with itself,
 * OnDestroy clears roles and raises the close event, data views skip touch items, and the sort is
 * fixed to Week.
 */
using UnityEngine;

public class WeekRankView : StateRankBaseView 
{
    void Awake()
    {
        Init();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        DeleteRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_CLOSE);
    }

    public override void InitDataView(bool needTouchItem)
    {
        base.InitDataView(false);
    }

    public override void RemoveDataViewDel(bool haveTouchItem)
    {
        base.RemoveDataViewDel(false);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Week;
    }
}
