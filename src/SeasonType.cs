/// <summary>
/// Kind of a ladder season, as the season table's mode column and the server give it:
/// ELM_SINGLE = 1, ELM_COUPLE = 2.
/// </summary>
public enum SeasonType
{
	ETTKirin_SEASON_SINGLE = 1,//单人赛
	ETTKirin_SEASON_COUPLE = 2,//双人赛
}
