/*
 * Controls the super team show awards view. It binds the create, open and close events, requests
 * history scores when the view is initialised, and on the score reply sorts the shared score
 * collection and then accepts its changes.
 */
using UnityEngine;

public class SuperTeamShowAwardsControl : BaseViewControl<SuperTeamShowAwardsView>
{
    private const int PLAYINDEX = 3;

    private int m_CurrentPlay = PLAYINDEX;

    protected override void OnInit()
    {
       
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWAWARDS_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWAWARDS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWAWARDS_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWSCORE_GETSCORE_ACK, OnGetScoreAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        // The history request goes out only when acn is set; otherwise an error is logged and
        // nothing is requested.
        if(acn != null)
        {
            SuperTeamShowMsg.OnHistoryScoreReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShowAwards View Missing!");
        }
    }

    private void OnGetScoreAck(params object[] objs)
    {
        // Sorting happens before AcceptChanges, so the changes are accepted in sorted order.
        DataShortcut.M_SuperTeamShowScoreData.GetDataCollection().SortByReal();
        DataShortcut.M_SuperTeamShowScoreData.GetDataCollection().AcceptChanges();
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }
}
