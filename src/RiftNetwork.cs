using MyJSON;
using System;
using UnityEngine;

/// <summary>
/// Drives a single-player challenge dance: answers the dance-control events locally instead of over
/// the room socket, and turns rift server replies into dance data.
/// </summary>
public class RiftNetwork : EventBehaviour
{
	public string[] extraFields;
	public GameObject[] extraItems;
	private RiftNetwork.NetworkData _networkData = new RiftNetwork.NetworkData();
	private void Awake()
	{
		// When the rift still-flag is enabled, the client socket's still flag is cleared before
		// the dance starts.
		if (Singleton<GlobalManager>.instance.IsRiftStillEnable)
		{
			Singleton<ClientSocket>.instance.still = false;
		}
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitDance, new EventHandler(this.InitDance));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckStartTime, new EventHandler(this.CheckStartTime));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, new EventHandler(this.JudgeResult));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, new EventHandler(this.EndDance));
		// The dance runs offline, so the handlers registered above act as the server side of the
		// dance protocol.
		EventControl<DanceControl, int>.instance.onlineGame = false;
	}
	private void OnDestroy()
	{
		// Rewards are cleared when this object goes away so the next challenge does not show stale
		// items.
		Singleton<RewardsManager>.instance.Clear();
	}
	private void InitDance(object[] args)
	{
		Singleton<RiftManager>.instance.OnTuiTuFinishLoadingReq();
	}
	private void CheckStartTime(object[] args)
	{
		// There is no other player to sync with, so the start check immediately starts the dance.
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartDance, new object[0]);
	}
	/// <summary>
	/// Echoes a judged note back as a role state and adds its unitScore to the player's running
	/// score in danceData.
	/// </summary>
	private void JudgeResult(object[] args)
	{
		string data = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(data);
		int num = jsonData["grade"].ToInt();
		int num2 = jsonData["combo"].ToInt();
		int num3 = jsonData["notesLevel"].ToInt();
		int num4 = jsonData["baseScore"].ToInt();
		int num5 = jsonData["unitScore"].ToInt();
		string text = jsonData["PasName"].ToString();
		JsonData jsonData2 = new JsonData();
		jsonData2["grade"] = num;
		jsonData2["combo"] = num2;
		jsonData2["notesLevel"] = num3;
		jsonData2["baseScore"] = num4;
		jsonData2["unitScore"] = num5;
		jsonData2["PasName"] = text;
		jsonData2["UserName"] = DataShortcut.GetMyDatail().M_WorldNickName;
		JsonData jsonData3 = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		// The player's slot is looked up by world nickname; if the name is missing, or the slot is
		// past the roles list, the score is left unchanged but the role state is still sent.
		if (jsonData3["slots"].ContainsKey(DataShortcut.GetMyDatail().M_WorldNickName))
		{
			int num6 = jsonData3["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToInt();
			if (num6 < jsonData3["roles"].Count)
			{
				int num7 = jsonData3["roles"][num6]["score"].ToInt();
				// Example: a stored score of 1200 and a unitScore of 50 write back 1250.
				num7 += num5;
				jsonData3["roles"][num6]["score"] = num7;
				EventControl<DanceControl, int>.instance.danceData = jsonData3.ToJson();
			}
		}
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, new object[]
		{
			jsonData2.ToJson()
		});
	}
	private void EndDance(object[] args)
	{
		// Role 0 is the only role written into danceData, so its score is the player's total.
		JsonData jsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		// The bonus and the starting score are subtracted so only the points from this dance are
		// reported; e.g. 5000 - 300 - 1000 sends 3700.
		int num = jsonData["roles"][0]["score"].ToInt() - Singleton<RiftManager>.instance.bonus - Singleton<RiftManager>.instance.score;
		Singleton<RiftManager>.instance.OnTuiTuEndReq(num);
	}
	private void OnTuiTuFinishLoadingAck(Message message)
	{
		byte b;
		int[] defaultParts;
		int[] parts;
		int[] partsEft;
		int[] effectItems;
		// A non-zero result means loading failed, and the player is sent back to the rift room
		// instead of into the dance.
		int num = Singleton<RiftManager>.instance.OnTuiTuFinishLoadingAck(message, out b, out parts, out partsEft, out defaultParts, out effectItems);
		if (num != 0)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
			{
				State.StateRift
			});
		}
		else
		{
			JsonData jsonData = new JsonData();
			JsonData jsonData2 = new JsonData();
			// The note sequence seed is random for every attempt, in the range 0 to 2147483646.
			jsonData["sequenceSeed"] = UnityEngine.Random.RandomRange(0, 2147483647);
			UserDetail myDatail = DataShortcut.GetMyDatail();
			JsonData jsonData3 = new JsonData();
			jsonData3["name"] = myDatail.M_NickName;
			jsonData3["gsCode"] = myDatail.M_GSCode;
			jsonData3["worldName"] = myDatail.M_WorldNickName;
			jsonData3["diamondvip"] = (int)myDatail.M_Membership;
			jsonData3["vip_level"] = (int)myDatail.M_VIPLevel;
			jsonData3["sex"] = (int)myDatail.M_Gender;
			JsonData jsonData4 = new JsonData();
			JsonData jsonData5 = new JsonData();
			JsonData jsonData6 = new JsonData();
			// The player's own parts, part effects and effect items are sent as 30 zeros each, one
			// zero per slot.
			for (int i = 0; i != 30; i++)
			{
				jsonData4.Add(0);
			}
			for (int i = 0; i != 30; i++)
			{
				jsonData5.Add(0);
			}
			for (int i = 0; i != 30; i++)
			{
				jsonData6.Add(0);
			}
			jsonData3["parts"] = jsonData4;
			jsonData3["partsEft"] = jsonData5;
			jsonData3["effectItems"] = jsonData6;
			// The player leads the rift alone; the rival stands ready beside.
			jsonData3["curState"] = (int)RoomUserState.IsMaster;
			// Role "0" is the player and role "1" is the computer rival; the order matters because
			// EndDance reads roles[0].
			jsonData2["0"] = jsonData3;
			// The rival's world name is the server name, a hyphen, then the mission nickname; the
			// same string is used as the npc entry below.
			string str = Singleton<ServerManager>.instance.GetServerNameByGSCode(myDatail.M_GSCode) + "-" + Singleton<RiftManager>.instance.misson.nickname;
			JsonData jsonData7 = new JsonData();
			jsonData7["name"] = Singleton<RiftManager>.instance.misson.nickname;
			jsonData7["gsCode"] = myDatail.M_GSCode;
			jsonData7["worldName"] = str;
			jsonData7["diamondvip"] = 0;
			// The rival's VIP level comes from the byte returned by the loading reply.
			jsonData7["vip_level"] = (int)b;
			jsonData7["sex"] = (int)Singleton<RiftManager>.instance.misson.sex;
			JsonData jsonData8 = new JsonData();
			JsonData jsonData9 = new JsonData();
			JsonData jsonData10 = new JsonData();
			JsonData jsonData11 = new JsonData();
			foreach (int value in parts)
			{
				jsonData8.Add(value);
			}
			foreach (int value2 in partsEft)
			{
				jsonData9.Add(value2);
			}
			foreach (int value3 in effectItems)
			{
				jsonData10.Add(value3);
			}
			foreach (int value4 in defaultParts)
			{
				jsonData11.Add(value4);
			}
			jsonData7["parts"] = jsonData8;
			jsonData7["partsEft"] = jsonData9;
			jsonData7["effectItems"] = jsonData10;
			jsonData7["defaultParts"] = jsonData11;
			jsonData7["curState"] = (int)RoomUserState.IsReady;
			jsonData2["1"] = jsonData7;
			jsonData["roles"] = jsonData2;
			JsonData jsonData12 = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
			JsonData jsonData13 = new JsonData();
			JsonData jsonData14 = new JsonData();
			JsonData jsonData15 = new JsonData();
			JsonData jsonData16 = new JsonData();
			JsonData jsonData17 = new JsonData();
			jsonData17["name"] = DataShortcut.GetMyDatail().M_NickName;
			jsonData17["worldName"] = DataShortcut.GetMyDatail().M_WorldNickName;
			jsonData17["score"] = Singleton<RiftManager>.instance.score;
			// The player always takes slot 0, which matches roles["0"] that JudgeResult updates.
			jsonData13[DataShortcut.GetMyDatail().M_WorldNickName] = 0;
			jsonData14["0"] = jsonData17;
			jsonData15.Add(str);
			// The passing score is stored as the npc score, so the player has to beat it to pass.
			jsonData16.Add(Singleton<RiftManager>.instance.passingScore);
			jsonData12["slots"] = jsonData13;
			jsonData12["roles"] = jsonData14;
			jsonData12["npc"] = jsonData15;
			jsonData12["npc_scores"] = jsonData16;
			// danceData must be written before InitData fires, so handlers of that event read the
			// new roles.
			EventControl<DanceControl, int>.instance.danceData = jsonData12.ToJson();
			EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitData, new object[]
			{
				jsonData.ToJson()
			});
			HideSceneLoad.ShowScene = true;
		}
	}
	private void OnTuiTuEndAck(Message message)
	{
		int gold;
		int exp;
		int num = Singleton<RiftManager>.instance.OnTuiTuEndAck(message, out gold, out exp);
		JsonData jsonData = new JsonData();
		jsonData["result"] = num;
		// Gold and EXP are only sent on success; RiftStatis reads them only when result is 0.
		if (num == 0)
		{
			jsonData["gold"] = gold;
			jsonData["EXP"] = exp;
		}
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StatisDance, new object[]
		{
			jsonData.ToJson()
		});
	}
	private void OnTuiTuStartAck(Message message)
	{
		int num = Singleton<RiftManager>.instance.OnTuiTuStartAck(message);
		if (num == 0)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
			{
				State.StateRiftGame
			});
		}
	}
	public void BadgeDanceFinishLoadingAck(Message message)
	{
		EventControl<DanceControl, int>.instance.danceData = Singleton<BadgeSystemManager>.instance.badgeFinishLoadingStartDanceAck(message, EventControl<DanceControl, int>.instance.danceData);
		EventControl<DanceControl, int>.instance.TriggerEvent(RoleEvent.CreateBadge, new object[0]);
	}
	private void OnLevelUpInfoAck(Message message)
	{
		message.Clear();
		byte b = 0;
		byte b2 = 0;
		short num = 0;
		short roleLevel = 0;
		// The values are popped in reply order; only the fourth value, the role level, is kept.
		message.Pop(ref b).Pop(ref b2).Pop(ref num).Pop(ref roleLevel);
		Singleton<RiftManager>.instance.roleLevel = (int)roleLevel;
	}
	private class NetworkData
	{
	}
}
