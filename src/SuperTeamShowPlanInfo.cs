/// <summary>
/// Describes one scheduled match, whose M_ShowNo fills a localized template with the round text for
/// tNo+1 and the screen number.
/// </summary>
public class SuperTeamShowPlanInfo
{
	public string groupName;
	public int screen;
	public int tNo;
	public string time;

	public string M_ShowNo {
		get {
			return string.Format (UserMgr.getInstance.languageReader ["SUPERTEAMSHOWPLANMATCH"], UserMgr.getInstance.languageReader ["SAO_DANG_LOGIC_NUM_" + (1 + tNo)], screen);
		}
	}
}
