/*
 * Drives a team lobby screen. It seats up to eight role models on pose anchors found in a 3D room
 * scene that it refreshes, and keeps the head nodes, nickname labels and title labels lined up
 * with each model by slot index. It shows or hides buttons, widgets and effects based on the group
 * and match states that callers pass in. Most clicks are not handled here: they go out as
 * GameEvent triggers on the shared event singleton, which also announces when the view opens and
 * closes. RefreshScene fills the anchors, and CreateRole parents each model to one; roles that
 * already exist are moved onto the new anchors when the scene finishes loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuperGroupView : BaseView
{
	/// <summary>
	/// 最大角色数
	/// </summary>
	private const int MAX_ROLE = 8;
	/// <summary>
	/// 角色展示规则
	/// </summary>
	[SerializeField]
	RoleShowRule m_RoleShowRule;
	/// <summary>
	/// 角色头像的挂接父节点
	/// </summary>
	[SerializeField]
	Transform m_HeadNode;
	/// <summary>
	/// 角色头像挂节点数组
	/// </summary>
	[SerializeField]
	Transform[] m_HeadNodes;
	/// <summary>
	/// 昵称
	/// </summary>
	[SerializeField]
	UILabel[] m_NickNames;
	/// <summary>
	/// 称号
	/// </summary>
	[SerializeField]
	UILabel[] m_Appellation;
	/// <summary>
	/// 点击创建战队
	/// </summary>
	[SerializeField]
	GameObject m_CreateGroup;
	/// <summary>
	/// 点击我的战队
	/// </summary>
	[SerializeField]
	GameObject m_MyGroup;
	/// <summary>
	/// 战队信息
	/// </summary>
	[SerializeField]
	UILabel m_GroupTitle;
	/// <summary>
	/// 上周排名窗口背景
	/// </summary>
	[SerializeField]
	UISprite m_LastWeekGroupBG;
	/// <summary>
	/// 上周排名名次
	/// </summary>
	[SerializeField]
	GameObject m_LastWeekPhotoObj;
	/// <summary>
	/// 上周排名名次
	/// </summary>
	[SerializeField]
	SuperTeamFlagPhoto m_LastWeekFlagPhoto;
	/// <summary>
	/// 没有获得名字
	/// </summary>
	[SerializeField]
	UISprite m_NoHasLastWeekGroup;
	/// <summary>
	/// 战队信息
	/// </summary>
	[SerializeField]
	UILabel m_MyGroupName;
	/// <summary>
	/// 战队信息窗口背景
	/// </summary>
	[SerializeField]
	UISprite m_MyGroupBG;
	/// <summary>
	/// 旗帜
	/// </summary>
	[SerializeField]
	GameObject m_GroupPhotoObj;
	/// <summary>
	/// 旗帜
	/// </summary>
	[SerializeField]
	SuperTeamFlagPhoto m_TeamFlagPhoto;
	/// <summary>
	/// 场景
	/// </summary>
	[SerializeField]
	RoomScene m_RoomScene;
	/// <summary>
	/// 幕布动画Popup
	/// </summary>
	[SerializeField]
	Popup m_CurtainAnimPopup;
	/// <summary>
	/// 战队排名
	/// </summary>
	[SerializeField]
	GameObject m_Rank;
	/// <summary>
	/// 碰撞
	/// </summary>
	[SerializeField]
	BoxCollider[] m_BoxCollider;
	/// <summary>
	/// 申请战队
	/// </summary>
	[SerializeField]
	UIChangeButton m_ApplyBtn;
	/// <summary>
	/// 战队已经申请
	/// </summary>
	[SerializeField]
	UILabel m_ApplyValue;
	/// <summary>
	/// 战队队长信息
	/// </summary>
	[SerializeField]
	Popup m_MasterGroupInfo;
	/// <summary>
	/// 战队队员信息
	/// </summary>
	[SerializeField]
	Popup m_MemberGroupInfo;
	/// <summary>
	/// 展示战队
	/// </summary>
	[SerializeField]
	GameObject m_ShowGroup;
	/// <summary>
	/// 等待报名按钮
	/// </summary>
	[SerializeField]
	GameObject m_WaitingSignUpBtn;
	/// <summary>
	/// 报名按钮
	/// </summary>
	[SerializeField]
	GameObject m_SignUpBtn;
	/// <summary>
	/// 队员试装按钮
	/// </summary>
	[SerializeField]
	GameObject m_MemberDressUpBtn;
	/// <summary>
	/// 队员查看队长试装按钮
	/// </summary>
	[SerializeField]
	GameObject m_MemberShowMasterDressUpBtn;
	/// <summary>
	/// 队长试装按钮
	/// </summary>
	[SerializeField]
	GameObject m_MasterDressUpBtn;
	/// <summary>
	/// 筛选按钮
	/// </summary>
	[SerializeField]
	GameObject m_ShaixuanBtn;
	/// <summary>
	/// 展示战队阶段 - 准备
	/// </summary>
	[SerializeField]
	GameObject m_ZunBeiBtn;
	/// <summary>
	/// 比赛按钮
	/// </summary>
	[SerializeField]
	GameObject m_MatchBtn;
	/// <summary>
	/// 围观按钮
	/// </summary>
	[SerializeField]
	GameObject m_WatchBtn;
	/// <summary>
	/// 帮助按钮
	/// </summary>
	[SerializeField]
	GameObject m_HelpBtn;
	/// <summary>
	/// 领奖按钮
	/// </summary>
	[SerializeField]
	GameObject m_RewardBtn;
	/// <summary>
	/// 奖励个数
	/// </summary>
	[SerializeField]
	GameObject m_RewardCount;
	/// <summary>
	/// 奖励个数
	/// </summary>
	[SerializeField]
	UILabel m_LabelRewardCount;
	/// <summary>
	/// 阵营赛弹窗
	/// </summary>
	[SerializeField]
	Popup m_MatchPopup;
	/// <summary>
	/// 排名积分
	/// </summary>
	[SerializeField]
	GameObject m_TeamShowRankScore;
	/// <summary>
	/// 排名
	/// </summary>
	[SerializeField]
	UILabel m_TeamShowRank;
	/// <summary>
	/// 积分
	/// </summary>
	[SerializeField]
	UILabel m_TeamShowScore;

	/// <summary>
	/// Receives clicks on the group name area only while the group-info state is shown. It is
	/// always set to the opposite of m_MyGroupPhotoCollider.
	/// </summary>
	[SerializeField]
	BoxCollider m_MyGroupCollider;

	/// <summary>
	/// Receives clicks on the flag photo only when the group-info state is not shown, so exactly
	/// one of the two group areas takes clicks.
	/// </summary>
	[SerializeField]
	BoxCollider m_MyGroupPhotoCollider;

	/// <summary>
	/// 阵营赛开始倒计时
	/// </summary>
	[SerializeField]
	GameObject m_MatchDownTime;
	/// <summary>
	/// 阵营赛文本
	/// </summary>
	[SerializeField]
	UILabel m_LblMatchDownTime;
	/// <summary>
	/// 幕布图片
	/// </summary>
	[SerializeField]
	GameObject m_fullPhotoPanel;

	/// <summary>
	/// Texture in the full-screen flag panel. OpenBigFlag loads it and FinishLoadFullTexture scales
	/// it to fit the screen.
	/// </summary>
	[SerializeField]
	UIExtendPhoto m_fullPhotoTexture;

    /// <summary>
    /// 举报界面
    /// </summary>
    [SerializeField]
	Popup m_ReportPopup;

    /// <summary>
    /// 阵营赛注意事项
    /// </summary>
    [SerializeField]
    GameObject m_MyGroupTipsBtn;

	/// <summary>
	/// 阵营赛攻略弹窗
	/// </summary>
	[SerializeField]
	Popup m_PopupSuperTeamTutorial;

	/// <summary>
	/// 时装攻略按钮蓝点
	/// </summary>
	[SerializeField]
	UISprite m_FashionMaualRedDot;

	/// <summary>
	/// 时装攻略按钮
	/// </summary>
	[SerializeField]
	GameObject m_HideFashionMaual;
	
	/// <summary>
	/// Deactivated by HideTeamShopBtn; nothing shown here turns it back on.
	/// </summary>
	[SerializeField]
	GameObject m_HideTeamShop;

	/// <summary>
	/// Shown when match sign-up is open and this team is still in Init, for master and members
	/// alike.
	/// </summary>
	[SerializeField]
	GameObject m_EffectMyGroup;

	/// <summary>
	/// Shown under the same condition as the sign-up button: master only, sign-up open, team still
	/// Init.
	/// </summary>
	[SerializeField]
	GameObject m_EffectSignUp;

	/// <summary>
	/// Role model for each slot, indexed the same way as m_HeadNodes, m_NickNames and
	/// m_Appellation.
	/// </summary>
	RoleGroup[] m_RoleGroups = new RoleGroup[MAX_ROLE];
	/// <summary>
	/// Male pose anchors per slot, found by child name in OnRefreshSceneEnd and cleared by Reset.
	/// While a slot's anchor is null, CreateRole parents the model to null and puts it on the
	/// Background layer.
	/// </summary>
	Transform[] m_TransformM = new Transform[MAX_ROLE];
	Transform[] m_TransformW = new Transform[MAX_ROLE];

	/// <summary>
	/// Passes this view with the open event so listeners get a reference to it.
	/// </summary>
	void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_OPEN,this);
	}

	void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CLOSE);
	}

	/// <summary>
	/// Only raises an event; the scene change itself happens in whichever listener handles it.
	/// </summary>
	void ReturnToLastScene()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
	}

	public void Reset()
	{
		// Clears both anchors before removing the model, so no later CreateRole parents to a
		// transform from the old scene.
		for (int i = 0; i < m_RoleGroups.Length;i++ )
		{
			m_TransformM[i] = null;
			m_TransformW[i] = null;
			RemoveRole(i);
		}

		// With the colliders off, OnRoleGroupClick ignores taps on models until
		// OnRefreshClickState turns them back on.
		for(int i = 0;i < m_BoxCollider.Length;i++)
		{
			m_BoxCollider[i].enabled = false;
		}
	}

	/// <summary>
	/// 刷新场景
	/// </summary>
	/// <param name="sceneID"></param>
	public void RefreshScene(int sceneID)
	{
		HideSceneLoad.ShowScene = true;
		m_CurtainAnimPopup.Open();
		// Subscribes after opening the popup. PlayCurtainAnim unsubscribes itself, so each refresh
		// adds one handler and it runs once.
		m_CurtainAnimPopup.PopupFinished += PlayCurtainAnim;
		// The room loads the given scene and passes its root transform to OnRefreshSceneEnd, which
		// finds the pose anchors under it.
		m_RoomScene.RefreshScene(ROOM_TYPE.SUPERGROUP, sceneID, OnRefreshSceneEnd);
	}

	void OnRefreshSceneEnd(Transform trans)
	{
		for (int i = 0; i < MAX_ROLE; i++)
		{
			// Slot i maps to anchor i+1; for example slot 0 looks for pose_man_001 and slot 7 for
			// pose_man_008. FindChild gives null when a child is missing.
			m_TransformM[i] = trans.FindChild("pose_man_00" + (i + 1));
			m_TransformW[i] = trans.FindChild("pose_woman_00" + (i + 1));
			// Roles created before the scene was ready are moved onto the new anchor for their
			// gender and zeroed locally. This is the same placement CreateRole uses.
			if(m_RoleGroups[i] != null)
			{
				if((int) m_RoleGroups[i].GetMainGender() == (int) GENDER.GENDER_FEMALE)
				{
					m_RoleGroups[i].transform.parent = m_TransformW[i];
				}
				else
				{
					m_RoleGroups[i].transform.parent = m_TransformM[i];
				}
				m_RoleGroups[i].transform.localPosition = Vector3.zero;
				m_RoleGroups[i].transform.localEulerAngles = Vector3.zero;
				m_RoleGroups[i].ChangeLayer("3D");
				
			}
		}

		// The same event is also raised by PlayCurtainAnim, so one refresh can raise it twice:
		// once when the curtain popup finishes and once when the scene is ready.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MUBU_PLAY);

	}

	void PlayCurtainAnim(GameObject go)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MUBU_PLAY);
		m_CurtainAnimPopup.PopupFinished -= PlayCurtainAnim;
	}

	/// <summary>
	/// 刷新称号
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="appell"></param>
	public void OnRefreshAppellation(int slot, string appell)
	{
		// A null or empty title falls back to a localized default text, so the label is never
		// blank for a seated role.
		if(string.IsNullOrEmpty(appell))
		{
			appell = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE1];
		}

		m_Appellation[slot].text = appell;
	}

	/// <summary>
	/// 创建一个角色
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="RoleInfo">Role info.</param>
	public void CreateRole(int slot, RoleInfo roleInfo)
	{
		// Slots past the end of the array are ignored. A null roleInfo below also does nothing and
		// keeps whatever model is already in the slot.
		if(slot >= m_RoleGroups.Length)
		{
			return;
		}

		if (roleInfo != null)
		{
			// The name goes into the 2D label before it is cleared on the avatar, so it appears
			// once. OnRoleGroupClick later reads this label back.
			m_NickNames[slot].text = roleInfo.M_MainAvatar.M_Name;
			roleInfo.M_MainAvatar.ChangeName(string.Empty);

			// Deletes the previous occupant and hides its head node before the factory builds the
			// new model into the same slot.
			RemoveRole(slot);
			m_RoleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, m_RoleShowRule);

			if((int) m_RoleGroups[slot].GetMainGender() == (int) GENDER.GENDER_FEMALE)
			{
				m_RoleGroups[slot].transform.parent = m_TransformW[slot];
				// The motion name matches the anchor name, so the pose animation fits the spot the
				// model stands on.
				string motionName = "pose_woman_00" + (slot + 1);
				m_RoleGroups[slot].PlaySpecialMotionByName(motionName, "Motion/ChangeMode");
			}
			else
			{
				m_RoleGroups[slot].transform.parent = m_TransformM[slot];
				string motionName = "pose_man_00" + (slot + 1);
				m_RoleGroups[slot].PlaySpecialMotionByName(motionName, "Motion/ChangeMode");
			}
			m_RoleGroups[slot].transform.localPosition = Vector3.zero;
			m_RoleGroups[slot].transform.localEulerAngles = Vector3.zero;
			m_RoleGroups[slot].transform.localPosition = Vector3.zero;
			m_RoleGroups[slot].transform.localEulerAngles = Vector3.zero;
			// Appends the slot digit to the object name; OnRoleGroupClick parses it back. For
			// example, a model named Role in slot 3 becomes Role3. This works because slots stay
			// below MAX_ROLE, which is a single digit.
			m_RoleGroups[slot].name += slot;
			m_RoleGroups[slot].SetAvatarClickCallback(OnRoleGroupClick);
			
			// Either anchor missing means the scene has not loaded, or Reset cleared it. The model
			// then sits on the Background layer until OnRefreshSceneEnd moves it to 3D.
			if (m_TransformM[slot] == null || m_TransformW[slot] == null)
			{
				m_RoleGroups[slot].ChangeLayer("Background");
			}
			else
			{
				m_RoleGroups[slot].ChangeLayer("3D");
			}
			
			// Shows the slot's head node, places it at the model's on-screen position, then
			// registers it with the model through AddExTrans.
			m_HeadNodes[slot].gameObject.SetActive(true);
			m_RoleGroups[slot].Update2DUIPos(m_HeadNodes[slot], null, true);
			m_RoleGroups[slot].AddExTrans(m_HeadNodes[slot]);
		}
	}

	/// <summary>
	/// 删除一个角色
	/// </summary>
	/// <param name="slot">Slot.</param>
	public void RemoveRole(int slot)
	{
		// Puts the head node back under the shared parent and hides it before the model is
		// deleted. The nickname label is left as it is.
		m_HeadNodes[slot].parent = m_HeadNode;
		m_HeadNodes[slot].gameObject.SetActive(false);

		m_Appellation[slot].text = string.Empty;

		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[slot]);
	}

	private void OnRoleGroupClick(RoleGroup roleGroup)
	{
		// The first collider acts as the flag for whether model clicks are allowed. Reset and
		// OnRefreshClickState switch all colliders together.
		if(m_BoxCollider[0].enabled)
		{
			// 角色名最后一位为槽位索引，据此取对应昵称
			string userName = m_NickNames[int.Parse(roleGroup.name.Substring(roleGroup.name.Length - 1))].text;
			// Sends the nickname shown for that slot, not the model name, as the event payload.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_USERDETAIL_CLICK, userName);
		}

	}
	/// <summary>
	/// 点击我的战队
	/// </summary>
	private void	OnMyGroupClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MYGROUP_CLICK);
	}

	/// <summary>
	/// 点击战队信息
	/// </summary>
	private void OnGroupInfoClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_GROUP_INFO_CLICK);
	}

	public void ShowMyGroupInfo(bool isMaster)
	{
		// Masters and members get separate info popups.
		if(isMaster)
		{
			m_MasterGroupInfo.Open();
		}
		else
		{
			m_MemberGroupInfo.Open();
		}
	}

	public void ShowLastWeekWidget(bool hasLastWeekGroup,string LastWeekGroupName,string photo)
	{
		// The last-week widget and the my-group widget exclude each other: each Show method first
		// hides the other one.
		HideMyGroupWidget();
		// The "no last-week group" sprite is fully visible only when there is no group from last
		// week. The background is always shown.
		m_NoHasLastWeekGroup.alpha = hasLastWeekGroup ? 0 : 1;
		m_LastWeekGroupBG.alpha = 1;
		m_GroupTitle.text = LastWeekGroupName;
		m_LastWeekPhotoObj.SetActive(true);
		m_LastWeekFlagPhoto.M_SetFlag = photo;
	}

	private void HideLastWeekWidget()
	{
		m_NoHasLastWeekGroup.alpha = 0;
		m_LastWeekGroupBG.alpha = 0;
		m_GroupTitle.text = string.Empty;
		m_LastWeekPhotoObj.SetActive(false);
	}

	public void ShowMyGroupWidget(string myGroupName, string photo)
	{
		HideLastWeekWidget();
		// Uses alpha for the background and SetActive for the flag object, matching what
		// HideMyGroupWidget undoes.
		m_MyGroupBG.alpha = 1;
		m_MyGroupName.text = myGroupName;
		m_GroupPhotoObj.SetActive(true);
		m_TeamFlagPhoto.M_SetFlag = photo;
	}

	private void HideMyGroupWidget()
	{
		m_MyGroupBG.alpha = 0;
		m_MyGroupName.text = string.Empty;
		m_GroupPhotoObj.SetActive(false);
	}

	/// <summary>
	/// 临时隐藏战队排名
	/// </summary>
	public void HideRankBtn()
	{
		m_Rank.SetActive(false);
	}

	/// <summary>
	/// 临时隐藏时装攻略按钮
	/// </summary>
	public void HideFashionMaualBtn()
	{
		m_HideFashionMaual.SetActive(false);
	}

	/// <summary>
	/// 临时隐藏财宝馆按钮
	/// </summary>
	public void HideTeamShopBtn()
	{
		m_HideTeamShop.SetActive(false);
	}

	public void RefreshGroupInfoView(bool isMyGroup)
	{
		// Same collider pairing as in RefreshMyGroupStatus: true enables the name area, false
		// enables the flag photo.
		m_MyGroupCollider.enabled = isMyGroup;
		m_MyGroupPhotoCollider.enabled = !isMyGroup;
	}

	/// <summary>
	/// 刷新战队点击状态
	/// </summary>
	public void OnRefreshClickState()
	{
		for (int i = 0; i < m_BoxCollider.Length; i++)
		{
			m_BoxCollider[i].enabled = true;
		}
	}

	/// <summary>
	/// 申请战队
	/// </summary>
	private void OnApplyClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_APPLY_CLICK);
	}

	/// <summary>
	/// 刷新申请战队
	/// </summary>
	public void OnRefreshApplyState(bool active, bool state)
	{
		// The label is only updated while the button is shown. state true gives an enabled button
		// with the not-applied text; false disables it and shows the already-applied text.
		m_ApplyBtn.gameObject.SetActive(active);
		if(active)
		{
			m_ApplyBtn.isEnabled = state;
			m_ApplyValue.text = state ? UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_NO_APPLY] : UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_ALREADY_APPLY];	
		}
	}

	private void OnTeamSignUpClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_TEAM_SHOW_SIGN_UP_CLICK);
	}

	/// <summary>
	/// 帮助按钮显示
	/// </summary>
	public void SetHelpStatus(bool isshow)
	{
		m_HelpBtn.SetActive(isshow);
	}

	/// <summary>
	/// 阵营能显示比赛流程
	/// </summary>
	public void SetMatchStatus(bool active)
	{
		// Each call with true also opens the match popup again, not just the button.
		m_MatchBtn.SetActive(active);
		if(active)
		{
			m_MatchPopup.Open();
		}
	}

	public void RefreshMyGroupStatus(GroupState state,SuperTeamMatchStatus matchState,SuperTeamMatchStatus teamStatus)
	{
		// For the three states CreateGroup, MyGroup and GroupInfo, exactly one of these objects is
		// active; any other state hides all three.
		m_CreateGroup.SetActive(state == GroupState.CreateGroup);
		m_MyGroup.SetActive(state == GroupState.MyGroup);

		m_EffectMyGroup.SetActive(matchState == SuperTeamMatchStatus.SignUp
			&& teamStatus == SuperTeamMatchStatus.Init);
		bool isShowGroup = state == GroupState.GroupInfo;
		m_ShowGroup.SetActive(isShowGroup);

		m_MyGroupCollider.enabled = isShowGroup;
		m_MyGroupPhotoCollider.enabled = !isShowGroup;
	}

	public void RefreshMatchStatus(bool isMaster,SuperTeamMatchStatus matchState,SuperTeamMatchStatus teamStatus,string nextSignTime)
	{
		// The casts compare the enum values as ints. Waiting for sign-up shows only while the
		// match is in Init and a next sign-up time string was given.
		m_WaitingSignUpBtn.SetActive((int)matchState == (int)SuperTeamMatchStatus.Init && !string.IsNullOrEmpty(nextSignTime));
		// Only the master can sign up, and only while sign-up is open and the team has not yet
		// moved past Init. The effect below follows the same rule.
		m_SignUpBtn.SetActive(isMaster && matchState == SuperTeamMatchStatus.SignUp 
		                      && teamStatus == SuperTeamMatchStatus.Init);
		m_EffectSignUp.SetActive(isMaster && matchState == SuperTeamMatchStatus.SignUp 
		                         && teamStatus == SuperTeamMatchStatus.Init);
		// The filter button appears once the team itself has reached SignUp while sign-up is still
		// open.
		m_ShaixuanBtn.SetActive(matchState == SuperTeamMatchStatus.SignUp 
		                        && teamStatus == SuperTeamMatchStatus.SignUp);
		m_ZunBeiBtn.SetActive(matchState == SuperTeamMatchStatus.READY);
		// In the dress-up phase with the team at DressUpStart, everyone gets the member button.
		// Non-masters also get the view-master button, and the master gets the master button.
		bool showBtn = matchState == SuperTeamMatchStatus.DressUp 
		  && teamStatus == SuperTeamMatchStatus.DressUpStart;
		m_MemberDressUpBtn.SetActive(showBtn);
		m_MemberShowMasterDressUpBtn.SetActive(!isMaster && showBtn);
		m_MasterDressUpBtn.SetActive(isMaster && showBtn);
		// Depends only on teamStatus, not on the match state.
		m_WatchBtn.SetActive(teamStatus == SuperTeamMatchStatus.DressUp);
	}

	public void SetButtonRewardState(int rewardCount)
	{
		// For example, 0 hides everything, 1 shows the button without a count badge, and 3 shows
		// the button with a badge reading 3. The label text is set in every case.
		m_RewardBtn.SetActive(rewardCount > 0);
		m_RewardCount.SetActive(rewardCount > 1);
		m_LabelRewardCount.text = rewardCount.ToString();
	}

	public void ShowRankScore(bool hasScore,int rank,int score)
	{
		// The rank and score labels are written even when the container is hidden.
		m_TeamShowRankScore.SetActive(hasScore);
		m_TeamShowRank.text = rank.ToString();
		m_TeamShowScore.text = score.ToString();
	}
	
	public void RefreshPhoto(string filename)
	{
		// Updates only this team's flag, not the last-week flag.
		m_TeamFlagPhoto.M_SetFlag = filename;
	}

	/// <summary>
	/// 报名筛选标准
	/// </summary>
	private void OnSignUpFilterRuleClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_TEAM_SHOW_SIGN_UP_RULE_CLICK);
	}

	/// <summary>
	/// 战队大赛回放按钮
	/// </summary>
	private void OnSuperTeamReplayClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REPLAY_CLICK);
	}

	public void SetMatchStartTime(string time)
	{
		m_LblMatchDownTime.text = time;
	}

	public void ShowMatchStartTime(bool active)
	{
		m_MatchDownTime.SetActive(active);
	}

	/// <summary>
	/// 点击天梯按钮
	/// </summary>
	private void OnShowLadderClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_SHOW_LADDER_CLICK);
	}
	
	/// <summary>
	/// 点击战队旗帜
	/// </summary>
	void OnTeamBigFlagClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_TEAM_BIG_FLAG_CLICK);
	}

	public void OpenBigFlag(string fileName)
	{
        SetGameObjectActive(m_fullPhotoPanel, true);
		// Downloads from the current server's address plus the image path and file name. The local
		// directory is the base path plus Album and the user id; FinishLoadFullTexture runs when
		// loading ends.
		m_fullPhotoTexture.InitData(Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + VersionConfig.DownloadImage + fileName,
			fileName, VersionConfig.GetBasePath() + "Album/" + DataShortcut.GetMyDetail().strUserId + "/", FinishLoadFullTexture);
	}
	
	void OnCloseBigFlag()
	{
		m_fullPhotoTexture.textureName = string.Empty;
        SetGameObjectActive(m_fullPhotoPanel, false);
	}
	
	void FinishLoadFullTexture()
	{
		// Scales the quad to the texture's pixel size, measures it, then scales it uniformly to
		// fit the screen. For example, a 1000x500 texture measuring 1000x500 on a 1920x1080 screen
		// gives min(1.92, 2.16) = 1.92, for a final scale of 1920x960.
		int width = m_fullPhotoTexture.mainTexture.width;
		int height = m_fullPhotoTexture.mainTexture.height;

		Transform trans = m_fullPhotoTexture.transform;
		Transform panel = trans;
		
		// Walks up to the nearest ancestor with a UIRoot. If there is none, it stops at the
		// topmost parent, and bounds are measured relative to that.
		while(panel.parent != null)
		{
			panel = panel.parent;
			if(panel.GetComponent<UIRoot>() != null)
				break;
		}

		trans.localScale = new Vector3(width, height, trans.localScale.z);

		// Measured after setting the pixel-size scale, so the bounds reflect the texture's own
		// dimensions and not the previous scale.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel, trans, true, false);

		float scaleFactor = Mathf.Min(Screen.width / bounds.size.x, Screen.height / bounds.size.y);

		trans.localScale = new Vector3(width * scaleFactor, height * scaleFactor, trans.localScale.z);
	}

	private void OnShowReportClick()
	{
		Singleton<LogManager>.instance.DebugLogError("=============== SuperGroupView OnShowReportClick Begin");

		// Raises the report event before opening the popup, so listeners can prepare it before it
		// appears.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_POPUP_CLICK);
		m_ReportPopup.Open();

		Singleton<LogManager>.instance.DebugLogError("=============== SuperGroupView OnShowReportClick end");
	}

	/// <summary>
	/// 等待报名界面
	/// </summary>
	void OnWaitingSignUpClick()
	{
		// Raises the same event with the same WaitSignUp argument as OnHelpClick, so both buttons
		// open the same tutorial page.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE,SuperTeamShowTutorial.WaitSignUp);
	}

	public void RefreshMyGroupTipsBtn(bool isMyGroup)
	{
		m_MyGroupTipsBtn.SetActive(isMyGroup);
	}

	/// <summary>
	/// 战队攻略弹窗
	/// </summary>
	public void OnShowSuperTeamTutorialView()
	{
		m_PopupSuperTeamTutorial.Open();
	}

	/// <summary>
	/// 战队攻略中心界面
	/// </summary>
	void OnHelpClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE,SuperTeamShowTutorial.WaitSignUp);
	}

	/// <summary>
	/// 刷新时装攻略按钮红点
	/// </summary>
	public void RefreshFashionMaualRedDot(bool show)
	{
		m_FashionMaualRedDot.opaque = show;
	}
}
