/*
 * Magic room screen that reports its own creation and destruction on the global game event bus. On
 * open it passes itself as the event argument, so a controller can keep a reference to it. The
 * controller decides which fragment-compose and black-market entries are available, and the view
 * shows the normal or grey object for each. Click handlers only raise events and leave the
 * response to whoever listens.
 */
using UnityEngine;

public class MagicroomView : BaseView {
    [SerializeField]
    private Popup m_BlackMarketPop;
    [SerializeField]
    private GameObject m_BlackMarket;
    [SerializeField]
    private GameObject m_BlackMarketGrey;
    [SerializeField]
    private GameObject m_Fragment;
    [SerializeField]
    private GameObject m_FragmentGrey;


    private void Awake(){
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAGICROOM_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy(){
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAGICROOM_VIEW_CLOSE, new object[] { });
    }

    void Start (){
    }

    /// <summary>
    /// Exactly one object of each pair is shown: the normal one when the feature is open, the grey
    /// placeholder otherwise. SetBlackMarketOpend below applies the same rule to the black market
    /// pair.
    /// </summary>
    public void SetFragmentComposeOpened(bool isFragmentComposeOpened){
        m_Fragment.SetActive(isFragmentComposeOpened);
        m_FragmentGrey.SetActive(!isFragmentComposeOpened);
    }

    public void SetBlackMarketOpend(bool isBlackMarketOpened){
        m_BlackMarket.SetActive(isBlackMarketOpened);
        m_BlackMarketGrey.SetActive(!isBlackMarketOpened);
    }

    // Click
    private void OnFragmentComposeGreyClick(){
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAGICROOM_FRAGMENTCOMPOSE_CLICK, new object[] { });
    }

    // Click
    private void OnCaiFengClick(){
        // Asks for a room change to State.StateCompose, sent as the event's only argument.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO,new object[] { State.StateCompose});
    }

    private void OnBlackMarketShopClick(){
        Singleton<LogManager>.instance.DebugLogError("black enter req ");
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAGICROOM_BLACKMARKET_CLICK, new object[] { });
    }

    public void OpenBlackMarketWidget(){
        m_BlackMarketPop.Open();
    }
}
