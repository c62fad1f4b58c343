/*
 * Ranks the dancers when a dance ends and stages the podium. Each DanceRole announces itself
 * through the SignUp event, and RegisterRole files it by slot in a sorted map. On EndDance the
 * scores in the shared dance data are ordered and the top three enabled roles are moved to the
 * podium positions, with the winner playing a victory motion. The rest are hidden, and events then
 * switch the camera and delay the statistics view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class DancePodium : MonoBehaviour
{
	[SerializeField]
	private string[] maleMotions;
	[SerializeField]
	private string[] femaleMotions;
	public GameObject podium;
	public Vector3[] positions;
	public string[] extraFields;
	public GameObject[] extraItems;

	private PodiumData podiumData = new PodiumData();
	private SortedDictionary<int, DanceRole> danceRoleGroup
	{
		get
		{
			return podiumData.danceRoleGroup;
		}
	}

	/// <summary>
	/// Rebuilds an array from the map on every read, in ascending slot order.
	/// </summary>
	private DanceRole[] danceRoles
	{
		get
		{
			return new List<DanceRole>(podiumData.danceRoleGroup.Values).ToArray();
		}
	}

	private void Awake()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(RoleEvent.SignUp,RegisterRole);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.EndDance,EndDance);
	}

	private void RegisterRole(object[] args)
	{
		string jsonString = (string)args[0];
		MyJSON.JsonData json = MyJSON.JsonMapper.ToObject(jsonString);
		int slot = json["slot"].ToInt();
		// Args carry the sign-up JSON and the DanceRole itself; a second sign-up for the same slot
		// replaces the first.
		danceRoleGroup[slot] = (DanceRole)args[1];
	}

	private void EndDance(object[] args)
	{
		podium.SetActive(true);
		//1st->3th
		List<KeyValuePair<int,int>> scoreList = new List<KeyValuePair<int, int>>();
		string json = EventControl<DanceControl,int>.instance.danceData;
		MyJSON.JsonData danceData = MyJSON.JsonMapper.ToObject(json);
		//兼容单机和联网
		if (!danceData.ContainsKey("slots"))
		{
			return;
		}
		// Each pair is (score, slot), so the sorts below order by score while carrying the slot
		// along.
		foreach (KeyValuePair<string, JSONNode> data in danceData["slots"])
		{
			int slot = data.Value.AsInt;
			MyJSON.JsonData role = danceData["roles"][slot.ToString()];
			int score = role["score"].ToInt();
			scoreList.Add(new KeyValuePair<int, int>(score,slot));
		}

		if (DataShortcut.M_RoomData.M_DanceMode == DANCE_MODE.DANCEMODE_SCORE)
		{
			int targetScore = EventControl<DanceControl,int>.instance.GetDanceData("TargetScore").ToInt();
			// Closest to the target comes first: with target 1000, scores 950 and 1100 are 50 and
			// 100 away, so 950 ranks above 1100.
			scoreList.Sort((KeyValuePair<int,int> x,KeyValuePair<int,int> y) => (Mathf.Abs(targetScore - x.Key) - Mathf.Abs(targetScore - y.Key)));

		}
		else
		{
			// Highest score comes first: comparing 300 with 500 gives Sign(500 - 300) = 1, so 300
			// goes after 500.
			scoreList.Sort((KeyValuePair<int,int> x,KeyValuePair<int,int> y)=>(Math.Sign(y.Key - x.Key)));
		}

		int index = 0;
		foreach(KeyValuePair<int,int> var in scoreList)
		{
			int slot = var.Value;
			// Roles without a player were disabled in DanceRole.CreateRole; skipping them without
			// advancing index keeps the podium places for real dancers.
			if (!danceRoles[slot].enabled)
			{
				continue;
			}
			if(index < 3)
			{
				if (0 == index)
				{
					string[] motions = danceRoles[slot].M_Gender == Gender.Male ? maleMotions : femaleMotions;
					// Only first place gets the gender's winner motion, looped.
					danceRoles[slot].PlayDanceMotion("Motion",motions[(int)(MotionFlag.WinnerMotion)],0,0,true);
				}
				danceRoles[slot].transform.position = positions[index];
				danceRoles[slot].transform.localEulerAngles = Vector3.zero;
			}
			else
			{
				// Fourth place and below are hidden so only the podium shows.
				danceRoles[slot].gameObject.SetActive(false);
			}
			index++;
		}
		MyJSON.JsonData cameraData = new MyJSON.JsonData();
		cameraData["toCamera"] = 5;
		EventControl<DanceControl,int>.instance.TriggerEvent(DanceEvent.CameraSwap, cameraData.ToJson());

		MyJSON.JsonData statisData = new MyJSON.JsonData();
		statisData["duration"] = Singleton<GlobalManager>.instance.dancePodiumTime;
		statisData["showEndEffect"] = false;
		EventControl<DanceControl,int>.instance.TriggerEvent(StatisEvent.DelayShow,statisData.ToJson());
	}

	private class PodiumData
	{
		public SortedDictionary<int, DanceRole> danceRoleGroup = new SortedDictionary<int, DanceRole>();
	}

	private enum MotionFlag
	{
		WinnerMotion = 0
	}
}
