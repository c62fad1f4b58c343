/*
 * Checks whether the next dance judgement is at least as good as a named grade. StartListen turns
 * the name into a number, subscribes to judge results and reports ready at once. The first
 * judgement unsubscribes and stores whether its grade number is at or below the required one.
 * FinishResult returns false until that judgement arrives.
 */
using MyJSON;
using UnityEngine;

public class BeatConditionListener : IConditionListenr
{
    private string beatName = string.Empty;
	private ListenerInitCallBack initCallBack;

    private int gradeRequired;

	private bool result;
	public void StartListen (string param, ListenerInitCallBack initCallBack = null)
	{
        this.initCallBack = initCallBack;
        beatName = param;
        // A name outside these five leaves gradeRequired unchanged, which is 0 on a fresh
        // instance, so only a Perfect would pass.
        switch (param)
	    {
		    case "Perfect":
			    gradeRequired = 0;
                break;
		    case "Great":
			    gradeRequired = 1;
			    break;
		    case "Cool":
			    gradeRequired = 2;
			    break;
            case "Bad":
                gradeRequired = 3;
                break;
            case "Miss":
                gradeRequired = 4;
                break;
	    }
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, OnBeat);

        if (initCallBack != null)
        {
            initCallBack(0);
        }
	}

	public bool FinishResult ()
	{
		return result;
	}

	private void OnBeat(params object[] objs)
	{
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
        string str = (string)objs[0];
        JsonData jsonData = JsonMapper.ToObject(str);
        int grade = jsonData["grade"].ToInt();
		// Lower numbers are better grades. With "Great" (1), a Perfect (0) or a Great (1) passes
		// and a Cool (2) fails.
		if (grade <= gradeRequired) {
            result = true;
        }
        else {
            result = false;
        }
	}
}
