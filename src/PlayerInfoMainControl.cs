/// <summary>
/// Drives the player info bar from game events. When the view initializes, the controller picks the
/// view's sub-panel and then refreshes. The refresh reads the local user's detail, redraws the
/// view, enables the click areas, and rebroadcasts the nickname for the head frame. Icon updates
/// replace only the photo. A coin click either requests an in-game check when the mahjong data
/// needs a reconnect, or opens the coin popup.
/// </summary>
public class PlayerInfoMainControl : BaseViewControl<PlayerInfoMainView>
{
    PlayerInfoMainView view { get { return acn; } }
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 注册事件处理
    /// </summary>
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.PLAYERINFOMAIN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.PLAYERINFOMAIN_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.PLAYERINFOMAIN_REFRESH, RefreshWidgt);
        AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_ICON, UpdateIcon);
        AddSingleViewEvent(GameEvent.MAHJONGLOBBY_COIN_CLICK, OnRelaxationCoinClick);
    }

    protected override void OnInitView(params object[] obj)
    {
        if (view != null)
        {
            view.InitView();
            RefreshWidgt();
        }
    }

    public override void Reset()
    {
    }

    protected override void OnUpdate()
    {
    }

    private void RefreshWidgt(params object[] obj)
    {
        UserDetail detail = DataShortcut.GetMyDatail();
        if (detail != null)
        {
            view.RefreshInfo();
            // VIP level 0 with membership 2 turns the VIP collider off and leaves the member
            // collider to its inspector flag.
            view.SetBoxColliderActive(detail.M_VIPLevel > 0, detail.M_Membership > 0);
            GameEventControl.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_HEADFRAME_REFRESH, detail.M_NickName);
        }
    }

    private void UpdateIcon(params object[] obj)
    {
        string temp = (string)obj[0];
        view.RefreshHead(temp);
    }

    private void OnRelaxationCoinClick(params object[] obj)
    {
        if(DataShortcut.M_MahjongData.GetNeedReConnect())
        {
            MahjongMsg.OnCheckInGameReq();
        }
        else
        {
            view.OnRelaxationCoinOpen();
        }
    }
}
