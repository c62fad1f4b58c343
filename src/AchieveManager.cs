/*
 * Keeps the player's achievement progress, joined by ID to the static definitions in
 * AchieveInformationManager, and groups it by achievement type for display. The info
 * acknowledgement clears everything, reparses the message and then prunes follow-up task entries.
 * OnInformationHanlder fills a record's part and collection slots and updates the per-type lists
 * and counters. The reward acknowledgement updates those lists and counters in place, swaps in the
 * next achievement of a chain, credits cash and re-sorts the type list by SortWeight. selectedType
 * and selectedAchievementID must be set before the selection properties or the reward request are
 * used.
 */
using System;
using System.Collections.Generic;

public class AchieveManager : CollectionSingleton<AchieveManager, AchieveManager.AchieveData, int> 
{
	public class AchieveData {
		public int ID;

		public int progress;
		public byte stateFlag;

		private int _collectionCount;
		/// <summary>
		/// _parts is indexed by item smallType % 100, so only slots 0 to 29 are kept. _collections
		/// holds the first six set items, zero-padded.
		/// </summary>
		private int[] _parts = new int[30];
		private int[] _collections = new int[6];

		/// <summary>
		/// Lower weight sorts first: Completed 1, InProgress 2, Received 3, Overdue 4, and any
		/// stateFlag outside the enum 5.
		/// </summary>
		public int SortWeight { get {
            switch ((AchieveState)stateFlag) {
                case AchieveState.Completed: return 1;
                case AchieveState.InProgress: return 2;
                case AchieveState.Received: return 3;
                case AchieveState.Overdue: return 4;
                default: return 5;
            }}
        }
        
		public AchieveState state { get { return (AchieveState)stateFlag; } set { stateFlag = (byte)value; } }
		public AchieveInformationManager.AchieveInformation achieveInformation { get { return Singleton<AchieveInformationManager>.instance[ID]; } }

		/// <summary>
		/// The definition's content is a format string whose {0} is replaced with progress; an
		/// unknown ID gives an empty string.
		/// </summary>
		public string condition { get { return achieveInformation == null ? string.Empty : string.Format(achieveInformation.content, progress); } }

		public bool inProgress { get { return state == AchieveState.InProgress; } }
		public bool notInProgress { get { return !inProgress; } }
		public bool completed { get { return state == AchieveState.Completed; } }
		public bool uncompleted { get { return !completed; } }
		public bool received { get { return state == AchieveState.Received; } }
		public bool unreceived { get { return !received; } }
		
		public int[] parts { get { return _parts; } }
		public int[] collections { get { return _collections; } }
		public int collectionCount { get { return _collectionCount; } set { _collectionCount = value; } }
		
		/// <summary>
		/// Fraction of the set reached: progress 3 of collectionCount 6 gives 0.5 and the text
		/// "3/6". A zero count reports full progress 1 instead of dividing by zero.
		/// </summary>
		public float progressScale { get { return _collectionCount == 0 ? 1f : progress * 1f / _collectionCount; } }
		public string progressText { get { return progress + "/" + _collectionCount; } }

		public int collection0 { get { return _collections[0]; } }
		public int collection1 { get { return _collections[1]; } }
		public int collection2 { get { return _collections[2]; } }
		public int collection3 { get { return _collections[3]; } }
		public int collection4 { get { return _collections[4]; } }
		public int collection5 { get { return _collections[5]; } }

		public bool collected0 { get { return IsCollected(0); } }
		public bool collected1 { get { return IsCollected(1); } }
		public bool collected2 { get { return IsCollected(2); } }
		public bool collected3 { get { return IsCollected(3); } }
		public bool collected4 { get { return IsCollected(4); } }
		public bool collected5 { get { return IsCollected(5); } }

		public bool uncollected0 { get { return !collected0; } }
		public bool uncollected1 { get { return !collected1; } }
		public bool uncollected2 { get { return !collected2; } }
		public bool uncollected3 { get { return !collected3; } }
		public bool uncollected4 { get { return !collected4; } }
		public bool uncollected5 { get { return !collected5; } }
		
		/// <summary>
		/// A slot counts as collected only if the bag holds that item code with the forever flag.
		/// </summary>
		private bool IsCollected(int index) {
			BagInformation info = DataShortcut.M_BagData.GetBagInfoByItemcode(collections[index]);
			return info != null && info.M_IsForever;
		}
	}
	public class TypeInformation {
		public byte type;

