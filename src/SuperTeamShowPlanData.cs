/// <summary>
/// 赛事计划表数据结构
/// </summary>
public class SuperTeamShowPlanData : BaseData {
    /// <summary>
    /// Rows for the plan list, rebuilt by OnMatchPlanAck through Clear, AddInformation, Sort and
    /// AcceptChange.
    /// </summary>
    private SuperTeamShowPlanDataCollection data = new SuperTeamShowPlanDataCollection();

    public void Clear() {
        data.Clear();
    }

    public void AddInformation(string groupName, int screen, int tNo, int time) {
        SuperTeamShowPlanInfo info = new SuperTeamShowPlanInfo();
        info.groupName = groupName;
        info.screen = screen;
        info.tNo = tNo;
        // The Unix epoch is converted to local time before the seconds are added, so the month,
        // day, hour and minute shown are local.
        System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        System.DateTime toNow = dtStart.AddSeconds(time);
        // The localized format receives month, day, hour and minute as arguments 0 to 3.
        info.time = string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOWPLANMATCHTIME"]
            , toNow.Month
            , toNow.Day
            , toNow.Hour
            , toNow.Minute);
        data.AddInformation(info);
    }

    public void AcceptChange() {
        data.AcceptChanges();
    }

    public void Sort() {
        data.Sort();
    }

    public SuperTeamShowPlanDataCollection GetCollectionData() {
        return data;
    }

    public void Reset() {

    }
}
