/// <summary>
/// Kinds of an achievement reward as the prize reply codes them; an Items reward names its item,
/// the others are amounts (the codes that AchieveManager uses for gold, diamonds and energy).
/// </summary>
public enum RewardItem : byte
{
	Items = 0,
	GCash = 1,
	MCash = 2,
	Energy = 8,
}