		public int completedCount;
		public int unreceivedCount;
		public List<int> achievementIDs = new List<int>();

		/// <summary>
		/// The mode of the first listed ID decides the denominator. Task types count every
		/// definition of this type in AchieveInformationManager, so a chain counts all its steps
		/// even though only one is listed. Collection types count only the listed IDs. An empty
		/// list or an unknown first ID gives 0.
		/// </summary>
		public int achievementCount { get {
				if(achievementIDs.Count == 0) { return 0; }
				AchieveInformationManager.AchieveInformation information = Singleton<AchieveInformationManager>.instance[achievementIDs[0]];
				if(information == null) { return 0; }
				int count = 0;
				switch(information.mode) {
					case AchieveInformationManager.Mode.TaskType:
                        List<int> achieveList = Singleton<AchieveInformationManager>.instance[type];
                        count = achieveList == null ? 0 : achieveList.Count;
						break;
					case AchieveInformationManager.Mode.CollectionType:
						count = achievementIDs.Count;
						break;
				}
				return count;
			} }

		/// <summary>
		/// True while at least one achievement of this type is completed but its reward is not yet
		/// received.
		/// </summary>
		public bool hasCompleted { get { return unreceivedCount != 0; } }

		/// <summary>
		/// completedCount 2 of achievementCount 8 gives 0.25; a zero count gives 1.
		/// </summary>
		public float typeProgressScale { get { return achievementCount == 0 ? 1f : (float)completedCount / (float)achievementCount; } }
		public string typeProgress { get { return completedCount + "/" + achievementCount; } }
	}

	public enum AchieveState : byte {
		Overdue = 0,
		InProgress = 1,
		Completed = 2,
		Received = 3
	}

	/// <summary>
	/// Major protocol number sent with every request through SendMessage.
	/// </summary>
	private const int major_protocol = 4300;
	private const byte task_type = 1;
	/// <summary>
	/// rewardKey values for gold cash, diamond cash and energy, matched in
	/// OnAchievementGetRewardAck.
	/// </summary>
	private const int reward_gcash = 1;
	private const int reward_mcash = 2;
	private const int reward_energy = 8;

	public byte selectedType;
	public int selectedAchievementID;

	private Dictionary<byte, TypeInformation> _typeInformations = new Dictionary<byte, TypeInformation>();

    public byte defalutTypeOpening = 0xFF;

	protected override int indexerFieldID { get { return 1; } }

	public TypeInformation this[byte type] { get { return _typeInformations.ContainsKey(type) ? _typeInformations[type] : null; } }
	
	/// <summary>
	/// A new list on each call, so callers may change it without touching the dictionary.
	/// </summary>
	public List<byte> types { get { return new List<byte>(_typeInformations.Keys); } }

	public int typeCount { get { return _typeInformations.Count; } }
	
	/// <summary>
	/// Clears the per-type index too, so a fresh parse does not add onto old lists and counts.
	/// </summary>
	public override void Clear() {
		base.Clear();
		_typeInformations.Clear();
	}

