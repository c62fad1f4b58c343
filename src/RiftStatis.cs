/*
 * Shows the rift result panel from the StatisDance event and handles its buttons. A result of 0
 * records EXP and gold and pops up the success item. Any other result pops up the failure item,
 * plus the again item while resurrectTimes is nonzero. Update leaves through
 * SCENE_BACK_TO_PREVIOUS once PopupMask reports a selection while either result is visible, and
 * OnAgainClick spends a resurrection and asks RiftManager to start the run again.
 */
using MyJSON;
using System;
using UnityEngine;

public class RiftStatis : MonoBehaviour
{
	/// <summary>
	/// These values index into items, so items needs at least three entries in this order.
	/// </summary>
	private enum ItemFlag
	{
		Success,
		Failure,
		Again
	}
	public GameObject[] items;
	public string[] extraFields;
	public GameObject[] extraItems;
	private RiftStatis.StatisData _statisData = new RiftStatis.StatisData();
	private GameObject _success
	{
		get
		{
			return this.items[(int)RiftStatis.ItemFlag.Success];
		}
	}
	private GameObject _failure
	{
		get
		{
			return this.items[(int)RiftStatis.ItemFlag.Failure];
		}
	}
	private GameObject _again
	{
		get
		{
			return this.items[(int)RiftStatis.ItemFlag.Again];
		}
	}
	public int gold
	{
		get
		{
			return this._statisData.gold;
		}
		private set
		{
			this._statisData.gold = value;
		}
	}
	public int experience
	{
		get
		{
			return this._statisData.experience;
		}
		private set
		{
			this._statisData.experience = value;
		}
	}
	public int rewardKey
	{
		get
		{
			// Reads only the first reward, giving 0 when there is none.
			return (Singleton<RewardsManager>.instance[0] != null) ? Singleton<RewardsManager>.instance[0].itemCode : 0;
		}
	}
	public int rewardValue
	{
		get
		{
			return (Singleton<RewardsManager>.instance[0] != null) ? Singleton<RewardsManager>.instance[0].times : 0;
		}
	}
	public int rebornCost
	{
		get
		{
			return Singleton<RiftManager>.instance.rebornCost;
		}
	}
	private bool _onBackClick
	{
		get
		{
			return this._statisData.onBackClick;
		}
		set
		{
			this._statisData.onBackClick = value;
		}
	}
	private void Awake()
	{
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, new EventHandler(this.StatisDance));
	}
	private void Update()
	{
		// _onBackClick makes this fire once, since OnBackClick sets it and this class never resets
		// it.
		if (!this._onBackClick && PopupMask.selected && (this._success.activeInHierarchy || this._failure.activeInHierarchy))
		{
			this.OnBackClick();
		}
	}
	private void OnDestroy()
	{
		Singleton<RewardsManager>.instance.Clear();
	}
	private void OnBackClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS, new object[0]);
		this._onBackClick = true;
	}
	private void OnAgainClick()
	{
		// The count drops before the request is sent, whatever the reply turns out to be.
		Singleton<RiftManager>.instance.resurrectTimes--;
		Singleton<RiftManager>.instance.OnTuiTuStartReq();
	}
	private void GotoStarFashion()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
		{
			State.StateLobby
		});
	}
	private void GotoShop()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
		{
			State.StateShop
		});
	}
	private void StatisDance(object[] args)
	{
		string data = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(data);
		int result = jsonData["result"].ToInt();
		if (result == 0)
		{
			this.experience = jsonData["EXP"].ToInt();
			this.gold = jsonData["gold"].ToInt();
			this._success.SetActive(true);
			PopupMask.instance.Add(this._success.transform, string.Empty);
		}
		else
		{
			this._failure.SetActive(true);
			PopupMask.instance.Add(this._failure.transform, string.Empty);
			// Any nonzero count, negative included, shows the again item.
			if (Singleton<RiftManager>.instance.resurrectTimes != 0)
			{
				this._again.SetActive(true);
			}
		}
	}
	private class StatisData
	{
		public int gold;
		public int experience;
		public bool onBackClick;
	}
}
