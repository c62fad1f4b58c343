/*
 * Drives a single-player rift dance against one generated rival by turning DanceControl events
 * into RiftManager requests and turning the replies back into dance events. Awake registers four
 * dance handlers and marks the game offline. InitDance sends the finish-loading request, and the
 * finish-loading reply builds the two-role init data and rewrites the shared danceData JSON.
 * JudgeResult adds each judgement's unitScore to the player's role in danceData, and EndDance
 * derives the run score from it and sends the end request. The end reply is forwarded as
 * StatisDance. danceData is the only state the handlers share, and each one parses it, edits it
 * and writes it back as a string.
 */
using MyJSON;
using System;
using UnityEngine;

public class RiftNetwork : EventBehaviour
{
	public string[] extraFields;
	public GameObject[] extraItems;
	private RiftNetwork.NetworkData _networkData = new RiftNetwork.NetworkData();
	private void Awake()
	{
		if (Singleton<GlobalManager>.instance.IsRiftStillEnable)
		{
			Singleton<ClientSocket>.instance.still = false;
		}
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitDance, new EventHandler(this.InitDance));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckStartTime, new EventHandler(this.CheckStartTime));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, new EventHandler(this.JudgeResult));
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, new EventHandler(this.EndDance));
		EventControl<DanceControl, int>.instance.onlineGame = false;
	}
	private void OnDestroy()
	{
		Singleton<RewardsManager>.instance.Clear();
	}
	private void InitDance(object[] args)
	{
		Singleton<RiftManager>.instance.OnTuiTuFinishLoadingReq();
	}
	private void CheckStartTime(object[] args)
	{
		// StartDance fires at once when the start time is checked, with no waiting of its own.
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartDance, new object[0]);
	}
	private void JudgeResult(object[] args)
	{
		// args[0] must be the judgement JSON string; its six fields are re-packed, plus the
		// player's world nickname as UserName, for the RoleState event.
		string data = (string)args[0];
		JsonData judgeJson = JsonMapper.ToObject(data);
		int grade = judgeJson["grade"].ToInt();
		int combo = judgeJson["combo"].ToInt();
		int notesLevel = judgeJson["notesLevel"].ToInt();
		int baseScore = judgeJson["baseScore"].ToInt();
		int unitScore = judgeJson["unitScore"].ToInt();
		string pasName = judgeJson["PasName"].ToString();
		JsonData roleStateJson = new JsonData();
		roleStateJson["grade"] = grade;
		roleStateJson["combo"] = combo;
		roleStateJson["notesLevel"] = notesLevel;
		roleStateJson["baseScore"] = baseScore;
		roleStateJson["unitScore"] = unitScore;
		roleStateJson["PasName"] = pasName;
		roleStateJson["UserName"] = DataShortcut.GetMyDatail().M_WorldNickName;
		// danceData is parsed afresh on each judgement, so the score change below persists only
		// because the edited tree is serialized back into danceData.
		JsonData danceJson = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		// The slot comes from the slots map written by OnTuiTuFinishLoadingAck, where the player's
		// world nickname maps to 0. If the name is missing or the slot is not below the roles
		// count, the score is left unchanged but RoleState still fires.
		if (danceJson["slots"].ContainsKey(DataShortcut.GetMyDatail().M_WorldNickName))
		{
			int slot = danceJson["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToInt();
			if (slot < danceJson["roles"].Count)
			{
				// This is a running total: after judgements with unitScore 120 and 80, the role
				// score is its starting value plus 200.
				int score = danceJson["roles"][slot]["score"].ToInt();
				score += unitScore;
				danceJson["roles"][slot]["score"] = score;
				EventControl<DanceControl, int>.instance.danceData = danceJson.ToJson();
			}
		}
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, new object[]
		{
			roleStateJson.ToJson()
		});
	}
	private void EndDance(object[] args)
	{
		JsonData danceJson = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		// roles[0].score starts at RiftManager.score and only gains unitScore, so this leaves the
		// judged points minus bonus; e.g. score 500, judged 300 and bonus 20 give 800 - 20 - 500 =
		// 280.
		int danceScore = danceJson["roles"][0]["score"].ToInt() - Singleton<RiftManager>.instance.bonus - Singleton<RiftManager>.instance.score;
		Singleton<RiftManager>.instance.OnTuiTuEndReq(danceScore);
	}
	private void OnTuiTuFinishLoadingAck(Message message)
	{
		byte rivalVipLevel;
		int[] defaultParts;
		int[] parts;
		int[] partsEft;
		int[] effectItems;
		// The out arrays describe the rival's appearance. Any nonzero result sends the player back
		// to the rift state instead of starting the dance.
		int result = Singleton<RiftManager>.instance.OnTuiTuFinishLoadingAck(message, out rivalVipLevel, out parts, out partsEft, out defaultParts, out effectItems);
		if (result != 0)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
			{
				State.StateRift
			});
		}
		else
		{
			JsonData initJson = new JsonData();
			JsonData rolesJson = new JsonData();
			// RandomRange with int arguments excludes the upper bound, so the seed lies in 0 to
			// int.MaxValue - 1.
			initJson["sequenceSeed"] = UnityEngine.Random.RandomRange(0, int.MaxValue);
			UserDetail myDatail = DataShortcut.GetMyDatail();
			JsonData playerJson = new JsonData();
			playerJson["name"] = myDatail.M_NickName;
			playerJson["gsCode"] = myDatail.M_GSCode;
			playerJson["worldName"] = myDatail.M_WorldNickName;
			playerJson["diamondvip"] = myDatail.M_Membership;
			playerJson["vip_level"] = myDatail.M_VIPLevel;
			playerJson["sex"] = (int)myDatail.M_Gender;
			JsonData playerPartsJson = new JsonData();
			JsonData playerPartsEftJson = new JsonData();
			JsonData playerEffectItemsJson = new JsonData();
			// The player's parts, partsEft and effectItems are each sent as 30 zeros, while the
			// rival's arrays below take whatever length the reply gave.
			for (int i = 0; i != 30; i++)
			{
				playerPartsJson.Add(0);
			}
			for (int i = 0; i != 30; i++)
			{
				playerPartsEftJson.Add(0);
			}
			for (int i = 0; i != 30; i++)
			{
				playerEffectItemsJson.Add(0);
			}
			playerJson["parts"] = playerPartsJson;
			playerJson["partsEft"] = playerPartsEftJson;
			playerJson["effectItems"] = playerEffectItemsJson;
			// The player leads the rift alone; the rival stands ready beside.
			playerJson["curState"] = (int)RoomUserState.IsMaster;
			rolesJson["0"] = playerJson;
			// The same composed name serves as the rival's worldName and as its npc entry in
			// danceData, so both identify the rival alike.
			string rivalWorldName = Singleton<ServerManager>.instance.GetServerNameByGSCode(myDatail.M_GSCode) + "-" + Singleton<RiftManager>.instance.misson.nickname;
			JsonData rivalJson = new JsonData();
			rivalJson["name"] = Singleton<RiftManager>.instance.misson.nickname;
			rivalJson["gsCode"] = myDatail.M_GSCode;
			rivalJson["worldName"] = rivalWorldName;
			rivalJson["diamondvip"] = 0;
			rivalJson["vip_level"] = (int)rivalVipLevel;
			rivalJson["sex"] = (int)Singleton<RiftManager>.instance.misson.sex;
			JsonData rivalPartsJson = new JsonData();
			JsonData rivalPartsEftJson = new JsonData();
			JsonData rivalEffectItemsJson = new JsonData();
			JsonData rivalDefaultPartsJson = new JsonData();
			foreach (int part in parts)
			{
				rivalPartsJson.Add(part);
			}
			foreach (int partEft in partsEft)
			{
				rivalPartsEftJson.Add(partEft);
			}
			foreach (int effectItem in effectItems)
			{
				rivalEffectItemsJson.Add(effectItem);
			}
			foreach (int defaultPart in defaultParts)
			{
				rivalDefaultPartsJson.Add(defaultPart);
			}
			rivalJson["parts"] = rivalPartsJson;
			rivalJson["partsEft"] = rivalPartsEftJson;
			rivalJson["effectItems"] = rivalEffectItemsJson;
			rivalJson["defaultParts"] = rivalDefaultPartsJson;
			rivalJson["curState"] = (int)RoomUserState.IsReady;
			rolesJson["1"] = rivalJson;
			initJson["roles"] = rolesJson;
			// Starting from the existing danceData keeps its other keys; only slots, roles, npc
			// and npc_scores are replaced.
			JsonData danceJson = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
			JsonData slotsJson = new JsonData();
			JsonData danceRolesJson = new JsonData();
			JsonData npcJson = new JsonData();
			JsonData npcScoresJson = new JsonData();
			JsonData playerDanceRoleJson = new JsonData();
			playerDanceRoleJson["name"] = DataShortcut.GetMyDatail().M_NickName;
			playerDanceRoleJson["worldName"] = DataShortcut.GetMyDatail().M_WorldNickName;
			// Seeding the player's score with RiftManager.score is what EndDance later subtracts
			// back out.
			playerDanceRoleJson["score"] = Singleton<RiftManager>.instance.score;
			// Slot 0 points at roles "0", the entry JudgeResult adds to.
			slotsJson[DataShortcut.GetMyDatail().M_WorldNickName] = 0;
			danceRolesJson["0"] = playerDanceRoleJson;
			npcJson.Add(rivalWorldName);
			// npc_scores pairs by position with npc, giving the rival passingScore.
			npcScoresJson.Add(Singleton<RiftManager>.instance.passingScore);
			danceJson["slots"] = slotsJson;
			danceJson["roles"] = danceRolesJson;
			danceJson["npc"] = npcJson;
			danceJson["npc_scores"] = npcScoresJson;
			// danceData is stored before InitData fires, so it is already updated when that event
			// is handled.
			EventControl<DanceControl, int>.instance.danceData = danceJson.ToJson();
			EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitData, new object[]
			{
				initJson.ToJson()
			});
			HideSceneLoad.ShowScene = true;
		}
	}
	private void OnTuiTuEndAck(Message message)
	{
		int gold;
		int exp;
		int result = Singleton<RiftManager>.instance.OnTuiTuEndAck(message, out gold, out exp);
		// gold and EXP are added only on result 0, which matches RiftStatis.StatisDance, since
		// that method reads them only in that case.
		JsonData statisJson = new JsonData();
		statisJson["result"] = result;
		if (result == 0)
		{
			statisJson["gold"] = gold;
			statisJson["EXP"] = exp;
		}
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StatisDance, new object[]
		{
			statisJson.ToJson()
		});
	}
	private void OnTuiTuStartAck(Message message)
	{
		// A nonzero result leaves the current state as it is.
		int result = Singleton<RiftManager>.instance.OnTuiTuStartAck(message);
		if (result == 0)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
			{
				State.StateRiftGame
			});
		}
	}
	public void BadgeDanceFinishLoadingAck(Message message)
	{
		// The badge manager receives the current danceData string, and its return value replaces
		// that string before CreateBadge fires.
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
		// The values must be popped in this order and width (byte, byte, short, short) to match
		// the message; only the last one is kept, as the role level.
		message.Pop(ref b).Pop(ref b2).Pop(ref num).Pop(ref roleLevel);
		Singleton<RiftManager>.instance.roleLevel = (int)roleLevel;
	}
	private class NetworkData
	{
	}
}
