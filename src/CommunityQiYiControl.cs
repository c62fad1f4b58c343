/*
 * Controls the adventure popup view by registering its create, open and close events. When the
 * view is initialised, it starts the view's adventure animation, or logs an error if no view is
 * attached.
 */
using UnityEngine;

/// <summary>
/// 社区，奇遇
/// </summary>
public class CommunityQiYiControl : BaseViewControl<CommunityQiYiView>
{
    #region override method
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.COMMUNITYQIYI_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.COMMUNITYQIYI_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMMUNITYQIYI_VIEW_CLOSE);
    }
    protected override void OnCreateView(params object[] objs)
    {

    }
    protected override void OnInitView(params object[] objs)
    {
        if (null != acn)
        {
            acn.startAdventure();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("CommunityQiYi View Missing!");
        }
    }
    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {

    }
    #endregion
}
