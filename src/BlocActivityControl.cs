/*
 * Controller for the bloc activity view: it subscribes to the create, open and close view events
 * and, when the view initializes, refreshes its button state.
 */
using UnityEngine;


public class BlocActivityControl : BaseViewControl<BlocActivityView>
{

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {

        AddCreateViewEvent(GameEvent.BLOCACTIVITY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BLOCACTIVITY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BLOCACTIVITY_VIEW_CLOSE);
    }
    protected override void OnCreateView(params object[] objs)
    {

    }


    /// <summary>
    /// 界面创建事件
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        // When acn is missing, an error is logged instead of refreshing the buttons.
        if(acn != null )
        {
            acn.RefreshBtnState();
            Singleton<LogManager>.instance.DebugLogWarning("OnInitView");
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BlocActivity View Missing!");
        }

    }

    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {}
	
}
