/*
 * Controls the help view that lists ranked show records. Opening the view requests the ranking, a
 * click on a row requests that row's record file, and a refresh acknowledgment starts a countdown
 * shown on the view. It reaches the view through acn and the list through DataShortcut.
 */
using System.Collections;
using UnityEngine;

public class SuperTeamShowHelpControl : BaseViewControl<SuperTeamShowHelpView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddCreateViewEvent(GameEvent.SUPERTEAMSHOWHELP_VIEW_CREATE);
        base.AddOpenViewEvent(GameEvent.SUPERTEAMSHOWHELP_VIEW_OPEN);
        base.AddCloseViewEvent(GameEvent.SUPERTEAMSHOWHELP_VIEW_CLOSE);

        base.AddSingleViewEvent(GameEvent.SUPERTEAMSHOWHELP_GOHELP_CLICK, new EventHandler(GOHelpClick));
        base.AddSingleViewEvent(GameEvent.SUPERTEAMSHOWHELP_REFRESH_ACK, new EventHandler(RefreshTime));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // Without acn only an error is logged and no ranking request is sent.
        if (this.acn != null)
        {
            SuperTeamShowMsg.OnHelpRankReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShowHelp View Missing!");
        }
    }

    #region Click
    private void GOHelpClick(params object[] objs)
    {
        // The row index comes from the view's click event. It indexes the sorted help list, so it
        // must be in range.
        int index = (System.Int32)objs[0];

        string recodeFile = DataShortcut.M_SuperTeamShowHelpData.GetRecodeFileByIndex(index);

        SuperGroupMessage.SGHelpReq("download/sgrecord?file=" + recodeFile);
    }

    private void RefreshTime(params object[] objs)
    {
        int time = (int)objs[0];
        this.acn.StartCoroutine(TimeCount(time));
    }

    /// <summary>
    /// Counts down from time seconds and updates the label about every 0.3 s with hours and
    /// minutes. leftTime is truncated toward zero, so 0.5 s past the end still reads 0 and the loop
    /// ends only once a full second has passed.
    /// </summary>
    private IEnumerator TimeCount(int time)
    {
        float endTime = Time.time + time;
        int leftTime = time;

        while (leftTime >= 0)
        {
            leftTime = (int)(endTime - Time.time);
            string str = new System.TimeSpan(0, 0, leftTime).ToString();

            System.TimeSpan span = new System.TimeSpan(0, 0, leftTime);
            this.acn.SetLeftTime(string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOWHELPTIMETIP"], span.Hours, span.Minutes));

            yield return new WaitForSeconds(0.3f);

        }
    }
    #endregion

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
