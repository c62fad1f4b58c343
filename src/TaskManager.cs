/*
 * Tracks task progress and reward details parsed from server acknowledgements, keyed by the IDs
 * that AchievementInformationManager maps from each type and code pair. OnAchieveNewInfoAck
 * rebuilds the task table. OnAchievePrizeInfoReq selects a task and clears rewards before
 * OnAchievePrizeInfoAck fills them. OnAchieveGetPrizeAck updates the selected task and, in the
 * lobby, credits its cash rewards. selectedTaskID links these calls, so it must name a stored task
 * before the prize acknowledgement arrives.
 */
using System;
using System.Collections.Generic;

public class TaskManager : StateManager<TaskManager>, ICollectionSingleton {
	public class Task {
		public int ID;
		public TaskState state;

		/// <summary>
		/// Follows the first valid condition ID of this task's definition to its description.
		/// </summary>
		public string condition { get { return Singleton<AchievementConditionManager>.instance[Singleton<AchievementInformationManager>.instance[ID].conditionValidIDs[0]].description; } }
		public bool achieveEnabled { get { return state == TaskState.Completed; } }
	}
	/// <summary>
	/// Declaration order matters: sorting by state puts Completed first, then Incompleted, then
	/// Achieved.
	/// </summary>
	public enum TaskState	:	byte {
		Completed,
		Incompleted,
		Achieved
	}
	public class TaskReward {
		public int itemcode;
		
		public byte limitType;
		public int limitValue;

