using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyJSON;

/// <summary>
/// Club statis.
/// </summary>
public class ClubStatis : MonoBehaviour
{
    /// <summary>
    /// The statis data.
    /// </summary>
    private StatisData _statisData = new StatisData();

    /// <summary>
    /// The on reward click.
    /// </summary>
    private bool _onRewardClick
    {
        get
        {
            return _statisData.onRewardClick;
        }
        set
        {
            _statisData.onRewardClick = value;
        }
    }

    /// <summary>
    /// The time.
    /// </summary>
    private float _time
    {
        get
        {
            return _statisData.time;
        }
        set
        {
            _statisData.time = value;
        }
    }

    /// <summary>
    /// Gets the pass time.
    /// </summary>
    /// <value>The pass time.</value>
    private float _passTime
    {
        get
        {
            return EventControl<DanceControl, int>.instance.realTime - _time;
        }
    }

    /// <summary>
    /// Gets the remaining time.
    /// </summary>
    /// <value>The remaining time.</value>
    public int remainingTime
    {
        get
        {
            // After a pick the stored value is returned unchanged, so the countdown stops where it
            // was.
            if (!_onRewardClick)
            {
                // Count up from a 10 second window, clamped at 0 so the display never goes
                // negative. Example: 3.2 seconds passed gives ceil(6.8) = 7. Once a card is picked
                // the last value is frozen.
                _statisData.remainingTime = Mathf.Max(Mathf.CeilToInt(10f - _passTime), 0);
            }
            return _statisData.remainingTime;
        }
    }

    /// <summary>
    /// The reward items.
    /// </summary>
    public List<GameObject> rewardItems = new List<GameObject>();

    /// <summary>
    /// The rewards.
    /// </summary>
    private List<Reward> _rewards = new List<Reward>();

    /// <summary>
    /// The extra fields.
    /// </summary>
    public string[] extraFields;

    /// <summary>
    /// The extra items.
    /// </summary>
    public GameObject[] extraItems;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubStatisEvent.StatisDance, StatisDance);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // A zero _time means no result has arrived yet. After 10 seconds without a pick, the first
        // card is picked automatically.
        if (_time != 0 && !_onRewardClick && _passTime > 10f)
        {
            OnRewardClick(rewardItems[0]);
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(ClubStatisEvent.StatisDance, StatisDance);
        Singleton<ClubRewardsManager>.instance.Clear();
    }

    /// <summary>
    /// Statiss the dance.
    /// </summary>
    /// <param name="args">Arguments.</param>
    void StatisDance(object[] args)
    {
        string data = (string)args[0];
        JsonData jsonData = JsonMapper.ToObject(data);
        JsonData jsonReward = jsonData["rewards"];
        // Rewards are appended, so a second StatisDance event on the same instance adds to the
        // earlier list.
        for (int i = 0; i != jsonReward.Count; i++)
        {
            JsonData currentReward = jsonReward[i];
            Reward reward = new Reward();
            reward.itemCode = currentReward["rewardID"].ToInt();
            reward.times = currentReward["times"].ToInt();
            reward.days = currentReward["days"].ToInt();
            _rewards.Add(reward);
        }
        transform.GetChild(0).gameObject.SetActive(true);
        // Setting _time starts both the countdown and the auto-pick timer in Update.
        _time = EventControl<DanceControl, int>.instance.realTime;
    }

    /// <summary>
    /// Raises the reward click event.
    /// </summary>
    /// <param name="rewardItem">Reward item.</param>
    void OnRewardClick(GameObject rewardItem)
    {
        // Guards against a second pick from a click during the animation or from the timeout in
        // Update.
        if (_onRewardClick)
        {
            return;
        }
        // If the item is not in rewardItems, currentIndex is -1 and the rewards are added in list
        // order.
        int currentIndex = rewardItems.IndexOf(rewardItem);
        for (int i = 0; i != _rewards.Count; i++)
        {
            // Reward 0 always goes to the clicked card, and the others shift to fill the gaps.
            // Example: with 3 rewards and card 2 clicked, slot 0 gets reward 1, slot 1 gets reward
            // 2 and slot 2 gets reward 0.
            int currentRewardIndex = i != currentIndex ? (i < currentIndex ? i + 1 : i) : 0;
            Reward reward = _rewards[currentRewardIndex];
            ClubRewardsManager.RewardInformation rewardInformation = new ClubRewardsManager.RewardInformation();
            rewardInformation.itemCode = reward.itemCode;
            rewardInformation.times = reward.times;
            rewardInformation.days = reward.days;
            Singleton<ClubRewardsManager>.instance.AddInformation(reward.itemCode, rewardInformation);
        }
        OpenReward(rewardItem);
        // The flag is set after the coroutine starts. Because nothing between them yields, no
        // second pick can run in between.
        _onRewardClick = true;
    }

    /// <summary>
    /// Opens the reward.
    /// </summary>
    /// <param name="rewardItem">Reward item.</param>
    void OpenReward(GameObject rewardItem)
    {
        StartCoroutine(OpenRewardCoroutine(rewardItem));
    }

    /// <summary>
    /// Openrewards the coroutine.
    /// </summary>
    /// <returns>The coroutine.</returns>
    /// <param name="rewardItem">Reward item.</param>
    IEnumerator OpenRewardCoroutine(GameObject rewardItem)
    {
        UIButtonTween rewardButtonTween = rewardItem.GetComponent<UIButtonTween>();
        rewardButtonTween.Play(true);
        // All colliders are disabled so no other card can be clicked while the reveal plays.
        foreach (GameObject item in rewardItems)
        {
            item.GetComponent<Collider>().enabled = false;
        }
        while (rewardButtonTween.isPlaying)
        {
            yield return 1;
        }
        float delayTime = EventControl<DanceControl, int>.instance.realTime;
        while (EventControl<DanceControl, int>.instance.realTime - delayTime < 1f)
        {
            yield return 1;
        }
        // The other cards are flipped only after the chosen card's tween has ended and one more
        // second has passed.
        foreach (GameObject item in rewardItems)
        {
            if (item == rewardItem)
            {
                continue;
            }
            UIButtonTween buttonTween = item.GetComponent<UIButtonTween>();
            buttonTween.Play(true);
        }
        foreach (GameObject item in rewardItems)
        {
            if (item == rewardItem)
            {
                continue;
            }
            UIButtonTween buttonTween = item.GetComponent<UIButtonTween>();
            while (buttonTween.isPlaying)
            {
                yield return 1;
            }
        }
        delayTime = EventControl<DanceControl, int>.instance.realTime;
        while (EventControl<DanceControl, int>.instance.realTime - delayTime < 1f)
        {
            yield return 1;
        }
        // The panel hides one second after the last flip tween finishes.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Defines the <see cref="StatisData" />
    /// </summary>
    private class StatisData
    {
        /// <summary>
        /// The onRewardClick.
        /// </summary>
        public bool onRewardClick;

        /// <summary>
        /// The time.
        /// </summary>
        public float time;

        /// <summary>
        /// The remainingTime.
        /// </summary>
        public int remainingTime;
    }

    /// <summary>
    /// Defines the <see cref="Reward" />
    /// </summary>
    private class Reward
    {
        /// <summary>
        /// The itemCode.
        /// </summary>
        public int itemCode;

        /// <summary>
        /// The times.
        /// </summary>
        public int times;

        /// <summary>
        /// The days.
        /// </summary>
        public int days;
    }
}
