/// <summary>
/// Property code carried as int by USER_PROPERTY_CHANGE (UserDetail raises it with PropertyType);
/// the numbers must match PropertyType's.
/// </summary>
public enum userProperty
{
    GCash = 0,
    MCash = 1,
    diamond = MCash,
    Level = 2,
    RelaxationCoin = 3,
}
