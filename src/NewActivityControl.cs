using UnityEngine;

/// <summary>
/// Controller of the lobby's new-activity pop-up (CommunityHallView opens it at most once a day,
/// comparing today with the "SAVED_TIME" date): opening it records today.
/// </summary>
public class NewActivityControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.NEWACTIVITY_VIEW_OPEN, OnViewOpen);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnViewOpen(params object[] objs)
    {
        PlayerPrefs.SetString("SAVED_TIME", System.DateTime.Now.ToString("yyyy-MM-dd"));
    }
}
