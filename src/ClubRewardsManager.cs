/// <summary>
/// Holds club reward entries in a CollectionSingleton keyed by int, each with an item code plus a
/// times or days amount, and turns them into display text.
/// </summary>
public class ClubRewardsManager : CollectionSingleton<ClubRewardsManager, ClubRewardsManager.RewardInformation, int>
{
    public class RewardInformation
    {
        public int itemCode;
        public int times;
        public int days;

        /// <summary>
        /// Empty when the item code has no entry.
        /// </summary>
        public string itemName
        {
            get
            {
                ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
                return itemInformation == null
                    ? string.Empty
                    : itemInformation.itemName;
            }
        }

        /// <summary>
        /// Both -1 returns LANGUUAGE_KEY_17's text. A times of -1 alone returns days followed by
        /// LANGUUAGE_KEY_18's text, for example 7 and then that text. Otherwise it returns x and
        /// times, such as x3.
        /// </summary>
        public string unit
        {
            get
            {
                if (times == -1 && days == -1)
                    return UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                else if (times == -1)
                    return days + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_18];
                else
                    return "x" + times;
            }
        }
    }

    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }
}
