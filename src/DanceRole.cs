/*
 * Drives the avatar standing in one dance slot, whose number is the first entry of flags. Start
 * signs the component up by slot. InitData then either builds the avatar from the room's role JSON
 * or disables the component when the slot is empty; the enabled flag gates motions, and disabling
 * runs OnDisable, which drops most event handlers. Later events, filtered by player name, play
 * judged steps, named motions and effects using beat timing stored by PushData. A static count
 * shared by all instances fires RoleShowStart when it reaches the number of listed roles.
 */
using System;
using System.Collections.Generic;
using MyJSON;
using UnityEngine;
using UnityEngine.UI;

public class DanceRole : MonoBehaviour
{
	/// <summary>
	/// Shared by every slot; counts avatars built since the last Awake reset.
	/// </summary>
	private static int roleCreatedCount = 0;
	private const float _crossFadeTime = 0.2f;

	public string[] flags;
	public string[] extraFields;
	public GameObject[] extraItems;
	private int _slot
	{
		get
		{
			// Parsed on each read, so flags[0] must hold an integer.
			return int.Parse(flags[0]);
		}
	}
	private RoleInfo roleInfo;
	private RoleGroup roleGroup;
	[SerializeField]
	private RoleShowRule showRule;

	float m_oneBeatTime = 0f;
	float m_startNoteTime = 0f;

	public Gender M_Gender{ get{ return roleInfo.M_MainAvatar.M_Gender; }}
	public Transform head
	{
		// Bones are looked up by fixed rig names on the main role; each returns null before
		// CreateRole or after RoleLeave.
		get { return roleGroup == null ? null : roleGroup.GetMainRole1().GetBoneByName("Bip01 Head"); }
	}
	public Transform leftHand
	{
		get { return roleGroup == null ? null : roleGroup.GetMainRole1().GetBoneByName("Bip01 L Hand"); }
	}
	public Transform rightHand
	{
		get { return roleGroup == null ? null : roleGroup.GetMainRole1().GetBoneByName("Bip01 R Hand"); }
	}
	public Transform waist
	{
		get { return roleGroup == null ? null : roleGroup.GetMainRole1().GetBoneByName("Bip01"); }
	}
	public bool roleActive {
		get{ return this.enabled; }
	}

	private DanceMotionControl m_MotionControl;
	private DanceMotionControl MotionControl{ get { return m_MotionControl; } }

	bool _effectHide = false;

