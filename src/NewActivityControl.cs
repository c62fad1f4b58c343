using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the lobby's new-activity pop-up (CommunityHallView opens it at most once a day,
/// comparing today with the "SAVED_TIME" date): opening it records today and shows the big images
/// of the new activities.
/// </summary>
public class NewActivityControl : BaseViewControl<NewActivityView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.NEWACTIVITY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NEWACTIVITY_VIEW_CLOSE);
    }

    protected override void OnInitView(params object[] objs)
    {
        PlayerPrefs.SetString("SAVED_TIME", System.DateTime.Now.ToString("yyyy-MM-dd"));
        if (acn != null)
        {
            List<string> bigImages = new List<string>();
            foreach (int id in DataShortcut.M_NewActivityData.GetCurNewActivities())
            {
                bigImages.Add(Singleton<ActivityInfoTable>.instance[id].bigImage);
            }
            acn.ShowBigImages(bigImages);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NewActivity View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
