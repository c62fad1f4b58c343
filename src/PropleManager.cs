/*
 * Singleton store for the first-pay offer: a per-gear state map, plus parallel item lists (code,
 * time limit, date limit) indexed by slot and read by the reward dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropleManager :Singleton<PropleManager> {
	public int remainingTime;
	private Dictionary<FirstPayGear,byte> firstPayStateDic = new Dictionary<FirstPayGear,byte>();
	public int rechargeNum = -1;
	public int count = -1;
	public List<int> itemcode = new List<int>();
	public List<int> timelimits = new List<int>();
	public List<int> datelimits = new List<int>();
	public int state = -1;
	public string expiredTime = string.Empty;
	public void SetFirstStateByGear(FirstPayGear gear, byte state){
		if(firstPayStateDic.ContainsKey(gear)){
			firstPayStateDic[gear] = state;
		}else{
			firstPayStateDic.Add(gear, state);
		}
	}
	/// <summary>
	/// Returns 1 only when every recorded gear has state 2, which includes the case where no gear
	/// is recorded; otherwise returns 0.
	/// </summary>
	public byte FirstPayState{
		get {
			foreach(var item in firstPayStateDic){
				if(item.Value !=2){
					return 0;
				}
			}
			return 1;
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException until SetFirstStateByGear has stored this gear.
	/// </summary>
	public byte FirstPaySixState{
		get { 
			return firstPayStateDic[FirstPayGear.Six];
		}
	}

	public byte FirstPayTwelveState
	{
		get { return firstPayStateDic[FirstPayGear.Twelve];
		}
	}

	public void Clear()
	{
		itemcode.Clear();
		timelimits.Clear();
		datelimits.Clear();
	}

}
