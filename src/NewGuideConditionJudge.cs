/// <summary>
/// 查询条件判断，包含任务任务，跳转接口
/// </summary>
public class NewGuideConditionJudge : InstructionHandller
{
	/// <summary>
	/// Every constructor call replaces the static instance, so instance.Result reads the listener
	/// of whichever judge was built last.
	/// </summary>
	private static NewGuideConditionJudge _instance;
	public NewGuideConditionJudge()
	{
		_instance = this;
	}
	public static NewGuideConditionJudge instance
	{
		get{
			return _instance;
		}
	}

    private string judgeType = string.Empty;
    private string judgeParam = string.Empty;
    private IConditionListenr conditionListener;
    private StepOverDelegate stepOverCallBack;
    
    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
	{
        stepOverCallBack = stepOverDel;
        judgeType = param[0];
        judgeParam = param[1];

        // Any other type leaves conditionListener as it was, which is null on a fresh instance.
        switch (judgeType)
        {
            case "Task":
                conditionListener = new TaskConditionListener();
                break;
            case "Level":
                conditionListener = new LevelConditionListener();
                break;
            case "Beat":
                conditionListener = new BeatConditionListener();
                break;
            case "SevenDayGift":
                conditionListener = new SevenGiftConditionListener();
                break;
            case "InterActiveTask":   //互动任务条件处理
                conditionListener = new InterActiveTaskConditionListener();
                break;
        }

        // StepOver is the ready callback. Level and Beat call it at once, while the
        // interactive-task listener calls it only after the server reply. A Beat check therefore
        // reads false until a judgement arrives.
        conditionListener.StartListen(judgeParam, StepOver);
	}

	private void StepOver(int state = 0)
	{
        // Only state 0 advances the guide. After Stop clears the callback, a late listener reply
        // is ignored.
        if (state == 0 && stepOverCallBack != null)
        {
            stepOverCallBack(0);
        }
	}
    public void Stop()
    {
        stepOverCallBack = null;
    }
    /// <summary>
    /// Returns whatever the listener holds at the moment of the call, not a value fixed at start.
    /// </summary>
    public bool Result()
    {
        return conditionListener.FinishResult();
    }
}
