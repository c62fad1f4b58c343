/// <summary>
/// Sharing a song from the music list: keeps the song chosen (MUSICSHARE_VIEW_CREATE) and hands
/// it to the share screen when the share button is clicked.
/// </summary>
public class MusicShareControl : BaseViewControl<BaseView>
{
    private int m_MusicId;

    public int M_MusicId { get { return m_MusicId; } }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MUSICSHARE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MUSICSHARE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MUSICSHARE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MUSICSHARE_VIEW_SHARE_CLICK, OnShareClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_MusicId = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnShareClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHARE_VIEW_CREATE, m_MusicId);
    }
}