	public List<int> achievements { get { return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType].achievementIDs : null; } }

	public int achievementCount { get { return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType].achievementIDs.Count : 0; } }

	public AchieveInformationManager.AchieveInformation selectedAchievement { get { return Singleton<AchieveInformationManager>.instance[selectedAchievementID]; } }

	/// <summary>
	/// Picks the selected achievement's male or female item list by the player's gender; null when
	/// no definition matches selectedAchievementID.
	/// </summary>
	public List<int> collections { get { return selectedAchievement != null ? DataShortcut.GetMyDatail().M_Gender == Gender.Male ? selectedAchievement.maleItems : selectedAchievement.femaleItems : null; } }

	/// <summary>
	/// Pads a copy to six entries when shorter: four items give [a, b, c, d, 0, 0]. A longer list
	/// is returned as is.
	/// </summary>
	public List<int> sixCollections {
		get {
			List<int> collections = new List<int>(this.collections);
			for(int i = collections.Count; i < 6; ++i) {
				collections.Add(0);
			}
			return collections;
		}
	}

	/// <summary>
	/// Returns false and logs when the ID has no definition, leaving the type lists untouched.
	/// </summary>
	protected override bool OnInformationHanlder(AchieveData information) {
		AchieveInformationManager.AchieveInformation info = Singleton<AchieveInformationManager>.instance[information.ID];
		bool suc = info != null;
		if(suc) {
            int[] abc2 = { 100077, 100029, 100078, 100079, 100080 };
            int[] abc1 = { 100065, 100027, 100062, 100063, 100064 };
            
            int[] abc = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? abc1 : abc2;

            List<int> itemCodes = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? info.maleItems : info.femaleItems;
            List<int> accessCodes = new List<int>();
			for(int i = 0; i != itemCodes.Count; ++i) {
				int itemCode = itemCodes[i];
				ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
				if(itemInformation != null) {
					// The slot comes from the last two digits of smallType, so 105 gives slot 5.
					// The first item to claim a slot keeps it, and slots 30 and above are skipped.
					int accessCode = itemInformation.smallType % 100;
					if (accessCode < information.parts.Length && !accessCodes.Contains(accessCode))
					{
						information.parts[accessCode] = itemCode;
						accessCodes.Add(accessCode);
					}
				}
				// Only the first six items of a set are stored in collections.
				if (i < information.collections.Length) {
					information.collections[i] = itemCode;
				}
			}

			// Clears slots left from an earlier fill when the set has fewer than six items.
			for(int i = itemCodes.Count; i < information.collections.Length; ++i) {
				information.collections[i] = 0;
			}

			// The full item count is the progress denominator, and it can exceed the six
			// collection slots.
			information.collectionCount = itemCodes.Count;

			byte type = info.type;
			if(!_typeInformations.ContainsKey(type)) { _typeInformations[type] = new TypeInformation(); }
			_typeInformations[type].type = type;
			// Only chain ends or entries whose reward is still pending are listed, so received
			// intermediate steps drop out. The add has no duplicate check.
			if(info.tail || information.unreceived) { _typeInformations[type].achievementIDs.Add(information.ID); }
			if(information.completed) { _typeInformations[type].unreceivedCount++; }
			// completedCount counts both claimable and already received entries, while
			// unreceivedCount counts only claimable ones.
			if(information.completed || information.received) { _typeInformations[type].completedCount++; }
		}
		else {
			Singleton<LogManager>.instance.DebugLogError("Achieve Error(4301): ID " + information.ID + " DONT EXIST");
		}
		
		return suc;
	}

	private void SendMessage(ACHIEVEMENT_BASE minor_protocol, params object[] args) {
		Singleton<ClientSocket>.instance.SendMessage(major_protocol, (int)minor_protocol, args);
	}

	public void OnAchievementGetInfoReq() {
		SendMessage(ACHIEVEMENT_BASE.ACHIEVEMENT_GET_INFO_REQ);
	}

	public void OnAchievementGetRewardReq() {
		SendMessage(ACHIEVEMENT_BASE.ACHIEVEMENT_GET_REWARD_REQ, selectedAchievementID);
	}

	/// <summary>
	/// Rebuilds state from scratch. Then, for the task type, it removes each successor whose
	/// predecessor is still in progress or completed, so only the current step of a chain stays
	/// listed. Every predecessor ID and every definition must be present for these lookups. Always
	/// returns 0.
	/// </summary>
	public int OnAchievementGetInfoAck(Message message) {
		message.Clear();
		Clear();
		ParseMessage(message);

        List<int> delAchIDs = new List<int>();
        foreach (KeyValuePair<int, AchieveData> info in _informations)
        {
            AchieveInformationManager.AchieveInformation achInfo = Singleton<AchieveInformationManager>.instance[info.Value.ID];
            if (achInfo.previousID != 0)
            {
                if (_informations[achInfo.previousID].inProgress || _informations[achInfo.previousID].completed)
                {
                    if (achInfo.type == task_type)
                    {
                        delAchIDs.Add(info.Value.ID);
                    }
                }
            }
        }

        for(int i = 0; i < delAchIDs.Count; i++)
        {
            _typeInformations[task_type].achievementIDs.Remove(delAchIDs[i]);
        }
		return 0;
	}

	/// <summary>
	/// Result 0 carries the claimed ID and the next ID. Codes 1 to 3 show the matching localized
	/// error, so 2 shows ACHIEVE_ERR_01, and any other code is logged as a warning. Returns the
	/// result code.
	/// </summary>
	public int OnAchievementGetRewardAck(Message message) {
		message.Clear();
		int resultCode = 0;
		message.Pop(ref resultCode);

		LanguageKey[] errors = new LanguageKey[] { LanguageKey.ACHIEVE_ERR_00, LanguageKey.ACHIEVE_ERR_01, LanguageKey.ACHIEVE_ERR_02 };
		if(resultCode == 0) {
			int achievementID = 0;
			int newAchievementID = 0;
			message.Pop(ref achievementID).Pop(ref newAchievementID);

			if(!_informations.ContainsKey(achievementID)) { Singleton<LogManager>.instance.DebugLogError("Achievement Error(4303): ID " + achievementID + " DONT EXIST"); }
			else {
				AchieveInformationManager.AchieveInformation oldInformation = Singleton<AchieveInformationManager>.instance[achievementID];

				byte type = oldInformation.type;
				AchieveInformationManager.AchieveInformation newInformation = Singleton<AchieveInformationManager>.instance[newAchievementID];
				// A next achievement of the same type replaces the claimed one. Its progress and
				// state are read from the message, the old ID leaves the list, and the handler
				// redoes the bookkeeping for the new record.
				if(newInformation != null && newInformation.type == type) {
					_informations[newAchievementID] = new AchieveData();
					_informations[newAchievementID].ID = newAchievementID;
					message.Pop(ref _informations[newAchievementID].progress).Pop(ref _informations[newAchievementID].stateFlag);

					_typeInformations[type].achievementIDs.Remove(achievementID);
					// The claimed entry was completed, so one fewer reward is pending; the handler
					// raises the count again if the new record is completed.
					_typeInformations[type].unreceivedCount--;
					OnInformationHanlder(_informations[newAchievementID]);
				}
				else {
					// With no same-type successor the claimed entry stays listed but is marked
					// Received.
					_informations[achievementID].state = AchieveState.Received; _typeInformations[type].unreceivedCount--;
					if(newInformation != null) { Singleton<LogManager>.instance.DebugLogError("Achievement Error(4303): TYPE MISMATCH"); }
				}

				// Only gold and diamond cash are credited locally here.
				switch(oldInformation.rewardKey) {
				case reward_gcash: DataShortcut.GetMyDatail().AddGoldCash(oldInformation.rewardValue); break;
				case reward_mcash: DataShortcut.GetMyDatail().AddDiamondCash(oldInformation.rewardValue); break;
				}

                // Every reward except energy shows a prompt from the item whose code equals
                // rewardKey: its name, then "x" and the amount.
                if (oldInformation.rewardKey != reward_energy)
                {
                    ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[oldInformation.rewardKey];
                    PromptDlg.getInstance.initSimple(item.itemName + "x" + oldInformation.rewardValue, -250.0f);
                }

                Dictionary<int, AchieveInformationManager.AchieveInformation> newAchInfos = Singleton<AchieveInformationManager>.instance.GetAchieveInfoData();
                // The first definition naming the claimed ID as predecessor takes its index in the
                // task-type list, keeping the position; the break stops after that one.
                foreach (KeyValuePair<int, AchieveInformationManager.AchieveInformation> info in newAchInfos)
                {
                    if (info.Value.previousID == achievementID)
                    {
                        int idIndex = _typeInformations[task_type].achievementIDs.IndexOf(achievementID);
                        if (idIndex >= 0)
                        {
                            _typeInformations[task_type].achievementIDs[idIndex] = info.Value.ID;
                        }
                        break;
                    }
                }

                // Re-sorts by SortWeight so claimable entries come first. List.Sort is not stable,
                // so entries of equal weight may change order, and every listed ID must exist in
                // _informations.
                _typeInformations[type].achievementIDs.Sort(
                    delegate(int x, int y) { return _informations[x].SortWeight.CompareTo(_informations[y].SortWeight); }
                );
			}
		}
		else if(resultCode < errors.Length + 1) {
            PromptDlg.getInstance.initSimple(errors[resultCode - 1], -250.0f);
		}
        else {
            Singleton<LogManager>.instance.DebugLogWarning("Unhandled Protocol " + message.protocol + " result code: " + resultCode);
        }

		return resultCode;
	}
}
