/// <summary>
/// Connects the energy-purchase view to game events. The create event supplies two values, which
/// are kept as strings and later written into the view's labels when the view is initialized, so
/// create has to come before init. A buy click sends a fixed socket message, and a popup-close
/// event asks the view to close itself.
/// </summary>
public class EnergyBuyControl : BaseViewControl<EnergyBuyView>
{
    EnergyBuyView view { get { return acn; } }
    private string m_Label1;
    private string m_Label2;

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ENERGYBUY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ENERGYBUY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ENERGYBUY_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ENERGYBUY_VIEW_BUY_CLICK, OnBuyClick);
        AddSingleViewEvent(GameEvent.ENERGYBUY_VIEW_POPUP_CLOSE, OnClosePanel);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs needs at least two non-null entries; with fewer, the indexing throws, and with a
        // null entry, ToString throws.
        m_Label1 = objs[0].ToString();
        m_Label2 = objs[1].ToString();
    }

    protected override void OnInitView(params object[] objs)
    {
        if(view != null)
        {
            view.Init(m_Label1, m_Label2);
        }
        else
        {
            LogManager.instance.DebugLogError("EnergyBuy View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnBuyClick(params object[] objs)
    {
        ClientSocket.instance.SendMessage(4800, 20);
    }

    private void OnClosePanel(params object[] objs)
    {
        view.ClosePanel();
    }
}
