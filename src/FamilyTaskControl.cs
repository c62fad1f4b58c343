/*
 * Controller for the family task panel. Opening the view sends an init request, and the server
 * acknowledgements for init, box reward and task reward each trigger a redraw. Clicks on the
 * activity box or on a task's reward button become the matching server requests.
 */
using UnityEngine;


public class FamilyTaskControl : BaseViewControl<FamilyTaskView> 
{
	#region init
	
	public FamilyTaskControl()
	{
		
	}
	
	protected override void OnInit()
	{
		//必须有！清空自己管理的数据
	}
	
	protected override void AddEvent ()
	{
		AddOpenViewEvent( GameEvent.FAMILYTASK_VIEW_OPEN );
		AddCloseViewEvent( GameEvent.FAMILYTASK_VIEW_CLOSE );
		AddSingleViewEvent( GameEvent.FAMILYTASK_ONCLICK_GET_REWARD, OnClickGetReward);
		AddSingleViewEvent(GameEvent.FAMILYTASK_ONCLICK_TASK_REWARD, OnClickTaskRewardBtn);

        AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_INIT_ACK, RefreshInitView);
        AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_BOX_REWARD_ACK, RefreshBox);
        AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_TASKREWARD_ACK, RefreshRenWuNeiRong);
    }
	
	
	protected override void OnInitView( params object[] objs )
	{
		
		if( acn != null )
		{
			// The panel keeps its layout defaults until the init acknowledgement calls
			// RefreshInit.
			FamilyMessage.FAMILY_TASK_INIT_REQ ();
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FamilyTask View Missing!");
		}
	}
	#endregion
	
	#region update
	//发送或收到特定消息时
	protected override void OnUpdate()
	{
		
	}
	
	public override void Reset()
	{
		
	}
	
	//领取活动宝箱
	private void OnClickGetReward(params object[] objs)
	{
        FamilyMessage.FAMILY_TASK_BOX_REWARD_REQ();
	}

	//点击每个任务下的领取任务奖励按钮
	private void OnClickTaskRewardBtn(params object[] objs)
	{
		// The first argument is the task id, which the view takes from the family task key list.
		FamilyMessage.FAMILY_TASK_TASKREWARD_REQ((int)objs[0]);
	}	

	//收到收取活动奖励的请求,修改箱子上的状态
	protected void RefreshBox(params object[] objs)
	{
		FamilyData familyTaskData = DataShortcut.M_FamilyData;
		// Box i is refreshed only while the claimed-box index is at least i. An index of 1 updates
		// boxes 0 and 1 and leaves box 2 as it was.
		for(int i = 0; i < 3; i++)
		{
			//等于2表示最后一个箱子
			if(familyTaskData.M_byGetBoxIndex >= i)
			{
				acn.RefreshRewardBox(i,familyTaskData.M_DicReward[i]);
			}
		}

		bool isLeader = DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID());
		acn.RefreshRewardBtn(isLeader);
		//如果是会长,发送系统频道的聊天请求
        if (isLeader)
        {
			string strContent = UserMgr.getInstance.languageReader[LanguageKey.FAMILYTASK_TALK_NOTICE];
			Singleton<ChatManager>.instance.OnFamilyChatReq(strContent);
		}

		//弹出提示框
        acn.PromptDialog(familyTaskData.ItemContent());
	}
	

	//请求进度条信息和箱子信息
	protected void RefreshInitView( params object[] objs)
	{
        acn.RefreshInit();
	}

	//刷新任务内容
	protected void RefreshRenWuNeiRong(params object[] objs)
	{
		// A task reward acknowledgement redraws the whole panel through the same path as init.
		RefreshInitView ();
	}
	#endregion
}
