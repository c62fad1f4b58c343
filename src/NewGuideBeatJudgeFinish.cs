/*
 * Branches the guide on a beat check. It parses the true and false step ids from the first two
 * params. It then immediately asks the latest NewGuideBeatJudgeStart whether the beat matched and
 * continues with the matching step id.
 */
using UnityEngine;
using MyJSON;

public class NewGuideBeatJudgeFinish : InstructionHandller
{
    private StepOverDelegate stepOver;
    private int stepTrue;
    private int stepFalse;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepOver = stepOverDel;
        stepTrue = int.Parse(param[0]);
        stepFalse = int.Parse(param[1]);
        StepOver();
    }

    private void StepOver()
    {
        // This call also unsubscribes the start step's handler, so later beats no longer change
        // its flag.
        if (NewGuideBeatJudgeStart.instance.IsConditionTrue())
        {
            stepOver(stepTrue);
        }
        else
        {
            stepOver(stepFalse);
        }
    }

    public void Stop()
    {
        
    }
}
