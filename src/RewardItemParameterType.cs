/// <summary>
/// Item codes of rewards given as a value, for the reward message.
/// </summary>
public enum RewardItemParameterType
{
	RewardItemParameterType_Energy = 4,
}
