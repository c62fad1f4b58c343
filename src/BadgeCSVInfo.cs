/// <summary>
/// One row of the badge table, keyed by BadgeId; the player's state of the badge (from the badge
/// summary in BadgeSystemManager) and whether it shows the worn tick are read alongside.
/// </summary>
public class BadgeCSVInfo
{
    public int BadgeId;
    /// <summary>
    /// Style tab: 1 normal, 2 private, 3 extreme.
    /// </summary>
    public int badgeType;
    public int BadgeOrder;
    /// <summary>
    /// 1-based kind of the badge's bonus.
    /// </summary>
    public int badgeAttributeType;
    /// <summary>
    /// 1-based head slot the badge is worn in.
    /// </summary>
    public int headShowPos;

    /// <summary>
    /// BadgeSystemManager's state of the badge (0 may be activated, 1 locked, 2 may be upgraded,
    /// 3 top level).
    /// </summary>
    public byte badgestate { get { return Singleton<BadgeSystemManager>.instance[BadgeId].badgeState; } }

    /// <summary>
    /// 1 while worn.
    /// </summary>
    public byte badgeusedState { get { return Singleton<BadgeSystemManager>.instance[BadgeId].isUsedBadge; } }

    public BadgeTickEquip badgeTickShow { get; set; }
}
