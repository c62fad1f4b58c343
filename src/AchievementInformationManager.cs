using System.Collections.Generic;

/// <summary>
/// The daily achievement table, keyed by achievement id, with the ids of each big type in table
/// order (the info reply names an achievement by its big type and its index there). conditions
/// and rewards list ids of the condition and reward tables, separated by ';'.
/// </summary>
public class AchievementInformationManager : CollectionSingleton<AchievementInformationManager, AchievementInformationManager.AchievementInformation, int>
{
    public class AchievementInformation
    {
        public int ID;
        public byte type;
        public string conditions;
        public string rewards;

        private List<int> m_ConditionValidIDs;
        private List<int> m_RewardValidIDs;

        public List<int> conditionValidIDs { get { return m_ConditionValidIDs ?? (m_ConditionValidIDs = ParseIDs(conditions)); } }
        public List<int> rewardValidIDs { get { return m_RewardValidIDs ?? (m_RewardValidIDs = ParseIDs(rewards)); } }

        static List<int> ParseIDs(string text)
        {
            List<int> ids = new List<int>();
            foreach (string part in (text ?? string.Empty).Split(';'))
            {
                int id;
                if (int.TryParse(part, out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }
    }

    private Dictionary<byte, List<int>> m_TypeIDs = new Dictionary<byte, List<int>>();

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// The ids of one big type, or null when the table has none.
    /// </summary>
    public List<int> this[byte type] { get { return m_TypeIDs.ContainsKey(type) ? m_TypeIDs[type] : null; } }

    protected override bool OnInformationHanlder(AchievementInformation information)
    {
        if (!m_TypeIDs.ContainsKey(information.type))
        {
            m_TypeIDs[information.type] = new List<int>();
        }
        if (!m_TypeIDs[information.type].Contains(information.ID))
        {
            m_TypeIDs[information.type].Add(information.ID);
        }
        return base.OnInformationHanlder(information);
    }
}