		public string name { get {
				switch (itemcode) {
					case (int)RewardItem.GCash: return UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP1];
					case (int)RewardItem.MCash: return UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP2];
					case (int)RewardItem.Energy: return UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP3];
					default: ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemcode]; return info == null ? itemcode.ToString() : info.itemName;
				}
			} }
		/// <summary>
		/// Cash and energy show the amount with a label. Items show a fixed text for limitValue -1,
		/// the amount with a label for limitType 0, or "x" plus the amount otherwise.
		/// </summary>
		public string limit { get {
				switch (itemcode) {
					case (int)RewardItem.GCash: return limitValue.ToString() + UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP4];
					case (int)RewardItem.MCash: return limitValue.ToString() + UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP2];
					case (int)RewardItem.Energy: return limitValue.ToString() + UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP3];
					default: if (limitValue == -1) return UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP5]; else return limitType == 0 ? limitValue.ToString() + UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP6] : "x" + limitValue;
				}
			} }
	}
	public int selectedTaskID = 0;

	private Dictionary<int, Task> _tasks = new Dictionary<int, Task>();
	private List<TaskReward> _taskRewards = new List<TaskReward>();

	public Task this[int ID] { get { return _tasks.ContainsKey(ID) ? _tasks[ID] : null; } }
    /// <summary>
    /// A byte argument picks this reward indexer and an int picks the task indexer; an index past
    /// the end gives null.
    /// </summary>
    public TaskReward this[byte index] { get { return _taskRewards.Count>index ? _taskRewards[index] : null; } }
	public List<int> taskIDs { get { return new List<int>(_tasks.Keys); } }

	public int taskCount { get { return _tasks.Count; } }
	public int rewardCount { get { return _taskRewards.Count; } }

	public void OnAchieveNewInfoReq() {
	}
	public void OnAchieveNewInfoAck(Message message) {
		message.Clear();

		byte achieveMaxValue = 0;
		message.Pop(ref achieveMaxValue);
		_tasks.Clear();
		
		// Counts are bytes and the loops stop on equality, so a count of 0 reads nothing.
		for (int achieveCnt = 0; achieveCnt != achieveMaxValue; ++achieveCnt) {
			byte bigType = 0, listCnt = 0;
			message.Pop(ref bigType).Pop(ref listCnt);

			for (int achieveListCnt = 0; achieveListCnt != listCnt; ++achieveListCnt) {
				byte code = 0, isGetWay = 0, state = 0;
				message.Pop(ref code).Pop(ref isGetWay).Pop(ref state);
				// The entry's three bytes are already read, so skipping an unknown type keeps the
				// message aligned.
				if(Singleton<AchievementInformationManager>.instance[bigType] == null) {continue;}
				int id = Singleton<AchievementInformationManager>.instance[bigType][code];
				_tasks[id] = new Task();
				_tasks[id].ID = id;
				// isGetWay 1 with state 1 gives Achieved, isGetWay 1 with any other state gives
				// Completed, and any other isGetWay gives Incompleted.
				_tasks[id].state = isGetWay == 1 ? state == 1 ? TaskState.Achieved : TaskState.Completed : TaskState.Incompleted;
			}

			// After each group the table is cleared and re-added in ascending TaskState order.
			List<KeyValuePair<int, Task>> tmp = new List<KeyValuePair<int, Task>>(_tasks);
			tmp.Sort(delegate(KeyValuePair<int, Task> s1, KeyValuePair<int, Task> s2) { return s1.Value.state.CompareTo(s2.Value.state); });
			_tasks.Clear();
			foreach (KeyValuePair<int, Task> pair in tmp) { _tasks.Add(pair.Key, pair.Value); }
		}
	}
	public void OnAchievePrizeInfoReq(int taskID)
	{
		AchievementInformationManager.AchievementInformation info = Singleton<AchievementInformationManager>.instance[taskID];
        selectedTaskID = taskID;
        _taskRewards.Clear();
	}
	/// <summary>
	/// A nonzero first value is returned at once, with the reward list left as it is.
	/// </summary>
	public int OnAchievePrizeInfoAck(Message message) {
		message.Clear();

		int ret = 0;
		message.Pop(ref ret);
		
		if(ret != 0) { return ret; }
		
		byte rewardCount = 0;
		message.Pop(ref rewardCount);
		for (byte i = 0; i != rewardCount; ++i) {
			byte rewardTypeCode = 0;
			int i0 = 0, i1 = 0, i2 = 0;
			message.Pop(ref rewardTypeCode).Pop(ref i0).Pop(ref i1).Pop(ref i2);
			
			TaskReward reward = new TaskReward();
			// Item rewards carry a code, a limit and a fallback value. For example, i0 5001, i1
			// -1, i2 7 gives itemcode 5001, limitType 0 and limitValue 7, while i1 3 gives
			// limitType 1 and limitValue 3. Other kinds use the kind code as itemcode, limitType 2
			// and i0 as the amount.
			reward.itemcode = (RewardItem)rewardTypeCode == RewardItem.Items ? i0 : rewardTypeCode;
			reward.limitType = (byte)((RewardItem)rewardTypeCode == RewardItem.Items ? i1 == -1 ? 0 : 1 : 2);
			reward.limitValue = (RewardItem)rewardTypeCode == RewardItem.Items ? i1 == -1 ? i2 : i1 : i0;
			_taskRewards.Add(reward);
		}
		return 0;
	}
	
	public void OnAchieveGetPrizeReq() {
		AchievementInformationManager.AchievementInformation info = Singleton<AchievementInformationManager>.instance[selectedTaskID];
	}
	public int OnAchieveGetPrizeAck(Message message) {
		message.Clear();

		int ret = 0;
		message.Pop(ref ret);
		// A failure sets the task to Completed rather than leaving it unchanged; selectedTaskID
		// must be a key of _tasks.
		_tasks[selectedTaskID].state = ret == 0 ? TaskState.Achieved : TaskState.Completed;
		
		if(ret != 0) { return ret; }

        Singleton<ClientSocket>.instance.SendMessage(1800, 12);
        // Cash is credited only in the lobby. GCash and MCash values are summed over all valid
        // reward IDs of the task, and other reward types are ignored here.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLobby)
        {
            int gcash = 0, mcash = 0;
            foreach (int validID in Singleton<AchievementInformationManager>.instance[selectedTaskID].rewardValidIDs)
            {
                AchievementRewardManager.AchievementReward reward = Singleton<AchievementRewardManager>.instance[validID];
                switch (reward.type)
                {
                    case AchievementRewardManager.AchievementRewardType.GCash: gcash += reward.rewardValue; break;
                    case AchievementRewardManager.AchievementRewardType.MCash: mcash += reward.rewardValue; break;
                }
            }
            DataShortcut.GetMyDatail().AddGoldCash(gcash);
            DataShortcut.GetMyDatail().AddDiamondCash(mcash);
        }
		return 0;
	}
}
