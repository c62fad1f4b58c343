/// <summary>
/// Property code that UserDetail raises with USER_PROPERTY_CHANGE (as int); the numbers it shares
/// with userProperty are the same.
/// </summary>
public enum PropertyType
{
	GoldCash = userProperty.GCash,
	DiamondCash = userProperty.MCash,
	Level = userProperty.Level,
	RelaxationCoin = userProperty.RelaxationCoin,
	SRCCash = 4,
	NDCash = 5,
}
