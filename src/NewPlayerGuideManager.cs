/*
 * Runs a scripted new-player tutorial as a chain of steps. StartGuide resets NewGuideData and
 * subscribes ContinueGuide to its start callback. ExcuteInstruction reads the current step as an
 * array of a handler name followed by parameters, fetches that handler from the factory, and
 * passes it StepOver as its completion callback. StepOver clears the per-step state and, if
 * NewGuideData advances, runs the next step, so handlers chain the steps. A null or empty
 * excutingInstruction marks that no step is running, and scene-change events either skip steps
 * forward or shut the guide down.
 */
using UnityEngine;

//control instruction handler
public class NewPlayerGuideManager : SingletonBehaviour<NewPlayerGuideManager> {

    public bool isGuide;
    public GameObject popUpParentCenter;
    public GameObject popUpParentBottomRight;
    public GameObject popUpParentBottomLeft;

    /// <summary>
    /// Created only in StartGuide, so StopGuide and ExcuteInstruction need StartGuide to have run
    /// first.
    /// </summary>
    private HandllerFactory<InstructionHandller> instructionFactory;

    [HideInInspector]
    public string excutingInstruction;

    private string[] instructionParam;
    /// <summary>
    /// Set per step from the step's first parameter and cleared whenever a step ends.
    /// </summary>
    private bool isForceGuide;
    private bool isStarted;
    private bool isSkipNoticed;
    private InstructionHandller instructionHandller;

    [HideInInspector]
    public bool isNewPlayerRoom;

    [HideInInspector]
    public bool isNewGuildFinishSend;

    [HideInInspector]
    public bool isInviteOn = true;

    //is the guide blocked
    public bool IsForceGuide() {
        return isForceGuide;
    }

    public void StartGuide() {
        LogManager.instance.DebugLogError("NewPlayerGuide: start guide");

        // Returns early when the guide is off, already started, or ShieldState is 1; in the shield
        // case it asks the server for the step id instead of starting locally.
        if (!isGuide || isStarted || UserMgr.getInstance.ShieldState == 1) {
            if (UserMgr.getInstance.ShieldState == 1) {
                NewGuideNetEvent.instance.GuideGetStepIdReq();
            }
            return;
        }

        // Stops repeated calls from adding ContinueGuide and the LeaveScene handler a second time.
        isStarted = true;

        excutingInstruction = string.Empty;

        //reset guidedata to begin guide
        NewGuideData.instance.ReSetData();
        // The data is reset before subscribing, so the start callback begins from a fresh guide
        // state.
        NewGuideData.instance.startCallBack += new NewGuideData.GuideDataCallBack(ContinueGuide);

        instructionFactory = new HandllerFactory<InstructionHandller>();

        GlobleEventController.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
    }

    //stop all instruction
    public void StopGuide() {
        // Looks up each handler the factory has a name for and stops it, then clears the factory's
        // handler dictionary.
        foreach (string handllerName in instructionFactory.handllerNames) {
            instructionFactory.GetSingletonHandller(handllerName, string.Empty).Stop();
        }

        instructionFactory.ClearHandllerDic();
    }

    //continue the guide, run the instruction
    private void ContinueGuide() {
        LogManager.instance.DebugLog("NewPlayerGuide: continue guide");
        if (!isGuide) return;

        // Starts a step only when none is running, so a repeated start callback does not restart a
        // step that is in progress.
        if (string.IsNullOrEmpty(excutingInstruction)) {
            ExcuteInstruction();
        }
    }

    //go to next instruction, and prepare exute
    private void StepOver(int nextStepId = 0) {
        LogManager.instance.DebugLog("NewPlayerGuide: step over");
        // Null counts the same as empty here, because the checks elsewhere use IsNullOrEmpty.
        excutingInstruction = null;
        instructionParam = null;
        instructionHandller = null;
        isForceGuide = false;

        // Runs the next step only while the guide is on and StepOn succeeds; otherwise the chain
        // stops with all step state cleared.
        if (isGuide && NewGuideData.instance.StepOn(nextStepId)) {
            LogManager.instance.DebugLog("NewPlayerGuide: step on");
            ExcuteInstruction();
        }
    }

    //excute the current instruction
    private void ExcuteInstruction() {
        LogManager.instance.DebugLog("NewPlayerGuide: start excuting");
        if (isGuide && NewGuideData.instance.GetCurrentInstruction() != null) {
            string[] instructionAndParam = NewGuideData.instance.GetCurrentInstruction();
            // Element 0 is the handler name and the rest are copied one index down; for example,
            // {"Click","1","a"} gives the name "Click" and the parameters {"1","a"}.
            excutingInstruction = instructionAndParam[0];

            instructionParam = new string[instructionAndParam.Length - 1];
            for (int i = 0; i < instructionParam.Length; i++) {
                instructionParam[i] = instructionAndParam[i + 1];
            }

            // A first parameter of "1" marks a forced step and any other value a normal one, so
            // each step needs at least one parameter.
            if (instructionParam[0].Equals("1")) {
                isForceGuide = true;
            } else {
                isForceGuide = false;
            }

            Debug.LogWarning("==================");
            for (int j = 0; j < instructionAndParam.Length; j++) {
                Debug.LogWarning(instructionAndParam[j]);
            }
            Debug.LogWarning("==================");

            // The handler gets StepOver, so its finishing call is what advances the guide.
            instructionHandller = instructionFactory.GetSingletonHandller(instructionAndParam[0], "NewGuide");
            instructionHandller.HandleInstruction(StepOver, instructionParam);
        }
    }

    //when scene change, if isWait=1. stepover
    private void OnSceneChange(params object[] objs) {
        // Acts only when the first argument's name does not end in "Game", the second's does, and
        // a step is running; the running handler is stopped first.
        if (!objs[0].ToString().EndsWith("Game") && objs[1].ToString().EndsWith("Game")
            && !string.IsNullOrEmpty(excutingInstruction)) {
            string sceneName = objs[1].ToString();
            excutingInstruction = null;
            instructionParam = null;
            isForceGuide = false;
            bool res = false;
            instructionHandller.Stop();
            instructionHandller = null;

            string[] instructionAndParam = NewGuideData.instance.GetCurrentInstruction();
            if (instructionAndParam != null) {
                // Index 4 of a step names a scene. Steps whose index 4 is empty or equals the new
                // scene are passed over until one names another scene, StepOn fails or no step is
                // left. For example, with steps "", "XGame", "Other" and entry into XGame, the
                // first two are skipped and "Other" runs.
                while (string.IsNullOrEmpty(NewGuideData.instance.GetCurrentInstruction()[4])
                    || NewGuideData.instance.GetCurrentInstruction()[4].Equals(sceneName)) {
                    res = NewGuideData.instance.StepOn();
                    if (!res || NewGuideData.instance.GetCurrentInstruction() == null) break;
                }

                // res is true only when the last StepOn inside the loop succeeded.
                if (res) {
                    ExcuteInstruction();
                }
            }
        }
        
        //监听game结束消息，强制引导结束，退出事件监听
        if (objs[0].ToString().Equals("StateLogin")) {
            // isStarted is reset here so a later StartGuide can subscribe again.
            StopGuide();
            isStarted = false;
            GlobleEventController.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        }
    }

    public void SkipGuide() {
        // Local handlers are stopped before NewGuideData is told to skip.
        StopGuide();
        NewGuideData.instance.SkipGuide();
    }

    private void OnTaskGetListAck(Message message) {
        ActiveTaskMessage.TaskGetListAck(message);
    }
}
