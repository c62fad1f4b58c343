/// <summary>
/// Item codes that the reward popup shows for values that are not bag items.
/// </summary>
public enum RewardItemType
{
	RewardItemType_Money = 1,
	RewardItemType_ActiveItem = 3,
	RewardItemType_Exp = 5,
}