	private void Awake()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.InitData,CreateRole);
		EventControl<DanceControl,int>.instance.AddEventHanlder(RoleEvent.CreateBadge, CreateBadge);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartNotes,ShowPlayerName);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.OnlookerSet,ShowPlayerName);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.PlayMotion,PlayDanceMotionEvent);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleLeave,RoleLeave);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleEffect,PlayEffect);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, OnBuildNotesDone);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult1);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleState, JudgeResult2);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.PushData, OnPushData);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.EndDance, PlayWinnerMotion);

		// Every instance resets the shared count; a reset after some avatars were built would
		// leave StartRoleShow short of the total.
		roleCreatedCount = 0;
		EventControl<DanceControl,int>.instance.SetDanceData("effectHide",DataShortcut.M_GetGameSettingData.M_HideEffect);
		EventControl<DanceControl,int>.instance.AddEventHanlder (DanceEvent.SwitchAvatarEffect, SwitchAvatarEffect);
	}
    private void Start()
	{
		JsonData roleSignUp = new JsonData();
		roleSignUp["slot"] = _slot;
		// Sends the slot JSON and this component; DancePodium.RegisterRole files it under that
		// slot.
		EventControl<DanceControl,int>.instance.TriggerEvent(RoleEvent.SignUp,roleSignUp.ToJson(),this);

		// A setting value of 1 means effects are hidden.
		_effectHide = DataShortcut.M_GetGameSettingData.M_HideEffect == 1;
	}

	private void OnDisable()
	{
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.InitData,CreateRole);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(RoleEvent.CreateBadge, CreateBadge);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.StartNotes,ShowPlayerName);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.OnlookerSet,ShowPlayerName);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleLeave,RoleLeave);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.PlayMotion,PlayDanceMotionEvent);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleEffect,PlayEffect);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.BuildNotesDone, OnBuildNotesDone);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, JudgeResult1);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleState, JudgeResult2);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.PushData, OnPushData);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.EndDance, PlayWinnerMotion);
	}

	private void OnDestroy()
	{
		// Writes the last toggled state back to settings as 1 or 0.
		DataShortcut.M_GetGameSettingData.SetHideEffect(_effectHide ? 1 : 0);
	}

	private void SwitchAvatarEffect(params object[] objs)
	{
		string jsonString = (string)objs[0];
		JsonData obj = JsonMapper.ToObject(jsonString);
		bool isOn = obj["effectHide"].ToBoolean();
		if (roleGroup != null)
		{
			// isOn means hide, so effects are enabled with the inverse.
			roleGroup.SetEffectsState(!isOn);
		}

		_effectHide = isOn;
	}

	private void CreateRole(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		JsonData rolesData = json["roles"];
		// An empty slot turns the component off, which also runs OnDisable and removes most of its
		// handlers, so it ignores later events.
		this.enabled = rolesData.ContainsKey(_slot.ToString());
		if (!this.enabled) { return; }
		JsonData role = rolesData[_slot.ToString()];
		JsonData curState = role["curState"];
		string name = (string)role["name"].ToString();
		string worldNick = (string)role["worldName"].ToString();
		// The local player reuses its own role info; everyone else is rebuilt from the JSON.
		if (worldNick == DataShortcut.GetMyDatail().M_WorldNickName)
		{
			roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
		}
		else
		{
			JsonData defaultParts = role["defaultParts"];
			JsonData parts = role["parts"];
			JsonData partsEft = role["partsEft"];
			JsonData EffectItems = role["effectItems"];

			roleInfo = new RoleInfo();
			roleInfo.InitMainRoleInfo((int)role["sex"].ToByte(), name);
            roleInfo.M_MainAvatar.SetGSCode(role["gsCode"].ToInt());
            roleInfo.M_MainAvatar.Membership = role["diamondvip"].ToInt();
            roleInfo.M_MainAvatar.VIPLevel = role["vip_level"].ToByte();

			// Default parts are copied by index into a fixed five-entry array, with unset entries
			// left at 0.
			int[] intparts = new int[5];
			for (int i = 0; i < defaultParts.Count; i++)
			{
				intparts[i] = defaultParts[i].ToInt();
			}
			roleInfo.M_MainAvatar.SetDefaultParts(intparts);
			// parts, partsEft and effectItems are parallel arrays read at the same index; a part
			// type of 0 is skipped.
			for (int i = 0; i < parts.Count; i++)
			{
				int itemType = parts[i].ToInt();
                int cl = partsEft[i].ToInt();
				int il = EffectItems[i].ToInt();
				if (itemType != 0)
				{
					roleInfo.M_MainAvatar.EquipItem(itemType, cl, il);
				}
			}
		}

		// Server names are shown only in world rooms.
		if(DataShortcut.M_RoomData.isWorldRoom())
        {

			showRule.M_blsShowServerName = true;
        }
		else
        {
			showRule.M_blsShowServerName = false;
		}
		roleGroup = RoleFactory.instance.CreateRole(roleInfo, false, showRule);
		// The avatar becomes a child placed at this object's origin and rotation and on its layer,
		// so moving this object, as the podium does, moves the avatar.
		roleGroup.transform.parent = this.gameObject.transform;
		roleGroup.transform.localPosition = Vector3.zero;
		roleGroup.transform.localEulerAngles = Vector3.zero;
		roleGroup.ChangeLayer(this.gameObject.layer);
		m_MotionControl = roleGroup.AddDanceMotionControl();
		m_MotionControl.Init(roleInfo.M_MainAvatar.M_Gender);
		// Name UI stays hidden until ShowPlayerName runs on StartNotes or OnlookerSet.
		roleGroup.ShowUINode(false);

		roleCreatedCount++;
		// With three roles in the JSON, the third built avatar brings the count to 3 and fires the
		// show start.
		StartRoleShow (rolesData.Count);

		roleGroup.SetEffectsState(!_effectHide);
	}

	private void CreateBadge(params object[] args)
	{
		JsonData json = JsonMapper.ToObject(EventControl<DanceControl,int>.instance.danceData);
		// Reads badges for this slot from the stored dance data, not from the event args.
		JsonData jbadgeArr = json["roles"][_slot.ToString()]["badgeArray"];
		List<int> badgeArr = new List<int>();
		for(int i=0;i!=jbadgeArr.Count;++i)
		{
			int badge = jbadgeArr[i].ToInt();
			badgeArr.Add(badge);
		}
		roleGroup.SetMainRoleBadges(badgeArr);
	}

	private void RoleLeave(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		int slot = json["slot"].ToInt();
		// Every role hears each leave; only the matching slot tears down its avatar and disables
		// itself.
		if(_slot == slot)
		{
			this.enabled = false;
			this.roleInfo = null;
			if(this.roleGroup != null)
			{
				GameObject.DestroyImmediate(this.roleGroup.gameObject);
				this.roleGroup = null;
			}
		}
	}

	private void ShowPlayerName(params object[] args)
	{
		roleGroup.SetFootFollow();
		roleGroup.ShowUINode(true);
	}

	private void PlayDanceMotionEvent(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		// A roleName limits the motion to the player with that world name; without it every role
		// plays it.
		if(json.ContainsKey("roleName"))
		{
			string roleName = json["roleName"].ToString();
			if(roleName != roleInfo.M_MainAvatar.M_WorldName)
			{
				return;
			}
		}
		string motionFlag = json["motionFlag"].ToString();
		bool loop = json.ContainsKey("loop") ? json["loop"].ToBoolean() : false;
		// The flag name must match a member of the nested MotionFlag; loop defaults to false.
		MotionFlag flag = (MotionFlag)(int)System.Enum.Parse(typeof(MotionFlag),motionFlag); 

		RolePlayDanceMotion(flag, loop);
	}

	public void PlayWaitMotion()
	{
		RolePlayDanceMotion(MotionFlag.ReadyMotion, true);
	}

	public void PlayDanceMotion(string path,string danceMotion,float time,float dt,bool isLoop=false)
	{
		if (base.enabled)
		{
			RolePlayDanceMotion(path,danceMotion,time,dt,isLoop);
		}
	}

	private string m_pasName = string.Empty;

	private string GetPasName(string name)
	{

		if (roleInfo.M_MainAvatar.M_Gender == Gender.Male)
		{
			return name;
		}
		// Female avatars swap every "man" for "woman": "man_pas01" becomes "woman_pas01".
		return name.Replace("man", "woman");
	}

	private void PlayEffect(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		if(json.ContainsKey("roleName"))
		{
			string roleName = json["roleName"].ToString();
			if(roleName != roleInfo.M_MainAvatar.M_WorldName)
			{
				return;
			}
		}
		Vector3 offset = Vector3.zero;
		if(json.ContainsKey("offset"))
		{
			offset.x = json ["offset"] ["x"].ToFloat ();
			offset.y = json ["offset"] ["y"].ToFloat ();
			offset.z = json ["offset"] ["z"].ToFloat ();
		}
		JsonData pos = new JsonData();
		// The effect's position is this slot's world position plus the optional offset: at (1,0,2)
		// with offset (0,1.5,0) it becomes (1,1.5,2).
		pos["x"] = this.transform.position.x + offset.x;
		pos["y"] = this.transform.position.y + offset.y;
		pos["z"] = this.transform.position.z + offset.z;
		json["pos"] = pos;
		// The enriched JSON replaces args[0], and the same args are re-raised as PlayEffect.
		args[0] = json.ToJson();
		EventControl<DanceControl,int>.instance.TriggerEvent(DanceEvent.PlayEffect, args);
	}

	private void JudgeResult1(params object[] args)
	{
		JudgeResult(true, args);
	}
	private void JudgeResult2(params object[] args)
	{
		JudgeResult(false, args);
	}

	/// <summary>
	/// Only the role whose world name equals UserName reacts to a JudgeResult or RoleState event.
	/// </summary>
	private void JudgeResult(bool self, params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		string userName = json["UserName"].ToString();
		if(userName != roleInfo.M_MainAvatar.M_WorldName)
		{
			return;
		}
		int grade = json["grade"].ToInt();
		int notesLevel = json["notesLevel"].ToInt();
		float maxRate = 0f;
		// Blend time spans a number of beats set by notesLevel: below 0 gives four beats, 0 to 5
		// one beat, and 6 and up two.
		if(notesLevel < 0)
		{
			maxRate = 4f;
		}
		else if(notesLevel < 6)
		{
			maxRate = 1f;
		}
		else
		{
			maxRate = 2f;
		}

		// Example: a 0.5 s beat at notesLevel 3 gives 0.5 * 1 + 0.2 = 0.7 s.
		float time = m_oneBeatTime * maxRate + _crossFadeTime;

		string pasName = json["PasName"].ToString();

		float passTime = EventControl<DanceControl,int>.instance.passTime;
		float diff = (passTime - m_startNoteTime) % m_oneBeatTime;
		// dt is the phase within the current beat, shifted by three quarters of a beat: passTime
		// 10.3, start 10.0 and beat 0.5 give 0.3 - 0.375 = -0.075.
		float dt = diff - m_oneBeatTime * 3 / 4f;

		if(grade == 4)
		{
			// Grade 4 plays the miss motion, except in dance mode 4 or ladder score mode, where
			// nothing plays; other grades play the named step.
			if(EventControl<DanceControl,int>.instance.GetDanceData("danceMode").ToByte() != 4 && !DataShortcut.M_LadderData.IsLadderScoreMode)
			{
				RolePlayDanceMotion(MotionFlag.MissMotion, false);
			}
		}
		else
		{
			// Step clips come from Motion/Pas, gender-adjusted by GetPasName.
			RolePlayDanceMotion("Motion/Pas",
                GetPasName(pasName),time,dt);
		}
	}

	private enum MotionFlag
	{
		MissMotion = 0,
		ContinueMotion,
		FirstMotion,
		LostMotion,
		ReadyMotion,
		KingMotion,
		ShengLiMotion,
		PengMotion,
		NoMissMotion,
		FeverMotion,
		CustomizeMotion
	}

	private void RolePlayDanceMotion(MotionFlag motionFlag, bool loop = false)
	{
		// A disabled role, whether its slot is empty or its player left, plays nothing.
		if (base.enabled)
		{
			// The role's motion names are the global MotionFlag's; the value is looked up by name.
			MotionControl.PlayDanceMotion((global::MotionFlag)System.Enum.Parse(typeof(global::MotionFlag), motionFlag.ToString()), loop);
		}
	}

	private void RolePlayDanceMotion(string path,string danceMotion,float time,float dt, bool isLoop = false)
	{
		if (base.enabled)
		{
			MotionControl.PlayDanceMotion(path,danceMotion,time,dt,isLoop);
		}
	}

	private void OnBuildNotesDone(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		m_pasName = json["pasName"].ToString();
	}

	private void OnPushData(params object [] args)
	{
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		// Either key may be missing; the old value is then kept, and both start at 0.
		if(json.ContainsKey("OneBeatTime"))
		{
			m_oneBeatTime = json["OneBeatTime"].ToFloat();
		}
		if(json.ContainsKey("StartNotesTime"))
		{
			m_startNoteTime = json["StartNotesTime"].ToFloat();
		}
	}

	private void StartRoleShow(int count){
		if (roleCreatedCount == count) {
			EventControl<DanceControl,int>.instance.TriggerEvent (DanceEvent.RoleShowStart,0);
			EventControl<DanceControl,int>.instance.TriggerEvent (DanceEvent.CheckStartTime);
		}
	}

	private void PlayWinnerMotion(params object[] obj){
		JsonData data = JsonMapper.ToObject(EventControl<DanceControl,int>.instance.danceData);

		//加入舞曲游戏NPC的胜利制服判断
		if(data.ContainsKey("npc_scores")){
			// In an NPC match, the role named like slot 0 plays the looped victory motion when
			// slot 0 beats the NPC's score; every other role plays it when slot 0 scores lower.
			if(data["roles"]["0"]["name"].ToString().Equals(roleInfo.M_MainAvatar.M_Name)){
				if(data["roles"]["0"]["score"].ToInt()>data["npc_scores"][0].ToInt()){
					RolePlayDanceMotion(MotionFlag.ShengLiMotion, true);
				}
			}else{
				if(data["roles"]["0"]["score"].ToInt()<data["npc_scores"][0].ToInt()){
					RolePlayDanceMotion(MotionFlag.ShengLiMotion, true);
				}
			}
		}
	}

}
