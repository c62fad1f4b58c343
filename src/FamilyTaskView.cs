/*
 * Family task panel showing the activity bar, three reward boxes placed along it, the box reward
 * button and a scrolling task list. Every refresh reads the shared FamilyData. RefreshInit redraws
 * the slider, then the box positions, the button and the box states. Clicks on the list or the
 * reward button are raised as game events for the controller to turn into requests. Each box is
 * drawn by setting the alpha of five overlapping sprites.
 */
using UnityEngine;

public class FamilyTaskView : BaseView 
{
	//活动值进度条
	public UISlider M_ActivitySlider;
	//活动值进度条标签
	public UILabel M_ActivityLabel;
	//"非族长发送请求"按钮
	public UILabel M_SendRewardBtn;
	//"星级奖励"按钮
	public UILabel M_GetRewardBtn;
	//（领取)
	public UISprite M_NoSendGetReward;
	//族长点击领取按钮
	public BoxCollider M_NoSendBoxCollider;
	//"已经完成按钮"
	public UISprite M_RewardFinishBtn;
	//族长可领取和其他人可领取灰度图
	[SerializeField] UISprite m_rewardGreySprite;

	//箱子--未打开
	public UISprite M_RewardBox1Init;
	//箱子--光圈
	public UISprite M_RewardBox1Guang;
	//箱子--可领取
	public UISprite M_RewardBox1CanGet;
	//箱子--不可领取
	public UISprite M_RewardBox1Lock;
	//箱子--已领取
	public UISprite M_RewardBox1Get;

	//箱子--未打开
	public UISprite M_RewardBox2Init;
	//箱子--光圈
	public UISprite M_RewardBox2Guang;
	//箱子--可领取
	public UISprite M_RewardBox2CanGet;
	//箱子--不可领取
	public UISprite M_RewardBox2Lock;
	//箱子--已领取
	public UISprite M_RewardBox2Get;

	//箱子--未打开
	public UISprite M_RewardBox3Init;
	//箱子--光圈
	public UISprite M_RewardBox3Guang;
	//箱子--可领取
	public UISprite M_RewardBox3CanGet;
	//箱子--不可领取
	public UISprite M_RewardBox3Lock;
	//箱子--已领取
	public UISprite M_RewardBox3Get;
	
	//说明
	public GameObject M_TaskHelp;
	
	//族长/非族长任务
	public UIDataView M_dataView;

