/*
 * Walks the player through a list of beat taps. Once the dance notes are built, it reads the
 * "notes" list and feeds each note to one reused NewGuideClick, pointing it at the ball for that
 * direction. ClickNext is the click's completion callback, so each finished tap starts the next
 * one. When the notes run out, it fires the pass event and ends the step. Scene events also end
 * the step, or set up the wait for notes again. Stop removes both subscriptions and stops the
 * inner click.
 */
using System;
using UnityEngine;
using MyJSON;

public class NewGuideBeatClick : InstructionHandller
{
    private StepOverDelegate stepCallBack;
    private bool isForceGuide;
    private string[] notes;
    private int index;
    private InstructionHandller instructionClick;
    private string sceneName = string.Empty;
    private string downBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/Blue/BlueBall";
    private string leftBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/Yellow/YellowBall";
    private string upBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/Pink/PinkBall";
    private string rightBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/Right/RightBall";

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        // Only "1" makes the taps forced; any other value hands mode "2" to each click.
        isForceGuide = param[0].Equals("1");
        //谱子  page
        sceneName = string.IsNullOrEmpty(param[3]) ? string.Empty : param[3];
        //检查当前的谱子
        if ((string.IsNullOrEmpty(sceneName) && Singleton<SwitchSceneManager>.instance.GetCurState().ToString().EndsWith("Game")) ||
            sceneName.Equals(Singleton<SwitchSceneManager>.instance.GetCurState().ToString()))
        {
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, BuildNoteDone);
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.EnterScene, ChangeScene);
    }

    public void Stop()
    {
        if (instructionClick != null)
        {
            instructionClick.Stop();
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, ChangeScene);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BuildNotesDone, BuildNoteDone);
    }

    private void StepOver(int nextStep = 0)
    {
        Stop();
        // StepOver ignores its argument and always reports 0.
        stepCallBack(0);
    }

    private void ChangeScene(params object[] objs)
    {
        // If objs[0] is the guide scene and objs[1] is not, it waits for notes again. If only
        // objs[1] is the guide scene, the step ends.
        if(objs[0].ToString().Equals(sceneName) && !objs[1].ToString().Equals(sceneName))
        {
            //退出场景
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, BuildNoteDone);
        }
        else if (!objs[0].ToString().Equals(sceneName) && objs[1].ToString().Equals(sceneName))
        {
            //进入场景
            StepOver();
        }
    }

    private void BuildNoteDone(object[] objs)
    {
        string str = (string)objs[0];
        JsonData jsonData = JsonMapper.ToObject(str);
        // The notes are split on ';'. For example "0;3;1" gives three taps: blue, right, then
        // pink.
        notes = jsonData["notes"].ToString().Split(';');
        index = 0;
        ClickNext();
    }

    /// <summary>
    /// index points at the next note and is advanced right after a note is handed over. So when
    /// that tap completes and calls back here, the following note is read.
    /// </summary>
    private void ClickNext(int nextStep = 0)
    {
        if (index >= notes.Length)
        {
            //派发谱子开始动作通知
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.IsPass);
            StepOver();
            return;
        }
        if(instructionClick == null)
        {
            instructionClick = new NewGuideClick();
        }

        // "0" is the blue ball, "1" pink, "2" yellow and "3" the right ball. Any other value is
        // skipped by recursing, so "0;x;3" taps blue and then right.
        switch (notes[index])
        {
            case "0":
                // The click gets mode "1" or "2", the ball path, the OnClick trigger and this
                // step's scene.
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", downBeatBallPath, "OnClick", sceneName });
                break;
            case "2":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", leftBeatBallPath, "OnClick", sceneName });
                break;
            case "1":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", upBeatBallPath, "OnClick", sceneName });
                break;
            case "3":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", rightBeatBallPath, "OnClick", sceneName });
                break;
            default:
                index++;
                ClickNext();
                return;
        }
        index++;
    }
}
