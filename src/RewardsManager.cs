using System.Collections.Generic;

/// <summary>
/// Rewards of the last dance round, in the order they came; a later reward with the same key
/// replaces the earlier one in place.
/// </summary>
public class RewardsManager : Singleton<RewardsManager>
{
    public class RewardInformation
    {
        public int itemCode;
        public int times;
        public int days;
    }

    private List<int> _keys = new List<int>();
    private Dictionary<int, RewardInformation> _rewards = new Dictionary<int, RewardInformation>();

    /// <summary>
    /// The reward at this position, or null.
    /// </summary>
    public RewardInformation this[int index]
    {
        get { return index >= 0 && index < _keys.Count ? _rewards[_keys[index]] : null; }
    }

    public int count
    {
        get { return _keys.Count; }
    }

    public void AddReward(int key, RewardInformation info)
    {
        if (!_rewards.ContainsKey(key))
        {
            _keys.Add(key);
        }
        _rewards[key] = info;
    }

    public void Clear()
    {
        _keys.Clear();
        _rewards.Clear();
    }
}
