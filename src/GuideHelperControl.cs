/*
 * Controller for GuideHelperView that registers its create, open and close game events, and logs
 * an error if the view is missing at init. Reset sends the skip-first request while the local
 * player's character is still flagged as entering the community for the first time.
 */
using UnityEngine;

public class GuideHelperControl : BaseViewControl<GuideHelperView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.GUIDEHELPER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.GUIDEHELPER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.GUIDEHELPER_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {            
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("GuideHelper View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void  Reset()
    {
        InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
        if (data.GetPlayerCharacterInfo(data.M_Uid).M_isFirstEnterCommunity)
        {
            InterActiveCommunityMsg.OnSkipFirstReq();
        }
    }
}
