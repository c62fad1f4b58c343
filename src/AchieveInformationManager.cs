/*
 * Loads static achievement definitions keyed by ID and derives extra indexes as each record
 * reaches OnInformationHanlder. For collection-mode entries it builds per-gender item lists. It
 * keeps a tail flag that is cleared on any entry another entry names as its predecessor, and a
 * per-type list of IDs, before passing the record to the base handler. AchieveManager reads these
 * gender lists, tail flags, types and content strings to build the player's achievement view.
 */
using System;
using System.Collections.Generic;


public class AchieveInformationManager : CollectionSingleton<AchieveInformationManager, AchieveInformationManager.AchieveInformation, int> {
	public class AchieveInformation {
		public int ID;

		public byte gender;
		public byte type;

		public int previousID_tmp;

		public string param01;
		public string param02;
		public string param03;
		public string items;
		public string param10;
		public string param11;
		public string param12;
		public string param13;
		public string param14;
		public string param15;

		public int rewardKey;
		public int rewardValue;
		public string content;
		public int levelLimit;
		public int serverLevel;
		public int previousID;

		private bool _tail = true;
		private List<int> _maleItems = new List<int>();
		private List<int> _femaleItems = new List<int>();

		/// <summary>
		/// Collection mode holds only when param01 is "36" and param03 is "4" together; any other
		/// pair, including nulls, gives TaskType.
		/// </summary>
		public Mode mode { get { return param01 == "36" && param03 == "4" ? Mode.CollectionType : Mode.TaskType; } }
		
		public bool tail { get { return _tail; } set { _tail = value; } }

		public List<int> maleItems { get { return _maleItems; } }
		public List<int> femaleItems { get { return _femaleItems; } }
        public string SignName
        {
            get
            {
                // Type 7 yields the lowercased CanUp name. Type 8 parses items as an int to find a
                // host action and lowercases its Walk value read as a SignType, so items must
                // parse for that type. Every other type gives an empty string.
                if (type == 7)
                {
                    return SignType.CanUp.ToString().ToLower();
                }
                else if (type == 8)
                {
                    CharactorHostActionInfo action = Singleton<CharactorHostActionModel>.instance[int.Parse(items)];
                    return ((SignType)action.Walk).ToString().ToLower();
                }
                return string.Empty;
            }
        }
        public bool SignEnable
        {
            get
            {
                return false;
            }
        }
	}

	public enum Mode : byte {
		TaskType,
		CollectionType
	}

	/// <summary>
	/// Predecessor IDs named by loaded entries that have not yet been found in _informations.
	/// </summary>
	protected List<int> _preIDs = new List<int>();
	protected Dictionary<byte, List<int>> _typeInformations = new Dictionary<byte, List<int>>();

	public AchieveInformationManager() {}

	protected override int indexerFieldID { get { return 1; } }

	/// <summary>
	/// An unknown type gives null rather than an empty list.
	/// </summary>
	public List<int> this[byte type] { get { return _typeInformations.ContainsKey(type) ? _typeInformations[type] : null; } }
	
	public Dictionary<int, AchieveInformation> GetAchieveInfoData() { return _informations; }

	protected override bool OnInformationHanlder(AchieveInformation information) {
		if(information.mode == Mode.CollectionType) {
			// Items are ';'-separated codes. For example, "1001;x" adds 1001 and logs an error for
			// "x"; numeric codes unknown to ItemInformationManager are logged the same way.
			foreach(string item in information.items.Split(new char[]{';'})) {
				int itemCode;
				if(int.TryParse(item, out itemCode) && Singleton<ItemInformationManager>.instance[itemCode] != null) {
					ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
					// bigType 0 splits by smallType: below 100 goes to the male list, 100 and up
					// to the female list. Any other bigType is shared by both genders.
					if(itemInformation.bigType == 0) {
						if(itemInformation.smallType < 100) {
							information.maleItems.Add(itemCode);
						}
						else {
							information.femaleItems.Add(itemCode);
						}
					}
					else {
						information.maleItems.Add(itemCode);
						information.femaleItems.Add(itemCode);
					}
				}
				else {
					Singleton<LogManager>.instance.DebugLogError("Achieve Error(4300): ID " + information.ID + ", itemCode " + item + " DONT EXIST");
				}
			}
		}

		// Every entry starts as a tail and stays one until some call finds it named as a
		// predecessor.
		information.tail = true;
		if(information.previousID != 0 && !_preIDs.Contains(information.previousID)) { _preIDs.Add(information.previousID); }
		// Walks backwards so RemoveAt does not shift unvisited indices. An ID stays queued until a
		// call finds it in _informations, which covers predecessors that appear after their
		// successors.
		for(int i = _preIDs.Count - 1; i >= 0; --i) {
			if(_informations.ContainsKey(_preIDs[i])) {
				_informations[_preIDs[i]].tail = false; _preIDs.RemoveAt(i);
			}
		}

		byte achievementType = information.type;
		if(!_typeInformations.ContainsKey(achievementType)) { _typeInformations[achievementType] = new List<int>(); }
		// Guards against listing the same ID twice when a definition is handled again.
		if(!_typeInformations[achievementType].Contains(information.ID)) { _typeInformations[achievementType].Add(information.ID); }

		return base.OnInformationHanlder(information);
	}
}
