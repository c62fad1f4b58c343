/// <summary>
/// Empty view that raises the music open event with itself on Awake and the close event on
/// OnDestroy; the music control registers for both.
/// </summary>
public class SuperTeamShowMusicView : BaseView {

    private void Awake() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMUSIC_VIEW_OPEN, this);
    }

    private void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMUSIC_VIEW_CLOSE);
    }

}
