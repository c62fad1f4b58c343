using UnityEngine;

/// <summary>
/// The ladder panel's introduction screen, the view of LadderIntroControl: it raises the intro's
/// open and close events with itself and turns its buttons into the intro's click events.
/// </summary>
public class LadderIntroView : BaseView
{
    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_ClOSE);
    }

    void OnCreateTeamClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_CREATETRAM);
    }

    void OnSeasonPrizeClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE);
    }

    void OnRankingListClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_Rankinglist);
    }

    void OnCloseClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_CLOSE);
    }
}