	/// <summary>
	/// Entry i is placed by BoxPos using box config row i + 1.
	/// </summary>
	public GameObject[] M_BoxGameObject;
    /// <summary>
    /// Mask depth saved when help opens, so closing help can restore it.
    /// </summary>
    int m_popupMaskDepth;
	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_VIEW_OPEN, this);
		// Paired with the unsubscribe in OnDestroy.
		M_dataView.ItemClicked += OnClickSelectDataView;
	}
	private void OnDestroy()
	{
		M_dataView.ItemClicked -= OnClickSelectDataView;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_VIEW_CLOSE,this);
	}
	private void OnClickSelectDataView(int cellIndex, int dataIndex, string message)
	{
		//ScrollView Cell
		FamilyData familyTaskData = DataShortcut.M_FamilyData;
		// dataIndex is used directly on the task key list, so list rows must follow the same order
		// as those keys.
		int selectID = familyTaskData.GetFamilyTaskDataCollectionKeys()[dataIndex];
		//领取任务奖励
		if (message.Equals("GetTaskReward")) {
			OnClickTaskRewardBtn (selectID);
		}
	}
	//领取活动奖励
	private void OnClickGetReward()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_ONCLICK_GET_REWARD);	
	}
	//点击每个任务下的领取任务奖励按钮
	private void OnClickTaskRewardBtn(int selectID)
	{
		//族长需要领取任务奖励
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_ONCLICK_TASK_REWARD,selectID);
	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	public void RefreshInit()
	{
		//刷新进度条
		RefreshSlider ();
		//箱子进度
		FamilyData familyTaskData = DataShortcut.M_FamilyData;
		BoxPos (familyTaskData);
		//初始化领取奖励按钮
		RefreshRewardBtn (DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID()));
		//初始化箱子
		for(int i = 0; i < 3; i++)
		{
			RefreshRewardBox(i,familyTaskData.M_DicReward[i]);
		}
	}
	
	private void BoxPos(FamilyData familyTaskData)
	{
		//进度条长度
		float slideLength = M_ActivitySlider.foreground.localPosition.x + M_ActivitySlider.foreground.localScale.x;
		for(int i = 0;i < M_BoxGameObject.Length;i++)
		{
			//如果家族人数小于10，按照10计算
			int activityCount = familyTaskData.GetFamilyNum() >= 10 ? familyTaskData.GetFamilyNum() : 10;
			//最大活动箱子数
			int activityMax = Singleton<Family_boxCSVModel>.instance[Singleton<Family_boxCSVModel>.instance.count].actparam * activityCount;
			//当前对应宝箱活动数
			int activityRatio = Singleton<Family_boxCSVModel>.instance[i + 1].actparam* activityCount;
			float activityPercent = (float)activityRatio/ (float)activityMax;
			float activityPercentX;
			//箱子1.箱子2
			if(i != 2)
			{
				// With a 400-unit bar and a ratio of 0.2, the box sits at x = 80.
				activityPercentX = slideLength * activityPercent;
			}
			//箱子3
			else
			{
				// The third box is moved 5 units left of its computed spot, so at ratio 1 on a
				// 400-unit bar it sits at 395.
				activityPercentX = slideLength * activityPercent - 5;
			}
			M_BoxGameObject[i].transform.localPosition = new Vector3(activityPercentX,M_BoxGameObject[i].transform.localPosition.y,M_BoxGameObject[i].transform.localPosition.z);
			M_BoxGameObject[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// 刷新活动值进度条
	/// </summary>
	public void RefreshSlider()
	{
		FamilyData familyTaskData = DataShortcut.M_FamilyData;
		M_ActivityLabel.text = familyTaskData.M_iMinActivity.ToString () + "/" + familyTaskData.M_iMaxActivity.ToString ();
		// Current over max activity; for example, 30 / 120 sets the slider to 0.25.
		float slideValue = (float)familyTaskData.M_iMinActivity/(float)familyTaskData.M_iMaxActivity;
		M_ActivitySlider.sliderValue = slideValue;
	}
	
	/// <summary>
	/// 刷新领取奖励按钮
	/// </summary>
	/// <param name="isLeader"></param>
	public void RefreshRewardBtn(bool isLeader)
	{
		FamilyData familyTaskData = DataShortcut.M_FamilyData;
		//族长或普通成员
		bool rewardFinish = RewardFinish (familyTaskData);
		// Once rewards are finished, only the finish sprite shows. Otherwise the leader sees the
		// claim button and other members see the send button, both over the grey sprite.
		M_SendRewardBtn.alpha = rewardFinish ? 0 : (isLeader ? 0 : 1);
		M_GetRewardBtn.alpha = rewardFinish ? 0 : (isLeader ? 1 : 0);
		m_rewardGreySprite.alpha = rewardFinish ? 0 : 1;
		M_RewardFinishBtn.alpha = rewardFinish ? 1 : 0;
		// The alpha is 1 and the collider enabled only while some box is still Open or Lock and
		// rewards are not finished.
		M_NoSendGetReward.alpha = rewardFinish ? 0 : (RewardState (familyTaskData));
		M_NoSendBoxCollider.enabled = rewardFinish ? false : (RewardState (familyTaskData) == 1) ? true : false;
		// Runs on every button refresh, including the one made from the controller's box
		// acknowledgement.
		familyTaskData.ChangeFamilyTaskDataCollection ();
	}
	//领取奖励状态
	private bool RewardFinish(FamilyData familyTaskData)
	{
		// Rewards count as finished when the entry at index Count - 1 of the reward dictionary is
		// in the Reward state.
		return familyTaskData.M_DicReward [familyTaskData.M_DicReward.Count - 1] == FamilyData.eBoxRewardFlag.eBoxReward_Reward ? true : false;
	}
	//领取任务的状态
	private float RewardState(FamilyData familyTaskData)
	{
		float value = 0;
		// Returns 1 at the first box that is Open or Lock, and 0 if none is, so the result can be
		// used directly as an alpha.
		for(int i = 0;i < familyTaskData.M_DicReward.Count; i++)
		{
			//箱子未领取
			if(familyTaskData.M_DicReward[i] == FamilyData.eBoxRewardFlag.eBoxReward_Open || familyTaskData.M_DicReward[i] == FamilyData.eBoxRewardFlag.eBoxReward_Lock)
			{
				value = 1;
				return value;
			}
		}
		return value;
	}
	
	/// <summary>
	/// 刷新箱子状态
	/// </summary>
	/// <param name="index">箱子小标</param>
	/// <param name="flag">箱子标记</param>
	public void RefreshRewardBox(int index,FamilyData.eBoxRewardFlag flag)
	{
		// Indexes outside 0 to 2 are ignored.
		switch(index)
		{
			case 0 :
				SetRewardBox1State(flag);
				break;
			case 1 :
				SetRewardBox2State(flag);
				break;
			case 2 :
				SetRewardBox3State(flag);
				break;
		}
	}
	
	//  箱子1状态
	private void SetRewardBox1State(FamilyData.eBoxRewardFlag flag)
	{
		switch(flag)
		{
			case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen :
				M_RewardBox1Init.alpha = 1;
				M_RewardBox1Guang.alpha = 0;
				M_RewardBox1CanGet.alpha = 0;
				M_RewardBox1Lock.alpha = 0;
				M_RewardBox1Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Lock :
				M_RewardBox1Init.alpha = 0;
				M_RewardBox1Guang.alpha = 0;
				M_RewardBox1CanGet.alpha = 1;
				// In the Lock state the leader sees only the can-get sprite, while other members
				// also see the lock drawn over it.
				M_RewardBox1Lock.alpha = DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID()) ? 0 : 1;
				M_RewardBox1Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Open :
				M_RewardBox1Init.alpha = 0;
				M_RewardBox1Guang.alpha = 1;
				M_RewardBox1CanGet.alpha = 1;
				M_RewardBox1Lock.alpha = 0;
				M_RewardBox1Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Reward :
				M_RewardBox1Init.alpha = 0;
				M_RewardBox1Guang.alpha = 0;
				M_RewardBox1CanGet.alpha = 0;
				M_RewardBox1Lock.alpha = 0;
				M_RewardBox1Get.alpha = 1;
				break;
		}
	}
	
	//  箱子2状态
	private void SetRewardBox2State(FamilyData.eBoxRewardFlag flag)
	{
		switch(flag)
		{
			case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen :
				M_RewardBox2Init.alpha = 1;
				M_RewardBox2Guang.alpha = 0;
				M_RewardBox2CanGet.alpha = 0;
				M_RewardBox2Lock.alpha = 0;
				M_RewardBox2Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Open :
				M_RewardBox2Init.alpha = 0;
				M_RewardBox2Guang.alpha = 1;
				M_RewardBox2CanGet.alpha = 1;
				M_RewardBox2Lock.alpha = 0;
				M_RewardBox2Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Lock :
				M_RewardBox2Init.alpha = 0;
				M_RewardBox2Guang.alpha = 0;
				M_RewardBox2CanGet.alpha = 1;
				M_RewardBox2Lock.alpha = DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID()) ? 0 : 1;
				M_RewardBox2Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Reward :
				M_RewardBox2Init.alpha = 0;
				M_RewardBox2Guang.alpha = 0;
				M_RewardBox2CanGet.alpha = 0;
				M_RewardBox2Lock.alpha = 0;
				M_RewardBox2Get.alpha = 1;
				break;
		}
	}
	
	//  箱子3状态
	private void SetRewardBox3State(FamilyData.eBoxRewardFlag flag)
	{
		switch(flag)
		{
			case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen :
				M_RewardBox3Init.alpha = 1;
				M_RewardBox3Guang.alpha = 0;
				M_RewardBox3CanGet.alpha = 0;
				M_RewardBox3Lock.alpha = 0;
				M_RewardBox3Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Open :
				M_RewardBox3Init.alpha = 0;
				M_RewardBox3Guang.alpha = 1;
				M_RewardBox3CanGet.alpha = 1;
				M_RewardBox3Lock.alpha = 0;
				M_RewardBox3Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Lock :
				M_RewardBox3Init.alpha = 0;
				M_RewardBox3Guang.alpha = 0;
				M_RewardBox3CanGet.alpha = 1;
				M_RewardBox3Lock.alpha = DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID()) ? 0 : 1;
				M_RewardBox3Get.alpha = 0;
				break;
			case FamilyData.eBoxRewardFlag.eBoxReward_Reward :
				M_RewardBox3Init.alpha = 0;
				M_RewardBox3Guang.alpha = 0;
				M_RewardBox3CanGet.alpha = 0;
				M_RewardBox3Lock.alpha = 0;
				M_RewardBox3Get.alpha = 1;
				break;
		}
	}
	
	//显示提示
	private void OnClickTaskHelpOpen()
	{
		M_TaskHelp.SetActive (true);
        // The current depth is saved before being set to -60. If close runs before any open, the
        // depth is set to 0, the field's default value.
        m_popupMaskDepth = PopupMask.instance.localDepth;
        PopupMask.instance.localDepth = -60;
	}
	//隐藏提示
	private void OnClickTaskHelpClose()
	{
        M_TaskHelp.SetActive(false);
        PopupMask.instance.localDepth = m_popupMaskDepth;
	}
    public void PromptDialog(string content)
    {
        PromptDlg.getInstance.initSimple(content, -250);
    }
}
