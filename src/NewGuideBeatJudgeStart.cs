/*
 * Starts a beat-grade check that NewGuideBeatJudgeFinish reads later. It maps the grade name to a
 * number, subscribes to judge results and completes its own step at once, so the guide moves on
 * while judgements keep updating the flag. Each new instance replaces the static instance.
 * IsConditionTrue unsubscribes and returns the flag.
 */
using UnityEngine;
using MyJSON;

public class NewGuideBeatJudgeStart : InstructionHandller
{
    private StepOverDelegate stepCallBack;
    private int grade;
    private bool isConditionTrue;

    public static NewGuideBeatJudgeStart instance;
    public NewGuideBeatJudgeStart()
    {
        instance = this;
    }

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        // A name outside these five keeps the previous grade, which is 0 on a new instance.
        switch (param[0])
        {
            case "Perfect":
                grade = 0;
                break;
            case "Great":
                grade = 1;
                break;
            case "Cool":
                grade = 2;
                break;
            case "Bad":
                grade = 3;
                break;
            case "Miss":
                grade = 4;
                break;
        }
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, OnBeat);
        StepCallBack();
    }

    private void StepCallBack()
    {
        stepCallBack(0);
    }

    public void Stop()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
    }

    private void OnBeat(params object[] objs)
    {
        string str = (string)objs[0];
        JsonData jsonData = JsonMapper.ToObject(str);
        int grade = jsonData["grade"].ToInt();
        // This needs an exact match, so a target of "Great" (1) fails on a Perfect (0). Each
        // judgement overwrites the flag, so only the last beat before the finish step counts.
        if (grade == this.grade)
        {
            isConditionTrue = true;
        }
        else
        {
            isConditionTrue = false;
        }
    }

    public bool IsConditionTrue()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
        return isConditionTrue;
    }
}
